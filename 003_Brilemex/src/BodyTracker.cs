/*
 * Runs body tracking on a range of video frames by driving a Python model process over a binary
 * stream, then turns its reply into pose frames. TrackVideoAsync finds the install root, acquires
 * a server and calls Analyze on a worker thread. On success the server is released for reuse, and
 * on failure or cancellation it is killed. Analyze writes a command, optional camera intrinsics
 * and flags, then one record per source frame and a closing false flag. It then reads progress
 * messages until a zero tag, followed by the pose frames and a Harmony status pair.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brilemex.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    public static class BodyTracker
    {
        /// <summary>
        /// First int32 Analyze writes on the stream, ahead of the intrinsics flag.
        /// </summary>
        const int V3_COMMAND = 6;
        const int VALUES_PER_JOINT = 3;
        /// <summary>
        /// Floats per received pose frame: 6 for the two leading vectors, 57 joints times 3
        /// (indices 6 to 176), then two trailing scalars at 177 and 178.
        /// </summary>
        const int POSE_FLOAT_COUNT = 179;
        /// <summary>
        /// Length of each joint rotation array; index 0 is never filled by Analyze and stays a zero
        /// vector.
        /// </summary>
        const int SMPLX_JOINT_COUNT = 58;

        // Frames per second tracked when draft tracking is on.
        const double V3_DETECTION_FPS = 15.0;

        public static string InstallFolder => Path.Combine(ModuleInstaller.InstalledModulesPath, "Geppetto3");

        public static string InstallPathFile => Path.Combine(ModuleInstaller.InstalledModulesPath, "Geppetto3.path");

        /// <summary>
        /// Tries three sources in order and returns the first valid one: the environment variable,
        /// the install folder, then each line of the path file; if none qualifies, or the file
        /// can't be read, it returns null.
        /// </summary>
        public static string FindInstallRoot()
        {
            string fromEnvironment = Environment.GetEnvironmentVariable("BRILEMEX_GEPPETTO3_ROOT");
            if (IsValidRoot(fromEnvironment))
                return fromEnvironment.Trim();
            if (IsValidRoot(InstallFolder))
                return InstallFolder;
            try
            {
                if (File.Exists(InstallPathFile))
                {
                    foreach (string line in File.ReadAllLines(InstallPathFile))
                    {
                        // Whitespace is trimmed before the quotes, so a line like  "D:\models"
                        // still yields a usable path.
                        string candidate = line.Trim().Trim('"');
                        if (IsValidRoot(candidate))
                            return candidate;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return null;
        }

        /// <summary>
        /// Re-runs the full lookup, including file and directory checks, on every read.
        /// </summary>
        public static bool IsInstalled => FindInstallRoot() != null;

        /// <summary>
        /// Tracks the body in the selected video range with SAM 3D Body and returns the tracked poses.
        ///
        /// The Python model stays loaded after a successful run, so the next call doesn't start it
        /// again. It is stopped when tracking fails or is cancelled.
        ///
        /// With applyHarmony, Harmony cleans up the motion before it is returned.
        /// </summary>
        public static Task<PoseFrame[]> TrackVideoAsync(
            VideoAnimationAsset video, int videoFrom, int frameCount, Matrix3x4 intrinsics,
            IProgress<float> progressCallback = null,
            System.Threading.CancellationToken cancellationToken = default,
            IProgress<string> stageCallback = null,
            bool applyHarmony = false)
        {
            // The token is also passed to Task.Run, so a cancellation before the work starts
            // cancels the task without running it.
            return Task.Run(() => {
                var root = FindInstallRoot();
                if (root == null)
                {
                    throw new Exception(
                        "Geppetto V3 (SAM 3D Body) isn't installed. Put the fast-sam3d-body folder "
                        + "(with its checkpoints) in \"" + InstallFolder + "\", "
                        + "write its path into \"" + InstallPathFile + "\", or set"
                        + " BRILEMEX_GEPPETTO3_ROOT to it.");
                }

                // Warm is passed on so Analyze can choose between the loading message and the
                // tracking message.
                var server = GeppettoV3Server.Acquire(root);
                try {
                    var model = Analyze(
                        server.Stream, video, videoFrom, frameCount, intrinsics,
                        progressCallback, cancellationToken, stageCallback, server.Warm,
                        applyHarmony, out bool harmonyLeftUnchanged);

                    if (harmonyLeftUnchanged) {
                        // A warning, not an error: the takes are still good, just uncleaned.
                        Debug.LogWarning(
                            "Harmony couldn't clean this take, so the motion is left as tracked. "
                            + "Python's log:\n" + server.Errors);
                    }

                    // Keep Python loaded for the next take.
                    server.Release();
                    return model;
                } catch (OperationCanceledException) {
                    // The process is killed because the stream may be partway through a message;
                    // the cancellation is rethrown unchanged so callers still see
                    // OperationCanceledException.
                    server.Kill();
                    throw;
                } catch (Exception e) {
                    server.Kill();
                    // Wraps the failure with whatever Python wrote to its error output.
                    throw new Exception("Geppetto V3 failed.\n" + server.Errors, e);
                }
            }, cancellationToken);
        }
        static PoseFrame[] Analyze(
            BinaryStreamCodec stream, VideoAnimationAsset video, int videoFrom, int frameCount,
            Matrix3x4 intrinsics, IProgress<float> progressCallback,
            CancellationToken cancellationToken, IProgress<string> stageCallback,
            bool alreadyWarm,
            bool applyHarmony, out bool harmonyLeftUnchanged)
        {
            // Assigned first so the out value is set on every exit path, including exceptions.
            harmonyLeftUnchanged = false;
            stageCallback?.Report(alreadyWarm ? "Tracking the body and hands..."
                                              : "Loading the body tracking model...");

            var videoReader = VideoReader.FromVideoInfo(video, videoFrom);
            try
            {
                stream.WriteInt32(V3_COMMAND);

                double focalLength = (double)intrinsics.Cell00;
                // The focal length only counts as known when it is between 0.2 and 20 times
                // Width. For a width of 1920 that means a value strictly between 384 and 38400.
                // Outside that range only the false flag goes out, with no matrix after it.
                bool intrinsicsKnown = focalLength > 0.2 * videoReader.Width
                                    && focalLength < 20.0 * videoReader.Width;
                stream.WriteBool(intrinsicsKnown);
                if (intrinsicsKnown)
                {
                    // The nine cells go out row by row, only when the flag above was true.
                    stream.WriteDouble(intrinsics.Cell00);
                    stream.WriteDouble(intrinsics.Cell01);
                    stream.WriteDouble(intrinsics.Cell02);
                    stream.WriteDouble(intrinsics.Cell10);
                    stream.WriteDouble(intrinsics.Cell11);
                    stream.WriteDouble(intrinsics.Cell12);
                    stream.WriteDouble(intrinsics.Cell20);
                    stream.WriteDouble(intrinsics.Cell21);
                    stream.WriteDouble(intrinsics.Cell22);
                }
                // Both flags follow the intrinsics block, finger tracking first, then Harmony.
                stream.WriteBool((bool)Settings.FingerTracking);
                stream.WriteBool(applyHarmony);

                // Frame rate is derived from the length of one frame; Math.Max keeps a zero
                // duration from dividing by zero.
                double framesPerSecond =
                    1.0 / Math.Max(1e-6, (double)videoReader.FrameRate.FramesToSeconds(1));
                // With 30 fps, 30 / 15 + 0.01 floors to 2; with 29.97 it gives 2.008, still 2;
                // with 24 fps, 1.61 floors to 1; with 60 fps, 4.
                int detectStride = Math.Max(1, (int)Math.Floor(framesPerSecond / V3_DETECTION_FPS + 0.01));
                // The computed stride only becomes the default for TRACK_EVERY when draft tracking
                // is on and motion-only is off; otherwise the default is 1, and any setting below
                // 1 is raised to 1.
                bool detectStrideOverridden = Settings.DraftTracking.Value
                    && !Settings.MotionOnly.Value;
                int detectStrideEnv = ExperimentConfig.ReadIntSetting(
                    "TRACK_EVERY", detectStrideOverridden ? detectStride : 1);
                detectStrideEnv = Math.Max(1, detectStrideEnv);

                // DETECT_SIZE 0 gives the small detector and DETECT_EVERY N runs it on every N-th frame.
                bool smallDetector = ExperimentConfig.ReadIntSetting("DETECT_SIZE", 2) == 0;
                int detectEvery = Math.Max(1, ExperimentConfig.ReadIntSetting("DETECT_EVERY", 1));

                // Declared before the pipeline, so with using var the pipeline is disposed first,
                // then the detector, and the video reader last in the finally block.
                using var detector = new Detector(
                    smallDetector ? Detector.DetectorSize.Small : Detector.DetectorSize.Medium);
                // DETECT_FOLLOW equal to 1 passes true; any other value passes false.
                var personTrackingSelector = new ObjectTracker(
                    detector, ExperimentConfig.ReadIntSetting("DETECT_FOLLOW", 1) == 1);

                using var analyzer = new FramePipeline(
                    videoReader, personTrackingSelector, frameCount,
                    detectEvery, detectStrideEnv, cancellationToken);

                int frameAnalyzedCount = 0;
                // Index of the next source frame not yet written; every frame index gets exactly
                // one record, in ascending order.
                int nextIndex = 0;

                // Started and stopped around each frame's send, so it sums only the sending time
                // across all frames.
                var analyzeStopwatch = new Stopwatch();
                bool trackingAnnounced = alreadyWarm;
                // Progress for the frame-sending stage runs up to 0.7 with Harmony, or 0.8 without
                // it; Python's progress messages fill the rest.
                float trackingStageFraction = applyHarmony ? 0.7f : 0.8f;

                //process the frames
                while (analyzer.TryTakeFrame(out var analysis))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    analyzeStopwatch.Start();
                    // Writes placeholders for frames the pipeline skipped; with stride 2, when
                    // frame 2 arrives after frame 0, one placeholder is sent for frame 1.
                    SendMissingFrames(analysis.FrameIndex, ref nextIndex, stream, ref videoReader);

                    //check if we want to keep the data
                    stream.WriteBool(true); // DO SEND? -> YES

                    //send the frame image
                    stream.WriteBool(true); // DO SEND PART2? -> YES
                    new ImageChunk()
                    {
                        // Height is filled from Width and Width from Height. The reader on the
                        // Python side depends on this order, so keep it as it is unless both sides
                        // change together.
                        Height = videoReader.Width,
                        Width = videoReader.Height,
                        Pixels = analysis.Pixels,
                        Index = GetClipElapsedTime(analysis.FrameIndex, ref videoReader),
                    }.Write(stream);

                    WriteDetectionBox(stream, analysis.Detection);
                    stream.Flush();
                    analyzeStopwatch.Stop();

                    nextIndex = analysis.FrameIndex + 1;
                    // The buffer goes back to the pipeline only after its pixels have been
                    // written.
                    analyzer.ReturnBuffer(analysis);
                    frameAnalyzedCount++;
                    // When the model was cold, the tracking message waits until five frames have
                    // gone through.
                    if (!trackingAnnounced && frameAnalyzedCount >= 5)
                    {
                        trackingAnnounced = true;
                        stageCallback?.Report("Tracking the body and hands...");
                    }
                    // With frameCount 100, nextIndex 50 and fraction 0.8 this reports 0.4;
                    // Math.Max avoids dividing by zero frames.
                    progressCallback?.Report(trackingStageFraction * nextIndex / Math.Max(1, frameCount));
                }

                // Sends placeholders for trailing frames after the last analysed one, up to the
                // number of frames read.
                SendMissingFrames(analyzer.FramesRead, ref nextIndex, stream, ref videoReader);

                //then we ask Python to crunch and spit out the animation
                stream.WriteBool(false); // DO SEND? -> NO
                stream.Flush();

                PrintV3AnalysisStats(frameAnalyzedCount, analyzer.ReadTimer, analyzer.DetectTimer, analyzeStopwatch);
                Debug.Log(string.Format("Geppetto V3 tracked {0} of {1} frames (every {2}). ",
                    frameAnalyzedCount, analyzer.FramesRead, detectStrideEnv)
                    + "Person detector: " + personTrackingSelector.Describe() + ".");

                if (smallDetector || detectEvery > 1)
                {
                    Debug.Log(string.Format("Geppetto V3 detector test: {0} detector, every {1} frame(s).",
                        smallDetector ? "small" : "medium", detectEvery));
                }

                stageCallback?.Report("Cleaning up the motion...");
                int tag;
                // Tag 0 ends the loop, tag 1 carries a progress float, and tag 2 carries a stage
                // code of which only 2 is reported; any other tag throws, and TrackVideoAsync then
                // kills the server.
                while ((tag = stream.ReadInt32()) != 0) {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (tag == 1) {
                        float processed = stream.ReadSingle();
                        // With fraction 0.7 and processed 0.5 this reports 0.7 + 0.3 × 0.5 = 0.85.
                        progressCallback?.Report(trackingStageFraction + (1f - trackingStageFraction) * processed);
                    } else if (tag == 2) {
                        if (stream.ReadInt32() == 2)
                            stageCallback?.Report("Fixing glitches in the motion...");
                    } else {
                        throw new Exception($"Geppetto V3 sent an unknown message ({tag}).");
                    }
                }

                //parse the received poses
                int clipCount = stream.ReadInt32();
                // A count of zero gives an empty array, which is returned after the warning below.
                PoseFrame[] animations = new PoseFrame[clipCount];
                // One buffer is reused for all frames; its values are copied into new vectors
                // before the next frame overwrites it.
                var floatBuffer = new float[POSE_FLOAT_COUNT];
                for (int clipIndex = 0; clipIndex < clipCount; clipIndex++)
                {
                    for (int curveIndex = 0; curveIndex < POSE_FLOAT_COUNT; curveIndex++)
                        floatBuffer[curveIndex] = stream.ReadSingle();

                    var jointRotations = new Vector3[SMPLX_JOINT_COUNT];
                    for (int j = 1; j < SMPLX_JOINT_COUNT; j++)
                    {
                        // For joint 1 this is 6, for joint 57 it is 6 + 56 × 3 = 174, reading up
                        // to index 176.
                        int a = 6 + (j - 1) * VALUES_PER_JOINT;
                        jointRotations[j] = new Vector3(
                            floatBuffer[a], floatBuffer[a + 1], floatBuffer[a + 2]);
                    }

                    animations[clipIndex] = new PoseFrame(
                        new Vector3(
                            floatBuffer[0], floatBuffer[1], floatBuffer[2]),
                        new Vector3(
                            floatBuffer[3], floatBuffer[4], floatBuffer[5]),
                        jointRotations,
                        floatBuffer[177],
                        floatBuffer[178]
                    );
                }

                //did Python tidy the motion up? says what changed if so
                int harmonyStatus = stream.ReadInt32();
                // Both ints are read whatever the status, so the stream is consumed the same way
                // each time.
                int harmonyFramesChanged = stream.ReadInt32();
                if (harmonyStatus == 1)
                {
                    Debug.Log(harmonyFramesChanged == 0
                        ? "Harmony changed nothing: the motion is left as tracked."
                        : $"Harmony changed {harmonyFramesChanged} of {clipCount} frames (how much: see last_run_log.txt).");
                }
                // Status 2 is reported back so the caller can log Python's output as a warning.
                harmonyLeftUnchanged = harmonyStatus == 2;

                if (clipCount == 0)
                    Debug.LogWarning("Geppetto V3 found no person in the selected video range.");

                return animations;
            }
            finally
            {
                // Runs even when the stream or pipeline throws, so the reader is disposed on every
                // path.
                videoReader?.Dispose();
            }
        }

        static void PrintV3AnalysisStats(int frameAnalyzed, Stopwatch readElapsed, Stopwatch computeElapsed, Stopwatch analyzeStopwatch)
        {
            // Skips the log when no frame was analysed, which also avoids dividing by zero.
            if (frameAnalyzed <= 0) return;
            Debug.Log($"Geppetto V3 timing for {frameAnalyzed} frames (ms per frame): video decoding "
                + $"{readElapsed.Elapsed.TotalMilliseconds / frameAnalyzed:F0}, person detector "
                + $"{computeElapsed.Elapsed.TotalMilliseconds / frameAnalyzed:F0}, sending to Python (includes waiting for the model) "
                + $"{analyzeStopwatch.Elapsed.TotalMilliseconds / frameAnalyzed:F0}.");
        }

        /// <summary>
        /// Writes a presence flag, then the box as corners; X 10 and Width 50 send 10 and 60.
        /// </summary>
        static void WriteDetectionBox(BinaryStreamCodec stream, Detector.Detection? detection)
        {
            stream.WriteBool(detection.HasValue);
            if (!detection.HasValue) return;
            var box = detection.Value;
            stream.WriteSingle(box.X);
            stream.WriteSingle(box.Y);
            stream.WriteSingle(box.X + box.Width);
            stream.WriteSingle(box.Y + box.Height);
        }

        /// <summary>
        /// A root counts only if it is non-blank and contains a sam_3d_body folder.
        /// </summary>
        internal static bool IsValidRoot(string root)
            => !string.IsNullOrWhiteSpace(root) && Directory.Exists(Path.Combine(root, "sam_3d_body"));

        static int GetClipElapsedTime(int frameIndex, ref VideoReader videoFrameReader)
            => Mathf.RoundToInt((float)(videoFrameReader.FrameRate.FramesToSeconds(frameIndex) * 1000));

        /// <summary>
        /// Each placeholder is a true flag, a false flag and the frame's timestamp, with no image
        /// or box; it writes nothing when nextIndex has already reached frameIndex.
        /// </summary>
        static void SendMissingFrames(int frameIndex, ref int nextIndex, BinaryStreamCodec stream, ref VideoReader videoReader)
        {
            while (nextIndex < frameIndex)
            {
                stream.WriteBool(true);  // DO SEND? -> YES
                stream.WriteBool(false); // DO SEND PART2? -> No
                stream.WriteInt32(GetClipElapsedTime(nextIndex, ref videoReader));
                nextIndex++;
            }
        }
    }
}
