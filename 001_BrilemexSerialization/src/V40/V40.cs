/*
 * Converts V39 serialized types to their V40 shapes. Each type has a static Upgrade that takes its
 * V39 counterpart and returns a new object. Most of these copy fields one for one and call nested
 * types' Upgrade methods for sub-objects and list elements. Clip carries the structural change:
 * the V39 list of salient animations tagged by type becomes four fixed properties for body, face,
 * left fingers and right fingers. Enum fields for reach target, salient region and key type are
 * converted by casting the V39 value, so their numeric values pass across unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

#pragma warning disable 1591

namespace Brilemex.Serialization.V40
{
    public sealed class Clip
    {
        public int Begin { get; set; }
        public int CroppedEnd { get; set; }
        public int CroppedStart { get; set; }
        [NotNull]
        public List<int> GroupIds { get; set; }
        public int Id { get; set; }
        public bool IsPose { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull]
        public string Name { get; set; }
        public Vector3 PositionOffset { get; set; }
        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }
        public Vector3 RotationOffset { get; set; }
        [NotNull]
        public SalientAnimation SalientBody { get; set; }
        [NotNull]
        public SalientAnimation SalientFace { get; set; }
        [NotNull]
        public SalientAnimation SalientLeftFingers { get; set; }
        [NotNull]
        public SalientAnimation SalientRightFingers { get; set; }
        public int TakeReferenceId { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V39.Clip old)
        {
            return new Clip
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = V40.RecordingSettings.Upgrade(old.RecordingSettings),
                TakeReferenceId = old.TakeReferenceId,
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,

                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientBody = UpgradeSalientAnimation(old.SalientAnimations, V39.SalientAnimationType.Body),
                SalientFace = UpgradeSalientAnimation(old.SalientAnimations, V39.SalientAnimationType.Face),
                SalientLeftFingers = UpgradeSalientAnimation(old.SalientAnimations, V39.SalientAnimationType.LeftHand),
                SalientRightFingers = UpgradeSalientAnimation(old.SalientAnimations, V39.SalientAnimationType.RightHand),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset
            };
        }

        /// <summary>
        /// Returns the first V39 animation whose Type equals region, converted to V40; later
        /// entries of the same type are ignored. When nothing matches, it builds an empty animation
        /// for that region instead. This means the NotNull salient properties of Clip are never
        /// left null.
        /// </summary>
        private static SalientAnimation UpgradeSalientAnimation(
            IReadOnlyList<V39.SalientAnimation> animations,
            V39.SalientAnimationType region)
        {
            var animation = animations.FirstOrDefault(a => a.Type == region);

            if (animation == null)
            {
                // An empty animation tagged with the requested region, so the converted result has
                // an empty Poses list rather than a missing animation.
                animation = new V39.SalientAnimation {Poses = new List<V39.SalientPose>(), Type = region};
            }

            return SalientAnimation.Upgrade(animation);
        }
    }

    public sealed class ReachAnimation
    {
        [NotNull]
        public List<IntervalWithTransition> Intervals { get; set; }
        public ReachTarget Target { get; set; }

        [NotNull]
        public static ReachAnimation Upgrade([NotNull] V39.ReachAnimation old)
        {
            return new ReachAnimation
            {
                Target = (ReachTarget) old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
        }
    }

    public struct IntervalWithTransition
    {
        public float From { get; set; }
        public float To { get; set; }
        public float TransitionFrom { get; set; }
        public float TransitionTo { get; set; }

        /// <summary>
        /// Copies all four bounds unchanged. No ordering between From, To and the transition bounds
        /// is checked here.
        /// </summary>
        public static IntervalWithTransition Upgrade(V39.IntervalWithTransition old)
        {
            return new IntervalWithTransition
            {
                From = old.From,
                To = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo = old.TransitionTo
            };
        }
    }

    public sealed class SalientAnimation
    {
        [NotNull]
        public List<SalientPose> Poses { get; set; }
        public SalientRegion Type { get; set; }

        /// <summary>
        /// Type is cast to SalientRegion by its numeric value, and each pose is converted in its
        /// original order.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] V39.SalientAnimation old)
        {
            return new SalientAnimation
            {
                Type = (SalientRegion) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
        }
    }

    public sealed class SalientPose
    {
        public int Frame { get; set; }
        public KeyType Type { get; set; }

        /// <summary>
        /// Frame is copied, and the key type is cast to the V40 KeyType by its numeric value.
        /// </summary>
        public static SalientPose Upgrade([NotNull] V39.SalientPose old)
        {
            return new SalientPose
            {
                Type = (KeyType) old.Type,
                Frame = old.Frame
            };
        }
    }

    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull]
        public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Height { get; set; }
        [NotNull]
        public IntrinsicMatrix IntrinsicMatrix { get; set; }
        public bool IsBuiltInPreset { get; set; }
        [NotNull]
        public string PresetName { get; set; }
        public int Width { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V39.IntrinsicsCalibrationPreset old)
        {
            return new IntrinsicsCalibrationPreset
            {
                IntrinsicMatrix = V40.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = V40.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset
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
        public static SerializableTexture2D Upgrade([NotNull] V39.SerializableTexture2D old)
        {
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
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
        public static MeshFromTexture Upgrade([NotNull] V39.MeshFromTexture old)
        {
            return new MeshFromTexture
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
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
        public static SerializableDirectionalLight Upgrade([NotNull] V39.SerializableDirectionalLight old)
        {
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
        /// <summary>
        /// Held as a decimal, and Upgrade copies it without conversion.
        /// </summary>
        public decimal Rate { get; set; }

        [NotNull]
        public static FrameRate Upgrade(V39.FrameRate old)
        {
            return new FrameRate
            {
                Rate = old.Rate
            };
        }
    }
}
