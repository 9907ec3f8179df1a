/*
 * Decodes a video file into raw RGB frames by running an ffmpeg process and reading its standard
 * output directly as a byte stream. The constructor works out the output frame size from the
 * requested rotation or flip and starts ffmpeg at once, seeking to a start frame if one is given.
 * ReadFrame calls then pull consecutive frames of Width*Height*3 bytes until the stream ends.
 * ProbeVideoAsync runs ffprobe to learn the size, frame rate and packet count; OpenAsync uses it
 * to build a reader, and FrameCountAsync runs it lazily. Close or Dispose stops the process and
 * releases the stream, and may be called more than once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Brilemex.Serialization;
using System.Globalization;
using System.Threading;

namespace Brilemex
{
    /// <summary>
    /// Provides video frame reading functionality using FFmpeg
    /// </summary>
    public sealed class VideoReader : IVideoReader, IDisposable
    {
        /// <summary>
        /// The ffmpeg process started by the constructor; it runs until it finishes or until Close
        /// kills and disposes it.
        /// </summary>
        private readonly Process process;
        private readonly Stream outputStream;
        private readonly string videoPath;
        private bool isClosed;
        /// <summary>
        /// Cached probe task; it stays null until FrameCountAsync is first read, and later reads
        /// share the same task.
        /// </summary>
        private Task<int> frameCount;
        private readonly Timebase frameRate;
        /// <summary>
        /// Height and width describe the output frames after the transformation, not the source
        /// file.
        /// </summary>
        private readonly int height;
        private readonly int width;

        /// <summary>
        /// Initializes a new instance of the VideoReader class
        /// </summary>
        /// <param name="videoPath">Path to the video file</param>
        /// <param name="originalWidth">Source video width in pixels</param>
        /// <param name="originalHeight">Source video height in pixels</param>
        /// <param name="frameRate">Video frame rate</param>
        /// <param name="fromFrame">Starting frame number (optional)</param>
        /// <param name="transformation">Video transformation to apply (optional)</param>
        public VideoReader(
            string videoPath,
            int originalWidth,
            int originalHeight,
            Timebase frameRate,
            int fromFrame = 0,
            VideoTransformation transformation = VideoTransformation.None)
        {
            this.videoPath = videoPath;

            string transformationArg;
            // Rotations by 90 or 270 degrees swap the axes, so a 1920x1080 source with Rotate90
            // gives frames 1080 wide and 1920 high; flips and the 180 rotation keep the size. The
            // string is an ffmpeg filter passed to -vf, and an empty string means no filter.
            switch(transformation)
            {
                case VideoTransformation.None:
                    width = originalWidth;
                    transformationArg = "";
                    break;
                case VideoTransformation.Rotate90:
                    width = originalHeight;
                    transformationArg = "transpose=clock";
                    break;
                case VideoTransformation.Rotate270:
                    width = originalHeight;
                    transformationArg = "transpose=cclock";
                    break;
                case VideoTransformation.FlipX:
                    width = originalWidth;
                    transformationArg = "hflip";
                    break;
                case VideoTransformation.FlipY:
                    width = originalWidth;
                    transformationArg = "vflip";
                    break;
                case VideoTransformation.Rotate180:
                    width = originalWidth;
                    transformationArg = "hflip,vflip";
                    break;
                case VideoTransformation.Rotate90FlipY:
                    width = originalHeight;
                    transformationArg = "transpose=clock_flip";
                    break;
                case VideoTransformation.Rotate90FlipX:
                    width = originalHeight;
                    transformationArg = "transpose=cclock_flip";
                    break;
                default:
                    throw new UnreachableCodeException();
            }

            // Uses the same case split as the switch above, kept in step with it so width and
            // height together describe the filter's output.
            switch(transformation)
            {
                case VideoTransformation.None:
                    height = originalHeight;
                    break;
                case VideoTransformation.Rotate90:
                    height = originalWidth;
                    break;
                case VideoTransformation.Rotate270:
                    height = originalWidth;
                    break;
                case VideoTransformation.FlipX:
                    height = originalHeight;
                    break;
                case VideoTransformation.FlipY:
                    height = originalHeight;
                    break;
                case VideoTransformation.Rotate180:
                    height = originalHeight;
                    break;
                case VideoTransformation.Rotate90FlipY:
                    height = originalWidth;
                    break;
                case VideoTransformation.Rotate90FlipX:
                    height = originalWidth;
                    break;
                default:
                    throw new UnreachableCodeException();
            }

            this.frameRate = frameRate;

            var processStartInfo = new ProcessStartInfo
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffmpeg.exe"),
                RedirectStandardInput = false,
                RedirectStandardOutput = true,
                RedirectStandardError = false,
            };
            // Stops ffmpeg from applying rotation metadata stored in the file, so the frame size
            // matches the width and height computed above.
            processStartInfo.ArgumentList.Add("-noautorotate");
            if (fromFrame != 0)
            {
                processStartInfo.ArgumentList.Add("-ss");
                // Converts the start frame to a seek time in seconds; for example, frame 60 at 30
                // fps gives 2s. The invariant culture keeps a decimal point in any locale, and
                // placing -ss before -i makes ffmpeg seek in the input.
                double time = fromFrame / frameRate.AsDouble();
                processStartInfo.ArgumentList.Add($"{time.ToString(CultureInfo.InvariantCulture)}s");
            }

            processStartInfo.ArgumentList.Add("-i");
            processStartInfo.ArgumentList.Add(videoPath);

            if (transformationArg != "")
            {
                processStartInfo.ArgumentList.Add("-vf");
                processStartInfo.ArgumentList.Add(transformationArg);
            }

            // Raw rgb24 written to standard output ("-") gives 3 bytes per pixel with no headers,
            // which is what the Width*Height*3 buffer size in ReadFrame relies on.
            processStartInfo.ArgumentList.Add("-f");
            processStartInfo.ArgumentList.Add("rawvideo");

            processStartInfo.ArgumentList.Add("-pix_fmt");
            processStartInfo.ArgumentList.Add("rgb24");

            processStartInfo.ArgumentList.Add("-");
            process = Process.Start(processStartInfo);
            // Frames are read from the underlying binary stream, not through the text reader.
            outputStream = process.StandardOutput.BaseStream;
        }

        /// <summary>
        /// Gets the total number of frames in the video
        /// </summary>
        public Task<int> FrameCountAsync => frameCount ?? (frameCount = Get_total_frame_amount_of_the_video(videoPath));

        /// <summary>
        /// Gets the frame rate of the video
        /// </summary>
        public Timebase FrameRate => frameRate;

        /// <summary>
        /// Gets the width of the video in pixels
        /// </summary>
        public int Width => width;

        /// <summary>
        /// Gets the height of the video in pixels
        /// </summary>
        public int Height => height;

        /// <summary>
        /// Probes the width, height, frame rate and frame count of the video
        /// </summary>
        public static async Task<(int width, int height, decimal fps, int totalFrameCount)> ProbeVideoAsync(string videoPath, CancellationToken cancellation = default)
        {
            var probeProcessInfo = new ProcessStartInfo
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffprobe.exe"),
                RedirectStandardInput = false,
                RedirectStandardOutput = true,
                RedirectStandardError = false,

            };
            // Prints only errors, looks only at the first video stream, counts its packets, and
            // prints the four values one per line with no keys or section wrappers, so the output
            // below is parsed by position.
            probeProcessInfo.ArgumentList.Add("-v");
            probeProcessInfo.ArgumentList.Add("error");
            probeProcessInfo.ArgumentList.Add("-select_streams");
            probeProcessInfo.ArgumentList.Add("v:0");
            probeProcessInfo.ArgumentList.Add("-count_packets");
            probeProcessInfo.ArgumentList.Add("-show_entries");
            probeProcessInfo.ArgumentList.Add("stream=width,height,r_frame_rate,nb_read_packets");
            probeProcessInfo.ArgumentList.Add("-of");
            probeProcessInfo.ArgumentList.Add("default=nw=1:nk=1");
            probeProcessInfo.ArgumentList.Add(videoPath);
            using var process = Process.Start(probeProcessInfo);
            // Cancelling kills ffprobe, which ends the output read.
            var registration = cancellation.Register(() => process.Kill());
            try
            {
                var lines = await process.StandardOutput.ReadToEndAsync(cancellation).ConfigureAwait(false);
                string[] args = lines.Split('\n');
                
                // A missing line or non-numeric text makes the parse throw, for example when the
                // file has no video stream and the output is empty.
                int width = int.Parse(args[0].Trim());
                int height = int.Parse(args[1].Trim());
                // r_frame_rate is a fraction such as 30000/1001, divided here in decimal to give
                // about 29.97.
                decimal frameRate = decimal.Parse(args[2].Trim().Split('/')[0]) / decimal.Parse(args[2].Trim().Split('/')[1]);
                // The number of counted packets is returned as the total frame count.
                int totalFrameCount = int.Parse(args[3].Trim());
                try
                {
                    // Waits up to 30 seconds for ffprobe to exit once all of its output has been
                    // read.
                    process.WaitForExit(30000);
                }
                catch (TimeoutException)
                {
                    process.Kill();
                    throw;
                }
                return (width, height, frameRate, totalFrameCount);
            }
            finally
            {
                // Removes the kill callback so it cannot run against the disposed process after
                // this method returns.
                await registration.DisposeAsync();
            }
        }

        /// <summary>
        /// Creates a new VideoReader from the properties of a video asset
        /// </summary>
        /// <param name="properties">The video properties</param>
        /// <param name="fromFrame">Starting frame number (optional)</param>
        public static VideoReader FromVideoInfo(VideoAnimationAsset properties,
            int fromFrame = 0)
            => new (properties.Path,
                properties.OriginalWidth,
                properties.OriginalHeight,
                properties.FrameRate,
                fromFrame,
                properties.Transformation
                );

        /// <summary>
        /// Creates a new VideoReader by reading properties from a video file
        /// </summary>
        /// <param name="videoPath">Path to the video file</param>
        /// <param name="fromFrame">Starting frame number (optional)</param>
        /// <param name="transformation">Video transformation to apply (optional)</param>
        public static async Task<VideoReader> OpenAsync(
            string videoPath,
            int fromFrame = 0,
            VideoTransformation transformation = VideoTransformation.None,
            CancellationToken cancellationToken = default)
        {
            // Only the probed size and frame rate are used. The size is the file's stored size
            // before any transformation, and the constructor then applies the transformation
            // itself.
            var (width, height, fps, _) = await ProbeVideoAsync(videoPath, cancellationToken).ConfigureAwait(false);

            return new VideoReader(
                videoPath,
                width,
                height,
                new Timebase(fps),
                fromFrame,
                transformation
            );
        }

        /// <summary>
        /// Closes the video reader and cleans up resources
        /// </summary>
        public void Close()
        {
            // Repeated calls return at once, so Dispose after Close does nothing more.
            if (isClosed)
            {
                return;
            }

            // Disposes the output pipe first, then kills ffmpeg if it is still decoding, then
            // disposes the process.
            outputStream.Dispose();
            if (!process.HasExited)
            {
                process.Kill();
            }

            process.Dispose();
            isClosed = true;
        }

        public void Dispose()
        {
            Close();
        }

        public byte[] ReadFrame()
        {
            // Holds one rgb24 frame; each call allocates a new array.
            byte[] array = new byte[Width * Height * 3];
            int bytesRead = 0;
            int remainingBytes = array.Length;

            do
            {
                // A pipe read can return fewer bytes than requested, so the loop keeps reading
                // until the frame is full.
                int delta = outputStream.Read(array, bytesRead, remainingBytes);
                // Zero bytes means ffmpeg has closed its output; any partly read frame is dropped,
                // and the exception signals the end of the video.
                if (delta == 0)
                {
                    // No more data available
                    throw new EndOfStreamException();
                }

                bytesRead += delta;
                remainingBytes -= delta;
            } while (remainingBytes > 0);

            return array;
        }

        public bool ReadFrame(ref byte[] target)
        {
            // Reuses the caller's buffer when it already has the frame size and replaces it
            // otherwise, so callers should keep the reference passed back through ref.
            if (target == null || target.Length != Width * Height * 3)
            {
                target = new byte[Width * Height * 3];
            }

            int bytesRead = 0;
            int remainingBytes = target.Length;

            do
            {
                int delta = outputStream.Read(target, bytesRead, remainingBytes);
                // Returns false at the end of the stream; target may then hold part of a frame.
                if (delta == 0)
                {
                    // No more data available
                    return false;
                }

                bytesRead += delta;
                remainingBytes -= delta;
            } while (remainingBytes > 0);

            return true;
        }

        /// <summary>
        /// Backs FrameCountAsync by running a full probe and keeping only the frame count.
        /// </summary>
        private static async Task<int> Get_total_frame_amount_of_the_video(string path)
        {
            var dimentions = await ProbeVideoAsync(path).ConfigureAwait(false);
            return dimentions.totalFrameCount;
        }
    }
}
