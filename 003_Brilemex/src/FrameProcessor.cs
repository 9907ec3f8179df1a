/*
 * Runs the Python module "compass" as a child process to turn one image into a 3x3 block of a
 * Matrix3x4. The image comes either from a frame of a video file or from a pixel buffer the caller
 * supplies. Both methods use the same pipe exchange on a pool thread: they write the size as an
 * int, then width, height and the pixel bytes to stdin, flush, and read nine floats from stdout.
 * Any failure is rethrown as a WrapperException that carries the child's stderr text.
 */
#nullable enable
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed class FrameProcessor
    {
        /// <summary>
        /// Sent to the child as its int value (Small 0, Medium 1, Large 2), so reordering the
        /// members changes what the child receives.
        /// </summary>
        public enum FrameSize
        {
            Small,
            Medium,
            Large,
        }

        /// <summary>
        /// Opens the video at the given frame with the transformation and reads that one frame's
        /// pixels. Progress goes to 0.05 after opening, 0.1 after reading, 0.9 once input is
        /// written and 1 after the nine floats are read.
        /// </summary>
        public static Task<Matrix3x4> ExtractFrameAsync(string videoPath, int frame = 0, FrameSize size = FrameSize.Large, VideoTransformation transformation = VideoTransformation.None, IProgress<float>? progress = null, CancellationToken cancellation = default)
        {
            return Task.Run(() =>
            {
                using var process = PythonProcessLauncher.RunForceModule("compass", null, true, true, true, ModuleInstaller.InstalledModulesPath);
                // Stderr is drained in the background from the start, so the child can keep
                // writing to it while this thread waits on stdin or stdout, and the text is ready
                // for the catch below.
                var stderr = process.StandardError.ReadToEndAsync();
                try
                {
                    // This using block ends before any output is read, so all input is written and
                    // flushed before the reader is created.
                    using (var writer = new BinaryStreamCodec(process.StandardInput.BaseStream, 1024, 314572800))
                    {
                        cancellation.ThrowIfCancellationRequested();
                        writer.WriteInt32((int)size);
                        // Waits synchronously on the async open; a failure there surfaces as an
                        // AggregateException, which the catch wraps like any other exception.
                        using var video = VideoReader.OpenAsync(videoPath, frame, transformation, cancellation).Result;
                        progress?.Report(0.05f);
                        cancellation.ThrowIfCancellationRequested();
                        var pixels = video.ReadFrame();
                        progress?.Report(0.1f);
                        cancellation.ThrowIfCancellationRequested();
                        writer.WriteInt32(video.Width);
                        writer.WriteInt32(video.Height);
                        writer.WriteBytes(pixels, 0);
                        writer.Flush();
                    }
                    using var reader = new BinaryStreamCodec(process.StandardOutput.BaseStream, 1024, 314572800);
                    progress?.Report(0.9f);
                    cancellation.ThrowIfCancellationRequested();
                    Matrix3x4 matrix = default(Matrix3x4);
                    // Fills rows 0 to 2 and columns 0 to 2 in row-major order, so the child must
                    // send exactly nine floats in that order; for example, the sixth float read
                    // (i=1, j=2) lands in matrix[1, 2].
                    for (var i = 0; i < 3; i++)
                    {
                        for (var j = 0; j < 3; j++)
                        {
                            matrix[i, j] = reader.ReadSingle();
                        }
                    }
                    progress?.Report(1);
                    cancellation.ThrowIfCancellationRequested();
                    return matrix;
                }
                catch (Exception exception)
                {
                    // Every exception, cancellation included, becomes a WrapperException;
                    // stderr.Result waits until the child's stderr stream ends.
                    throw new WrapperException(stderr.Result, exception);
                }
            }, cancellation);
        }

        /// <summary>
        /// Uses the same exchange as ExtractFrameAsync, but width, height and pixels come from the
        /// caller and are written unchecked, so their layout must match what the child expects.
        /// </summary>
        public static Task<Matrix3x4> EncodePixelsAsync(int width, int height, byte[] pixels, FrameSize size = FrameSize.Large, IProgress<float>? progress = null, CancellationToken cancellation = default)
        {
            return Task.Run(() =>
            {
                using var process = PythonProcessLauncher.RunForceModule("compass", null, true, true, true, ModuleInstaller.InstalledModulesPath);
                var stderr = process.StandardError.ReadToEndAsync();
                try
                {
                    using (var writer = new BinaryStreamCodec(process.StandardInput.BaseStream, 1024, 314572800))
                    {
                        cancellation.ThrowIfCancellationRequested();
                        writer.WriteInt32((int)size);
                        progress?.Report(0.1f);
                        cancellation.ThrowIfCancellationRequested();
                        writer.WriteInt32(width);
                        writer.WriteInt32(height);
                        writer.WriteBytes(pixels, 0);
                        writer.Flush();
                    }
                    using var reader = new BinaryStreamCodec(process.StandardOutput.BaseStream, 1024, 314572800);
                    progress?.Report(0.9f);
                    cancellation.ThrowIfCancellationRequested();
                    Matrix3x4 matrix = default(Matrix3x4);
                    for (var i = 0; i < 3; i++)
                    {
                        for (var j = 0; j < 3; j++)
                        {
                            matrix[i, j] = reader.ReadSingle();
                        }
                    }
                    progress?.Report(1);
                    cancellation.ThrowIfCancellationRequested();
                    return matrix;
                }
                catch (Exception exception)
                {
                    throw new WrapperException(stderr.Result, exception);
                }
            }, cancellation);
        }
    }
}
