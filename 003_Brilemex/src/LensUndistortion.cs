/*
 * Maps a texture coordinate in 0..1 space to its undistorted position, using a camera
 * calibration's intrinsics and five distortion coefficients. It converts the coordinate to
 * normalized camera coordinates, then refines them by fixed-point iteration that inverts the
 * radial and tangential distortion model. Finally it converts the result back to 0..1 space. The
 * only method is private, so it is callable only within this class.
 */
namespace Brilemex
{
    using UnityEngine;

    public static class LensUndistortion
    {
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

            // UV times image size gives pixels, and subtracting the principal point and dividing
            // by focal length normalizes them; tempX and tempY keep the distorted starting point
            // that every pass reuses.
            var mappedX = (normalizedUVVector.x * calibrationDataset.Width - cx) / fx;
            var tempX = mappedX;
            var mappedY = (normalizedUVVector.y * calibrationDataset.Height - cy) / fy;
            var tempY = mappedY;

            // Each pass re-estimates the point as (distorted minus tangential term) divided by the
            // radial factor, both taken at the current estimate; with only k1 = 0.1 and a start of
            // (0.5, 0), r2 = 0.25 and x becomes 0.5 / 1.025 ≈ 0.4878.
            for (var i = 0; i < maximumIteration; i++)
            {
                var r2 = mappedX * mappedX + mappedY * mappedY;
                // Reciprocal of the radial factor 1 + k1 r² + k2 r⁴ + k3 r⁶, where r2 is r².
                var inverseRadialFactor = 1 / (1 + k1 * r2 + k2 * r2 * r2 + k3 * r2 * r2 * r2);

                var tangentialX = 2 * p1 * mappedX * mappedY + p2 * (r2 + 2 * mappedX * mappedX);
                var tangentialY = p1 * (r2 + 2 * mappedY * mappedY) + 2 * p2 * mappedX * mappedY;

                mappedX = (tempX - tangentialX) * inverseRadialFactor;
                mappedY = (tempY - tangentialY) * inverseRadialFactor;
            }

            // Reverses the normalization back into 0..1 space; the cast to float is needed because
            // Vector2 stores floats.
            return new Vector2(
                (float)((mappedX * fx + cx) / calibrationDataset.Width),
                (float)((mappedY * fy + cy) / calibrationDataset.Height));
        }
    }
}
