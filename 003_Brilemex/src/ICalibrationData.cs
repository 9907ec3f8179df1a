/*
 * Supplies camera intrinsics, an image buffer with its dimensions, and settable image and world
 * landmark poses.
 */
using System.Numerics;

namespace Brilemex
{
    public interface ICalibrationData
    {
        CameraIntrinsics CameraParameters { get; }
        (int width, int height, byte[] buffer) Image { get; }
        LandmarkList DistortedImagePose { get; set;}
        LandmarkList NoisyWorldPose {get; set;}
    }
}
