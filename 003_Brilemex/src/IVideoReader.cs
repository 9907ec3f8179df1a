/*
 * Disposable video source exposing frame rate and size; one ReadFrame returns a non-null array,
 * the other takes a possibly null buffer by ref and returns a bool.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex
{
    public interface IVideoReader : IDisposable
    {
        [NotNull]
        Timebase FrameRate { get; }

        int Height { get; }

        int Width { get; }

        void Close();

        [NotNull]
        byte[] ReadFrame();

        bool ReadFrame([CanBeNull] ref byte[] buffer);
    }
}
