/*
 * Wraps an external pose-detection worker started through PythonProcessLauncher and exchanges data
 * with it over its standard input and output using a BinaryStreamCodec. The constructor sends one
 * int, either the person limit or -1 for live mode. Each DetectPoses call then sends true, a 3×3
 * matrix and an image, and reads back a person count followed by image points, world points and
 * visibilities for 33 landmarks per person. Images wider than 1280 pixels are subsampled first,
 * and the matrix and the returned image points are rescaled to match. Standard error is kept in a
 * bounded buffer and attached to the WrapperException thrown when an exchange fails, and Dispose
 * sends false so the worker can exit.
 */
namespace Brilemex
{
    using System;
    using System.Diagnostics;
    using System.Text;
    using global::Brilemex.Packets;
    using UnityEngine;

    /// <summary>
    /// Runs pose detection in a separate worker process and returns one pose per detected person.
    /// </summary>
    public sealed class PoseTracker : IDisposable
    {
        /// <summary>
        /// Holds one detected person; each of its three arrays is indexed by landmark and has
        /// LandmarkCount entries.
        /// </summary>
        public sealed class Pose2
        {
            public readonly Vector2[] ImagePoints = new Vector2[LandmarkCount];
            public readonly Vector3[] WorldPoints = new Vector3[LandmarkCount];
            public readonly float[] Visibilities = new float[LandmarkCount];

            /// <summary>
            /// Returns the area of the axis-aligned box around the image points in the caller's
            /// pixels; points spanning x 100–300 and y 50–450 give 200 × 400 = 80000.
            /// </summary>
            public float BoundingArea()
            {
                float lMinX = float.MaxValue, lMinY = float.MaxValue, lMaxX = float.MinValue, lMaxY = float.MinValue;
                foreach (Vector2 lPoint in ImagePoints)
                {
                    lMinX = Mathf.Min(lMinX, lPoint.x);
                    lMinY = Mathf.Min(lMinY, lPoint.y);
                    lMaxX = Mathf.Max(lMaxX, lPoint.x);
                    lMaxY = Mathf.Max(lMaxY, lPoint.y);
                }

                return Mathf.Max(0f, lMaxX - lMinX) * Mathf.Max(0f, lMaxY - lMinY);
            }
        }

        public const int LandmarkCount = 33;

        /// <summary>
        /// This is the character limit for buffered standard error; once it is exceeded, the older
        /// half is discarded.
        /// </summary>
        private const int MaxErrorLength = 50000;

        /// <summary>
        /// This is the widest image sent to the worker; wider input is subsampled by an integer
        /// factor.
        /// </summary>
        private const int MaxSendWidth = 1280;

        private readonly Process mProcess;
        private readonly BinaryStreamCodec mCodec;
        /// <summary>
        /// The buffer is filled by the asynchronous error-reading callback and read in DetectPoses,
        /// so both sides lock on it.
        /// </summary>
        private readonly StringBuilder mErrorOutput = new StringBuilder();

        private bool mDisposed;

        /// <param name="maxPeople">Maximum number of people to detect.</param>
        /// <param name="live">True for a live tracking worker.</param>
        public PoseTracker(int maxPeople = 4, bool live = false)
        {
            mProcess = PythonProcessLauncher.RunForceModule(
                "pose",
                null,
                true,
                true,
                true,
                ModuleInstaller.InstalledModulesPath);
            // The handler is attached before BeginErrorReadLine so that no error line arrives
            // without it.
            mProcess.ErrorDataReceived += OnErrorDataReceived;
            mProcess.BeginErrorReadLine();

            mCodec = new BinaryStreamCodec(
                mProcess.StandardOutput.BaseStream,
                mProcess.StandardInput.BaseStream,
                1024,
                314572800);

            // This is the first value the worker receives: -1 selects live mode, and any other
            // value is the person limit.
            mCodec.WriteInt32(live ? -1 : maxPeople);
            mCodec.Flush();
        }

