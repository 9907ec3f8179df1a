/*
 * Upgrades the V18 records for camera intrinsics presets, serialized textures, texture-based
 * meshes and a directional light. IntrinsicsCalibrationPreset hands its matrix and distortion
 * parts to their own Upgrade methods. MeshFromTexture reuses SerializableTexture2D.Upgrade for its
 * main texture and its optional depth texture, and every other member is copied field by field.
 */
using JetBrains.Annotations;
using System;
using UnityEngine;

namespace Brilemex.Serialization.V19
{
    [Serializable]
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuildInPreset { get; set; }

        /// <summary>
        /// VideoAnimation.Upgrade calls this only for a non-null preset. PresetName and
        /// IsBuildInPreset are copied, so a preset keeps its name and its built-in flag.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] Serialization.V18.IntrinsicsCalibrationPreset old)
        {
            return new IntrinsicsCalibrationPreset
            {
                IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuildInPreset = old.IsBuildInPreset
            };
        }
    }

    [Serializable]
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Bytes is assigned as it stands, and Width and Height are not checked against its length,
        /// so the pixel data keeps whatever layout it had.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] Serialization.V18.SerializableTexture2D old)
        {
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }

    [Serializable]
    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        /// <summary>
        /// Texture2DDepth is optional and is checked before upgrading. Texture2D goes straight to
        /// SerializableTexture2D.Upgrade, which throws NullReferenceException on null because it
        /// reads old.Width. Position, Rotation and Scale are Unity structs, so assigning them
        /// stores copies of the values.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] Serialization.V18.MeshFromTexture old)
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

    [Serializable]
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] Serialization.V18.SerializableDirectionalLight old)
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
}
