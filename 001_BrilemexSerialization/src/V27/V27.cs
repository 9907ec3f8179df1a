/*
 * Holds the version 27 filter, calibration, texture and light types, each with a static Upgrade
 * that copies a version 26 object field by field. The upgrades nest. MeshFromTexture calls
 * SerializableTexture2D.Upgrade for its color texture and its optional depth texture.
 * IntrinsicsCalibrationPreset hands its matrix and coefficients to their own Upgrade methods.
 * OneEuroFilter's BodyPart is the one enum here converted by numeric cast.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V27
{
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V26.KeyframeReductionFilter old) =>
            new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
    }

    /// <summary>
    /// This type has no fields, so Upgrade ignores its argument and returns a new empty filter.
    /// What carries over is only how many lip sync filters a clip holds.
    /// </summary>
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V26.LipSyncFilter old) => new LipSyncFilter();
    }

    public sealed class MedianFilter
    {
        /// <summary>
        /// The type is unsigned and the value is copied unchanged.
        /// </summary>
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V26.MedianFilter old) =>
            new MedianFilter
            {
                WindowSize = old.WindowSize
            };
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// BodyPart is cast by number, so the version 27 enum must keep the version 26 numbering.
        /// The four float parameters copy unchanged.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V26.OneEuroFilter old) =>
            new OneEuroFilter
            {
                BodyPart = (BodyPart) old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative
            };
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V26.RemoveFootSlidingFilter old) =>
            new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
    }

    public sealed class IntrinsicsCalibrationPreset
    {
        /// <summary>
        /// The matrix and the distortion coefficients each go through their own Upgrade method
        /// rather than being assigned.
        /// </summary>
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuiltInPreset { get; set; }
        
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V26.IntrinsicsCalibrationPreset old) =>
            new IntrinsicsCalibrationPreset
            {
                IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset
            };
    }

    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// The version 26 array is assigned as it is, so no pixel data is copied during the
        /// upgrade. Width and Height are not checked against the array's length.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }
        
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V26.SerializableTexture2D old) =>
            new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
    }

    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        /// <summary>
        /// This is optional, and Upgrade leaves it null when the version 26 depth texture is null.
        /// Texture2D is upgraded without such a check.
        /// </summary>
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V26.MeshFromTexture old) =>
            new MeshFromTexture
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null ? null : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor,
            };
    }

    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        
        /// <summary>
        /// Active, position, rotation and scale are copied unchanged, so an inactive light stays
        /// inactive after the upgrade.
        /// </summary>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V26.SerializableDirectionalLight old) =>
            new SerializableDirectionalLight
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
            };
    }
}