        /// <summary>
        /// Detects poses in an RGB image. The image is downscaled to at most
        /// 1280 pixels wide before being sent to the worker. Image coordinates
        /// are scaled back to the caller's image space.
        /// </summary>
        public Pose2[] DetectPoses(
            int width,
            int height,
            byte[] rgb,
            Matrix3x4 matrix,
            int imageVersion = 0)
        {
            if (mDisposed)
            {
                throw new ObjectDisposedException(nameof(PoseTracker));
            }

            // For example, a width of 3000 gives ceil(2.34) = 3 and a 1000-pixel image, 1280 gives
            // 1 and no copy, and 1281 gives 2 and a 640-pixel image.
            int lScale = Mathf.Max(1, Mathf.CeilToInt(width / (float)MaxSendWidth));
            (int lSendWidth, int lSendHeight, byte[] lSendData) = lScale != 1
                ? Downscale(width, height, rgb, lScale)
                : (width, height, rgb);

            try
            {
                // Sending true starts one detection request; Dispose sends false to end the
                // session.
                mCodec.WriteBool(true);

                for (int lRow = 0; lRow < 3; lRow++)
                {
                    for (int lColumn = 0; lColumn < 3; lColumn++)
                    {
                        // Only the left 3×3 block is sent. Rows 0 and 1 are divided by lScale so
                        // their output shrinks by the same factor as the sent image, and row 2 is
                        // left unchanged.
                        mCodec.WriteDouble(
                            lRow < 2 ? matrix[lRow, lColumn] / lScale : matrix[lRow, lColumn]);
                    }
                }

                new ImageChunk
                {
                    Height = lSendWidth,
                    Width = lSendHeight,
                    Pixels = lSendData,
                    Index = imageVersion,
                }.Write(mCodec);

                mCodec.Flush();

                // The reply must be read in exactly the worker's order: the count, then for each
                // person 33 (x, y) pairs, 33 (x, y, z) triples and 33 visibilities.
                int lCount = mCodec.ReadInt32();
                Pose2[] rPeople = new Pose2[lCount];
                for (int lPerson = 0; lPerson < lCount; lPerson++)
                {
                    Pose2 lPose = new Pose2();
                    for (int lIndex = 0; lIndex < LandmarkCount; lIndex++)
                    {
                        // Multiplying by lScale maps points from the subsampled image back to the
                        // caller's pixel grid; world points are not rescaled.
                        lPose.ImagePoints[lIndex] = new Vector2(
                            mCodec.ReadSingle(),
                            mCodec.ReadSingle()) * lScale;
                    }

                    for (int lIndex = 0; lIndex < LandmarkCount; lIndex++)
                    {
                        lPose.WorldPoints[lIndex] = new Vector3(
                            mCodec.ReadSingle(),
                            mCodec.ReadSingle(),
                            mCodec.ReadSingle());
                    }

                    for (int lIndex = 0; lIndex < LandmarkCount; lIndex++)
                    {
                        lPose.Visibilities[lIndex] = mCodec.ReadSingle();
                    }

                    rPeople[lPerson] = lPose;
                }

                return rPeople;
            }
            catch (Exception lException) when (lException is not ObjectDisposedException)
            {
                // Any failure other than disposal kills the worker, waits up to 2 seconds, and
                // rethrows with the collected error text as the message.
                if (!mProcess.HasExited) mProcess.Kill();
                mProcess.WaitForExit(2000);
                string lError;
                lock (mErrorOutput)
                {
                    lError = mErrorOutput.ToString();
                }
                throw new WrapperException(lError, lException);
            }
        }

        /// <summary>
        /// Uses nearest-neighbour subsampling: each output pixel copies the top-left pixel of a
        /// scale × scale block, and columns or rows left over from the integer division are
        /// dropped. The returned array is the shared mDownscaleBuffer, which is reallocated only
        /// when the output size changes, so the next call overwrites its contents.
        /// </summary>
        private (int, int, byte[]) Downscale(int width, int height, byte[] rgb, int scale)
        {
            int lWidth = width / scale;
            int lHeight = height / scale;
            if (mDownscaleBuffer.Length != lWidth * lHeight * 3)
            {
                mDownscaleBuffer = new byte[lWidth * lHeight * 3];
            }

            for (int lRow = 0; lRow < lHeight; lRow++)
            {
                int lSourceIndex = lRow * scale * width * 3;
                int lDestinationIndex = lRow * lWidth * 3;
                for (int lColumn = 0; lColumn < lWidth; lColumn++)
                {
                    mDownscaleBuffer[lDestinationIndex] = rgb[lSourceIndex];
                    mDownscaleBuffer[lDestinationIndex + 1] = rgb[lSourceIndex + 1];
                    mDownscaleBuffer[lDestinationIndex + 2] = rgb[lSourceIndex + 2];
                    lDestinationIndex += 3;
                    lSourceIndex += scale * 3;
                }
            }

            return (lWidth, lHeight, mDownscaleBuffer);
        }
        private byte[] mDownscaleBuffer = System.Array.Empty<byte>();

        public void Dispose()
        {
            // A repeated call returns at once without touching the process again.
            if (mDisposed)
            {
                return;
            }

            mDisposed = true;

            try
            {
                // Sends false to ask the worker to exit, then kills it if it is still running
                // after 2 seconds.
                if (!mProcess.HasExited)
                {
                    mCodec.WriteBool(false);
                    mCodec.Flush();

                    if (!mProcess.WaitForExit(2000))
                    {
                        mProcess.Kill();
                    }
                }
            }
            catch (Exception)
            {
                // If a write or wait fails during shutdown, the worker is still ended before the
                // codec and process are disposed.
                if (!mProcess.HasExited) mProcess.Kill();
            }

            mCodec.Dispose();
            mProcess.Dispose();
        }

        private void OnErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // A null line marks the end of the error stream.
            if (e.Data == null)
            {
                return;
            }

            lock (mErrorOutput)
            {
                if (mErrorOutput.Length > MaxErrorLength)
                {
                    // Dropping the older half keeps the most recent output while holding the
                    // buffer near MaxErrorLength characters.
                    mErrorOutput.Remove(0, mErrorOutput.Length / 2);
                }

                mErrorOutput.AppendLine(e.Data);
            }
        }
    }
}
