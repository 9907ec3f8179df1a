/*
 * Estimates camera extrinsics from one image of a person. Calibrate tracks the 2D and 3D pose off
 * the main thread. It then zeroes the visibility of 3D landmarks that are out of frame or below a
 * configured visibility, and requires four listed joints to stay visible. Finally it aligns the
 * default skeleton's joints to the detected ones and stores the inverted alignment as Result.
 * Initialize must run first, because it supplies the calibration used for tracking and resets the
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public sealed class PoseCalibrator
    {
        [NotNull]
        private readonly ChangeWatcher models;

        private CameraCalibration calibration;

        public PoseCalibrator([NotNull] ChangeWatcher models)
        {
            this.models = models;
        }

        public bool IsProcessing
        {
            get;
            private set;
        }

        public CameraExtrinsics? Result
        {
            get;
            private set;
        }

        [NotNull]
        public string ErrorMessage
        {
            get;
            private set;
        } = "";

        public void Initialize(CameraCalibration newCalibration)
        {
            calibration = newCalibration;

            IsProcessing = false;
            Result = null;
            ErrorMessage = "";
        }

        public void Close()
        {
        }

        /// <summary>
        /// Runs as a coroutine: yielding WaitUntil waits for the task without blocking the caller.
        /// IsProcessing doubles as the pass flag, and each failing step clears it. On success it
        /// stays true and Result is set.
        /// </summary>
        public IEnumerator Calibrate(byte[] imagePixels)
        {
            IsProcessing = true;

            var task = Task.Run(() =>
            {
                // Track the 2d and 3d pose.
                using var tracer = MarkerTracer.Create2(calibration.Intrinsics, CameraExtrinsics.Identity);
                return tracer.TrackPose((int)calibration.Width, (int)calibration.Height, imagePixels);
            });
            yield return new WaitUntil(() => task.IsCompleted);

            // Task.Result is read only after completion, so an exception from tracking surfaces
            // here wrapped in an AggregateException.
            var (pose2d, pose3d) = task.Result;

            if (!pose3d.ContainsPerson())
            {
                IsProcessing = false;
                ErrorMessage = "Failed to detect a person in the frame.";
            }

            if (IsProcessing)
            {
                // The order matters: both passes only set visibilities to 0, and AllVisible
                // rejects any listed joint at 0 or below.
                RemoveOutOfFrameLandmarks(calibration, pose2d, ref pose3d);
                ClearLowVisibilityLandmarks(ref pose3d);
                if (!AllVisible(pose3d))
                {
                    IsProcessing = false;
                    ErrorMessage = "Not all joints are visible.";
                }
            }

            // Compute the calibration.
            if (IsProcessing)
            {
                var calibrationMatrix = ProcrustesAlignment.AlignPair(
                    ToMatrix(Skeleton.Default),
                    ToMatrix(pose3d),
                    1e-08,
                    1024,
                    true
                );

                // Maps from detected pose to default skeleton; each element is checked for NaN or
                // infinity before use.
                var inverse = (CameraExtrinsics)calibrationMatrix.inverse;

                // Check for invalid values.
                for (int i = 0; i < inverse.Length; i++)
                {
                    if (double.IsNaN(inverse[i]) || double.IsInfinity(inverse[i]))
                    {
                        Debug.LogError($"Calibration contains invalid values: {inverse}");
                        IsProcessing = false;
                    }
                }

                if (IsProcessing)
                {
                    // The bottom row is forced to 0, 0, 0, 1, whatever the inverse held there.
                    Result = new CameraExtrinsics(
                        inverse.M00, inverse.M01, inverse.M02,
                        inverse.M03, inverse.M10, inverse.M11,
                        inverse.M12, inverse.M13, inverse.M20,
                        inverse.M21, inverse.M22, inverse.M23,
                        0d, 0d, 0d, 1d);
                }
            }
        }

        /// <summary>
        /// These indices serve both the visibility check and the rows of ToMatrix, so one order
        /// pairs the rows of the two aligned matrices.
        /// </summary>
        private static readonly IReadOnlyList<int> joints = new List<int>
        {
            16,
            17,
            1,
            2
        };

        private static bool AllVisible(Skeleton pose)
        {
            foreach (int index in joints)
            {
                if (pose[index].Visibility <= 0f)
                {
                    return false;
                }
            }

            return true;
        }

        private static void ClearLowVisibilityLandmarks(ref Skeleton pose)
        {
            Settings.FloatSetting threshold = Settings.MinimumLandmarkVisibilityForHumanBasedCalibration;

            for (int i = 0; i < pose.Count; i++)
            {
                if (pose[i].Visibility < (float)threshold)
                {
                    pose[i] = new Landmark(pose[i].Position, 0f);
                }
            }
        }

        /// <summary>
        /// A landmark is out of frame when its 2D coordinate is negative or exceeds the size minus
        /// one. For a width of 640, X = 639.5 exceeds 639, so the 3D landmark at the same index
        /// keeps its position but gets visibility 0.
        /// </summary>
        private static void RemoveOutOfFrameLandmarks(CameraCalibration calibration, Skeleton pose2d, ref Skeleton pose3d)
        {
            const double border = 1d;

            for (int i = 0; i < pose2d.Count; i++)
            {
                if (pose2d[i].X < 0f
                    || pose2d[i].X > calibration.Width - border
                    || pose2d[i].Y < 0f
                    || pose2d[i].Y > calibration.Height - border
                )
                {
                    pose3d[i] = new Landmark(pose3d[i].Position, 0f);
                }
            }
        }

        [NotNull]
        private static double[,] ToMatrix(Skeleton pose)
        {
            // Builds one row per listed joint (4 x 3), each holding the negated position's x, y
            // and z.
            var result = new double[joints.Count, 3];
            for (int i = 0; i < joints.Count; i++)
            {
                var joint = NegationHelper.NegateVector(pose[joints[i]].Position);
                result[i, 0] = joint.x;
                result[i, 1] = joint.y;
                result[i, 2] = joint.z;
            }

            return result;
        }
    }
}
