/*
 * Runs camera calibration for either a recorded take at a chosen frame or a single captured pixel
 * buffer for the current project. Each public entry starts a cancellable coroutine wrapped in a
 * CoroutineRunner2 with its own Progress<float>. The routine may estimate intrinsics from a frame,
 * then may search for extrinsics using the one PoseCalibrator held by the service, and then
 * commits the result. Takes are updated through an undoable CalibrationUpdateCommand, while
 * projects write directly to the overlay capture. Progress runs from 0 to 0.5 during intrinsics
 * estimation and from 0.5 to 1 during the extrinsics search.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed class CalibrationService
    {
        /// <summary>
        /// One instance, built from the constructor's ChangeWatcher, is passed to every calibration
        /// run, so runs share its state. Each extrinsics search calls Initialize before Calibrate
        /// and Close after.
        /// </summary>
        private readonly PoseCalibrator poseCalibrator;
        /// <summary>
        /// Its IsEnabled and IsVisible flags decide, at call time, whether CalibrateFrame estimates
        /// intrinsics and whether it runs the full-body extrinsics search.
        /// </summary>
        private readonly ObservableState cache = new();

        public CalibrationService(ChangeWatcher mocapManager)
        {
            poseCalibrator = new PoseCalibrator(mocapManager);
        }

        public ObservableState Cache
        {
            get => cache;
        }

        /// <summary>
        /// Reads the single frame at the given index using the take's stored calibration. Returns
        /// true only when the tracker samples more than one pose pair, so zero or one gives false.
        /// The tracker and reader are disposed on return.
        /// </summary>
        public static bool HasPersonInFrame(PlayableTake take, int frame)
        {
            VideoAnimationAsset video = take.AnimationBundle.Video;
            using MultiCameraTracker tracker = MultiCameraTracker.Create(video.Calibration.Intrinsics, video.Calibration.Extrinsics);
            using VideoReader reader = VideoReader.FromVideoInfo(video, frame);
            byte[] pixels = reader.ReadFrame();
            return tracker.SamplePosePairs(reader.Width, reader.Height, pixels).Length > 1;
        }

        public static CameraExtrinsics CreateDefaultExtrinsics()
        {
            // Starts from the default extrinsics and sets the position to y = 1, keeping the other
            // fields. This is the result whenever no extrinsics search runs.
            CameraExtrinsics extrinsics = CameraExtrinsics.Default;
            extrinsics.Position = new UnityEngine.Vector3(0.0f, 1f, 0.0f);
            return extrinsics;
        }

        public ILoadingTask CalibrateFrame(PlayableTake take, int frame)
        {
            return StartTakeCalibration(Cache.IsEnabled, Cache.IsVisible, frame, take, poseCalibrator);
        }

        public ILoadingTask CalibratePixels(CurrentProject project, int width, int height, byte[] pixels)
        {
            // Intrinsics estimation is always on here, and the full-body search runs unless the
            // overlay is in upper-body mode.
            return StartProjectCalibration(project, true, !project.Overlay.UpperBodyMode, width, height, pixels, poseCalibrator);
        }

        static ILoadingTask StartTakeCalibration(bool estimateIntrinsics, bool fullBody, int calibrationFrame, PlayableTake take, PoseCalibrator extrinsicsStep)
        {
            Progress<float> progress = new();
            // The token goes to the routine and the source goes to the runner, which is how a run
            // is cancelled from outside.
            CancellationTokenSource cancellation = new();
            return new CoroutineRunner2(CalibrateTakeRoutine(estimateIntrinsics, fullBody, calibrationFrame, take, extrinsicsStep, progress, cancellation.Token), "Calibrating...", progress, cancellation, false);
        }

        static IEnumerator CalibrateTakeRoutine(bool estimateIntrinsics, bool fullBody, int calibrationFrame, PlayableTake take, PoseCalibrator extrinsicsStep, IProgress<float> progress = null, CancellationToken cancellation = default)
        {
            VideoAnimationAsset video = take.AnimationBundle.Video;
            // Fallback intrinsics built from the display size. They are kept when estimation is
            // off or the task does not finish successfully.
            Matrix3x4 intrinsics = Matrix3x4.FromFrameSize(video.DisplayHeight, video.DisplayWidth);
            CameraExtrinsics extrinsics = CreateDefaultExtrinsics();
            if (estimateIntrinsics)
            {
                StatusContext.SetPrimary("Working out the camera lens...");
                // Inner progress is halved, so p = 0.4 reports 0.2 overall.
                Task<Matrix3x4> task = FrameProcessor.ExtractFrameAsync(video.Path, calibrationFrame, FrameProcessor.FrameSize.Large, video.Transformation, new Progress<float>(p => progress?.Report(0.5f * p)), cancellation);
                yield return new UnityEngine.WaitUntil(() => task.IsCompleted);
                // A fault is rethrown as the task's AggregateException and a cancellation as
                // OperationCanceledException. Either one ends the coroutine before anything is
                // committed.
                if (task.IsFaulted) throw task.Exception;
                if (task.IsCanceled) throw new OperationCanceledException();
                if (task.IsCompletedSuccessfully) intrinsics = task.Result;
            }

            if (fullBody)
            {
                // This is a nested enumerator, and its result comes back through the callback that
                // overwrites the local extrinsics. Progress maps p to 0.5 + 0.5p, so 0.4 becomes
                // 0.7.
                yield return FindExtrinsicsInVideo(intrinsics, video, calibrationFrame, extrinsicsStep, value => extrinsics = value, new Progress<float>(p => progress?.Report(0.5f + 0.5f * p)), cancellation);
            }

            // The status records which path ran: FullBody when the extrinsics search ran and
            // succeeded, otherwise UpperBody with the default extrinsics.
            UndoHistory.RunCommand(CalibrationUpdateCommand.FromCamera(take, intrinsics, extrinsics, fullBody ? VideoCalibrationStatus.FullBody : VideoCalibrationStatus.UpperBody));
            UI.Notification("Calibration successful.");
        }

        static IEnumerator FindExtrinsicsInVideo(Matrix3x4 intrinsics, VideoAnimationAsset video, int calibrationFrame, PoseCalibrator extrinsicsStep, Action<CameraExtrinsics> onResult, IProgress<float> progress = null, CancellationToken cancellation = default)
        {
            CameraCalibration calibration = new CameraCalibration(video.DisplayHeight, video.DisplayWidth, intrinsics, default(DistortionState), CameraExtrinsics.Default);
            using (VideoReader reader = VideoReader.FromVideoInfo(video, calibrationFrame))
            {
                extrinsicsStep.Initialize(calibration);
                // Tries at most ten consecutive frames, starting at the calibration frame, and
                // stops early once the calibrator reports IsProcessing.
                for (int frame = 0; frame < 10 && !extrinsicsStep.IsProcessing; frame++)
                {
                    cancellation.ThrowIfCancellationRequested();
                    // Per-frame progress: the fourth frame (frame = 3) reports 0.3, which the
                    // caller maps to 0.65.
                    progress?.Report(frame / 10f);
                    StatusContext.SetPrimary(string.Format("Looking for a person (frame {0} of {1})...", frame + 1, 10));
                    // Yields once before the blocking read so the runner can resume later, which
                    // gives the status text a chance to show.
                    yield return null;

                    byte[] pixels;
                    try
                    {
                        pixels = reader.ReadFrame();
                    }
                    catch (System.IO.EndOfStreamException)
                    {
                        // Running out of video ends the search early instead of failing; the check
                        // after the loop decides the outcome.
                        break;
                    }

                    yield return extrinsicsStep.Calibrate(pixels);
                }

                extrinsicsStep.Close();
                // After Close, a false IsProcessing means no frame produced extrinsics. The thrown
                // message includes the calibrator's ErrorMessage.
                if (!extrinsicsStep.IsProcessing)
                {
                    throw new Exception("Calibration failed: " + extrinsicsStep.ErrorMessage + " Make sure one person is fully in view, head to feet, at the calibration frame, then calibrate again.");
                }

                onResult(extrinsicsStep.Result.Value);
            }
        }

        static ILoadingTask StartProjectCalibration(CurrentProject project, bool estimateIntrinsics, bool fullBody, int width, int height, byte[] pixels, PoseCalibrator extrinsicsStep)
        {
            Progress<float> progress = new();
            CancellationTokenSource cancellation = new();
            return new CoroutineRunner2(CalibrateProjectRoutine(project, estimateIntrinsics, fullBody, width, height, pixels, extrinsicsStep, progress, cancellation.Token), "Calibrating...", progress, cancellation, false);
        }

        static IEnumerator CalibrateProjectRoutine(CurrentProject currentProject, bool estimateIntrinsics, bool fullBody, int width, int height, byte[] pixels, PoseCalibrator extrinsicsStep, IProgress<float> progress = null, CancellationToken cancellation = default)
        {
            Matrix3x4 intrinsics = Matrix3x4.FromFrameSize(width, height);
            CameraExtrinsics extrinsics = CreateDefaultExtrinsics();
            if (estimateIntrinsics)
            {
                Task<Matrix3x4> task = FrameProcessor.EncodePixelsAsync(width, height, pixels, FrameProcessor.FrameSize.Large, new Progress<float>(p => progress?.Report(0.5f * p)), cancellation);
                yield return new UnityEngine.WaitUntil(() => task.IsCompleted);
                if (task.IsFaulted) throw task.Exception;
                if (task.IsCanceled) throw new OperationCanceledException();
                if (task.IsCompletedSuccessfully) intrinsics = task.Result;
            }

            if (fullBody)
            {
                yield return FindExtrinsicsInPixels(intrinsics, width, height, pixels, extrinsicsStep, value => extrinsics = value, new Progress<float>(p => progress?.Report(0.5f + 0.5f * p)), cancellation);
            }

            CameraCapture capture = currentProject.Overlay;
            VideoCalibrationStatus status = fullBody ? VideoCalibrationStatus.FullBody : VideoCalibrationStatus.UpperBody;
            CameraCapture.WebcamProfileList? profiles = currentProject.ProjectData.SelectedWebcam;
            // Passes the keyBytes of the selected webcam profile list, or null when none is
            // selected.
            capture.ApplyCalibration(status, intrinsics, extrinsics, profiles.HasValue ? profiles.GetValueOrDefault().keyBytes : null);
            UI.Notification("Calibration successful.");
        }

        static IEnumerator FindExtrinsicsInPixels(Matrix3x4 intrinsics, int width, int height, byte[] pixels, PoseCalibrator extrinsicsStep, Action<CameraExtrinsics> onResult, IProgress<float> progress = null, CancellationToken cancellation = default)
        {
            extrinsicsStep.Initialize(new CameraCalibration(width, height, intrinsics, default(DistortionState), CameraExtrinsics.Default));
            // Only the one given buffer is tried, unlike the ten-frame video search, so a single
            // miss fails the run.
            yield return extrinsicsStep.Calibrate(pixels);

            extrinsicsStep.Close();
            if (!extrinsicsStep.IsProcessing)
            {
                throw new Exception("Calibration failed: " + extrinsicsStep.ErrorMessage);
            }

            onResult(extrinsicsStep.Result.Value);
        }
    }
}
