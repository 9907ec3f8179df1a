/*
 * Finds bodies in a raw image buffer with a PoseTracker and the stored intrinsics, keeps the body
 * with the largest bounding area, and turns it into a pair of Skeletons through CurveBuilder with
 * the stored extrinsics. The factory methods and the constructor differ only in the live flag
 * passed to the detector. ApplyState can swap calibration between calls. After Dispose, which also
 * disposes the owned detector, every tracking call throws.
 */
using System;
using System.Linq;

namespace Brilemex
{
    public sealed class MarkerTracer : IDisposable
    {
        private readonly PoseTracker _detector;
        private Matrix3x4 _intrinsics;
        private CameraExtrinsics _extrinsics;
        private bool _disposed;

        public static MarkerTracer Create(Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
        {
            return new MarkerTracer(intrinsics, extrinsics, false);
        }

        public static MarkerTracer Create2(Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
        {
            return new MarkerTracer(intrinsics, extrinsics, false);
        }

        public static MarkerTracer CreateLive(Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
        {
            return new MarkerTracer(intrinsics, extrinsics, true);
        }
        
        public MarkerTracer(Matrix3x4 intrinsics, CameraExtrinsics extrinsics, bool live = false)
        {
            _intrinsics = intrinsics;
            _extrinsics = extrinsics;
            _detector = new PoseTracker(4, live);
        }

        /// <summary>
        /// Replaces both values together. PredictMaps reads the fields on each call, so the next
        /// tracking call uses them.
        /// </summary>
        public void ApplyState(CameraCalibration calib)
        {
            _intrinsics = calib.Intrinsics;
            _extrinsics = calib.Extrinsics;
        }
        
        public void Flush() {}
        
        public void SetTracing(bool enabled) {}
        
        public (Skeleton, Skeleton) TrackPose(int width, int height, byte[] bytes)
        {
            return PredictMaps(width, height, bytes, 0);
        }

        public (Skeleton, Skeleton) TrackPoseAtTime(int width, int height, byte[] bytes, float timestamp, bool mirror)
        {
            // Seconds become whole milliseconds, clamped at zero and then raised by one, so this
            // path never passes 0 the way TrackPose does. The sign carries the mirror flag: 1.5 s
            // gives 1501, or -1501 when mirrored.
            int tsMs = Math.Max(0, (int)Math.Round(timestamp * 1000.0)) + 1;
            return PredictMaps(width, height, bytes, mirror ? -tsMs : tsMs);
        }

        private (Skeleton, Skeleton) PredictMaps(int width, int height, byte[] bytes, int timestampMs)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("SingleAldatia");
            }

            var bodies = _detector.DetectPoses(width, height, bytes, _intrinsics, timestampMs);
            if (bodies.Length == 0)
            {
                return (default(Skeleton), default(Skeleton));
            }
            else
            {
                // OrderByDescending is stable, so when areas tie, the body the detector listed
                // first wins.
                var body = bodies.OrderByDescending(p => p.BoundingArea()).First();
                return CurveBuilder.BuildOutlines(body, _extrinsics);
            }
        }
        
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _detector.Dispose();
        }
    }
}
