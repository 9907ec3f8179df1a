/*
 * Three packet payloads are read from a BinaryStreamCodec in a fixed field order with no length
 * prefixes, so both sides must agree on every count. PoseFrame reads a root rotation, then 15 bone
 * rotations, then 10 float weights. PointPath reads a version and float triples for all but three
 * pose slots, then fills hips, spine and neck from the hip and shoulder points. ImageChunk reads
 * width, height, width*height*3 pixel bytes, then an index. PointPath and ImageChunk also write
 * their fields back in the order they read them.
 */
using System;
using System.IO;
using UnityEngine;

namespace Brilemex.Packets
{
    public sealed class PoseFrame
    {
        RotationVector rootBone;
        public RotationVector[] Bones { get => bones; set => bones = value; }
        public RotationVector RootBone { get => rootBone; set => rootBone = value; }
        public float[] Weights { get => weights; set => weights = value; }
        /// <summary>
        /// These array sizes fix how many values Read consumes after the root: 15 rotations and 10
        /// floats.
        /// </summary>
        RotationVector[] bones = new RotationVector[15];
        float[] weights = new float[10];

        /// <summary>
        /// Reads the root, then each bone in index order, then each weight, filling the arrays of a
        /// fresh instance.
        /// </summary>
        public static PoseFrame Read(BinaryStreamCodec reader)
        {
            var result = new PoseFrame();
            result.RootBone = reader.ReadFloat3();

            for (int i = 0; i < result.Bones.Length; i++)
            {
                result.Bones[i] = reader.ReadFloat3();
            }

            for (int i = 0; i < result.Weights.Length; i++)
            {
                result.Weights[i] = reader.ReadSingle();
            }

            return result;
        }
    }

    public sealed class PointPath
    {
        SkeletonPose points = new SkeletonPose();
        int version;
        public SkeletonPose Points { get => points; set => points = value; }
        public int Version { get => version; set => version = value; }

        public static PointPath Read(BinaryStreamCodec reader)
        {
            var result = new PointPath();
            result.Version = reader.ReadInt32();

            // The bound is three fewer than the pose holds, and Write uses the same bound, so
            // reader and writer agree on the triple count.
            for (int i = 0; i < result.Points.VertexCount - 3; i++)
            {
                result.Points[i] = new Vector3(
                    reader.ReadSingle(),
                    reader.ReadSingle(),
                    reader.ReadSingle());
            }

            // Hips, spine and neck are not transmitted; derive them from the hip and shoulder points
            result.Points[PoseLibrary.JointIndex.Hips] =
                        (result.Points[PoseLibrary.JointIndex.LeftHip] + result.Points[PoseLibrary.JointIndex.RightHip]) / 2;

            // Spine is the mean of the four hip and shoulder points: hips at (0,0,0) and (2,0,0)
            // with shoulders at (0,4,0) and (2,4,0) give hips (1,0,0), spine (1,2,0) and neck
            // (1,4,0).
            result.Points[PoseLibrary.JointIndex.Spine] =
            (result.Points[PoseLibrary.JointIndex.LeftHip] + result.Points[PoseLibrary.JointIndex.RightHip]
            + result.Points[PoseLibrary.JointIndex.LeftShoulder] + result.Points[PoseLibrary.JointIndex.RightShoulder]) / 4;

            result.Points[PoseLibrary.JointIndex.Neck] =
                    (result.Points[PoseLibrary.JointIndex.LeftShoulder] + result.Points[PoseLibrary.JointIndex.RightShoulder]) / 2;

            return result;
        }

        public void Write(BinaryStreamCodec writer)
        {
            // Version goes first to match the read order.
            writer.WriteInt32(Version);

            for (int j = 0; j < Points.VertexCount - 3; j++)
            {
                writer.WriteSingle(Points[j].x);
                writer.WriteSingle(Points[j].y);
                writer.WriteSingle(Points[j].z);
            }
        }
    }

    public sealed class ImageChunk
    {
        int width; byte[] pixels = Array.Empty<Byte>();
        int index;
        int height;
        public int Width { get => width; set => width = value; }
        public byte[] Pixels { get => pixels; set => pixels = value; }
        public int Index { get => index; set => index = value; }
        public int Height { get => height; set => height = value; }

        public static ImageChunk Read(BinaryStreamCodec reader)
        {
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            // Negative sizes are rejected before they reach the size product.
            if (width < 0 || height < 0)
            {
                throw new InvalidDataException("Image chunk dimensions must not be negative.");
            }
            // The product uses long so it cannot overflow int: 640x480 gives 921,600 bytes, while
            // 40000x40000x3 is 4.8 billion and is rejected.
            long size = (long)height * width * 3;
            if (size > int.MaxValue)
            {
                throw new InvalidDataException("Image chunk dimensions are too large.");
            }
            // Object initializers run in textual order, so the pixel bytes are read before the
            // trailing index.
            return new ImageChunk
            {
                Width = width,
                Height = height,
                Pixels = reader.ReadByteArray((int)size), // data
                Index = reader.ReadInt32(),
            };
        }

        /// <summary>
        /// Field order mirrors Read: width, height, pixel bytes from offset 0, then index.
        /// </summary>
        public void Write(BinaryStreamCodec writer)
        {
            writer.WriteInt32(this.Width); // width
            writer.WriteInt32(this.Height); // height
            writer.WriteBytes(this.Pixels, 0); // data
            writer.WriteInt32(this.Index);
        }
    }
}
