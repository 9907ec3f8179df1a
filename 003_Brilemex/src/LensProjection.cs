/*
 * Projects 3D points into image pixels through a camera's 3×4 projection matrix, and in
 * ProjectPoint also through the calibration's lens distortion model. The two ReprojectionError
 * methods measure how far such a projection lands from an observed pixel. Every path multiplies
 * the homogeneous point by the matrix in Transform and then dehomogenizes the result.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;


namespace Brilemex {
  public static class LensProjection {
    public static Vector2 ProjectPoint(Vector3 point, CameraCalibration calibration, bool applyDistortion = true) {
      Matrix3x42 projection = calibration.Projection;
      HomogeneousPoint homogeneous = HomogeneousPoint.FromVector3(point);
      ProjectedPoint projected = Transform(projection, homogeneous);
      (double imageX, double imageY) = projected.Dehomogenize();
      double cx = calibration.Intrinsics.Cx;
      double cy = calibration.Intrinsics.Cy;
      double fx = calibration.Intrinsics.Fx;
      double fy = calibration.Intrinsics.Fy;
      double k1 = calibration.DistortionCoefficients.K1;
      double k2 = calibration.DistortionCoefficients.K2;
      double p1 = calibration.DistortionCoefficients.P1;
      double p2 = calibration.DistortionCoefficients.P2;
      double k3 = calibration.DistortionCoefficients.K3;
      // Subtracting the principal point and dividing by focal length moves pixels into unitless
      // normalized coordinates, where the distortion polynomial works; the return statement maps
      // back to pixels.
      double x = (imageX - cx) / fx;
      double y = (imageY - cy) / fy;
      if (applyDistortion) {
        double r2 = Math.Pow(x, 2) + Math.Pow(y, 2);
        double r4 = Math.Pow(r2, 2);
        double r6 = Math.Pow(r2, 3);
        // Radial factor from even powers of the distance to the centre: with k1 = 0.1 and every
        // other coefficient zero, x = 0.1 and y = 0 give r2 = 0.01, radial = 1.001, and x becomes
        // 0.1001.
        double radial = 1 + k1 * r2 + k2 * r4 + k3 * r6;
        // Both radial and tangential terms use the undistorted x, y and r2, so neither coordinate
        // is updated until both distorted values are known.
        double dx = x * radial + (2 * p1 * x * y + p2 * (r2 + 2 * x * x));
        double dy = y * radial + (p1 * (r2 + 2 * y * y) + 2 * p2 * x * y);
        x = dx;
        y = dy;
      }
      return new((float) (x * fx + cx), (float) (y * fy + cy));
    }

    public static Vector2 ProjectToImage(Vector3 point, Matrix3x42 projection) {
      HomogeneousPoint homogeneous = HomogeneousPoint.FromVector3(point);
      (double x, double y) = Transform(projection, homogeneous).Dehomogenize();
      return new((float) x, (float) y);
    }

    public static float ReprojectionError(Vector2 observed, Vector3 point, Matrix3x42 projection) {
      // Euclidean pixel distance with no distortion; the calibrated variant below goes through
      // ProjectPoint with distortion on.
      return (ProjectToImage(point, projection) - observed).magnitude;
    }

    public static float ReprojectionErrorWithCalibration(Vector2 observed, Vector3 point, CameraCalibration calibration) {
      return (ProjectPoint(point, calibration) - observed).magnitude;
    }

    /// <summary>
    /// Multiplies the 3×4 matrix by the four-component point, one matrix row per output component.
    /// </summary>
    private static ProjectedPoint Transform(Matrix3x42 matrix, HomogeneousPoint point) {
      return new(matrix[0, 0] * point[0] + matrix[0, 1] * point[1] + matrix[0, 2] * point[2] + matrix[0, 3] * point[3],
        matrix[1, 0] * point[0] + matrix[1, 1] * point[1] + matrix[1, 2] * point[2] + matrix[1, 3] * point[3],
        matrix[2, 0] * point[0] + matrix[2, 1] * point[1] + matrix[2, 2] * point[2] + matrix[2, 3] * point[3]);
    }
  }
}
