/*
 * Defines two value types for camera and rotation data: a rotation vector that converts to a Unity
 * quaternion, and an immutable camera calibration that bundles image size, intrinsics, distortion
 * and extrinsics. The calibration builds its projection matrix once in the constructor and derives
 * the camera position and fields of view on demand. Equality and hashing cover every stored field,
 * including the cached projection.
 */
using System;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Axis-angle rotation: the direction is the axis and the length is the angle in radians.
    /// </summary>
    public struct RotationVector
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public RotationVector(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public UnityEngine.Quaternion ToQuaternion()
        {
            var vec = new UnityEngine.Vector3(X, Y, Z);
            // The length is converted to degrees for AngleAxis; e.g. (0, 0, π/2) gives a 90°
            // rotation about Z.
            return UnityEngine.Quaternion.AngleAxis(vec.magnitude * Mathf.Rad2Deg, vec.normalized);
        }
    }

    public readonly struct CameraCalibration : IEquatable<CameraCalibration>
    {
        readonly private DistortionState distortionCoefficients;
        readonly private CameraExtrinsics extrinsics;
        readonly private double height;
        readonly private Matrix3x4 intrinsics;
        readonly private Matrix3x42 projection;

        readonly private double width;

        public CameraCalibration(double width, double height, Matrix3x4 intrinsics,
            DistortionState distortionCoefficients, CameraExtrinsics extrinsics)
        {
            this.width = width;
            this.height = height;
            this.intrinsics = intrinsics;
            this.distortionCoefficients = distortionCoefficients;
            this.extrinsics = extrinsics;

            // Projection is derived once here, so it matches the intrinsics and extrinsics passed
            // in; the struct is readonly and nothing recomputes it later.
            projection = new Matrix3x42(intrinsics, extrinsics);
        }

        /// <summary>
        /// Applies the negated transpose of the extrinsic rotation to the translation, with the
        /// output axes reversed: X uses the rotation's third column and Z its first. With an
        /// identity rotation and translation (1, 2, 3), the result is (-3, -2, -1).
        /// </summary>
        public Vector3 Position
        {
            get
            {
                double tx = Extrinsics.Tx;
                double ty = Extrinsics.Ty;
                double tz = Extrinsics.Tz;
                return new Vector3(
                    (float)(
                        -Extrinsics.R02 * tx +
                        -Extrinsics.R12 * ty +
                        -Extrinsics.R22 * tz
                    ),
                    (float)(
                        -Extrinsics.R01 * tx +
                        -Extrinsics.R11 * ty +
                        -Extrinsics.R21 * tz
                    ),
                    (float)(
                        -Extrinsics.R00 * tx +
                        -Extrinsics.R10 * ty +
                        -Extrinsics.R20 * tz
                    ));
            }
        }

        public DistortionState DistortionCoefficients => distortionCoefficients;
        public CameraExtrinsics Extrinsics => extrinsics;
        public double Height => height;

        /// <summary>
        /// Pinhole field of view in degrees, 2·atan(width / 2Fx); e.g. width 1920 and Fx 960 give
        /// 2·45° = 90°.
        /// </summary>
        public double HorizontalFieldOfView => 2 * Math.Atan2(width, 2 * intrinsics.Fx) * 180 / Math.PI;

        public Matrix3x4 Intrinsics => intrinsics;

        public Matrix3x42 Projection => projection;

        /// <summary>
        /// Same formula as the horizontal one, using height and Fy.
        /// </summary>
        public double VerticalFieldOfView => 2 * Math.Atan2(height, 2 * intrinsics.Fy) * 180 / Math.PI;

        public double Width => width;

        /// <summary>
        /// Checks the cached projection as well as the values it was built from.
        /// </summary>
        public bool Equals(CameraCalibration other)
        {
            return DistortionCoefficients.Equals(other.DistortionCoefficients)
                && Extrinsics.Equals(other.Extrinsics)
                && height.Equals(other.height)
                && intrinsics.Equals(other.intrinsics)
                && projection.Equals(other.projection)
                && width.Equals(other.width);
        }

        public override string ToString()
        {
            return $"{nameof(Width)}: {Width}, "
                + $"{nameof(Height)}: {Height}, "
                + $"{nameof(Intrinsics)}: {Intrinsics}, "
                + $"{nameof(DistortionCoefficients)}: {DistortionCoefficients}, "
                + $"{nameof(Extrinsics)}: {Extrinsics}";
        }

        public override bool Equals(object obj)
        {
            return obj is CameraCalibration other && Equals(other);
        }

        /// <summary>
        /// Hashes the same six fields that Equals compares, so equal values get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(DistortionCoefficients, Extrinsics, height, intrinsics, projection, width);
        }

        public static bool operator ==(CameraCalibration left, CameraCalibration right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CameraCalibration left, CameraCalibration right)
        {
            return !left.Equals(right);
        }
    }
}
