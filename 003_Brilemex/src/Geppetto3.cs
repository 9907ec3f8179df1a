/*
 * Supplies three pieces: integer settings read from a key=value text file, an immutable pose
 * record, and a two-thread frame pipeline. In the pipeline, a decoder thread reads video frames
 * and forwards every trackEvery-th frame, in a pooled buffer, to a detector thread. The detector
 * thread runs the tracker on a subset of those frames and passes each frame on to the consumer.
 * Both hand-offs use capacity-1 queues, so each stage blocks until the next one takes the frame.
 * The consumer calls TryTakeFrame repeatedly and must give each buffer back through ReturnBuffer,
 * or the decoder stalls once the pool is empty.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Brilemex {
    public static class ExperimentConfig {
        static string FilePath => Path.Combine(ModuleInstaller.InstalledModulesPath, "Geppetto3Cache", "experiments.txt");
        /// <summary>
        /// Read a key=value text file at ModuleInstaller.InstalledModulesPath/Geppetto3Cache/experiments.txt
        /// </summary>
        public static int ReadIntSetting(string name, int defaultValue) {
            try {
                if (!File.Exists(FilePath)) {
                    return defaultValue;
                }

                // The first line whose trimmed key matches wins; a line split into other than two
                // parts, such as one with two '=' signs, is skipped. For example, "steps = 40"
                // yields 40 for name "steps".
                foreach (var line in File.ReadAllLines(FilePath)) {
                    var keyValue = line.Split('=');
                    if (keyValue.Length == 2 &&
                        keyValue[0].Trim() == name &&
                        int.TryParse(keyValue[1].Trim(), out var result)) {
                        return result;
                    }
                }
            } catch (IOException) {
                // Ignore missing or locked files and fall back to defaults.
            } catch (UnauthorizedAccessException) {
                // Ignore files that cannot be read and fall back to defaults.
            }

            return defaultValue;
        }
    }

    /// <summary>
    /// Holds one pose sample: the hips position and rotation, per-joint rotations and the planted
    /// values for each side.
    /// </summary>
    public sealed class PoseFrame {
        readonly Vector3 hipsPosition;
        readonly Vector3 hipsRotation;
        readonly Vector3[] jointRotations;
        readonly float plantedLeft;
        readonly float plantedRight;

        public PoseFrame(Vector3 hipsPosition, Vector3 hipsRotation, Vector3[] jointRotations, float plantedLeft, float plantedRight) {
            this.hipsPosition = hipsPosition;
            this.hipsRotation = hipsRotation;
            this.jointRotations = jointRotations;
            this.plantedLeft = plantedLeft;
            this.plantedRight = plantedRight;
        }

        public Vector3 HipsPosition => hipsPosition;
        public Vector3 HipsRotation => hipsRotation;
        public Vector3[] JointRotations => jointRotations;
        public float PlantedLeft => plantedLeft;
        public float PlantedRight => plantedRight;
    }

    sealed class FramePipeline : IDisposable {
        public int FramesRead => framesRead;

        /// <summary>
        /// Only detection frames take a pool buffer, so at most five such frames can be held at
        /// once across the queues, the detector and the consumer.
        /// </summary>
        const int preparedFrameCount = 5;
        readonly CancellationTokenSource cancellationTokenSource;
        readonly Thread decoderThread;
        readonly Thread detectorThread;
        readonly BlockingCollection<byte[]> rgbBufferPool = new BlockingCollection<byte[]>();
        readonly BlockingCollection<FrameItem> readyToDetectQueue = new BlockingCollection<FrameItem>(1);
        readonly BlockingCollection<FrameItem> detectorQueue = new BlockingCollection<FrameItem>(1);
        Exception pipelineException;
        volatile int framesRead;
        public readonly Stopwatch ReadTimer = new Stopwatch();
        public readonly Stopwatch DetectTimer = new Stopwatch();

        public FramePipeline(
            VideoReader videoReader,
            ObjectTracker tracker,
            int frameCount,
            int detectEvery,
            int trackEvery,
            CancellationToken cancellationToken) {
            // Linked so that either the caller's token or an internal Cancel, from a thread
            // failure or Dispose, stops both threads and any waiting consumer.
            cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            int width = videoReader.Width;
            int height = videoReader.Height;
            // Each buffer holds three bytes per pixel for one full frame.
            for (int i = 0; i < preparedFrameCount; i++) {
                rgbBufferPool.Add(new byte[width * height * 3]);
            }

            decoderThread = new Thread(() => {
                try {
                    byte[] reusableBuffer = null;

                    for (int frameIndex = 0; frameIndex < frameCount; frameIndex++) {
                        cancellationTokenSource.Token.ThrowIfCancellationRequested();

                        // A trackEvery of 0 throws DivideByZeroException here; that exception is
                        // recorded and the pipeline is cancelled.
                        bool isDetectionFrame = frameIndex % trackEvery == 0;
                        // Frames that are not forwarded reuse one scratch buffer instead of
                        // drawing from the pool, so they are decoded but never reach the consumer.
                        byte[] rgbBuffer = isDetectionFrame
                            ? rgbBufferPool.Take(cancellationTokenSource.Token)
                            : reusableBuffer;

                        ReadTimer.Start();
                        // rgbBuffer is passed by ref, so ReadFrame may replace it; the buffer it
                        // returns is the one forwarded or kept for reuse.
                        bool gotFrame = videoReader.ReadFrame(ref rgbBuffer);
                        ReadTimer.Stop();
                        if (!gotFrame) {
                            break;
                        }

                        // Volatile so the consumer thread sees how many frames have been decoded
                        // so far.
                        framesRead = frameIndex + 1;

                        if (isDetectionFrame) {
                            readyToDetectQueue.Add(
                                new FrameItem {
                                    Pixels = rgbBuffer,
                                    FrameIndex = frameIndex
                                },
                                cancellationTokenSource.Token);
                        } else {
                            reusableBuffer = rgbBuffer;
                        }
                    }
                } catch (OperationCanceledException) {
                } catch (Exception exception) {
                    RecordPipelineException(exception);
                } finally {
                    // Runs on success, end of video, cancellation and failure alike, so the
                    // detector's enumeration always ends.
                    readyToDetectQueue.CompleteAdding();
                }
            }) {
                IsBackground = true,
                Name = "Geppetto V3 video reader"
            };

            detectorThread = new Thread(() => {
                try {
                    Detector.Detection? detection = null;
                    foreach (var frame in readyToDetectQueue.GetConsumingEnumerable(cancellationTokenSource.Token)) {
                        DetectTimer.Start();
                        // Indexes the forwarded frames as 0, 1, 2 and so on, and runs the tracker
                        // on every detectEvery-th one. With trackEvery 2 and detectEvery 3, frames
                        // 0 and 6 are tracked, while frames 2 and 4 reuse the detection from frame
                        // 0.
                        if (frame.FrameIndex / trackEvery % detectEvery == 0) {
                            detection = tracker.Track(frame.Pixels, width, height);
                        }
                        DetectTimer.Stop();
                        frame.Detection = detection;
                        detectorQueue.Add(frame, cancellationTokenSource.Token);
                    }
                } catch (OperationCanceledException) {
                } catch (Exception exception) {
                    RecordPipelineException(exception);
                } finally {
                    // Completing this queue is what lets TryTakeFrame return false once the video
                    // is exhausted.
                    detectorQueue.CompleteAdding();
                }
            }) {
                IsBackground = true,
                Name = "Geppetto V3 person detector"
            };

            decoderThread.Start();
            detectorThread.Start();
        }

        /// <summary>
        /// Blocks until a frame is ready. A failure recorded by either thread surfaces here as a
        /// wrapped exception, whether it arrives as a cancellation or as an empty, completed queue.
        /// The method returns false only at a clean end of the stream.
        /// </summary>
        public bool TryTakeFrame(out FrameItem frame) {
            try {
                if (detectorQueue.TryTake(out frame, Timeout.Infinite, cancellationTokenSource.Token)) {
                    return true;
                }
            } catch (OperationCanceledException) {
                if (pipelineException != null) {
                    throw new Exception("Preparing video frames for Geppetto V3 failed.", pipelineException);
                }

                throw;
            }

            if (pipelineException != null) {
                throw new Exception("Preparing video frames for Geppetto V3 failed.", pipelineException);
            }

            frame = null;
            return false;
        }

        /// <summary>
        /// Must be called once for each frame taken, after its Pixels are no longer used, so the
        /// decoder can draw from the pool again.
        /// </summary>
        public void ReturnBuffer(FrameItem frame) {
            rgbBufferPool.Add(frame.Pixels);
        }

        void RecordPipelineException(Exception exception) {
            // Keeps only the first failure; a later exception from the other thread is dropped.
            Interlocked.CompareExchange(ref pipelineException, exception, null);
            cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Cancels first so that any blocked Take or Add unblocks. The detector is joined without a
        /// limit, while the decoder gets at most five seconds before the token source is disposed.
        /// </summary>
        public void Dispose() {
            cancellationTokenSource.Cancel();
            detectorThread.Join();
            decoderThread.Join(5000);
            cancellationTokenSource.Dispose();
        }

        public sealed class FrameItem {
            public int FrameIndex;
            public Detector.Detection? Detection;
            public byte[] Pixels = Array.Empty<byte>();
        }
    }
}
