/*
 * Converts a V45 timeline and the objects under it into the V46 shapes. Timeline.Upgrade rebuilds
 * its tracks and annotations, Track.Upgrade rebuilds its clips, and Clip.Upgrade fans out into
 * reach animations, salient animations down to individual poses, and per-key lists of Euler
 * rotations, so one call on the timeline converts that whole branch. The camera matrices,
 * textures, mesh, light and frame rate types have Upgrade methods of their own that
 * Timeline.Upgrade does not reach. Enums cross over by integer cast. Arrays, dictionaries and
 * lists that are assigned rather than rebuilt stay shared with the V45 objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{
    public sealed class Timeline
    {
        [NotNull] public List<Annotation> Annotations { get; set; }

        public float CurrentTime { get; set; }

        public int? In { get; set; }

        public int? Out { get; set; }

        [NotNull] public List<Track> Tracks { get; set; }

        /// <summary>
        /// Select keeps track and annotation order, so indexes into either list still point at the
        /// same items after the upgrade.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] Serialization.V45.Timeline old) => new Timeline
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out
        };
    }

    public sealed class Annotation
    {
        public int Frame { get; set; }
        /// <summary>
        /// The jagged array is assigned by reference, so the V46 annotation and the V45 one share
        /// the same point arrays.
        /// </summary>
        [NotNull] public Vector2[][] Lines { get; set; }
        [NotNull] public string Message { get; set; }

        [NotNull]
        public static Annotation Upgrade([NotNull] Serialization.V45.Annotation old) => new Annotation
        {
            Frame = old.Frame,
            Message = old.Message,
            Lines = old.Lines
        };
    }

    public sealed class Track
    {
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Locked { get; set; }
        [NotNull] public string Name { get; set; }
        public bool ReachTracksExpanded { get; set; }
        public bool SalientBodyExpanded { get; set; }
        public bool SalientFaceExpanded { get; set; }
        public bool SalientLeftHandExpanded { get; set; }
        public bool SalientRightHandExpanded { get; set; }
        public bool Sampling { get; set; }
        public bool SamplingClean { get; set; }
        public bool SamplingAudio { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// The clip list is rebuilt in order through Clip.Upgrade. The sampling, lock, visibility
        /// and expand flags are copied one for one.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] Serialization.V45.Track old) => new Track
        {
            Name = old.Name,
            Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            Sampling = old.Sampling,
            SamplingClean = old.SamplingClean,
            Locked = old.Locked,
            Visible = old.Visible,
            SamplingAudio = old.SamplingAudio,
            ReachTracksExpanded = old.ReachTracksExpanded,
            SalientBodyExpanded = old.SalientBodyExpanded,
            SalientFaceExpanded = old.SalientFaceExpanded,
            SalientLeftHandExpanded = old.SalientLeftHandExpanded,
            SalientRightHandExpanded = old.SalientRightHandExpanded
        };
    }

    public sealed class EulerRotation
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        /// <summary>
        /// Order, System and Unit are converted from the V45 enums by integer cast, so a value such
        /// as 2 stays 2 even if the new enum gives it no name.
        /// </summary>
        public RotationOrder Order { get; set; }

        public CoordinateSystem System { get; set; }
        public RotationUnit Unit { get; set; }

        /// <summary>
        /// Unlike most Upgrade methods here it carries no NotNull annotation, yet it always returns
        /// a new object and throws on a null old rotation when reading old.X.
        /// </summary>
        public static EulerRotation Upgrade([NotNull] Serialization.V45.EulerRotation old) => new EulerRotation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Order = (RotationOrder) old.Order,
            System = (CoordinateSystem) old.System,
            Unit = (RotationUnit) old.Unit
        };
    }

    public sealed class Clip
    {
        public int Begin { get; set; }
        public int CroppedEnd { get; set; }
        public int CroppedStart { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public int Id { get; set; }
        public bool IsPose { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public string Name { get; set; }
        public Vector3 PositionOffset { get; set; }
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }
        public Vector3 RotationOffset { get; set; }
        [NotNull] public SalientAnimation SalientBody { get; set; }
        [NotNull] public SalientAnimation SalientFace { get; set; }
        [NotNull] public SalientAnimation SalientLeftFingers { get; set; }
        [NotNull] public SalientAnimation SalientRightFingers { get; set; }
        /// <summary>
        /// Keyed by int, with a list of rotations per key. Upgrade builds a new dictionary and new
        /// lists with the same keys, upgrading each rotation in order.
        /// </summary>
        [NotNull] public Dictionary<int, List<EulerRotation>> AvatarPoseOffsets { get; set; }
        public int TakeReferenceId { get; set; }
        public float TransitionDuration { get; set; }
        public float ReachDuration { get; set; }
        public float ReleaseDuration { get; set; }
        /// <summary>
        /// Not read from the old clip; every clip upgraded here starts with curve fitting off.
        /// </summary>
        public bool IsCurveFittingEnabled { get; set; }

        /// <summary>
        /// GroupIds and RestingFaceBlendShapes are assigned by reference and stay shared with the
        /// V45 clip. ReachAnimations, the four salient animations and AvatarPoseOffsets are rebuilt
        /// as new objects. ToDictionary cannot meet duplicate keys here, because it reads them from
        /// an existing dictionary.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] Serialization.V45.Clip old) => new Clip
        {
            Id = old.Id,
            Name = old.Name,
            CroppedStart = old.CroppedStart,
            CroppedEnd = old.CroppedEnd,
            RecordingSettings = V46.RecordingSettings.Upgrade(old.RecordingSettings),
            TakeReferenceId = old.TakeReferenceId,
            BrilemexId = old.BrilemexId,
            Begin = old.Begin,
            GroupIds = old.GroupIds,
            IsPose = old.IsPose,
            RestingFaceBlendShapes = old.RestingFaceBlendShapes,
            ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
            SalientBody = SalientAnimation.Upgrade(old.SalientBody),
            SalientFace = SalientAnimation.Upgrade(old.SalientFace),
            SalientLeftFingers = SalientAnimation.Upgrade(old.SalientLeftFingers),
            SalientRightFingers = SalientAnimation.Upgrade(old.SalientRightFingers),
            RotationOffset = old.RotationOffset,
            PositionOffset = old.PositionOffset,
            AvatarPoseOffsets = old.AvatarPoseOffsets
                .ToDictionary(p => p.Key, p => p.Value.Select(EulerRotation.Upgrade).ToList()),
            TransitionDuration = old.TransitionDuration,
            ReachDuration = old.ReachDuration,
            ReleaseDuration = old.ReleaseDuration,
            IsCurveFittingEnabled = false
        };
    }

    public sealed class ReachAnimation
    {
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }
        public ReachTarget Target { get; set; }

        /// <summary>
        /// Target crosses by enum cast, and the intervals are rebuilt in their original order.
        /// </summary>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] Serialization.V45.ReachAnimation old) => new ReachAnimation
        {
            Target = (ReachTarget) old.Target,
            Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
        };
    }

    /// <summary>
    /// A struct, so Upgrade receives and returns copies and has no null case to handle.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        public static IntervalWithTransition Upgrade(Serialization.V45.IntervalWithTransition old) =>
            new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
    }

    public sealed class SalientAnimation
    {
        [NotNull] public List<SalientPose> Poses { get; set; }
        public SalientRegion Type { get; set; }

        /// <summary>
        /// Type crosses by enum cast, and each pose is upgraded in order, so frame order in Poses
        /// is kept exactly as stored.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] Serialization.V45.SalientAnimation old) => new SalientAnimation
        {
            Type = (SalientRegion) old.Type,
            Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
        };
    }

    /// <summary>
    /// Public fields rather than properties. Upgrade copies the body and four effector poses as
    /// whole values.
    /// </summary>
    public struct FullHumanPose
    {
        public HumanPose body;
        public Pose leftHand;
        public Pose rightHand;
        public Pose leftFoot;
        public Pose rightFoot;

        public static FullHumanPose Upgrade(Serialization.V45.FullHumanPose old) => new FullHumanPose
        {
            body = old.body,
            leftHand = old.leftHand,
            rightHand = old.rightHand,
            leftFoot = old.leftFoot,
            rightFoot = old.rightFoot
        };
    }

    public sealed class SalientPose
    {
        /// <summary>
        /// Null when the key carries no edited pose.
        /// </summary>
        public FullHumanPose? EditedPose { get; set; }
        public int Frame { get; set; }
        public KeyType Type { get; set; }

        /// <summary>
        /// The type pattern matches only when the V45 nullable has a value, binding it to p for
        /// conversion; otherwise the explicit cast keeps the conditional typed as a nullable and
        /// yields null.
        /// </summary>
        public static SalientPose Upgrade([NotNull] Serialization.V45.SalientPose old) => new SalientPose
        {
            Type = (KeyType) old.Type,
            Frame = old.Frame,
            EditedPose = old.EditedPose is V45.FullHumanPose p ? FullHumanPose.Upgrade(p) : (FullHumanPose?) null
        };
    }

    public sealed class EditedPose
    {
        public HumanPose BodyPose { get; set; }
        /// <summary>
        /// Assigned by reference in Upgrade, so the V46 and V45 poses share one dictionary of
        /// effector poses.
        /// </summary>
        [NotNull] public Dictionary<AvatarIKGoal, Pose> EffectorPoses { get; set; }

        public static EditedPose Upgrade([NotNull] Serialization.V45.EditedPose old) => new EditedPose
        {
            BodyPose = old.BodyPose,
            EffectorPoses = old.EffectorPoses
        };
    }

    public sealed class DistortionCoefficients
    {
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double K3 { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }

        /// <summary>
        /// Copies the three radial (K) and two tangential (P) terms unchanged.
        /// </summary>
        [NotNull]
        public static DistortionCoefficients Upgrade([NotNull] Serialization.V45.DistortionCoefficients old) =>
            new DistortionCoefficients
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3
            };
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

        // Construct an intrinsic matrix with a plausible focal distance.
        // Assumes no offset compared to image and no distortion.
        public static Serialization.V45.IntrinsicMatrix From(int width, int height)
        {
            // Both focal entries scale with width, so fx equals fy. For 1920×1080 this gives M00 =
            // M11 = 1152, M02 = 960 and M12 = 540, with M22 = 1 and the fourth column zero. The
            // result is the V45 matrix type, so a V46 matrix needs a further Upgrade call.
            return new Serialization.V45.IntrinsicMatrix
            {
                M00 = width * 0.6, /** Plausible focal distance. */
                M01 = 0.0,
                M02 = width / 2.0, /** Assumes optical axis at center of image. */
                M03 = 0.0,

                M10 = 0.0,
                M11 = width * 0.6, /** Plausible focal distance. */
                M12 = height / 2.0, /** Assumes optical axis at center of image. */
                M13 = 0.0,

                M20 = 0.0,
                M21 = 0.0,
                M22 = 1.0, /* Homogeneous coordinate */
                M23 = 0.0
            };
        }

        /// <summary>
        /// Declared after From, but part of the same 3×4 layout: rows M0x to M2x, columns 0 to 3.
        /// </summary>
        public double M13 { get; set; }
        public double M20 { get; set; }
        public double M21 { get; set; }
        public double M22 { get; set; }
        public double M23 { get; set; }

        /// <summary>
        /// Copies all twelve entries unchanged; the matrix is not checked or normalised.
        /// </summary>
        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] Serialization.V45.IntrinsicMatrix old) =>
            new IntrinsicMatrix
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

    /// <summary>
    /// Holds a full 4×4 matrix, unlike the 3×4 intrinsic one. Upgrade copies all sixteen entries in
    /// row order.
    /// </summary>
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
        public static ExtrinsicsMatrix Upgrade([NotNull] Serialization.V45.ExtrinsicsMatrix old) =>
            new ExtrinsicsMatrix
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

    public sealed class SerializableTexture2D
    {
        [NotNull] public byte[] Bytes { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// Bytes is assigned by reference, so the upgraded texture shares its pixel buffer with the
        /// V45 one.
        /// </summary>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] Serialization.V45.SerializableTexture2D old) =>
            new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
    }

    public sealed class MeshFromTexture
    {
        public float DepthFactor { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        /// <summary>
        /// The only optional texture; Upgrade converts it only when present and otherwise leaves it
        /// null.
        /// </summary>
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] Serialization.V45.MeshFromTexture old) => new MeshFromTexture
        {
            Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
            Texture2DDepth = old.Texture2DDepth != null
                ? SerializableTexture2D.Upgrade(old.Texture2DDepth)
                : null,
            Position = old.Position,
            Rotation = old.Rotation,
            Scale = old.Scale,
            DepthFactor = old.DepthFactor
        };
    }

    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        /// <summary>
        /// Transform values and the Active flag are copied unchanged.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] Serialization.V45.SerializableDirectionalLight old)
            => new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale
            };
    }

    public sealed class FrameRate
    {
        public decimal Rate { get; set; }

        /// <summary>
        /// The parameter has no NotNull annotation, yet a null old still throws when reading
        /// old.Rate. The decimal rate is copied exactly, so no rounding occurs.
        /// </summary>
        [NotNull]
        public static FrameRate Upgrade(Serialization.V45.FrameRate old) => new FrameRate
        {
            Rate = old.Rate
        };
    }
}
