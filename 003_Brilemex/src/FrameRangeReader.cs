using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Brilemex.Serialization;

namespace Brilemex
{
    /// <summary>
    /// Reads a limited range of frames from a wrapped <see cref="VideoReader"/>.
    /// </summary>
    public sealed class FrameRangeReader : IVideoReader, IDisposable
    {
        private readonly int fromFrame;
        private readonly VideoReader reader;
        private readonly int toFrame;

        /// <summary>
        /// Opens a wrapped video reader.
        /// </summary>
        public FrameRangeReader([NotNull] string path, int originalWidth, int originalHeight, [NotNull] Timebase frameRate, int fromFrame, int toFrame, VideoTransformation transformation = default)
            : this(new(path, originalWidth, originalHeight, frameRate, fromFrame, transformation), fromFrame, toFrame)
        {
        }

        public FrameRangeReader(VideoReader reader, int fromFrame, int toFrame)
        {
            this.fromFrame = fromFrame;
            this.toFrame = toFrame;
            this.reader = reader;
        }

        /// <summary>
        /// The maximum number of frames that will be read by this reader.
        /// </summary>
        public int FrameCount => toFrame - fromFrame;

        /// <summary>
        /// The frame rate of the wrapped reader.
        /// </summary>
        public Timebase FrameRate => reader.FrameRate;

        /// <summary>
        /// Width and height are taken from the wrapped reader.
        /// </summary>
        public int Width => reader.Width;

        public int Height => reader.Height;

        private int framesRead;
        /// <summary>
        /// The number of frames this reader has read successfully.
        /// </summary>
        public int FramesRead
        {
            get => framesRead;
            private set => framesRead = value;
        }

        /// <summary>
        /// Opens the video asynchronously and constructs an instance reading the given frame range.
        /// </summary>
        public static async Task<FrameRangeReader> OpenRangeAsync(
            [NotNull] string videoPath,
            int fromFrame,
            int toFrame,
            VideoTransformation transformation = default,
            CancellationToken cancellationToken = default)
        {
            // ConfigureAwait(false) lets the constructor run off the caller's context, such as
            // Unity's main thread.
            var reader = await VideoReader.OpenAsync(videoPath, fromFrame, transformation, cancellationToken).ConfigureAwait(false);
            return new(reader, fromFrame, toFrame);
        }

        public void Close() => reader?.Close();

        public void Dispose() => reader?.Dispose();

        /// <inheritdoc/>
        public byte[] ReadFrame() => reader.ReadFrame();

        /// <inheritdoc/>
        public bool ReadFrame([CanBeNull]ref byte[] a)
        {
            // Stops once the range is used up, even if the video has more frames.
            if (FramesRead < toFrame - fromFrame)
            {
                if (reader.ReadFrame(ref a))
                {
                    // Counts only successful reads, so a failed read can be retried without losing
                    // a frame of the range.
                    FramesRead++;
                    return true;
                }
            }
            return false;
        }
    }
}
