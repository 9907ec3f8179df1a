/*
 * Defines the version 37 camera matrices, scene textures, directional light and two-int fraction,
 * each with a static Upgrade that turns its V36 counterpart into the new type. Each Upgrade copies
 * field by field with no conversion of values. MeshFromTexture calls SerializableTexture2D.Upgrade
 * for its colour texture and, only when one is present, for its depth texture. Arrays such as
 * texture bytes are assigned, not duplicated, so the old and new objects share them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V37
{
    /// <summary>
    /// Doubles in three rows of four columns, M00 to M23, copied one for one from V36.
    /// </summary>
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
        /// Upgrades a IntrinsicMatrix from V36 to V37.
        /// </summary>
        /// <param name="old">A V36 IntrinsicMatrix.</param>
        /// <returns>A V37 IntrinsicMatrix.</returns>
        [NotNull]
        public static IntrinsicMatrix Upgrade([NotNull] V36.IntrinsicMatrix old)
        {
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

    /// <summary>
    /// Full four-by-four matrix of doubles, M00 to M33. Like the intrinsic matrix, it is copied
    /// entry by entry, so the layout and meaning of each entry stay exactly as in V36.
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
        /// Upgrades a ExtrinsicsMatrix from V36 to V37.
        /// </summary>
        /// <param name="old">A V36 ExtrinsicsMatrix.</param>
        /// <returns>A V37 ExtrinsicsMatrix.</returns>
        [NotNull]
        public static ExtrinsicsMatrix Upgrade([NotNull] V36.ExtrinsicsMatrix old)
        {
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

    /// <summary>
    /// Image size plus raw bytes. The upgrade reuses the V36 byte array, so a change made through
    /// either object shows in both; Width and Height are not checked against the array's length.
    /// </summary>
    public sealed class SerializableTexture2D
    {
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public byte[] Bytes { get; set; }

        /// <summary>
        /// Upgrades a SerializableTexture2D from version 36 to 37.
        /// </summary>
        /// <param name="old">A V36 SerializableTexture2D.</param>
        /// <returns>A V37 SerializableTexture2D.</returns>
        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] V36.SerializableTexture2D old)
        {
            return new SerializableTexture2D
            {
                Width = old.Width,
                Height = old.Height,
                Bytes = old.Bytes
            };
        }
    }

    /// <summary>
    /// A texture placed in the scene with a position, rotation, scale and DepthFactor, plus an
    /// optional depth texture.
    /// </summary>
    public sealed class MeshFromTexture
    {
        [NotNull] public SerializableTexture2D Texture2D { get; set; }
        [CanBeNull] public SerializableTexture2D Texture2DDepth { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public float DepthFactor { get; set; }

        /// <summary>
        /// Upgrades a MeshFromTexture from version 36 to 37.
        /// </summary>
        /// <param name="old">A V36 MeshFromTexture.</param>
        /// <returns>A V37 MeshFromTexture.</returns>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] V36.MeshFromTexture old)
        {
            // The depth texture is upgraded only when present, so a null depth stays null. The
            // colour texture is always passed to SerializableTexture2D.Upgrade, so it must not be
            // null.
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

    /// <summary>
    /// Active flag and transform of a directional light, copied unchanged from V36.
    /// </summary>
    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }

        /// <summary>
        /// Upgrades a SerializableDirectionalLight from version 36 to 37.
        /// </summary>
        /// <param name="old">A V36 SerializableDirectionalLight.</param>
        /// <returns>A V37 SerializableDirectionalLight.</returns>
        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] V36.SerializableDirectionalLight old)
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
    
    /// <summary>
    /// Fraction held as two ints. As a struct it is copied on assignment, and its Upgrade takes the
    /// V36 value by value. Numerator and Denominator pass through as they are, with no reduction
    /// and no check for a zero denominator.
    /// </summary>
    public struct Rational
    {
        public int Numerator { get; set; }
        public int Denominator { get; set; }
        
        /// <summary>
        /// Upgrades a Rational from version 36 to 37.
        /// </summary>
        /// <param name="old">A V36 Rational.</param>
        /// <returns>A V37 Rational.</returns>
        public static Rational Upgrade(V36.Rational old)
        {
            return new Rational
            {
                Numerator = old.Numerator,
                Denominator = old.Denominator
            };
        }
    }
}
