using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using UnityEngine;

using Brilemex.Serialization.V11;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads a whole V11 project from the reader's current position, in one fixed order: human,
        /// facial, lip-sync, audio-clip, transform, triangulated-pose and video animations, then
        /// the next take number, brilemexs, props, takes and the timeline. Nothing in the stream
        /// marks where a field begins, so every read must match the writer's order byte for byte.
        /// One misplaced read shifts every later value. If the stream ends early, BinaryReader
        /// throws partway through and no project is returned.
        /// </summary>
        unsafe static SerializedProject ReadProjectV11(BinaryReader reader)
        {
            // Cached once and used as the switch for every curve below. The value cannot change
            // during a run, so every curve in one file goes down the same path.
            int keyframeSize = Unsafe.SizeOf<Keyframe>();
            // 28 bytes is seven 4-byte fields: time, value, inTangent, outTangent, weightedMode as
            // an int, inWeight and outWeight. These are the same seven values the per-field path
            // reads. In the Editor the check is skipped, so no warning is logged there even when
            // the size differs.
            if (!Application.isEditor && keyframeSize != 28)
            {
                // This is only a warning. Loading goes on through the per-field path, which reads
                // the same bytes one value at a time.
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            // Filled section by section in stream order. Each section's collection is assigned
            // only after all its elements are read, so a throw leaves that section unset.
            var deserialized = new SerializedProject();
            
            // HumanAnimations
            var humanAnimationCount = reader.ReadUInt64();
            {
                // Elements are kept in stream order. The Id read into each one is not checked for
                // duplicates here.
                var humanAnimations = new List<HumanAnimation>();
                // The count is an unsigned 64-bit value, so the index is ulong as well. A count of
                // 0 gives an empty list and reads no element bytes.
                for (var humanAnimationIndex = 0UL; humanAnimationIndex < humanAnimationCount; humanAnimationIndex++)
                {
                    HumanAnimation humanAnimationElement;
                    {
                        var humanAnimation = new HumanAnimation();
                        // Each human animation holds an Id, the muscle curves, then the Body,
                        // LeftFoot, RightFoot, LeftHand and RightHand poses, in that order.
                        humanAnimation.Id = reader.ReadInt32();
                        {
                            // The muscle count comes from the stream, so the number of muscle
                            // curves is whatever the writer stored.
                            var muscleCount = reader.ReadUInt64();
                            {
                                // The array is sized before reading, and every slot gets a fresh
                                // curve in the loop below.
                                var muscles = new AnimationCurve[muscleCount];
                                for (var muscleIndex = 0UL; muscleIndex < muscleCount; muscleIndex++)
                                {
                                    muscles[muscleIndex] = new AnimationCurve();
                                    // Bulk path: the stored keys are copied straight into the
                                    // array's memory. This gives the same result as the per-field
                                    // path below only while the in-memory Keyframe holds the same
                                    // seven fields in the same order with no padding, and while
                                    // the host uses the little-endian byte order that BinaryReader
                                    // reads.
                                    if (keyframeSize == 28)
                                    {
                                        // Curve layout on the wire: an 8-byte key count, 28 bytes
                                        // per key, then two 4-byte wrap modes. Three keys take 8 +
                                        // 3 × 28 + 8 = 100 bytes, and an empty curve takes 16.
                                        var keyCount = reader.ReadUInt64();
                                        // The count comes straight from the stream and sizes the
                                        // array before any key bytes are read.
                                        UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                        // With zero keys nothing more is read for the keys, and
                                        // the empty array is still assigned, so the curve ends up
                                        // with no keys. Pinning an empty array yields a null
                                        // pointer, and this guard keeps that pointer away from the
                                        // copy.
                                        if (keys.Length > 0)
                                        {
                                            // Reads keys.Length × 28 bytes in one call; for
                                            // example, 60 keys read 1,680 bytes.
                                            var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                            // Pinning stops the garbage collector from moving the
                                            // array while raw bytes are written into it.
                                            fixed (void* dest = keys)
                                            {
                                                // Copies the file bytes as they are over the
                                                // Keyframe structs. No field is checked, so the
                                                // weightedMode value lands without any range check.
                                                Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        muscles[muscleIndex].keys = keys;
                                    }
                                    else
                                    {
                                        // Per-field path, used when Keyframe's size is not 28. It
                                        // consumes the same 28 bytes per key, in the order read
                                        // below.
                                        var keyCount = reader.ReadUInt64();
                                        {
                                            var keys = new Keyframe[keyCount];
                                            for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                            {
                                                Keyframe keyElement;
                                                {
                                                    var key = new Keyframe();
                                                    key.time = reader.ReadSingle();
                                                    key.value = reader.ReadSingle();
                                                    key.inTangent = reader.ReadSingle();
                                                    key.outTangent = reader.ReadSingle();
                                                    // weightedMode is stored as a 4-byte int between
                                                    // outTangent and inWeight. The cast accepts any
                                                    // value without a range check.
                                                    key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                    key.inWeight = reader.ReadSingle();
                                                    key.outWeight = reader.ReadSingle();
                                                    keyElement = key;
                                                }
                                                keys[keyIndex] = keyElement;
                                            }
                                            muscles[muscleIndex].keys = keys;
                                        }
                                    }
                                    // Both wrap modes follow the keys of every curve. They are
                                    // 4-byte ints, cast without a range check.
                                    muscles[muscleIndex].preWrapMode = (WrapMode)reader.ReadInt32();
                                    muscles[muscleIndex].postWrapMode = (WrapMode)reader.ReadInt32();
                                }
                                humanAnimation.Muscles = muscles;
                            }
                        }
                        {
                            // A pose is seven curves: position X, Y, Z, then rotation X, Y, Z, W.
                            // With no keys anywhere it still takes 7 × 16 = 112 bytes.
                            var body = new PoseAnimation();
                            {
                                var bodyPosition = new PositionAnimation();
                                bodyPosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyPosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyPosition.X.keys = keys;
                                    }
                                }
                                bodyPosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                bodyPosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyPosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyPosition.Y.keys = keys;
                                    }
                                }
                                bodyPosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                bodyPosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyPosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyPosition.Z.keys = keys;
                                    }
                                }
                                bodyPosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                body.Position = bodyPosition;
                            }
                            {
                                // Rotation has a W curve as well as X, Y and Z. It follows the
                                // three position curves.
                                var bodyRotation = new RotationAnimation();
                                bodyRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyRotation.X.keys = keys;
                                    }
                                }
                                bodyRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyRotation.Y.keys = keys;
                                    }
                                }
                                bodyRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyRotation.Z.keys = keys;
                                    }
                                }
                                bodyRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    bodyRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        bodyRotation.W.keys = keys;
                                    }
                                }
                                bodyRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                bodyRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                body.Rotation = bodyRotation;
                            }
                            // Set only after all seven body curves are read.
                            humanAnimation.Body = body;
                        }
                        {
                            // Same seven-curve pose layout as Body, for the left foot.
                            var leftFoot = new PoseAnimation();
                            {
                                var leftFootPosition = new PositionAnimation();
                                leftFootPosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootPosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootPosition.X.keys = keys;
                                    }
                                }
                                leftFootPosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootPosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootPosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootPosition.Y.keys = keys;
                                    }
                                }
                                leftFootPosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootPosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootPosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootPosition.Z.keys = keys;
                                    }
                                }
                                leftFootPosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFoot.Position = leftFootPosition;
                            }
                            {
                                var leftFootRotation = new RotationAnimation();
                                leftFootRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootRotation.X.keys = keys;
                                    }
                                }
                                leftFootRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootRotation.Y.keys = keys;
                                    }
                                }
                                leftFootRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootRotation.Z.keys = keys;
                                    }
                                }
                                leftFootRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftFootRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftFootRotation.W.keys = keys;
                                    }
                                }
                                leftFootRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftFootRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftFoot.Rotation = leftFootRotation;
                            }
                            humanAnimation.LeftFoot = leftFoot;
                        }
                        {
                            // Same seven-curve pose layout, for the right foot.
                            var rightFoot = new PoseAnimation();
                            {
                                var rightFootPosition = new PositionAnimation();
                                rightFootPosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootPosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootPosition.X.keys = keys;
                                    }
                                }
                                rightFootPosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootPosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootPosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootPosition.Y.keys = keys;
                                    }
                                }
                                rightFootPosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootPosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootPosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootPosition.Z.keys = keys;
                                    }
                                }
                                rightFootPosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFoot.Position = rightFootPosition;
                            }
                            {
                                var rightFootRotation = new RotationAnimation();
                                rightFootRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootRotation.X.keys = keys;
                                    }
                                }
                                rightFootRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootRotation.Y.keys = keys;
                                    }
                                }
                                rightFootRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootRotation.Z.keys = keys;
                                    }
                                }
                                rightFootRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightFootRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightFootRotation.W.keys = keys;
                                    }
                                }
                                rightFootRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightFootRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightFoot.Rotation = rightFootRotation;
                            }
                            humanAnimation.RightFoot = rightFoot;
                        }
                        {
                            // Same seven-curve pose layout, for the left hand.
                            var leftHand = new PoseAnimation();
                            {
                                var leftHandPosition = new PositionAnimation();
                                leftHandPosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandPosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandPosition.X.keys = keys;
                                    }
                                }
                                leftHandPosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandPosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandPosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandPosition.Y.keys = keys;
                                    }
                                }
                                leftHandPosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandPosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandPosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandPosition.Z.keys = keys;
                                    }
                                }
                                leftHandPosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHand.Position = leftHandPosition;
                            }
                            {
                                var leftHandRotation = new RotationAnimation();
                                leftHandRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandRotation.X.keys = keys;
                                    }
                                }
                                leftHandRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandRotation.Y.keys = keys;
                                    }
                                }
                                leftHandRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandRotation.Z.keys = keys;
                                    }
                                }
                                leftHandRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    leftHandRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        leftHandRotation.W.keys = keys;
                                    }
                                }
                                leftHandRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                leftHandRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                leftHand.Rotation = leftHandRotation;
                            }
                            humanAnimation.LeftHand = leftHand;
                        }
                        {
                            // Same seven-curve pose layout, for the right hand.
                            var rightHand = new PoseAnimation();
                            {
                                var rightHandPosition = new PositionAnimation();
                                rightHandPosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandPosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandPosition.X.keys = keys;
                                    }
                                }
                                rightHandPosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandPosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandPosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandPosition.Y.keys = keys;
                                    }
                                }
                                rightHandPosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandPosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandPosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandPosition.Z.keys = keys;
                                    }
                                }
                                rightHandPosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHand.Position = rightHandPosition;
                            }
                            {
                                var rightHandRotation = new RotationAnimation();
                                rightHandRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandRotation.X.keys = keys;
                                    }
                                }
                                rightHandRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandRotation.Y.keys = keys;
                                    }
                                }
                                rightHandRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandRotation.Z.keys = keys;
                                    }
                                }
                                rightHandRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    rightHandRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        rightHandRotation.W.keys = keys;
                                    }
                                }
                                rightHandRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                rightHandRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                rightHand.Rotation = rightHandRotation;
                            }
                            // The right hand is the last part of a human animation. The next bytes
                            // start the next element or the facial section.
                            humanAnimation.RightHand = rightHand;
                        }
                        humanAnimationElement = humanAnimation;
                    }
                    humanAnimations.Add(humanAnimationElement);
                }
                deserialized.HumanAnimations = humanAnimations;
            }

            // FacialAnimations
            var facialAnimationCount = reader.ReadUInt64();
            {
                // Facial animations follow all human animations, behind their own 8-byte count.
                var facialAnimations = new List<FacialAnimation>();
                for (var facialAnimationIndex = 0UL; facialAnimationIndex < facialAnimationCount; facialAnimationIndex++)
                {
                    FacialAnimation facialAnimationElement;
                    {
                        // Facial layout: Id, Duration, blend shapes, HeadPose, CameraPose,
                        // LeftEye, RightEye.
                        var facialAnimation = new FacialAnimation();
                        facialAnimation.Id = reader.ReadInt32();
                        // Duration comes before the blend shapes here, while in a lip-sync
                        // animation it comes after them.
                        facialAnimation.Duration = reader.ReadSingle();
                        {
                            var blendShapeCount = reader.ReadUInt64();
                            {
                                // Named curves are kept in stream order, and duplicate names are
                                // kept as separate entries.
                                var blendShapes = new List<(string, AnimationCurve)>();
                                for (var blendShapeIndex = 0UL; blendShapeIndex < blendShapeCount; blendShapeIndex++)
                                {
                                    (string name, AnimationCurve keyframes) blendShapeElement;
                                    {
                                        // The name is a BinaryReader length-prefixed string, read
                                        // before its curve.
                                        var blendShapeName = reader.ReadString();
                                        var blendShapeCurve = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            blendShapeCurve.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                blendShapeCurve.keys = keys;
                                            }
                                        }
                                        blendShapeCurve.preWrapMode = (WrapMode)reader.ReadInt32();
                                        blendShapeCurve.postWrapMode = (WrapMode)reader.ReadInt32();
                                        blendShapeElement = (blendShapeName, blendShapeCurve);
                                    }
                                    blendShapes.Add(blendShapeElement);
                                }
                                facialAnimation.BlendShapes = blendShapes;
                            }
                        }
                        {
                            // Head pose uses the usual seven curves, position then rotation.
                            var headPose = new PoseAnimation();
                            {
                                var headPosePosition = new PositionAnimation();
                                headPosePosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPosePosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPosePosition.X.keys = keys;
                                    }
                                }
                                headPosePosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPosePosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPosePosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPosePosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPosePosition.Y.keys = keys;
                                    }
                                }
                                headPosePosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPosePosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPosePosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPosePosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPosePosition.Z.keys = keys;
                                    }
                                }
                                headPosePosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPosePosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPose.Position = headPosePosition;
                            }
                            {
                                var headPoseRotation = new RotationAnimation();
                                headPoseRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPoseRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPoseRotation.X.keys = keys;
                                    }
                                }
                                headPoseRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPoseRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPoseRotation.Y.keys = keys;
                                    }
                                }
                                headPoseRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPoseRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPoseRotation.Z.keys = keys;
                                    }
                                }
                                headPoseRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    headPoseRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        headPoseRotation.W.keys = keys;
                                    }
                                }
                                headPoseRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                headPoseRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                headPose.Rotation = headPoseRotation;
                            }
                            facialAnimation.HeadPose = headPose;
                        }
                        {
                            // Camera pose uses the same seven-curve layout as the head pose, which
                            // it follows.
                            var cameraPose = new PoseAnimation();
                            {
                                var cameraPosePosition = new PositionAnimation();
                                cameraPosePosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPosePosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPosePosition.X.keys = keys;
                                    }
                                }
                                cameraPosePosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPosePosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPosePosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPosePosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPosePosition.Y.keys = keys;
                                    }
                                }
                                cameraPosePosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPosePosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPosePosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPosePosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPosePosition.Z.keys = keys;
                                    }
                                }
                                cameraPosePosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPosePosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPose.Position = cameraPosePosition;
                            }
                            {
                                var cameraPoseRotation = new RotationAnimation();
                                cameraPoseRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPoseRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPoseRotation.X.keys = keys;
                                    }
                                }
                                cameraPoseRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPoseRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPoseRotation.Y.keys = keys;
                                    }
                                }
                                cameraPoseRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPoseRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPoseRotation.Z.keys = keys;
                                    }
                                }
                                cameraPoseRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    cameraPoseRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        cameraPoseRotation.W.keys = keys;
                                    }
                                }
                                cameraPoseRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPoseRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                cameraPose.Rotation = cameraPoseRotation;
                            }
                            facialAnimation.CameraPose = cameraPose;
                        }
                        {
                            // Eyes are rotation only: four curves X, Y, Z, W and no position. An
                            // eye with no keys takes 4 × 16 = 64 bytes.
                            var leftEye = new RotationAnimation();
                            leftEye.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                leftEye.X.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    leftEye.X.keys = keys;
                                }
                            }
                            leftEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                leftEye.Y.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    leftEye.Y.keys = keys;
                                }
                            }
                            leftEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                leftEye.Z.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    leftEye.Z.keys = keys;
                                }
                            }
                            leftEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                leftEye.W.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    leftEye.W.keys = keys;
                                }
                            }
                            leftEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            leftEye.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            facialAnimation.LeftEye = leftEye;
                        }
                        {
                            // Same four-curve layout as the left eye, which it follows.
                            var rightEye = new RotationAnimation();
                            rightEye.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                rightEye.X.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    rightEye.X.keys = keys;
                                }
                            }
                            rightEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                rightEye.Y.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    rightEye.Y.keys = keys;
                                }
                            }
                            rightEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                rightEye.Z.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    rightEye.Z.keys = keys;
                                }
                            }
                            rightEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var keyCount = reader.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                if (keys.Length > 0)
                                {
                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                    fixed (void* dest = keys)
                                    {
                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                rightEye.W.keys = keys;
                            }
                            else
                            {
                                var keyCount = reader.ReadUInt64();
                                {
                                    var keys = new Keyframe[keyCount];
                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                    {
                                        Keyframe keyElement;
                                        {
                                            var key = new Keyframe();
                                            key.time = reader.ReadSingle();
                                            key.value = reader.ReadSingle();
                                            key.inTangent = reader.ReadSingle();
                                            key.outTangent = reader.ReadSingle();
                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                            key.inWeight = reader.ReadSingle();
                                            key.outWeight = reader.ReadSingle();
                                            keyElement = key;
                                        }
                                        keys[keyIndex] = keyElement;
                                    }
                                    rightEye.W.keys = keys;
                                }
                            }
                            rightEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            rightEye.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            facialAnimation.RightEye = rightEye;
                        }
                        facialAnimationElement = facialAnimation;
                    }
                    facialAnimations.Add(facialAnimationElement);
                }
                deserialized.FacialAnimations = facialAnimations;
            }

            // LipSyncAnimations
            var lipSyncAnimationCount = reader.ReadUInt64();
            {
                var lipSyncAnimations = new List<LipSyncAnimation>();
                for (var lipSyncAnimationIndex = 0UL; lipSyncAnimationIndex < lipSyncAnimationCount; lipSyncAnimationIndex++)
                {
                    LipSyncAnimation lipSyncAnimationElement;
                    {
                        // Lip-sync layout: Id, blend shapes, then Duration.
                        var lipSyncAnimation = new LipSyncAnimation();
                        lipSyncAnimation.Id = reader.ReadInt32();
                        {
                            // Blend shapes use the same name-then-curve layout as in facial
                            // animations.
                            var blendShapeCount = reader.ReadUInt64();
                            {
                                var blendShapes = new List<(string, AnimationCurve)>();
                                for (var blendShapeIndex = 0UL; blendShapeIndex < blendShapeCount; blendShapeIndex++)
                                {
                                    (string name, AnimationCurve keyframes) blendShapeElement;
                                    {
                                        var blendShapeName = reader.ReadString();
                                        var blendShapeCurve = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            blendShapeCurve.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                blendShapeCurve.keys = keys;
                                            }
                                        }
                                        blendShapeCurve.preWrapMode = (WrapMode)reader.ReadInt32();
                                        blendShapeCurve.postWrapMode = (WrapMode)reader.ReadInt32();
                                        blendShapeElement = (blendShapeName, blendShapeCurve);
                                    }
                                    blendShapes.Add(blendShapeElement);
                                }
                                lipSyncAnimation.BlendShapes = blendShapes;
                            }
                        }
                        // Duration is read after the blend shapes, the reverse of the facial
                        // layout.
                        lipSyncAnimation.Duration = reader.ReadSingle();
                        lipSyncAnimationElement = lipSyncAnimation;
                    }
                    lipSyncAnimations.Add(lipSyncAnimationElement);
                }
                deserialized.LipSyncAnimations = lipSyncAnimations;
            }

            // AudioClipAnimations
            var audioClipAnimationCount = reader.ReadUInt64();
            {
                var audioClipAnimations = new List<AudioClipAnimation>();
                for (var audioClipAnimationIndex = 0UL; audioClipAnimationIndex < audioClipAnimationCount; audioClipAnimationIndex++)
                {
                    AudioClipAnimation audioClipAnimationElement;
                    {
                        var audioClipAnimation = new AudioClipAnimation();
                        audioClipAnimation.Id = reader.ReadInt32();
                        // Audio layout: Id, name, channel count, frequency, sample count, then the
                        // raw 4-byte float samples.
                        var audioClipName = reader.ReadString();
                        var audioClipChannels = reader.ReadInt32();
                        var audioClipFrequency = reader.ReadInt32();
                        // Total samples across all channels, not per channel.
                        var audioClipSampleCount = reader.ReadUInt64();
                        float[] audioClipSampleData;
                        {
                            var samples = new float[audioClipSampleCount];
                            // The byte count is samples × 4. For example, 96,000 samples read
                            // 384,000 bytes. checked makes a count whose byte length exceeds
                            // int.MaxValue throw OverflowException instead of wrapping to a
                            // smaller size.
                            Buffer.BlockCopy(reader.ReadBytes(checked((int)(audioClipSampleCount * sizeof(float)))),
                                             0,
                                             samples,
                                             0,
                                             checked((int)(audioClipSampleCount * sizeof(float))));
                            audioClipSampleData = samples;
                        }
                        // Unity's lengthSamples is per channel, so the total is divided by the
                        // channel count. For example, 96,000 samples over 2 channels gives a
                        // 48,000-sample clip, which is one second at 48,000 Hz. The final false
                        // makes it a non-streamed clip whose data is set on the next line.
                        audioClipAnimation.AudioClip = AudioClip.Create(audioClipName, audioClipSampleData.Length / audioClipChannels, audioClipChannels, audioClipFrequency, false);
                        // Writes from sample offset 0, filling the clip created above.
                        audioClipAnimation.AudioClip.SetData(audioClipSampleData, 0);
                        audioClipAnimationElement = audioClipAnimation;
                    }
                    audioClipAnimations.Add(audioClipAnimationElement);
                }
                deserialized.AudioClipAnimations = audioClipAnimations;
            }

            // TransformAnimations
            var transformAnimationCount = reader.ReadUInt64();
            {
                var transformAnimations = new List<TransformAnimation>();
                for (var transformAnimationIndex = 0UL; transformAnimationIndex < transformAnimationCount; transformAnimationIndex++)
                {
                    TransformAnimation transformAnimationElement;
                    {
                        var transformAnimation = new TransformAnimation();
                        // Transform layout: Id, then one seven-curve pose.
                        transformAnimation.Id = reader.ReadInt32();
                        {
                            var poseAnimation = new PoseAnimation();
                            {
                                var poseAnimationPosition = new PositionAnimation();
                                poseAnimationPosition.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationPosition.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationPosition.X.keys = keys;
                                    }
                                }
                                poseAnimationPosition.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationPosition.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationPosition.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationPosition.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationPosition.Y.keys = keys;
                                    }
                                }
                                poseAnimationPosition.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationPosition.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationPosition.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationPosition.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationPosition.Z.keys = keys;
                                    }
                                }
                                poseAnimationPosition.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationPosition.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimation.Position = poseAnimationPosition;
                            }
                            {
                                var poseAnimationRotation = new RotationAnimation();
                                poseAnimationRotation.X = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationRotation.X.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationRotation.X.keys = keys;
                                    }
                                }
                                poseAnimationRotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.Y = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationRotation.Y.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationRotation.Y.keys = keys;
                                    }
                                }
                                poseAnimationRotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.Z = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationRotation.Z.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationRotation.Z.keys = keys;
                                    }
                                }
                                poseAnimationRotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.W = new AnimationCurve();
                                if (keyframeSize == 28)
                                {
                                    var keyCount = reader.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                    if (keys.Length > 0)
                                    {
                                        var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                        fixed (void* dest = keys)
                                        {
                                            Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    poseAnimationRotation.W.keys = keys;
                                }
                                else
                                {
                                    var keyCount = reader.ReadUInt64();
                                    {
                                        var keys = new Keyframe[keyCount];
                                        for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                        {
                                            Keyframe keyElement;
                                            {
                                                var key = new Keyframe();
                                                key.time = reader.ReadSingle();
                                                key.value = reader.ReadSingle();
                                                key.inTangent = reader.ReadSingle();
                                                key.outTangent = reader.ReadSingle();
                                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                key.inWeight = reader.ReadSingle();
                                                key.outWeight = reader.ReadSingle();
                                                keyElement = key;
                                            }
                                            keys[keyIndex] = keyElement;
                                        }
                                        poseAnimationRotation.W.keys = keys;
                                    }
                                }
                                poseAnimationRotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimationRotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                poseAnimation.Rotation = poseAnimationRotation;
                            }
                            transformAnimation.PoseAnimation = poseAnimation;
                        }
                        transformAnimationElement = transformAnimation;
                    }
                    transformAnimations.Add(transformAnimationElement);
                }
                deserialized.TransformAnimations = transformAnimations;
            }

            // TriangulatedPoseAnimations
            var triangulatedPoseAnimationCount = reader.ReadUInt64();
            {
                var triangulatedPoseAnimations = new List<TriangulatedPoseAnimation>();
                for (var triangulatedPoseAnimationIndex = 0UL; triangulatedPoseAnimationIndex < triangulatedPoseAnimationCount; triangulatedPoseAnimationIndex++)
                {
                    TriangulatedPoseAnimation triangulatedPoseAnimationElement;
                    {
                        var triangulatedPoseAnimation = new TriangulatedPoseAnimation();
                        // Triangulated layout: Id, then the body, left-hand and right-hand joint
                        // lists, each prefixed with its own 8-byte count.
                        triangulatedPoseAnimation.Id = reader.ReadInt32();
                        {
                            // The joint count comes from the stream. Each joint is three position
                            // curves with no rotation.
                            var bodyJointCount = reader.ReadUInt64();
                            {
                                var bodyAnimation = new PositionAnimation[bodyJointCount];
                                for (var bodyJointIndex = 0UL; bodyJointIndex < bodyJointCount; bodyJointIndex++)
                                {
                                    PositionAnimation bodyJointElement;
                                    {
                                        // Position only: X, Y and Z curves.
                                        var bodyJoint = new PositionAnimation();
                                        bodyJoint.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            bodyJoint.X.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                bodyJoint.X.keys = keys;
                                            }
                                        }
                                        bodyJoint.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        bodyJoint.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                        bodyJoint.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            bodyJoint.Y.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                bodyJoint.Y.keys = keys;
                                            }
                                        }
                                        bodyJoint.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        bodyJoint.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                        bodyJoint.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            bodyJoint.Z.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                bodyJoint.Z.keys = keys;
                                            }
                                        }
                                        bodyJoint.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        bodyJoint.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        bodyJointElement = bodyJoint;
                                    }
                                    bodyAnimation[bodyJointIndex] = bodyJointElement;
                                }
                                triangulatedPoseAnimation.BodyAnimation = bodyAnimation;
                            }
                        }
                        {
                            // Left-hand joints use the same three-curve layout as body joints.
                            var leftHandJointCount = reader.ReadUInt64();
                            {
                                var leftHandAnimation = new PositionAnimation[leftHandJointCount];
                                for (var leftHandJointIndex = 0UL; leftHandJointIndex < leftHandJointCount; leftHandJointIndex++)
                                {
                                    PositionAnimation leftHandJointElement;
                                    {
                                        var leftHandJoint = new PositionAnimation();
                                        leftHandJoint.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            leftHandJoint.X.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                leftHandJoint.X.keys = keys;
                                            }
                                        }
                                        leftHandJoint.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        leftHandJoint.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                        leftHandJoint.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            leftHandJoint.Y.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                leftHandJoint.Y.keys = keys;
                                            }
                                        }
                                        leftHandJoint.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        leftHandJoint.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                        leftHandJoint.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            leftHandJoint.Z.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                leftHandJoint.Z.keys = keys;
                                            }
                                        }
                                        leftHandJoint.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        leftHandJoint.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        leftHandJointElement = leftHandJoint;
                                    }
                                    leftHandAnimation[leftHandJointIndex] = leftHandJointElement;
                                }
                                triangulatedPoseAnimation.LeftHandAnimation = leftHandAnimation;
                            }
                        }
                        {
                            // Right-hand joints use the same three-curve layout, after the left
                            // hand.
                            var rightHandJointCount = reader.ReadUInt64();
                            {
                                var rightHandAnimation = new PositionAnimation[rightHandJointCount];
                                for (var rightHandJointIndex = 0UL; rightHandJointIndex < rightHandJointCount; rightHandJointIndex++)
                                {
                                    PositionAnimation rightHandJointElement;
                                    {
                                        var rightHandJoint = new PositionAnimation();
                                        rightHandJoint.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rightHandJoint.X.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                rightHandJoint.X.keys = keys;
                                            }
                                        }
                                        rightHandJoint.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rightHandJoint.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                        rightHandJoint.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rightHandJoint.Y.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                rightHandJoint.Y.keys = keys;
                                            }
                                        }
                                        rightHandJoint.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rightHandJoint.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                        rightHandJoint.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                            if (keys.Length > 0)
                                            {
                                                var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* dest = keys)
                                                {
                                                    Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rightHandJoint.Z.keys = keys;
                                        }
                                        else
                                        {
                                            var keyCount = reader.ReadUInt64();
                                            {
                                                var keys = new Keyframe[keyCount];
                                                for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                {
                                                    Keyframe keyElement;
                                                    {
                                                        var key = new Keyframe();
                                                        key.time = reader.ReadSingle();
                                                        key.value = reader.ReadSingle();
                                                        key.inTangent = reader.ReadSingle();
                                                        key.outTangent = reader.ReadSingle();
                                                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                        key.inWeight = reader.ReadSingle();
                                                        key.outWeight = reader.ReadSingle();
                                                        keyElement = key;
                                                    }
                                                    keys[keyIndex] = keyElement;
                                                }
                                                rightHandJoint.Z.keys = keys;
                                            }
                                        }
                                        rightHandJoint.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rightHandJoint.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        rightHandJointElement = rightHandJoint;
                                    }
                                    rightHandAnimation[rightHandJointIndex] = rightHandJointElement;
                                }
                                triangulatedPoseAnimation.RightHandAnimation = rightHandAnimation;
                            }
                        }
                        triangulatedPoseAnimationElement = triangulatedPoseAnimation;
                    }
                    triangulatedPoseAnimations.Add(triangulatedPoseAnimationElement);
                }
                deserialized.TriangulatedPoseAnimations = triangulatedPoseAnimations;
            }

            // VideoAnimations
            var videoAnimationCount = reader.ReadUInt64();
            {
                var videoAnimations = new List<VideoAnimation>();
                for (var videoAnimationIndex = 0UL; videoAnimationIndex < videoAnimationCount; videoAnimationIndex++)
                {
                    VideoAnimation videoAnimationElement;
                    {
                        var videoAnimation = new VideoAnimation();
                        // Video fields are read in this fixed order before the optional
                        // calibration preset.
                        videoAnimation.Id = reader.ReadInt32();
                        videoAnimation.Path = reader.ReadString();
                        videoAnimation.Duration = reader.ReadSingle();
                        videoAnimation.Width = reader.ReadInt32();
                        videoAnimation.Height = reader.ReadInt32();
                        videoAnimation.FrameRate = reader.ReadSingle();
                        videoAnimation.SyncOffset = reader.ReadSingle();
                        videoAnimation.Muted = reader.ReadBoolean();
                        // ResolutionIndex is the last always-present field before the calibration
                        // preset flag.
                        videoAnimation.ResolutionIndex = reader.ReadInt32();
                        // Presence flag. When it is false, no preset bytes follow and the field
                        // gets its type's default.
                        if (reader.ReadBoolean())
                        {
                            var intrinsicsCalibrationPreset = new IntrinsicsCalibrationPreset();
                            {
                                // Twelve doubles of a 3 × 4 matrix, stored row by row, 96 bytes.
                                var intrinsicsCalibrationPresetIntrinsicsMatrix = new IntrinsicsMatrix();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M00 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M01 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M02 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M03 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M10 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M11 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M12 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M13 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M20 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M21 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M22 = reader.ReadDouble();
                                intrinsicsCalibrationPresetIntrinsicsMatrix.M23 = reader.ReadDouble();
                                intrinsicsCalibrationPreset.IntrinsicsMatrix = intrinsicsCalibrationPresetIntrinsicsMatrix;
                            }
                            {
                                var intrinsicsCalibrationPresetDistortionCoefficients = new DistortionCoefficients();
                                // Five coefficients in the order K1, K2, P1, P2, K3. K3 comes
                                // last, after P2.
                                intrinsicsCalibrationPresetDistortionCoefficients.K1 = reader.ReadDouble();
                                intrinsicsCalibrationPresetDistortionCoefficients.K2 = reader.ReadDouble();
                                intrinsicsCalibrationPresetDistortionCoefficients.P1 = reader.ReadDouble();
                                intrinsicsCalibrationPresetDistortionCoefficients.P2 = reader.ReadDouble();
                                intrinsicsCalibrationPresetDistortionCoefficients.K3 = reader.ReadDouble();
                                intrinsicsCalibrationPreset.DistortionCoefficients = intrinsicsCalibrationPresetDistortionCoefficients;
                            }
                            // Width, Height, the name and the built-in flag follow the matrix and
                            // coefficients.
                            intrinsicsCalibrationPreset.Width = reader.ReadInt32();
                            intrinsicsCalibrationPreset.Height = reader.ReadInt32();
                            intrinsicsCalibrationPreset.PresetName = reader.ReadString();
                            intrinsicsCalibrationPreset.IsBuildInPreset = reader.ReadBoolean();
                            videoAnimation.IntrinsicsCalibrationPreset = intrinsicsCalibrationPreset;
                        }
                        else
                        {
                            // Nothing was read for the preset, so the next bytes are the
                            // extrinsics matrix.
                            videoAnimation.IntrinsicsCalibrationPreset = default;
                        }
                        {
                            // Always present, unlike the intrinsics preset: sixteen doubles of a 4
                            // × 4 matrix, row by row, 128 bytes.
                            var extrinsicsMatrix = new ExtrinsicsMatrix();
                            extrinsicsMatrix.M00 = reader.ReadDouble();
                            extrinsicsMatrix.M01 = reader.ReadDouble();
                            extrinsicsMatrix.M02 = reader.ReadDouble();
                            extrinsicsMatrix.M03 = reader.ReadDouble();
                            extrinsicsMatrix.M10 = reader.ReadDouble();
                            extrinsicsMatrix.M11 = reader.ReadDouble();
                            extrinsicsMatrix.M12 = reader.ReadDouble();
                            extrinsicsMatrix.M13 = reader.ReadDouble();
                            extrinsicsMatrix.M20 = reader.ReadDouble();
                            extrinsicsMatrix.M21 = reader.ReadDouble();
                            extrinsicsMatrix.M22 = reader.ReadDouble();
                            extrinsicsMatrix.M23 = reader.ReadDouble();
                            extrinsicsMatrix.M30 = reader.ReadDouble();
                            extrinsicsMatrix.M31 = reader.ReadDouble();
                            extrinsicsMatrix.M32 = reader.ReadDouble();
                            extrinsicsMatrix.M33 = reader.ReadDouble();
                            videoAnimation.ExtrinsicsMatrix = extrinsicsMatrix;
                        }
                        // Second presence flag, for the estimated pose. False means no landmark
                        // data follows.
                        if (reader.ReadBoolean())
                        {
                            // Body, left-hand and right-hand landmark lists, each with its own
                            // count.
                            var mocap = new EstimatedPoseAnimation();
                            {
                                var bodyLandmarkCount = reader.ReadUInt64();
                                {
                                    var mocapBodyAnimation = new LandmarkAnimation[bodyLandmarkCount];
                                    for (var bodyLandmarkIndex = 0UL; bodyLandmarkIndex < bodyLandmarkCount; bodyLandmarkIndex++)
                                    {
                                        LandmarkAnimation mocapBodyLandmarkElement;
                                        {
                                            // A landmark is four curves: X, Y, Z and Visibility.
                                            var mocapBodyLandmark = new LandmarkAnimation();
                                            mocapBodyLandmark.X = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapBodyLandmark.X.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapBodyLandmark.X.keys = keys;
                                                }
                                            }
                                            mocapBodyLandmark.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmark.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmark.Y = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapBodyLandmark.Y.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapBodyLandmark.Y.keys = keys;
                                                }
                                            }
                                            mocapBodyLandmark.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmark.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmark.Z = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapBodyLandmark.Z.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapBodyLandmark.Z.keys = keys;
                                                }
                                            }
                                            mocapBodyLandmark.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmark.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                            // Visibility is stored as a curve like the coordinates
                                            // and comes fourth.
                                            mocapBodyLandmark.Visibility = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapBodyLandmark.Visibility.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapBodyLandmark.Visibility.keys = keys;
                                                }
                                            }
                                            mocapBodyLandmark.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmark.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapBodyLandmarkElement = mocapBodyLandmark;
                                        }
                                        mocapBodyAnimation[bodyLandmarkIndex] = mocapBodyLandmarkElement;
                                    }
                                    mocap.BodyAnimation = mocapBodyAnimation;
                                }
                            }
                            {
                                // Left-hand landmarks use the same four-curve layout as body
                                // landmarks.
                                var leftHandLandmarkCount = reader.ReadUInt64();
                                {
                                    var mocapLeftHandAnimation = new LandmarkAnimation[leftHandLandmarkCount];
                                    for (var leftHandLandmarkIndex = 0UL; leftHandLandmarkIndex < leftHandLandmarkCount; leftHandLandmarkIndex++)
                                    {
                                        LandmarkAnimation mocapLeftHandLandmarkElement;
                                        {
                                            var mocapLeftHandLandmark = new LandmarkAnimation();
                                            mocapLeftHandLandmark.X = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapLeftHandLandmark.X.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapLeftHandLandmark.X.keys = keys;
                                                }
                                            }
                                            mocapLeftHandLandmark.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.Y = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapLeftHandLandmark.Y.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapLeftHandLandmark.Y.keys = keys;
                                                }
                                            }
                                            mocapLeftHandLandmark.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.Z = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapLeftHandLandmark.Z.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapLeftHandLandmark.Z.keys = keys;
                                                }
                                            }
                                            mocapLeftHandLandmark.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.Visibility = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapLeftHandLandmark.Visibility.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapLeftHandLandmark.Visibility.keys = keys;
                                                }
                                            }
                                            mocapLeftHandLandmark.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmark.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapLeftHandLandmarkElement = mocapLeftHandLandmark;
                                        }
                                        mocapLeftHandAnimation[leftHandLandmarkIndex] = mocapLeftHandLandmarkElement;
                                    }
                                    mocap.LeftHandAnimation = mocapLeftHandAnimation;
                                }
                            }
                            {
                                // Right-hand landmarks use the same four-curve layout, after the
                                // left hand.
                                var rightHandLandmarkCount = reader.ReadUInt64();
                                {
                                    var mocapRightHandAnimation = new LandmarkAnimation[rightHandLandmarkCount];
                                    for (var rightHandLandmarkIndex = 0UL; rightHandLandmarkIndex < rightHandLandmarkCount; rightHandLandmarkIndex++)
                                    {
                                        LandmarkAnimation mocapRightHandLandmarkElement;
                                        {
                                            var mocapRightHandLandmark = new LandmarkAnimation();
                                            mocapRightHandLandmark.X = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapRightHandLandmark.X.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapRightHandLandmark.X.keys = keys;
                                                }
                                            }
                                            mocapRightHandLandmark.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.Y = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapRightHandLandmark.Y.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapRightHandLandmark.Y.keys = keys;
                                                }
                                            }
                                            mocapRightHandLandmark.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.Z = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapRightHandLandmark.Z.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapRightHandLandmark.Z.keys = keys;
                                                }
                                            }
                                            mocapRightHandLandmark.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.Visibility = new AnimationCurve();
                                            if (keyframeSize == 28)
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                UnityEngine.Keyframe[] keys = new Keyframe[keyCount];
                                                if (keys.Length > 0)
                                                {
                                                    var buffer = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    fixed (void* dest = keys)
                                                    {
                                                        Marshal.Copy(buffer, 0, (nint)dest, keys.Length * Unsafe.SizeOf<Keyframe>());
                                                    }
                                                }
                                                mocapRightHandLandmark.Visibility.keys = keys;
                                            }
                                            else
                                            {
                                                var keyCount = reader.ReadUInt64();
                                                {
                                                    var keys = new Keyframe[keyCount];
                                                    for (var keyIndex = 0UL; keyIndex < keyCount; keyIndex++)
                                                    {
                                                        Keyframe keyElement;
                                                        {
                                                            var key = new Keyframe();
                                                            key.time = reader.ReadSingle();
                                                            key.value = reader.ReadSingle();
                                                            key.inTangent = reader.ReadSingle();
                                                            key.outTangent = reader.ReadSingle();
                                                            key.weightedMode = (WeightedMode)reader.ReadInt32();
                                                            key.inWeight = reader.ReadSingle();
                                                            key.outWeight = reader.ReadSingle();
                                                            keyElement = key;
                                                        }
                                                        keys[keyIndex] = keyElement;
                                                    }
                                                    mocapRightHandLandmark.Visibility.keys = keys;
                                                }
                                            }
                                            mocapRightHandLandmark.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmark.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                            mocapRightHandLandmarkElement = mocapRightHandLandmark;
                                        }
                                        mocapRightHandAnimation[rightHandLandmarkIndex] = mocapRightHandLandmarkElement;
                                    }
                                    mocap.RightHandAnimation = mocapRightHandAnimation;
                                }
                            }
                            videoAnimation.Mocap = mocap;
                        }
                        else
                        {
                            // Nothing was read for the pose, so Rotation follows directly.
                            videoAnimation.Mocap = default;
                        }
                        // Rotation and the two flip flags come after the optional mocap block, so
                        // they are read whether or not mocap was present.
                        videoAnimation.Rotation = reader.ReadInt32();
                        videoAnimation.FlippedX = reader.ReadBoolean();
                        videoAnimation.FlippedY = reader.ReadBoolean();
                        videoAnimationElement = videoAnimation;
                    }
                    videoAnimations.Add(videoAnimationElement);
                }
                deserialized.VideoAnimations = videoAnimations;
            }

            // NextAvailableTakeNumber
            deserialized.NextAvailableTakeNumber = reader.ReadInt32();

            // Brilemexs
            var brilemexCount = reader.ReadUInt64();
            {
                // global:: is needed because inside namespace Brilemex the bare name Brilemex
                // resolves to the namespace, not to the V11 type.
                var brilemexs = new List<global::Brilemex.Serialization.V11.Brilemex>();
                for (var brilemexIndex = 0UL; brilemexIndex < brilemexCount; brilemexIndex++)
                {
                    global::Brilemex.Serialization.V11.Brilemex brilemexElement;
                    {
                        var brilemex = new global::Brilemex.Serialization.V11.Brilemex();
                        brilemex.Id = reader.ReadInt32();
                        // Path follows Id, and the offsets come next.
                        brilemex.Path = reader.ReadString();
                        {
                            Vector3 footOffset;
                            {
                                // Fields are assigned one by one. C# definite assignment requires
                                // all three to be set before offset is used.
                                Vector3 offset;
                                offset.x = reader.ReadSingle();
                                offset.y = reader.ReadSingle();
                                offset.z = reader.ReadSingle();
                                footOffset = offset;
                            }
                            brilemex.FootOffset = footOffset;
                        }
                        {
                            Quaternion rotationOffset;
                            {
                                // Read in x, y, z, w order. The values are not normalized here.
                                Quaternion rotation;
                                rotation.x = reader.ReadSingle();
                                rotation.y = reader.ReadSingle();
                                rotation.z = reader.ReadSingle();
                                rotation.w = reader.ReadSingle();
                                rotationOffset = rotation;
                            }
                            brilemex.RotationOffset = rotationOffset;
                        }
                        {
                            var remappingCount = reader.ReadUInt64();
                            {
                                var appleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>();
                                for (var remappingIndex = 0UL; remappingIndex < remappingCount; remappingIndex++)
                                {
                                    RemappingBlendShapeApple remappingElement;
                                    {
                                        var remapping = new RemappingBlendShapeApple();
                                        // Each remapping is a name string followed by a min and a
                                        // max.
                                        remapping.AppleName = reader.ReadString();
                                        remapping.MinRemapping = reader.ReadSingle();
                                        remapping.MaxRemapping = reader.ReadSingle();
                                        remappingElement = remapping;
                                    }
                                    appleNameToBlendShapeRemapping.Add(remappingElement);
                                }
                                brilemex.AppleNameToBlendShapeRemapping = appleNameToBlendShapeRemapping;
                            }
                        }
                        {
                            var leftEyeRemapValues = new EyeRemapValues();
                            // Order for each eye: MinVertical, MaxVertical, MinHorizontal,
                            // MaxHorizontal. The left eye comes before the right.
                            leftEyeRemapValues.MinVertical = reader.ReadSingle();
                            leftEyeRemapValues.MaxVertical = reader.ReadSingle();
                            leftEyeRemapValues.MinHorizontal = reader.ReadSingle();
                            leftEyeRemapValues.MaxHorizontal = reader.ReadSingle();
                            brilemex.LeftEyeRemapValues = leftEyeRemapValues;
                        }
                        {
                            var rightEyeRemapValues = new EyeRemapValues();
                            rightEyeRemapValues.MinVertical = reader.ReadSingle();
                            rightEyeRemapValues.MaxVertical = reader.ReadSingle();
                            rightEyeRemapValues.MinHorizontal = reader.ReadSingle();
                            rightEyeRemapValues.MaxHorizontal = reader.ReadSingle();
                            brilemex.RightEyeRemapValues = rightEyeRemapValues;
                        }
                        brilemexElement = brilemex;
                    }
                    brilemexs.Add(brilemexElement);
                }
                deserialized.Brilemexs = brilemexs;
            }

            // Props
            var propCount = reader.ReadUInt64();
            {
                var props = new List<Prop>();
                for (var propIndex = 0UL; propIndex < propCount; propIndex++)
                {
                    Prop propElement;
                    {
                        var prop = new Prop();
                        // A prop is only an Id followed by a Path.
                        prop.Id = reader.ReadInt32();
                        prop.Path = reader.ReadString();
                        propElement = prop;
                    }
                    props.Add(propElement);
                }
                deserialized.Props = props;
            }

            // Takes
            var takeCount = reader.ReadUInt64();
            {
                var takes = new List<Take>();
                for (var takeIndex = 0UL; takeIndex < takeCount; takeIndex++)
                {
                    Take takeElement;
                    {
                        var take = new Take();
                        // Take layout: Id, Name, optional BrilemexId, recording settings,
                        // animation bundle, optional In and Out, CurrentTime, optional video type,
                        // optional calibration take id, lens preset, intervals.
                        take.Id = reader.ReadInt32();
                        take.Name = reader.ReadString();
                        // Each optional field is a boolean flag, and the value follows only when
                        // the flag is true. A false flag leaves the field at its type's default
                        // and consumes one byte.
                        if (reader.ReadBoolean())
                        {
                            take.BrilemexId = reader.ReadInt32();
                        }
                        else
                        {
                            // Only the flag byte was consumed for this field.
                            take.BrilemexId = default;
                        }
                        {
                            var recordingSettings = new RecordingSettings();
                            // Seven one-byte flags in this order. The same block appears on every
                            // clip.
                            recordingSettings.Facial = reader.ReadBoolean();
                            recordingSettings.LipSync = reader.ReadBoolean();
                            recordingSettings.Audio = reader.ReadBoolean();
                            recordingSettings.UpperBody = reader.ReadBoolean();
                            recordingSettings.Fingers = reader.ReadBoolean();
                            recordingSettings.LowerBody = reader.ReadBoolean();
                            recordingSettings.Video = reader.ReadBoolean();
                            take.RecordingSettings = recordingSettings;
                        }
                        {
                            var animationBundle = new AnimationBundle();
                            // Six optional ids, each behind its own flag, then a counted list of
                            // video ids. A bundle with nothing set still takes 6 flag bytes plus
                            // the 8-byte list count.
                            if (reader.ReadBoolean())
                            {
                                animationBundle.HumanAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                animationBundle.HumanAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                animationBundle.FacialAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                animationBundle.FacialAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                animationBundle.LipSyncAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                animationBundle.LipSyncAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                animationBundle.AudioClipAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                animationBundle.AudioClipAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                animationBundle.TransformAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                animationBundle.TransformAnimationId = default;
                            }
                            if (reader.ReadBoolean())
                            {
                                animationBundle.TriangulatedPoseAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                animationBundle.TriangulatedPoseAnimationId = default;
                            }
                            {
                                var videoAnimationIdCount = reader.ReadUInt64();
                                {
                                    var animationBundleVideoAnimationIds = new List<int>();
                                    for (var videoAnimationIdIndex = 0UL; videoAnimationIdIndex < videoAnimationIdCount; videoAnimationIdIndex++)
                                    {
                                        int animationBundleVideoAnimationIdElement;
                                        {
                                            animationBundleVideoAnimationIdElement = reader.ReadInt32();
                                        }
                                        animationBundleVideoAnimationIds.Add(animationBundleVideoAnimationIdElement);
                                    }
                                    animationBundle.VideoAnimationIds = animationBundleVideoAnimationIds;
                                }
                            }
                            take.AnimationBundle = animationBundle;
                        }
                        if (reader.ReadBoolean())
                        {
                            take.In = reader.ReadSingle();
                        }
                        else
                        {
                            take.In = default;
                        }
                        if (reader.ReadBoolean())
                        {
                            take.Out = reader.ReadSingle();
                        }
                        else
                        {
                            take.Out = default;
                        }
                        // CurrentTime has no flag and is always read.
                        take.CurrentTime = reader.ReadSingle();
                        if (reader.ReadBoolean())
                        {
                            // Stored as an int and cast without a range check.
                            take.TakeVideoAnimationType = (TakeVideoAnimationType)reader.ReadInt32();
                        }
                        else
                        {
                            take.TakeVideoAnimationType = default;
                        }
                        if (reader.ReadBoolean())
                        {
                            take.CalibrationTakeReferenceId = reader.ReadInt32();
                        }
                        else
                        {
                            take.CalibrationTakeReferenceId = default;
                        }
                        // Always present, even when empty.
                        take.CurrentLensPreset = reader.ReadString();
                        {
                            var intervalCount = reader.ReadUInt64();
                            {
                                // Each interval is two floats, Start then End. Nothing here checks
                                // that Start ≤ End.
                                var humanMotionFromMocap = new List<Interval>();
                                for (var intervalIndex = 0UL; intervalIndex < intervalCount; intervalIndex++)
                                {
                                    Interval intervalElement;
                                    {
                                        var interval = new Interval();
                                        interval.Start = reader.ReadSingle();
                                        interval.End = reader.ReadSingle();
                                        intervalElement = interval;
                                    }
                                    humanMotionFromMocap.Add(intervalElement);
                                }
                                take.HumanMotionFromMocap = humanMotionFromMocap;
                            }
                        }
                        takeElement = take;
                    }
                    takes.Add(takeElement);
                }
                deserialized.Takes = takes;
            }

            // Timeline
            ((System.Func<Timeline>)(() =>
            {
                // This runs at once through the immediately invoked lambda around it. The returned
                // Timeline is discarded, so the assignment to deserialized.Timeline inside the
                // lambda is what stores it.
                var timeline = new Timeline();
                {
                    var trackCount = reader.ReadUInt64();
                    {
                        var timelineTracks = new List<Track>();
                        for (var trackIndex = 0UL; trackIndex < trackCount; trackIndex++)
                        {
                            Track timelineTrackElement;
                            {
                                var timelineTrack = new Track();
                                // Track layout: name, clips, then Sampling, Locked and Visible.
                                timelineTrack.Name = reader.ReadString();
                                {
                                    var clipCount = reader.ReadUInt64();
                                    {
                                        var clips = new List<Clip>();
                                        for (var clipIndex = 0UL; clipIndex < clipCount; clipIndex++)
                                        {
                                            Clip clipElement;
                                            {
                                                var clip = new Clip();
                                                // Clip layout: name, cropped start and end,
                                                // recording settings, five filter lists, take
                                                // reference, optional bundle sample, optional
                                                // brilemex id, Begin.
                                                clip.Name = reader.ReadString();
                                                clip.CroppedStart = reader.ReadSingle();
                                                clip.CroppedEnd = reader.ReadSingle();
                                                {
                                                    var recordingSettings = new RecordingSettings();
                                                    recordingSettings.Facial = reader.ReadBoolean();
                                                    recordingSettings.LipSync = reader.ReadBoolean();
                                                    recordingSettings.Audio = reader.ReadBoolean();
                                                    recordingSettings.UpperBody = reader.ReadBoolean();
                                                    recordingSettings.Fingers = reader.ReadBoolean();
                                                    recordingSettings.LowerBody = reader.ReadBoolean();
                                                    recordingSettings.Video = reader.ReadBoolean();
                                                    clip.RecordingSettings = recordingSettings;
                                                }
                                                {
                                                    // The five filter lists always appear in this order,
                                                    // each with its own 8-byte count, even when empty.
                                                    var keyframeReductionFilterCount = reader.ReadUInt64();
                                                    {
                                                        var keyframeReductionFilters = new List<KeyframeReductionFilter>();
                                                        for (var keyframeReductionFilterIndex = 0UL; keyframeReductionFilterIndex < keyframeReductionFilterCount; keyframeReductionFilterIndex++)
                                                        {
                                                            KeyframeReductionFilter keyframeReductionFilterElement;
                                                            {
                                                                var keyframeReductionFilter = new KeyframeReductionFilter();
                                                                keyframeReductionFilter.ReductionAmount = reader.ReadSingle();
                                                                keyframeReductionFilterElement = keyframeReductionFilter;
                                                            }
                                                            keyframeReductionFilters.Add(keyframeReductionFilterElement);
                                                        }
                                                        clip.KeyframeReductionFilters = keyframeReductionFilters;
                                                    }
                                                }
                                                {
                                                    var lipSyncFilterCount = reader.ReadUInt64();
                                                    {
                                                        var lipSyncFilters = new List<LipSyncFilter>();
                                                        // Lip-sync filters carry no data. The count alone
                                                        // decides how many default filters are added, and no
                                                        // bytes are read per element.
                                                        for (var lipSyncFilterIndex = 0UL; lipSyncFilterIndex < lipSyncFilterCount; lipSyncFilterIndex++)
                                                        {
                                                            LipSyncFilter lipSyncFilterElement;
                                                            {
                                                                var lipSyncFilter = new LipSyncFilter();
                                                                lipSyncFilterElement = lipSyncFilter;
                                                            }
                                                            lipSyncFilters.Add(lipSyncFilterElement);
                                                        }
                                                        clip.LipSyncFilters = lipSyncFilters;
                                                    }
                                                }
                                                {
                                                    var medianFilterCount = reader.ReadUInt64();
                                                    {
                                                        var medianFilters = new List<MedianFilter>();
                                                        for (var medianFilterIndex = 0UL; medianFilterIndex < medianFilterCount; medianFilterIndex++)
                                                        {
                                                            MedianFilter medianFilterElement;
                                                            {
                                                                var medianFilter = new MedianFilter();
                                                                // Unsigned 4-byte window size.
                                                                medianFilter.WindowSize = reader.ReadUInt32();
                                                                medianFilterElement = medianFilter;
                                                            }
                                                            medianFilters.Add(medianFilterElement);
                                                        }
                                                        clip.MedianFilters = medianFilters;
                                                    }
                                                }
                                                {
                                                    var oneEuroFilterCount = reader.ReadUInt64();
                                                    {
                                                        var oneEuroFilters = new List<OneEuroFilter>();
                                                        for (var oneEuroFilterIndex = 0UL; oneEuroFilterIndex < oneEuroFilterCount; oneEuroFilterIndex++)
                                                        {
                                                            OneEuroFilter oneEuroFilterElement;
                                                            {
                                                                var oneEuroFilter = new OneEuroFilter();
                                                                // BodyPart is stored as an int and cast without a
                                                                // check. Four floats follow.
                                                                oneEuroFilter.BodyPart = (BodyPart)reader.ReadInt32();
                                                                oneEuroFilter.Frequency = reader.ReadSingle();
                                                                oneEuroFilter.MinimumCutoffFrequency = reader.ReadSingle();
                                                                oneEuroFilter.Beta = reader.ReadSingle();
                                                                oneEuroFilter.CutoffForDerivative = reader.ReadSingle();
                                                                oneEuroFilterElement = oneEuroFilter;
                                                            }
                                                            oneEuroFilters.Add(oneEuroFilterElement);
                                                        }
                                                        clip.OneEuroFilters = oneEuroFilters;
                                                    }
                                                }
                                                {
                                                    var removeFootSlidingFilterCount = reader.ReadUInt64();
                                                    {
                                                        var removeFootSlidingFilters = new List<RemoveFootSlidingFilter>();
                                                        for (var removeFootSlidingFilterIndex = 0UL; removeFootSlidingFilterIndex < removeFootSlidingFilterCount; removeFootSlidingFilterIndex++)
                                                        {
                                                            RemoveFootSlidingFilter removeFootSlidingFilterElement;
                                                            {
                                                                var removeFootSlidingFilter = new RemoveFootSlidingFilter();
                                                                removeFootSlidingFilter.Threshold = reader.ReadSingle();
                                                                removeFootSlidingFilter.Offset = reader.ReadSingle();
                                                                removeFootSlidingFilterElement = removeFootSlidingFilter;
                                                            }
                                                            removeFootSlidingFilters.Add(removeFootSlidingFilterElement);
                                                        }
                                                        clip.RemoveFootSlidingFilters = removeFootSlidingFilters;
                                                    }
                                                }
                                                // TakeReferenceId is always present, unlike the
                                                // bundle sample and BrilemexId after it.
                                                clip.TakeReferenceId = reader.ReadInt32();
                                                // Same layout as the take's animation bundle, but
                                                // here the whole bundle sits behind one more flag.
                                                if (reader.ReadBoolean())
                                                {
                                                    var animationBundleSample = new AnimationBundle();
                                                    if (reader.ReadBoolean())
                                                    {
                                                        animationBundleSample.HumanAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        animationBundleSample.HumanAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        animationBundleSample.FacialAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        animationBundleSample.FacialAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        animationBundleSample.LipSyncAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        animationBundleSample.LipSyncAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        animationBundleSample.AudioClipAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        animationBundleSample.AudioClipAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        animationBundleSample.TransformAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        animationBundleSample.TransformAnimationId = default;
                                                    }
                                                    if (reader.ReadBoolean())
                                                    {
                                                        animationBundleSample.TriangulatedPoseAnimationId = reader.ReadInt32();
                                                    }
                                                    else
                                                    {
                                                        animationBundleSample.TriangulatedPoseAnimationId = default;
                                                    }
                                                    {
                                                        var videoAnimationIdCount = reader.ReadUInt64();
                                                        {
                                                            var animationBundleSampleVideoAnimationIds = new List<int>();
                                                            for (var videoAnimationIdIndex = 0UL; videoAnimationIdIndex < videoAnimationIdCount; videoAnimationIdIndex++)
                                                            {
                                                                int animationBundleSampleVideoAnimationIdElement;
                                                                {
                                                                    animationBundleSampleVideoAnimationIdElement = reader.ReadInt32();
                                                                }
                                                                animationBundleSampleVideoAnimationIds.Add(animationBundleSampleVideoAnimationIdElement);
                                                            }
                                                            animationBundleSample.VideoAnimationIds = animationBundleSampleVideoAnimationIds;
                                                        }
                                                    }
                                                    clip.AnimationBundleSample = animationBundleSample;
                                                }
                                                else
                                                {
                                                    // Only the outer flag byte was read, so BrilemexId's
                                                    // flag is next.
                                                    clip.AnimationBundleSample = default;
                                                }
                                                if (reader.ReadBoolean())
                                                {
                                                    clip.BrilemexId = reader.ReadInt32();
                                                }
                                                else
                                                {
                                                    clip.BrilemexId = default;
                                                }
                                                // Begin is the clip's last field.
                                                clip.Begin = reader.ReadSingle();
                                                clipElement = clip;
                                            }
                                            clips.Add(clipElement);
                                        }
                                        timelineTrack.Clips = clips;
                                    }
                                }
                                timelineTrack.Sampling = reader.ReadBoolean();
                                timelineTrack.Locked = reader.ReadBoolean();
                                timelineTrack.Visible = reader.ReadBoolean();
                                timelineTrackElement = timelineTrack;
                            }
                            timelineTracks.Add(timelineTrackElement);
                        }
                        timeline.Tracks = timelineTracks;
                    }
                }
                // CurrentTime is always read. In and Out are optional, each behind its own flag.
                timeline.CurrentTime = reader.ReadSingle();
                if (reader.ReadBoolean())
                {
                    timeline.In = reader.ReadSingle();
                }
                else
                {
                    timeline.In = default;
                }
                if (reader.ReadBoolean())
                {
                    timeline.Out = reader.ReadSingle();
                }
                else
                {
                    timeline.Out = default;
                }
                deserialized.Timeline = timeline;
                // The caller throws this value away; only the assignment just above reaches the
                // result.
                return timeline;
            }))();

            // Bytes after the timeline are neither read nor checked.
            return deserialized;
        }
    }
}
