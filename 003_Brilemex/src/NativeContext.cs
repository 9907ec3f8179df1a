/*
 * Wraps a pointer to a native engine context, exposes its handle, and turns the context's
 * accumulated error strings into a NativeContextException; it also defines an immutable struct for
 * one video segment's metadata. Draining errors reads the native error count, fetches each message
 * by index, then resets the context, so each message is reported once.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex {
    public sealed class NativeContext
    {
        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr ctx_default();

        /// <summary>
        /// Created once, at type initialization, from the pointer that ctx_default returns; all
        /// users of Default share that one native context.
        /// </summary>
        public static NativeContext Default { get; } = new(ctx_default());
        
        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
        static extern void ctx_reset(IntPtr ctx);
        
        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
        static extern ulong ctx_errs_count(IntPtr ctx);

        [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)] 
        static extern IntPtr ctx_errs(IntPtr ctx, ulong index);
        
        /// <summary>
        /// Native pointer; nothing shown here frees it. Handle and header both return it unchanged.
        /// </summary>
        readonly IntPtr ptr;

        NativeContext(IntPtr pointer) => ptr = pointer;

        public IntPtr Handle => ptr;

        public IntPtr header => ptr;

        /// <summary>
        /// takeException, GetLastError and GetLastException all forward to GetErrors, so each of
        /// them also clears the native error list.
        /// </summary>
        public Exception takeException() => GetErrors();

        public Exception GetLastError() => GetErrors();

        public Exception GetLastException() => GetErrors();
        
        public void Reset()
        {
            ctx_reset(ptr);
        }

        /// <summary>
        /// Returns the exception rather than throwing it; with two native errors its message is two
        /// lines, each ending in a newline, and with none it is empty.
        /// </summary>
        public Exception GetErrors()
        {
            var count = ctx_errs_count(ptr);
            var sb = new StringBuilder();
            for (ulong i = 0; i < count; ++i)
            {
                sb.AppendLine(Marshal.PtrToStringUTF8(ctx_errs(ptr, i)));
            }
            // Resetting after the read keeps the same messages from being collected again; it runs
            // even when count is zero.
            ctx_reset(ptr);
            return new NativeContextException(sb.ToString());
        }
    }
    
    /// <summary>
    /// Holds a segment's path, frame rate, original size, frame range, camera calibration and
    /// transformation, stored as given without checks.
    /// </summary>
    public readonly struct VideoSegmentInfo {
        readonly VideoCalibrationStatus calibrationStatus;
        readonly CameraCalibration camera;
        readonly Timebase frameRate;
        readonly int originalWidth;
        readonly int originalHeight;
        readonly int fromFrame;
        readonly int toFrame;

        readonly string path;
        readonly VideoTransformation transformation;

        public VideoSegmentInfo(
            [NotNull] string path,
            [NotNull] Timebase frameRate,
            int originalWidth,
            int originalHeight,
            int fromFrame,
            int toFrame,
            CameraCalibration camera,
            VideoCalibrationStatus calibrationStatus,
            VideoTransformation transformation
        ) {
            this.path = path;
            this.frameRate = frameRate;
            this.originalWidth=originalWidth;
            this.originalHeight=originalHeight;
            this.fromFrame = fromFrame;
            this.toFrame = toFrame;
            this.camera = camera;
            this.calibrationStatus = calibrationStatus;
            this.transformation = transformation;
        }

        public VideoCalibrationStatus CalibrationStatus => calibrationStatus;
        public CameraCalibration Camera => camera;
        [NotNull] public Timebase FrameRate => frameRate;
        public int FromFrame => fromFrame;
        public int ToFrame => toFrame;
        public int OriginalHeight => originalHeight;
        public int OriginalWidth => originalWidth;
        [NotNull] public string Path => path;
        public VideoTransformation Transformation => transformation;
    }
}
