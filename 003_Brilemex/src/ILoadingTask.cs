/*
 * Describes a loading job that is updated repeatedly and reports when it finishes; progress and
 * cancellation default to unsupported and throw if used.
 */
using System;

#nullable disable

namespace Brilemex
{
    public interface ILoadingTask : IDisposable
    {
        event Action Finished;

        bool HasFinished { get; }

        void Update();

        bool IsBackgroundTask => false;
    
        string LoadingMessage => "Please wait...";

        float Progress => throw new NotSupportedException();
        bool SupportsCancellation => false;

        bool SupportsProgress => false;

        void Cancel() => throw new NotSupportedException();
    }
}
