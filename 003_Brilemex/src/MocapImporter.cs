/*
 * Runs a snippet's motion capture as a Unity coroutine. Body tracking runs as an awaited task
 * while face tracking runs on a background task whose keys are queued as closures. Once both
 * finish, the face keys are applied on the calling thread. The body poses are then baked into the
 * clip and written frame by frame as foot contacts. If the routine ends before the face work is
 * collected, the face task is cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Brilemex.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    /// <summary>
    /// Imports motion capture for a snippet of a video track. The body is tracked first and
    /// the face is tracked in the background at the same time. The motion is then baked onto
    /// the character's clip, and the foot contacts are written into the contact schedule.
    /// </summary>
    public static class MocapImporter
    {
        public static IEnumerator CreateImportRoutine(MocapTools.SnippetRange snippet, (HumanMotionClip, FootContactSchedule, FacePose) output, IProgress<float> progressCallback = null, CancellationToken cancellationToken = default)
        {
            AnimationSet animations = snippet.Take.AnimationBundle;
            VideoAnimationAsset video = animations.Video;
            Matrix3x4 intrinsics = snippet.Take.AnimationBundle.Video.Intrinsics;
            // Converts the snippet's start and end from the animation frame rate to video frames,
            // rounding the start down and the end up.
            int videoFrom = animations.FrameRate.RebaseFloor(snippet.StartFrame, video.FrameRate);
            int durationInVideoFrames = animations.FrameRate.RebaseCeiling(snippet.EndFrame, video.FrameRate) - videoFrom;
            // Uses decimal so the product does not pick up float error; for example, 3.0 seconds
            // gives an offset of 3,000,000.
            long offsetMicroseconds = (long)Math.Round((decimal)video.FrameRate.FramesToSeconds(videoFrom) * 1000000);

            // Body tracking fills 0 to 0.8 of the reported progress and baking fills 0.8 to 1.0; a
            // bake progress of 0.5 is reported as 0.9.
            MonotonicProgress reportProgress = progressCallback is null ? null : new MonotonicProgress(progressCallback);

            bool motionOnly = (bool)Settings.MotionOnly;
            bool harmony = !motionOnly && (bool)Settings.HarmonyCleanup && HarmonyRepairer.IsAvailable;
            Debug.Log(motionOnly ? "Mocap model: Motion Only (every frame, no Harmony clean-up)."
                : "Mocap model: " + ((bool)Settings.DraftTracking ? "Fast Clean" : "Deep Clean") + (harmony ? "." : " (Harmony is switched off or not installed)."));

            // The face is tracked in the background while the body is being tracked. Its keys
            // are collected and applied on the main thread once both are done.
            CancellationTokenSource faceStop = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            List<Action> faceKeys = new List<Action>();
            Stopwatch faceWatch = new Stopwatch();
            Task faceTask = Task.Run(() =>
            {
                faceWatch.Start();
                TrackFace(video, videoFrom, durationInVideoFrames, output.Item3, faceKeys, faceStop.Token);
                faceWatch.Stop();
            }, faceStop.Token);
            // The continuation disposes the linked source, so any later Cancel on it has to
            // tolerate disposal.
            faceTask.ContinueWith(_ => faceStop.Dispose());

            Stopwatch cleanWatch = Stopwatch.StartNew();
            bool finished = false;

            PoseFrame[] clean;
            try
            {
                StatusContext.SetPrimary("Loading the body tracking model...");
                Task<PoseFrame[]> mocap = BodyTracker.TrackVideoAsync(video, videoFrom, durationInVideoFrames, intrinsics, new Progress<float>(p => reportProgress?.Report(p * 0.8f)), cancellationToken, new Progress<string>((string stage) => StatusContext.SetPrimary(stage)), harmony);
                yield return new WaitUntil(() => mocap.IsCompleted);
                clean = mocap.GetAwaiter().GetResult();
                cleanWatch.Stop();
                // An empty result ends the routine without baking; since finished is still false,
                // the finally block cancels the face task.
                if (clean.Length == 0)
                    yield break;

                // Shows this status only when body tracking has finished first and face tracking
                // is enabled.
                if (!faceTask.IsCompleted && (bool)Settings.FaceTracking)
                    StatusContext.SetPrimary("Tracking the face...");
                yield return new WaitUntil(() => faceTask.IsCompleted);
                // Rethrows any exception from the face task, including cancellation, before any
                // queued key is applied.
                faceTask.GetAwaiter().GetResult();
                // The list is read only after the task has completed, so the background thread no
                // longer writes to it.
                foreach (Action applyFaceKey in faceKeys)
                    applyFaceKey();

                finished = true;
            }
            finally
            {
                // Also runs on exceptions and when the coroutine is stopped early, because
                // disposing the iterator executes this block.
                if (!finished)
                {
                    // The continuation may already have disposed the source.
                    try { faceStop.Cancel(); } catch (ObjectDisposedException) { }
                }
            }

            StatusContext.SetPrimary("Applying the motion to your character...");
            Stopwatch applyWatch = Stopwatch.StartNew();
            yield return MotionBaker.BakeAnimation(video.FrameRate, offsetMicroseconds, clean, output.Item1, new Progress<float>(p => reportProgress?.Report(0.8f + p * 0.2f)), cancellationToken);

            decimal timeBase = (decimal)offsetMicroseconds / 1000000;
            // Writes one left and one right contact per clean frame, at the offset plus the
            // frame's time, with the planted values clamped to 0..1.
            for (int index = 0; index < clean.Length; index++)
            {
                float t = (float)(timeBase + (decimal)video.FrameRate.FramesToSeconds(index));
                output.Item2.AddContact(ToggleState.Off, new FootContactSample(t, Mathf.Clamp01(clean[index].PlantedLeft), 0f));
                output.Item2.AddContact(ToggleState.On, new FootContactSample(t, Mathf.Clamp01(clean[index].PlantedRight), 0f));
            }

            Debug.Log($"Clean timing: body and hands {cleanWatch.Elapsed.TotalSeconds:F1} s, face " +
                $"{faceWatch.Elapsed.TotalSeconds:F1} s (at the same time as the body), applying the motion to the " +
                $"character {applyWatch.Elapsed.TotalSeconds:F1} s.");
        }

        private static void TrackFace(VideoAnimationAsset video, int videoFrom, int frameCount, FacePose face, List<Action> faceKeys, CancellationToken cancellationToken)
        {
            if (!(bool)Settings.FaceTracking)
                return;

            using (BlendfaceSession session = new BlendfaceSession())
            using (VideoReader reader = VideoReader.FromVideoInfo(video, videoFrom))
            {
                // Holds three bytes per pixel and is passed by ref to each read.
                byte[] pixels = new byte[reader.Width * reader.Height * 3];
                // Cancellation ends the loop quietly instead of throwing.
                for (int index = 0; index < frameCount && !cancellationToken.IsCancellationRequested; index++)
                {
                    // Running out of video stops tracking early, and the keys collected so far are
                    // kept.
                    if (!reader.ReadFrame(ref pixels))
                        return;

                    ImageChunk chunk = new ImageChunk
                    {
                        Height = reader.Width,
                        Width = reader.Height,
                        Pixels = pixels,
                        Index = Mathf.RoundToInt(reader.FrameRate.FramesToSeconds(index) * 1000f)
                    };
                    BlendShapeWeights weights = session.Exchange(chunk);
                    // Declared inside the loop so each closure captures its own absolute video
                    // frame.
                    int frame = videoFrom + index;
                    // Frames for which the session returns no weights get no key.
                    if (weights != null)
                        faceKeys.Add(() => face.ApplyWeights(video.FrameRate.FramesToSeconds(frame), weights));
                }
            }
        }
    }
}
