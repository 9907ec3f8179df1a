/*
 * Holds a color texture, an optional depth texture, transform values and a depth factor, and
 * converts them to and from a serialized MeshFromTexture record through Texture2DSnapshot.
 * FromSerialized and ToSerialized mirror each other field by field, and a missing depth texture
 * stays null in both directions.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public sealed class TextureMeshSource
    {
        public TextureMeshSource(Texture2D texture, [CanBeNull] Texture2D depth)
        {
            Texture = texture;
            Depth = depth;
            Position = Vector3.zero;
            Rotation = Quaternion.identity;
            Scale = Vector3.one;
            // Default depth factor when no transform values are given; the full constructor takes
            // it as a parameter instead.
            DepthFactor = 0.08f;
        }

        public TextureMeshSource(Texture2D texture, [CanBeNull] Texture2D depth, Vector3 position, Quaternion rotation, Vector3 scale,float depthFactor)
        {
            Texture = texture;
            Depth = depth;
            Position = position;
            Rotation = rotation;
            Scale = scale;
            DepthFactor = depthFactor;
        }
        public Texture2D Texture { get; set; }
        public float DepthFactor { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3 Scale { get; set; }
        [CanBeNull] public Texture2D Depth { get; set; }
        

        [NotNull] public static TextureMeshSource FromSerialized([NotNull] Serialization.MeshFromTexture a)
        {
            // The cast to object makes this a plain reference check, skipping any == overload on
            // the depth record's type.
            return new TextureMeshSource(Texture2DSnapshot.FromSerializable(a.Texture2D).Texture,
                (object)a.Texture2DDepth == null ? null : Texture2DSnapshot.FromSerializable(a.Texture2DDepth).Texture,
                a.Position, a.Rotation, a.Scale,
                a.DepthFactor);
        }
        
        public Serialization.MeshFromTexture ToSerialized()
        {
            // Depth is a Unity Texture2D, so Unity's overloaded == also treats a destroyed texture
            // as null and writes no depth.
            return new Serialization.MeshFromTexture()
            {
                Texture2D = new Texture2DSnapshot(Texture).ToSerializable(),
                Texture2DDepth = Depth == null ? null : new Texture2DSnapshot(Depth).ToSerializable(),
                Position = Position,
                Rotation = Rotation,
                Scale = Scale,
                DepthFactor = DepthFactor
            };
        }
    }
    
}
