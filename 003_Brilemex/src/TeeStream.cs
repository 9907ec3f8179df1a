/*
 * Wraps a readable source so that every byte read through it is also written to a sink. It reads
 * forward only: seeking, length, position, writing and flushing all throw NotSupportedException.
 * The factory methods create the sink as a file under the relative DebugFiles folder and own it,
 * so disposing the TeeStream closes that file. A sink passed to the public constructor, and the
 * source in every case, stay the caller's to dispose.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class TeeStream : Stream
    {
        [NotNull]
        private readonly Stream sink;

        [NotNull]
        private readonly Stream source;

        private readonly bool ownsSink;

        public TeeStream([NotNull] Stream source, [NotNull] Stream sink)
        {
            this.source = source;
            this.sink = sink;
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file at that path.
        /// </summary>
        private TeeStream([NotNull] Stream source, [NotNull] string path) : this(source, new FileStream(path, FileMode.Create))
        {
            ownsSink = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ownsSink)
            {
                sink.Dispose();
            }

            base.Dispose(disposing);
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public static TeeStream CreateInDebugFolder([NotNull] Stream source, string rawPath)
        {
            return new TeeStream(source, "DebugFiles/" + rawPath);
        }

        public static TeeStream CreateTimestamped([NotNull] Stream source)
        {
            // The timestamp goes down to milliseconds, so captures get distinct names unless two
            // start within the same millisecond.
            return new TeeStream(source, $"DebugFiles/{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}");
        }

        public static TeeStream CreateNamed([NotNull] Stream source, string kind)
        {
            return new TeeStream(source, $"DebugFiles/{kind}{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}");
        }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override int Read([NotNull] byte[] buffer, int offset, int count)
        {
            int result = source.Read(buffer, offset, count);
            // Only the bytes actually read are copied to the sink, so a read of 0 at end of stream
            // writes nothing.
            sink.Write(buffer, offset, result);
            return result;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write([NotNull] byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
