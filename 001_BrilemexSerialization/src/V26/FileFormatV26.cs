/*
 * Version 26 forms of a 4×4 extrinsics matrix, a serialized texture, a texture-backed mesh and a
 * directional light, each with a static Upgrade that builds it from the version 25 type of the
 * same name. Fields are copied one to one. The exception is MeshFromTexture.Upgrade, which passes
 * its color texture and, only when present, its depth texture through
 * SerializableTexture2D.Upgrade.
 */
#nullable enable
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V26
{
    /// <summary>
    /// Sixteen double entries, each named M followed by two digits from 0 to 3.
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

        /// <summary>
        /// Every entry goes to the field of the same name as a double, so no reordering, transpose
        /// or loss of precision occurs.
        /// </summary>
        [NotNull]
        public static ExtrinsicsMatrix Upgrade([NotNull] V25.ExtrinsicsMatrix old)
        {
            return new ExtrinsicsMatrix()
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
                M33 = old.M33,
            };
        }
    }

    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Width, Height and Bytes are copied separately, with no check that the byte count fits
        /// the size. The array is shared with the old texture.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V25.SerializableTexture2D old)
        {
            return new SerializableTexture2D()
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes,
            };
        }
    }

    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        /// <summary>
        /// Optional depth image. Upgrade maps a null depth texture to null instead of passing it to
        /// SerializableTexture2D.Upgrade.
        /// </summary>
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }

        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        public float DepthFactor { get; set; }

        /// <summary>
        /// The color texture is upgraded without a null check, and transform fields and DepthFactor
        /// are copied unchanged.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V25.MeshFromTexture old)
        {
            return new MeshFromTexture()
            {
                Texture2D = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null
                    ? null
                    : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
                DepthFactor = old.DepthFactor,
            };
        }
    }

    /// <summary>
    /// Activity flag plus a position, rotation and scale, all copied directly by Upgrade.
    /// </summary>
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V25.SerializableDirectionalLight old)
        {
            return new SerializableDirectionalLight()
            {
                Active = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale = old.Scale,
            };
        }
    }
}
