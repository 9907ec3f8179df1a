/*
 * Detects poses in PNG image bytes through an owned PoseTracker using the camera intrinsics, then
 * converts each detection with the extrinsics into a pair of raw and processed skeletons. The
 * tracker is created with each instance, released by Dispose, and sampling after disposal throws.
 */
using System.Linq;

namespace Brilemex
{
    public sealed class MultiCameraTracker : System.IDisposable
    {
        private const int MaxCameraLayerCount = 6;
        
        private readonly Matrix3x4 Intrinsics;
        private readonly CameraExtrinsics Extrinsics;
        /// <summary>
        /// Owned by this instance and released in Dispose.
        /// </summary>
        private readonly PoseTracker Matcher = new PoseTracker(MaxCameraLayerCount, false);
        
        public static MultiCameraTracker Create(Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
        {
            return new MultiCameraTracker(intrinsics, extrinsics);
        }
        
        public static MultiCameraTracker CreateCopy(Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
        {
            return new MultiCameraTracker(intrinsics, extrinsics);
        }
        
        
        
        public MultiCameraTracker(Matrix3x4 intrinsics, CameraExtrinsics extrinsics)
        {
            Intrinsics = intrinsics;
            Extrinsics = extrinsics;
        }
        
        public (Skeleton oglRaw, Skeleton ogl)[] SamplePosePairs(int cameraPairLayerCount, int styleIndex, byte[] png)
        {
            // Matcher is released by Dispose, so sampling afterwards must fail.
            if(disposed) throw new System.ObjectDisposedException("MultiAldatia");
            
            // ToArray runs the lazy Select right away, while Matcher is still alive.
            return Matcher
                .DetectPoses(cameraPairLayerCount, styleIndex, png, Intrinsics, 0)
                .Select(PostProcess)
                .ToArray();
        }
        
        private bool disposed;
        
        public void Dispose()
        {
            // A repeated Dispose returns early, so Matcher is disposed at most once.
            if(disposed) return;
            disposed = true;
            
            Matcher.Dispose();
        }
        
        private (Skeleton oglRaw, Skeleton ogl) PostProcess(PoseTracker.Pose2 m)
        {
            return CurveBuilder.BuildOutlines(m, Extrinsics);
        }
    }
}
