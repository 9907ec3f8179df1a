/*
 * Converts V44 serialized data types into their V45 forms, each through a static Upgrade that
 * copies or converts the fields of its V44 counterpart. Most types copy values one to one. Enums
 * are cast by numeric value, and reference members such as the texture bytes and the effector
 * dictionary are assigned without being cloned. SalientPose changes shape: a V44 edited pose, held
 * as a body pose plus a dictionary keyed by IK goal, is flattened into a FullHumanPose struct.
 * IntrinsicMatrix also offers a factory that builds a V44 matrix from image dimensions, which
 * Upgrade can then turn into a V45 one.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V45
{
    public sealed class ReachAnimation
    {
        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }
        public ReachTarget Target { get; set; }

        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V44.ReachAnimation old)
        {
            // Target is cast by number into ReachTarget. The intervals are mapped one by one in
            // their original order.
            return new ReachAnimation {Target = (ReachTarget) old.Target, Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()};
        }
    }

    /// <summary>
    /// As a struct it is passed by value, so Upgrade needs no null check and the caller's copy is
    /// never changed.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(V44.IntervalWithTransition old)
        {
            return new IntervalWithTransition {From = old.From, To = old.To, TransitionFrom = old.TransitionFrom, TransitionTo = old.TransitionTo};
        }
    }

    public sealed class SalientAnimation
    {
        [NotNull]
        public List<SalientPose> Poses { get; set; }
        public SalientRegion Type { get; set; }

        public static SalientAnimation Upgrade([NotNull] V44.SalientAnimation old)
        {
            // Type is cast by numeric value into SalientRegion, and each pose goes through
            // SalientPose.Upgrade in list order.
            return new SalientAnimation {Type = (SalientRegion) old.Type, Poses = old.Poses.Select(SalientPose.Upgrade).ToList()};
        }
    }

    public sealed class SalientPose
    {
        [CanBeNull]
        public FullHumanPose? EditedPose { get; set; }
        public int Frame { get; set; }
        public KeyType Type { get; set; }

        public static SalientPose Upgrade([NotNull] V44.SalientPose old)
        {
            // Upgrade(old.EditedPose) binds to the private overload below, which takes a
            // V44.EditedPose, not to this public one. When there is no edited pose the result is a
            // null FullHumanPose? rather than a default struct.
            return new SalientPose {Type = (KeyType) old.Type, Frame = old.Frame, EditedPose = old.EditedPose != null ? Upgrade(old.EditedPose) : (FullHumanPose?) null};
        }

        /// <summary>
        /// The dictionary is flattened into four named fields, so it must hold entries for
        /// LeftHand, RightHand, LeftFoot and RightFoot. A missing key makes the Dictionary indexer
        /// throw KeyNotFoundException. BodyPose goes into body unchanged.
        /// </summary>
        static FullHumanPose? Upgrade(V44.EditedPose old)
        {
            return new FullHumanPose
            {
                body = old.BodyPose,
                leftHand = old.EffectorPoses[AvatarIKGoal.LeftHand],
                rightHand = old.EffectorPoses[AvatarIKGoal.RightHand],
                leftFoot = old.EffectorPoses[AvatarIKGoal.LeftFoot],
                rightFoot = old.EffectorPoses[AvatarIKGoal.RightFoot]
            };
        }
    }

    public sealed class EditedPose
    {
        public HumanPose BodyPose { get; set; }
        [NotNull]
        public Dictionary<AvatarIKGoal, Pose> EffectorPoses { get; set; }

        public static EditedPose Upgrade([NotNull] V44.EditedPose old)
        {
            // EffectorPoses is assigned without being copied, so the V44 and V45 objects share one
            // dictionary. BodyPose is a struct and is copied by value.
            return new EditedPose {BodyPose = old.BodyPose, EffectorPoses = old.EffectorPoses};
        }
    }

    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double K3 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }

        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] V44.DistortionCoefficients old)
        {
            // The five coefficients are copied unchanged as doubles; no conversion or rounding
            // happens.
            return new DistortionCoefficients {K1 = old.K1, K2 = old.K2, P1 = old.P1, P2 = old.P2, K3 = old.K3};
        }
    }

    public sealed class IntrinsicMatrix
    {
        public double M00 { get; set; }
        public double M01 { get; set; }
        public double M02 { get; set; }
        public double M03 { get; set; }
        public double M10 { get; set; }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }

        /// <summary>
        /// Builds a V44 matrix, not a V45 one, from image size alone. M00 and M11 both take width *
        /// 0.6, so height does not affect them. M02 and M12 take half the width and half the
        /// height, M22 is 1, and every other entry is 0. For 1920x1080 this gives M00 = M11 = 1152,
        /// M02 = 960 and M12 = 540.
        /// </summary>
        public static V44.IntrinsicMatrix From(int width, int height)
        {
            return new V44.IntrinsicMatrix
            {
                M00 = width * 0.6,
                M01 = 0.0,
                M02 = width / 2.0,
                M03 = 0.0,
                M10 = 0.0,
                M11 = width * 0.6,
                M12 = height / 2.0,
                M13 = 0.0,
                M20 = 0.0,
                M21 = 0.0,
                M22 = 1.0,
                M23 = 0.0
            };
        }

        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] V44.IntrinsicMatrix old)
        {
            // All twelve entries of the 3x4 layout are copied unchanged.
            return new IntrinsicMatrix
            {
                M00 = old.M00,
                M01 = old.M01,
                M02 = old.M02,
                M03 = old.M03,
                M10 = old.M10,
                M11 = old.M11,
                M12 = old.M12,
                M13 = old.M13,
                M20 = old.M20,
                M21 = old.M21,
                M22 = old.M22,
                M23 = old.M23
            };
        }
    }

    public sealed class ExtrinsicsMatrix
    {
        public double M00 { get; set; }
        public double M01 { get; set; }
        public double M02 { get; set; }
        public double M03 { get; set; }
        public double M10 { get; set; }
        public double M11 { get; set; }
        public double M12 { get; set; }
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }
        public double M30 { get; set; }
        public double M31 { get; set; }
        public double M32 { get; set; }
        public double M33 { get; set; }

        [NotNull]
        public static ExtrinsicsMatrix Upgrade([NotNull] V44.ExtrinsicsMatrix old)
        {
            // All sixteen entries of the 4x4 layout are copied unchanged.
            return new ExtrinsicsMatrix
            {
                M00 = old.M00,
                M01 = old.M01,
                M02 = old.M02,
                M03 = old.M03,
                M10 = old.M10,
                M11 = old.M11,
                M12 = old.M12,
                M13 = old.M13,
                M20 = old.M20,
                M21 = old.M21,
                M22 = old.M22,
                M23 = old.M23,
                M30 = old.M30,
                M31 = old.M31,
                M32 = old.M32,
                M33 = old.M33
            };
        }
    }

    public sealed class SerializableTexture2D
    {
        [NotNull]
        public byte[] Bytes { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V44.SerializableTexture2D old)
        {
            // The byte array is shared rather than cloned. Width and Height are not checked
            // against its length.
            return new SerializableTexture2D {Width = old.Width, Height = old.Height, Bytes = old.Bytes};
        }
    }

    public sealed class MeshFromTexture
    {
        public float DepthFactor { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        [NotNull]
        public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull]
        public SerializableTexture2D Texture2DDepth { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V44.MeshFromTexture old)
        {
            // The depth texture is optional and stays null when absent. The colour texture is
            // required and goes through SerializableTexture2D.Upgrade with no null check.
            // Position, rotation and scale are Unity structs, copied by value.
            return new MeshFromTexture
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth != null ? SerializableTexture2D.Upgrade(old.Texture2DDepth) : null,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor
            };
        }
    }

    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V44.SerializableDirectionalLight old)
        {
            // Every member is a bool or a Unity struct, so this is a full value copy with nothing
            // shared between versions.
            return new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
        }
    }

    public sealed class FrameRate
    {
        public decimal Rate { get; set; }

        /// <summary>
        /// The parameter carries no NotNull annotation, yet a null argument throws
        /// NullReferenceException when Rate is read. Rate is a decimal and is copied exactly.
        /// </summary>
        [NotNull]
        public static FrameRate Upgrade(V44.FrameRate old)
        {
            return new FrameRate {Rate = old.Rate};
        }
    }
}
