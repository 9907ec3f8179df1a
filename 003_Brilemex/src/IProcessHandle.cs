/*
 * Contract for a disposable, cancellable process whose work runs as a float-yielding enumerator
 * driven by a host.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex
{
    public interface IProcessHandle : IDisposable
    {
        [NotNull]
        ProcessContext Context { get; }
        bool IsValid { get; }
        void Cancel();
        [NotNull]
        IEnumerator<float> Process(ProcessHost host, float time);
    }
}
