namespace Brilemex
{
    using UnityEngine;

    public static class LensUndistortion
    {
        /// <summary>
        /// Inverts the radial and tangential distortion model by fixed-point iteration, starting
        /// from the distorted point itself; more iterations bring it closer to the exact inverse.
        /// </summary>
        private static Vector2 Undistort(
            Vector2 normalizedUVVector,
            CameraCalibration calibrationDataset,
            int maximumIteration = 3)
        {
            var k1 = calibrationDataset.DistortionCoefficients.K1;
            var k2 = calibrationDataset.DistortionCoefficients.K2;
            var p1 = calibrationDataset.DistortionCoefficients.P1;
            var p2 = calibrationDataset.DistortionCoefficients.P2;
            var k3 = calibrationDataset.DistortionCoefficients.K3;
            var fx = calibrationDataset.Intrinsics.Fx;
            var fy = calibrationDataset.Intrinsics.Fy;
            var cx = calibrationDataset.Intrinsics.Cx;
            var cy = calibrationDataset.Intrinsics.Cy;

            // Converts normalized UV to pixels, then to camera-plane coordinates by subtracting
            // the principal point and dividing by focal length.
            var mappedX = (normalizedUVVector.x * calibrationDataset.Width - cx) / fx;
            // The distorted point is kept fixed across iterations; only the estimate is refined.
            var tempX = mappedX;
            var mappedY = (normalizedUVVector.y * calibrationDataset.Height - cy) / fy;
            var tempY = mappedY;

            for (var i = 0; i < maximumIteration; i++)
            {
                var a1 = mappedX * mappedX + mappedY * mappedY;
                // Reciprocal of the radial factor 1 + k1 r² + k2 r⁴ + k3 r⁶, where a1 is r².
                var a2 = 1 / (1 + k1 * a1 + k2 * a1 * a1 + k3 * a1 * a1 * a1);

                var a3 = 2 * p1 * mappedX * mappedY + p2 * (a1 + 2 * mappedX * mappedX);
                var a4 = p1 * (a1 + 2 * mappedY * mappedY) + 2 * p2 * mappedX * mappedY;

                mappedX = (tempX - a3) * a2;
                mappedY = (tempY - a4) * a2;
            }

            // Maps back through the intrinsics and divides by the image size to return to
            // normalized UV.
            return new Vector2(
                (float)((mappedX * fx + cx) / calibrationDataset.Width),
                (float)((mappedY * fy + cy) / calibrationDataset.Height));
        }
    }
}
