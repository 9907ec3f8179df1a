/*
 * Rebuilds a SerializedProject from a binary stream by reading its sections in one fixed order:
 * human, facial, lip-sync, audio-clip, transform and video animations, two id counters, brilemex
 * and prop assets, takes, then the timeline. Each section opens with a UInt64 record count. Every
 * animation curve shares one encoding: a UInt64 key count, 28 bytes per key, then two Int32 wrap
 * modes. ReadProjectV3 measures Keyframe once and uses that size to pick, for each curve, either a
 * raw block copy or field-by-field reads of the same bytes. ReadFully pulls opaque payloads from
 * the reader's underlying stream. No markers separate the sections, so one misread field shifts
 * every later read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brilemex.Serialization.V3;
using UnityEngine;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads the layout from the reader's current position and returns the populated project,
        /// leaving the stream just past the timeline's last field. The method is marked unsafe
        /// because the fast curve path pins Keyframe arrays and writes raw bytes into them. A
        /// stream that ends early surfaces as an exception from BinaryReader or ReadFully, so the
        /// caller never receives a half-filled project.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV3(BinaryReader reader)
        {
            // The stream always stores a key as six Singles and one Int32, 6 * 4 + 4 = 28 bytes.
            // Every curve below compares this runtime size with 28 to decide whether the stored
            // bytes can be laid straight over a Keyframe array.
            var size = System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>();
            // Outside the editor a size mismatch is logged once per call; inside the editor it
            // stays silent. In both cases the per-field branch still decodes the same bytes
            // correctly, only more slowly.
            if (!UnityEngine.Application.isEditor && size != 28)
            {
                UnityEngine.Debug.LogWarning($"Keyframe size is {size} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            // Each section is assigned to this object only after its list is complete, and this
            // same instance is returned at the end.
            var project = new SerializedProject();

            // A count of zero is valid and skips the loop, so HumanAnimations ends up as an empty
            // list rather than null.
            var numHumanAnimations = reader.ReadUInt64();
            var humanAnimations = new List<HumanAnimation>();
            // Each record holds an Int32 id, a muscle-curve array, then five poses in the order
            // Body, LeftFoot, RightFoot, LeftHand, RightHand. A pose is three position curves plus
            // four rotation curves, so a record carries 35 pose curves besides its muscles. With
            // no muscles and every curve empty, a record still takes 4 + 8 + 35 * 16 = 572 bytes.
            for (ulong humanIndex = 0; humanIndex < numHumanAnimations; humanIndex++)
            {
                var humanAnimation = new HumanAnimation();
                // The id is taken from the stream as it is. Takes and clips read their own
                // nullable ids later, and nothing in this method checks that those ids match a
                // record here.
                humanAnimation.Id = reader.ReadInt32();

                // The muscle count is stored per record, so the array length follows whatever the
                // writer stored; a count of zero gives an empty array, not null.
                var numMuscles = reader.ReadUInt64();
                var muscles = new AnimationCurve[numMuscles];
                for (ulong i = 0; i < numMuscles; i++)
                {
                    // A new curve exists for every muscle even when it ends up with no keys. Its
                    // fields are filled in the order count, keys, preWrapMode, postWrapMode, the
                    // encoding used by every curve in the file.
                    muscles[i] = new AnimationCurve();

                    // This is the fast path. It is chosen only when Keyframe occupies exactly the
                    // 28 bytes of one stored key, so a block of N records maps onto N structs with
                    // no conversion.
                    if (size == 28)
                    {
                        // The key count sizes the array directly, so a curve with 3 keys expects 3
                        // * 28 = 84 bytes of key data next.
                        var numKeys = reader.ReadUInt64();
                        var keys = new Keyframe[numKeys];
                        // This guard skips both the read and the pin for an empty curve. An empty
                        // curve has no key bytes in the stream, and fixed on a zero-length array
                        // yields a null pointer.
                        if (numKeys > 0)
                        {
                            // The byte count comes from the in-memory size. That size equals the
                            // stored record size only because the branch condition just tested it,
                            // so the read covers the key block and none of the wrap-mode bytes.
                            // ReadBytes allocates a temporary array, so a 1000-key curve briefly
                            // needs 28000 bytes twice.
                            var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                            // Pinning keeps the garbage collector from moving keys while raw bytes
                            // are written through dest. The pointer must not be used outside this
                            // block.
                            fixed (void* dest = keys)
                            {
                                // The bytes are copied verbatim, so each 28-byte run becomes one
                                // Keyframe with its fields filled in memory order. The result
                                // agrees with the per-field branch only while Keyframe's fields
                                // lie in the order time, value, inTangent, outTangent,
                                // weightedMode, inWeight, outWeight.
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                            }
                        }

                        // The array goes to the curve only after every key is filled, and this
                        // happens for an empty array as well.
                        muscles[i].keys = keys;
                    }
                    else
                    {
                        // This branch serves runtimes whose Keyframe is not 28 bytes. It reads the
                        // identical stored layout, so a file decodes the same way whatever the
                        // struct size.
                        var numKeys = reader.ReadUInt64();
                        var keys = new Keyframe[numKeys];
                        // No temporary byte buffer is used here; each iteration pulls exactly one
                        // 28-byte record from the reader.
                        for (ulong k = 0; k < numKeys; k++)
                        {
                            var key = new Keyframe();
                            // This read order defines the stored record: time at byte 0, value at
                            // 4, inTangent at 8, outTangent at 12, weightedMode at 16, inWeight at
                            // 20 and outWeight at 24, for 28 bytes in total. Reordering these
                            // reads would break agreement with the block copy.
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            // The weighted mode is an Int32 cast straight to the enum. An
                            // out-of-range stored number therefore becomes an undefined enum value
                            // rather than an exception.
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            // Keyframe is a struct, so this stores a copy of the finished value in
                            // the array slot.
                            keys[k] = key;
                        }

                        muscles[i].keys = keys;
                    }

                    // In both branches the wrap modes follow the key block. Each is an Int32 cast
                    // to WrapMode without a range check, and these 8 bytes close every curve.
                    muscles[i].preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    muscles[i].postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                }

                // Muscles are attached before any pose is read; the pose blocks below work only on
                // their own locals.
                humanAnimation.Muscles = muscles;

                {
                    // Body is the first of the five poses. Each pose sits in its own braces so
                    // that poseAnimation, positionAnimation and keys can be declared again for the
                    // next pose.
                    var poseAnimation = new PoseAnimation();
                    {
                        // Position is three independent curves, X, Y and Z, read in that order.
                        // There is no per-key vector, so the three curves can hold different key
                        // counts and times.
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            // With 2 keys, this X curve takes 8 + 2 * 28 + 8 = 72 bytes in total:
                            // the count, the key block, and the two wrap modes that follow.
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                // If Body's X count is 3, this requests 84 bytes and the fixed
                                // block below turns them into three keys in one copy.
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            // The per-field fallback advances the stream by the same 28 bytes per
                            // key. Whichever branch runs, the Y curve below starts at the same
                            // offset.
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        // X's wrap modes must be consumed before Y's count. Skipping them would
                        // make Y's count start 8 bytes early and misalign every later curve.
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // Y uses the shared encoding. An empty Y curve still costs 16 bytes: 8 for
                        // the count and 8 for the wrap modes.
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            // Each branch declares its own numKeys and keys, so the count is read
                            // exactly once per curve, whichever branch runs.
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // Z closes the position part. After its wrap modes, the next bytes belong
                        // to rotation X, with no separator between them.
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            // If position curves X, Y and Z hold 2, 3 and 4 keys, they occupy 72 +
                            // 100 + 128 = 300 bytes before the rotation block starts.
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        // Position is attached only after all three of its curves have been read.
                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // Rotation is four curves, X, Y, Z and W, read in that order. Each is
                        // stored and read on its own, so nothing here keeps the four components
                        // normalized key by key.
                        var rotationAnimation = new RotationAnimation();
                        // Rotation X uses the same encoding as the position curves; a 10-key curve
                        // takes 8 + 280 + 8 = 296 bytes.
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // Every curve gets its own freshly allocated array in both branches, so no
                        // Keyframe storage is shared between curves.
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // The size test repeats for every curve, but size is fixed for the whole
                        // call, so all curves in one project take the same branch.
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // W is the last of Body's seven curves. An all-empty pose totals 7 * 16 =
                        // 112 bytes, with the curves starting at offsets 0, 16, 32, 48, 64, 80 and
                        // 96 within it.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        // These two Int32 values are the last bytes of the Body pose; LeftFoot's X
                        // count follows directly.
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        // The pose is complete only once both Position and Rotation have been set.
                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // Body is set first. The four poses that follow use the identical seven-curve
                    // layout and differ only in which property receives them.
                    humanAnimation.Body = poseAnimation;
                }
                {
                    // LeftFoot is the second pose. It starts right after Body's final wrap mode,
                    // so any miscount in Body shifts it.
                    var poseAnimation = new PoseAnimation();
                    {
                        // This is the same three-curve layout as Body's position; a LeftFoot X
                        // curve with one key costs 8 + 28 + 8 = 44 bytes.
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        // X's wrap modes are read after its keys in either branch, just as in
                        // Body.
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        // LeftFoot's position is complete here, and its rotation curves follow
                        // immediately.
                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // LeftFoot's rotation follows Body's X, Y, Z, W order. Swapping any two of
                        // these reads would silently give one component another component's keys.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // This is the last LeftFoot curve. After its two wrap modes, the RightFoot
                        // X count begins.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // LeftFoot is assigned only after all seven of its curves have been consumed.
                    humanAnimation.LeftFoot = poseAnimation;
                }
                {
                    // RightFoot is the third pose and is laid out exactly like LeftFoot.
                    var poseAnimation = new PoseAnimation();
                    {
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // For a RightFoot Z curve stored with 4 keys, the fast branch reads one
                        // 112-byte block, while the fallback loop runs four times at 28 bytes
                        // each.
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // Rotation begins three curves into the pose. With all-empty position
                        // curves, that is 48 bytes after RightFoot starts.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // W's wrap modes are the final bytes of RightFoot, and LeftHand's X count
                        // comes next.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // RightFoot is set here, once all seven of its curves are consumed.
                    humanAnimation.RightFoot = poseAnimation;
                }
                {
                    // LeftHand is the fourth pose. Its seven curves follow RightFoot's without any
                    // header of their own.
                    var poseAnimation = new PoseAnimation();
                    {
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // LeftHand Z ends the position part of this pose; the rotation curves
                        // start at the next byte.
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // LeftHand's rotation is read in the same four-curve order as every other
                        // pose.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // This is LeftHand's final curve; after its wrap modes, RightHand begins.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // LeftHand is assigned only once its whole pose is decoded.
                    humanAnimation.LeftHand = poseAnimation;
                }
                {
                    // RightHand is the fifth and last pose of the human record.
                    var poseAnimation = new PoseAnimation();
                    {
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // With every earlier curve in this record empty and no muscles, this Z
                        // curve starts 4 + 8 + 4 * 112 + 32 = 492 bytes into the record.
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // RightHand's rotation block is the last curve group in a human record.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // W is the final curve of the whole human record.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // This closes the record. The next bytes are either the next record's Int32 id
                    // or, after the last record, the facial count.
                    humanAnimation.RightHand = poseAnimation;
                }
                // Records are appended in stream order, so list position follows file order, not
                // the id value.
                humanAnimations.Add(humanAnimation);
            }
            // The list is attached once every human record has been read.
            project.HumanAnimations = humanAnimations;


            // The facial section begins immediately after the last human record; a count of zero
            // gives an empty list.
            var numFacialAnimations = reader.ReadUInt64();
            var facialAnimations = new List<FacialAnimation>();
            // Each facial record holds an Int32 id, named blend-shape curves, a HeadTransform
            // pose, a Single duration, a muscle-curve array and a Body pose. The duration sits
            // between the two curve groups, so it must be read at exactly that point.
            for (ulong i = 0; i < numFacialAnimations; i++)
            {
                var facialAnimation = new FacialAnimation();
                // The facial id is read as stored, independent of human ids.
                facialAnimation.Id = reader.ReadInt32();

                // Blend shapes are kept as a list of name and curve pairs, so repeated names are
                // accepted.
                var numBlendShapes = reader.ReadUInt64();
                var blendShapes = new List<(string, AnimationCurve)>();
                for (ulong j = 0; j < numBlendShapes; j++)
                {
                    // The tuple reads its length-prefixed name before building the curve, so on
                    // disk the string precedes the curve. A name stored as 5 bytes with its 1-byte
                    // prefix, followed by a curve with 2 keys, takes 6 + 8 + 56 + 8 = 78 bytes.
                    var blendShape = (reader.ReadString(), new AnimationCurve());

                    // Blend-shape curves follow the same size-based choice as every other curve.
                    if (size == 28)
                    {
                        var numKeys = reader.ReadUInt64();
                        var keys = new Keyframe[numKeys];
                        if (numKeys > 0)
                        {
                            // A blend-shape curve with 12 keys makes this read 336 bytes in one
                            // call.
                            var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                            fixed (void* dest = keys)
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                            }
                        }

                        // blendShape is a value tuple, but Item2 refers to the curve object.
                        // Setting keys through it changes the same curve that is later stored in
                        // the list.
                        blendShape.Item2.keys = keys;
                    }
                    else
                    {
                        // The fallback reads the same key records one field at a time.
                        var numKeys = reader.ReadUInt64();
                        var keys = new Keyframe[numKeys];
                        for (ulong k = 0; k < numKeys; k++)
                        {
                            var key = new Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keys[k] = key;
                        }

                        blendShape.Item2.keys = keys;
                    }

                    // The wrap modes close the blend-shape entry; the next entry's name string
                    // follows.
                    blendShape.Item2.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    blendShape.Item2.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    // Adding copies the tuple, but both copies point at the one curve, so the list
                    // entry already carries the keys and wrap modes set above.
                    blendShapes.Add(blendShape);
                }

                // Blend shapes are attached before the HeadTransform pose is read.
                facialAnimation.BlendShapes = blendShapes;

                {
                    // HeadTransform is read right after the last blend shape and uses the same
                    // seven-curve pose layout as the human poses.
                    var poseAnimation = new PoseAnimation();
                    {
                        // The position curves for HeadTransform follow in X, Y, Z order.
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // HeadTransform's rotation curves follow in X, Y, Z, W order.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // W is HeadTransform's last curve; the Single duration comes directly
                        // after its wrap modes.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // HeadTransform is set before Duration is read, following the stream order.
                    facialAnimation.HeadTransform = poseAnimation;
                }

                // Duration is one 4-byte Single placed between HeadTransform and the muscles.
                // Unlike human records, facial records place a scalar in the middle of the curve
                // data.
                facialAnimation.Duration = reader.ReadSingle();

                {
                    // Facial muscles use the same encoding as human muscles: a UInt64 count, then
                    // one curve each. The surrounding braces keep numMuscles and muscles local to
                    // this block.
                    var numMuscles = reader.ReadUInt64();
                    var muscles = new AnimationCurve[numMuscles];
                    // The loop uses j because i already indexes the facial records.
                    for (ulong j = 0; j < numMuscles; j++)
                    {
                        muscles[j] = new AnimationCurve();

                        // Muscle curves here choose their decoding path exactly as human muscles
                        // do.
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            muscles[j].keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            muscles[j].keys = keys;
                        }

                        // Each muscle ends with its two wrap modes, as every curve does.
                        muscles[j].preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        muscles[j].postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    }

                    // Muscles are attached before the second pose, Body, is read.
                    facialAnimation.Muscles = muscles;
                }

                {
                    // Body is the second and last pose of a facial record, read after the muscles.
                    // An all-empty facial record totals 4 + 8 + 112 + 4 + 8 + 112 = 248 bytes.
                    var poseAnimation = new PoseAnimation();
                    {
                        // Body's position curves use the shared three-curve layout.
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // Body's rotation curves close the facial record.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // This is the last curve of the facial record; the next facial id or the
                        // lip-sync count follows.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // Body is set last, which completes the facial record.
                    facialAnimation.Body = poseAnimation;
                }

                // Facial records are kept in stream order.
                facialAnimations.Add(facialAnimation);
            }
            // FacialAnimations is attached after the last facial record.
            project.FacialAnimations = facialAnimations;


            // The lip-sync section follows the facial section directly.
            var numLipSyncAnimations = reader.ReadUInt64();
            var lipSyncAnimations = new List<LipSyncAnimation>();
            // Each lip-sync record holds an Int32 id, blend shapes and then a Duration, with no
            // poses or muscles. An empty record is 4 + 8 + 4 = 16 bytes.
            for (ulong i = 0; i < numLipSyncAnimations; i++)
            {
                var lipSyncAnimation = new LipSyncAnimation();
                lipSyncAnimation.Id = reader.ReadInt32();

                // Lip-sync blend shapes share the facial encoding: a name string followed by one
                // curve.
                var numBlendShapes = reader.ReadUInt64();
                var blendShapes = new List<(string, AnimationCurve)>();
                for (ulong j = 0; j < numBlendShapes; j++)
                {
                    // Reading the name first matters here too, because the curve's key count comes
                    // right after the string.
                    var blendShape = (reader.ReadString(), new AnimationCurve());

                    // The same size-based branch is used; lip-sync curves carry no different
                    // encoding.
                    if (size == 28)
                    {
                        var numKeys = reader.ReadUInt64();
                        var keys = new Keyframe[numKeys];
                        if (numKeys > 0)
                        {
                            var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                            fixed (void* dest = keys)
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                            }
                        }

                        // Item2 is the curve object itself, so this assignment reaches the curve
                        // that is stored in the list.
                        blendShape.Item2.keys = keys;
                    }
                    else
                    {
                        var numKeys = reader.ReadUInt64();
                        var keys = new Keyframe[numKeys];
                        for (ulong k = 0; k < numKeys; k++)
                        {
                            var key = new Keyframe();
                            key.time = reader.ReadSingle();
                            key.value = reader.ReadSingle();
                            key.inTangent = reader.ReadSingle();
                            key.outTangent = reader.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                            key.inWeight = reader.ReadSingle();
                            key.outWeight = reader.ReadSingle();
                            keys[k] = key;
                        }

                        blendShape.Item2.keys = keys;
                    }

                    // Wrap modes end each lip-sync blend-shape entry.
                    blendShape.Item2.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    blendShape.Item2.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                    blendShapes.Add(blendShape);
                }

                // Blend shapes are attached before Duration is read.
                lipSyncAnimation.BlendShapes = blendShapes;
                // In lip-sync records the duration comes after the blend shapes and ends the
                // record, which is not where facial records place theirs.
                lipSyncAnimation.Duration = reader.ReadSingle();

                lipSyncAnimations.Add(lipSyncAnimation);
            }
            // LipSyncAnimations is attached once all records are read.
            project.LipSyncAnimations = lipSyncAnimations;


            // The audio section holds raw sample data rather than curves.
            var numAudioClipAnimations = reader.ReadUInt64();
            var audioClipAnimations = new List<AudioClipAnimation>();
            for (ulong i = 0; i < numAudioClipAnimations; i++)
            {
                // The id is read through the object initializer before any other audio field,
                // matching the stream order.
                var audioClipAnimation = new AudioClipAnimation { Id = reader.ReadInt32() };

                // The length-prefixed clip name is passed straight to AudioClip.Create.
                var clipName = reader.ReadString();
                // channels is the interleave factor and later divides the total sample count.
                var channels = reader.ReadInt32();
                // frequency is the sample rate in Hz handed to AudioClip.Create.
                var frequency = reader.ReadInt32();
                // sampleCount counts every interleaved sample across all channels, not samples per
                // channel.
                var sampleCount = reader.ReadUInt64();
                var data = new float[sampleCount];
                // Reads sampleCount * 4 bytes and copies them byte for byte into the float array;
                // Buffer.BlockCopy offsets and lengths are in bytes. For example, 96000 samples
                // need 384000 bytes.
                Buffer.BlockCopy(reader.ReadBytes((int)(sampleCount * 4)), 0, data, 0, (int)(sampleCount * 4));
                // The per-channel length is the total divided by channels: 96000 samples on 2
                // channels give a 48000-sample clip, which lasts one second at 48000 Hz. The final
                // false creates a clip whose data comes from SetData rather than a streaming
                // callback. AudioClip.Create is a UnityEngine object API tied to the main thread,
                // so projects with audio must be read on that thread.
                audioClipAnimation.AudioClip = AudioClip.Create(clipName, data.Length / channels, channels, frequency, false);
                // SetData writes the interleaved samples starting at sample offset 0, filling the
                // clip just created.
                audioClipAnimation.AudioClip.SetData(data, 0);

                audioClipAnimations.Add(audioClipAnimation);
            }
            // AudioClipAnimations is attached after the last clip.
            project.AudioClipAnimations = audioClipAnimations;


            // Transform animations follow the audio section.
            var numTransformAnimations = reader.ReadUInt64();
            var transformAnimations = new List<TransformAnimation>();
            // Each transform record is an Int32 id and one pose; an all-empty record is 4 + 112 =
            // 116 bytes.
            for (ulong i = 0; i < numTransformAnimations; i++)
            {
                var transformAnimation = new TransformAnimation();
                // The id is read before the pose curves, as in every other animation section.
                transformAnimation.Id = reader.ReadInt32();

                {
                    // This is the record's single pose, using the same seven-curve layout.
                    var poseAnimation = new PoseAnimation();
                    {
                        // The transform pose's position curves come first.
                        var positionAnimation = new PositionAnimation();
                        positionAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.X.keys = keys;
                        }
                        positionAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Y.keys = keys;
                        }
                        positionAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            positionAnimation.Z.keys = keys;
                        }
                        positionAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        positionAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Position = positionAnimation;
                    }
                    {
                        // The transform pose's rotation curves follow in X, Y, Z, W order.
                        var rotationAnimation = new RotationAnimation();
                        rotationAnimation.X = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.X.keys = keys;
                        }
                        rotationAnimation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Y.keys = keys;
                        }
                        rotationAnimation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.Z.keys = keys;
                        }
                        rotationAnimation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        // W is the last curve of the transform record.
                        rotationAnimation.W = new AnimationCurve();
                        if (size == 28)
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            if (numKeys > 0)
                            {
                                var bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                fixed (void* dest = keys)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(dest), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                                }
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        else
                        {
                            var numKeys = reader.ReadUInt64();
                            var keys = new Keyframe[numKeys];
                            for (ulong k = 0; k < numKeys; k++)
                            {
                                var key = new Keyframe();
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keys[k] = key;
                            }

                            rotationAnimation.W.keys = keys;
                        }
                        rotationAnimation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
                        rotationAnimation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();

                        poseAnimation.Rotation = rotationAnimation;
                    }

                    // The finished pose becomes the record's PoseAnimation.
                    transformAnimation.PoseAnimation = poseAnimation;
                }

                transformAnimations.Add(transformAnimation);
            }
            // TransformAnimations is attached after the last record.
            project.TransformAnimations = transformAnimations;


            // The video section carries opaque byte payloads plus camera parameters.
            var numVideoAnimations = reader.ReadUInt64();
            var videoAnimations = new List<VideoAnimation>();
            // Each record holds an id, a path, a UInt64-sized byte payload, and then a fixed
            // 157-byte tail of scalars and matrices.
            for (ulong i = 0; i < numVideoAnimations; i++)
            {
                var videoAnimation = new VideoAnimation();
                videoAnimation.Id = reader.ReadInt32();
                // The path is a length-prefixed string read before the payload.
                videoAnimation.Path = reader.ReadString();

                // The payload length is stored as UInt64 and is cast to int for both the array and
                // the read loop.
                var count = reader.ReadUInt64();
                // The buffer is sized exactly to the stored length, so a zero length gives an
                // empty array and ReadFully reads nothing.
                videoAnimation.Bytes = new byte[count];
                // ReadFully is used instead of ReadBytes so that a short payload throws
                // EndOfStreamException rather than quietly returning fewer bytes.
                ReadFully(reader.BaseStream, videoAnimation.Bytes, (int)count);

                // The fixed tail starts here: five 4-byte values (Duration, Width, Height,
                // FrameRate, SyncOffset) take 20 bytes.
                videoAnimation.Duration = reader.ReadSingle();
                videoAnimation.Width = reader.ReadInt32();
                videoAnimation.Height = reader.ReadInt32();
                videoAnimation.FrameRate = reader.ReadSingle();
                videoAnimation.SyncOffset = reader.ReadSingle();
                // ReadBoolean consumes one byte, and any nonzero byte reads as true.
                videoAnimation.Muted = reader.ReadBoolean();
                // ResolutionIndex brings the tail to 25 bytes before the matrices begin.
                videoAnimation.ResolutionIndex = reader.ReadInt32();
                // Object initializer assignments run in textual order, so M00 through M23 consume
                // twelve Singles row by row, 48 bytes in all. Reordering these members would
                // reorder the reads.
                videoAnimation.Intrinsics = new IntrinsicsMatrix()
                {
                    M00 = reader.ReadSingle(),
                    M01 = reader.ReadSingle(),
                    M02 = reader.ReadSingle(),
                    M03 = reader.ReadSingle(),
                    M10 = reader.ReadSingle(),
                    M11 = reader.ReadSingle(),
                    M12 = reader.ReadSingle(),
                    M13 = reader.ReadSingle(),
                    M20 = reader.ReadSingle(),
                    M21 = reader.ReadSingle(),
                    M22 = reader.ReadSingle(),
                    M23 = reader.ReadSingle()
                };

                // The distortion coefficients are five Singles in the order K1, K2, P1, P2, K3,
                // which is 20 bytes.
                videoAnimation.DistortionCoefficients = new DistortionCoefficients()
                {
                    K1 = reader.ReadSingle(),
                    K2 = reader.ReadSingle(),
                    P1 = reader.ReadSingle(),
                    P2 = reader.ReadSingle(),
                    K3 = reader.ReadSingle()
                };

                // The extrinsics are sixteen Singles, M00 through M33, which is 64 bytes. With the
                // earlier parts, the tail totals 20 + 1 + 4 + 48 + 20 + 64 = 157 bytes.
                videoAnimation.Extrinsics = new ExtrinsicsMatrix()
                {
                    M00 = reader.ReadSingle(),
                    M01 = reader.ReadSingle(),
                    M02 = reader.ReadSingle(),
                    M03 = reader.ReadSingle(),
                    M10 = reader.ReadSingle(),
                    M11 = reader.ReadSingle(),
                    M12 = reader.ReadSingle(),
                    M13 = reader.ReadSingle(),
                    M20 = reader.ReadSingle(),
                    M21 = reader.ReadSingle(),
                    M22 = reader.ReadSingle(),
                    M23 = reader.ReadSingle(),
                    M30 = reader.ReadSingle(),
                    M31 = reader.ReadSingle(),
                    M32 = reader.ReadSingle(),
                    M33 = reader.ReadSingle()
                };

                // Video records keep their stream order.
                videoAnimations.Add(videoAnimation);
            }
            // VideoAnimations is attached after the last video record.
            project.VideoAnimations = videoAnimations;


            // Two Int32 counters sit between the video section and the asset lists, so they are
            // read at exactly this point.
            project.NextAvailableId = reader.ReadInt32();
            // The take counter is read immediately after the id counter.
            project.NextAvailableTakeNumber = reader.ReadInt32();

            // The brilemex asset list comes after the two counters.
            var numBrilemexs = reader.ReadUInt64();
            // The global:: prefix is needed because the enclosing namespace is also named
            // Brilemex, so the bare name would resolve to the namespace instead of the type.
            var brilemexs = new List<global::Brilemex.Serialization.V3.Brilemex>();
            for (ulong i = 0; i < numBrilemexs; i++)
            {
                // Each entry holds an id, a path and a sized byte payload, with no fixed tail.
                var brilemex = new global::Brilemex.Serialization.V3.Brilemex();
                brilemex.Id = reader.ReadInt32();
                // The path string is read before the payload length.
                brilemex.Path = reader.ReadString();

                // The payload length is stored as UInt64, just as for videos.
                var count = reader.ReadUInt64();
                brilemex.Bytes = new byte[count];
                // ReadFully fills the whole payload or throws, so the next entry's id is read from
                // the right offset.
                ReadFully(reader.BaseStream, brilemex.Bytes, (int)count);

                brilemexs.Add(brilemex);
            }
            // The list is attached as AnimatableBrilemexs.
            project.AnimatableBrilemexs = brilemexs;


            // The prop list follows the brilemex list and uses the same entry shape.
            var numProps = reader.ReadUInt64();
            var props = new List<Prop>();
            for (ulong i = 0; i < numProps; i++)
            {
                var prop = new Prop();
                prop.Id = reader.ReadInt32();
                // The prop path is a length-prefixed string.
                prop.Path = reader.ReadString();

                // The byte count sizes the prop payload exactly.
                var count = reader.ReadUInt64();
                prop.Bytes = new byte[count];
                // ReadFully reads from the reader's underlying stream, so the reader and this
                // helper advance the same position.
                ReadFully(reader.BaseStream, prop.Bytes, (int)count);

                props.Add(prop);
            }
            // The list is attached as AnimatableProps.
            project.AnimatableProps = props;

            // Takes follow the asset lists.
            var numTakes = reader.ReadUInt64();
            var takes = new List<Take>();
            // Each take holds a name, an optional animatable id, seven recording flags, an
            // animation bundle, optional In and Out times, and CurrentTime. A take with an empty
            // name and nothing optional present is 1 + 1 + 7 + 5 + 8 + 1 + 1 + 4 = 28 bytes.
            for (ulong i = 0; i < numTakes; i++)
            {
                var take = new Take();
                // The take name is a length-prefixed string; an empty name costs only its one-byte
                // prefix.
                take.Name = reader.ReadString();

                // Optional values are written as a one-byte presence flag, followed by the value
                // only when the flag is set. For example, 01 plus four bytes yields an id, while a
                // lone 00 yields null and no Int32 follows.
                if (reader.ReadBoolean())
                {
                    take.AnimatableId = reader.ReadInt32();
                }
                else
                {
                    // When the flag is unset, no Int32 is read, so the next byte already belongs
                    // to the recording settings.
                    take.AnimatableId = null;
                }

                // Recording settings are seven one-byte booleans in the fixed order Facial,
                // LipSync, Audio, UpperBody, Fingers, LowerBody, Video.
                var recordingSettings = new RecordingSettings();
                recordingSettings.Facial = reader.ReadBoolean();
                recordingSettings.LipSync = reader.ReadBoolean();
                recordingSettings.Audio = reader.ReadBoolean();
                recordingSettings.UpperBody = reader.ReadBoolean();
                recordingSettings.Fingers = reader.ReadBoolean();
                recordingSettings.LowerBody = reader.ReadBoolean();
                recordingSettings.Video = reader.ReadBoolean();
                take.RecordingSettings = recordingSettings;

                // The bundle holds five optional ids, each using the flag-then-value pattern,
                // followed by a list of video ids.
                var animationBundle = new AnimationBundle();
                // The human id comes first among the five optional ids; their order is fixed by
                // these reads.
                if (reader.ReadBoolean())
                {
                    animationBundle.HumanAnimationId = reader.ReadInt32();
                }
                else
                {
                    animationBundle.HumanAnimationId = null;
                }

                // The facial id's flag is read only after the human id and its value, if present,
                // are consumed.
                if (reader.ReadBoolean())
                {
                    animationBundle.FacialAnimationId = reader.ReadInt32();
                }
                else
                {
                    animationBundle.FacialAnimationId = null;
                }

                if (reader.ReadBoolean())
                {
                    animationBundle.LipSyncAnimationId = reader.ReadInt32();
                }
                else
                {
                    animationBundle.LipSyncAnimationId = null;
                }

                if (reader.ReadBoolean())
                {
                    animationBundle.AudioClipAnimationId = reader.ReadInt32();
                }
                else
                {
                    animationBundle.AudioClipAnimationId = null;
                }

                // The transform id is the last of the five optional ids.
                if (reader.ReadBoolean())
                {
                    animationBundle.TransformAnimationId = reader.ReadInt32();
                }
                else
                {
                    animationBundle.TransformAnimationId = null;
                }

                // Video ids form a plain list: a UInt64 count, then that many Int32 values with no
                // presence flags. Three ids take 8 + 12 = 20 bytes.
                var numVideoAnimationIds = reader.ReadUInt64();
                var videoAnimationIds = new List<int>();
                for (ulong j = 0; j < numVideoAnimationIds; j++)
                {
                    var videoAnimationId = reader.ReadInt32();
                    videoAnimationIds.Add(videoAnimationId);
                }

                // The video ids are stored even when the list is empty.
                animationBundle.VideoAnimationIds = videoAnimationIds;

                // The bundle is attached to the take before the In and Out times are read.
                take.AnimationBundle = animationBundle;

                // In is optional. A cleared flag leaves it null and reads no Single.
                if (reader.ReadBoolean())
                {
                    take.In = reader.ReadSingle();
                }
                else
                {
                    take.In = null;
                }

                // Out uses the same optional pattern as In.
                if (reader.ReadBoolean())
                {
                    take.Out = reader.ReadSingle();
                }
                else
                {
                    take.Out = null;
                }

                // CurrentTime is always present and ends the take record.
                take.CurrentTime = reader.ReadSingle();

                takes.Add(take);
            }
            // Takes are attached in stream order.
            project.Takes = takes;

            {
                // The timeline is the final section. Its block encloses the return, so the project
                // is returned only after the timeline's last field has been read.
                var timeline = new Timeline();
                {
                    // The timeline starts with its track count and no header.
                    var numTracks = reader.ReadUInt64();
                    var tracks = new List<Track>();
                    for (ulong i = 0; i < numTracks; i++)
                    {
                        var track = new Track();
                        // Each track holds a name and then its clips.
                        track.Name = reader.ReadString();

                        // The clip count is per track, so tracks can hold different numbers of
                        // clips.
                        var numClips = reader.ReadUInt64();
                        var clips = new List<Clip>();
                        // Each clip holds a name, two crop times, seven recording flags, five
                        // filter lists, a bundle that is always present, an optional sample
                        // bundle, an optional animatable id and Begin.
                        for (ulong j = 0; j < numClips; j++)
                        {
                            var clip = new Clip();
                            clip.Name = reader.ReadString();
                            // CroppedStart and CroppedEnd are two Singles read back to back.
                            clip.CroppedStart = reader.ReadSingle();
                            clip.CroppedEnd = reader.ReadSingle();

                            // Clips repeat the seven-flag recording settings layout used by takes.
                            var recordingSettings = new RecordingSettings();
                            recordingSettings.Facial = reader.ReadBoolean();
                            recordingSettings.LipSync = reader.ReadBoolean();
                            recordingSettings.Audio = reader.ReadBoolean();
                            recordingSettings.UpperBody = reader.ReadBoolean();
                            recordingSettings.Fingers = reader.ReadBoolean();
                            recordingSettings.LowerBody = reader.ReadBoolean();
                            recordingSettings.Video = reader.ReadBoolean();
                            clip.RecordingSettings = recordingSettings;

                            // The five filter lists are read in a fixed order: keyframe reduction,
                            // lip-sync, median, One Euro, then foot sliding.
                            var numKeyframeReductionFilters = reader.ReadUInt64();
                            var keyframeReductionFilters = new List<KeyframeReductionFilter>();
                            for (ulong k = 0; k < numKeyframeReductionFilters; k++)
                            {
                                // Each keyframe-reduction entry is one Single, 4 bytes.
                                var keyframeReductionFilter = new KeyframeReductionFilter { ReductionAmount = reader.ReadSingle() };
                                keyframeReductionFilters.Add(keyframeReductionFilter);
                            }
                            clip.KeyframeReductionFilters = keyframeReductionFilters;

                            // Lip-sync filter entries carry no payload.
                            var numLipSyncFilters = reader.ReadUInt64();
                            var lipSyncFilters = new List<LipSyncFilter>();
                            for (ulong k = 0; k < numLipSyncFilters; k++)
                            {
                                // Only the count is consumed, so a stored count of 3 produces
                                // three default filters and reads nothing else.
                                var lipSyncFilter = new LipSyncFilter();
                                lipSyncFilters.Add(lipSyncFilter);
                            }
                            clip.LipSyncFilters = lipSyncFilters;

                            // Each median filter entry is one UInt32.
                            var numMedianFilters = reader.ReadUInt64();
                            var medianFilters = new List<MedianFilter>();
                            for (ulong k = 0; k < numMedianFilters; k++)
                            {
                                // WindowSize is read unsigned, so it cannot come out negative.
                                var medianFilter = new MedianFilter { WindowSize = reader.ReadUInt32() };
                                medianFilters.Add(medianFilter);
                            }
                            clip.MedianFilters = medianFilters;

                            // Each One Euro entry takes 20 bytes.
                            var numOneEuroFilters = reader.ReadUInt64();
                            var oneEuroFilters = new List<OneEuroFilter>();
                            for (ulong k = 0; k < numOneEuroFilters; k++)
                            {
                                // The initializer members are read in textual order: BodyPart as
                                // an Int32 cast to the enum without a check, followed by four
                                // Singles.
                                var oneEuroFilter = new OneEuroFilter
                                {
                                    BodyPart = (BodyPart)reader.ReadInt32(),
                                    Frequency = reader.ReadSingle(),
                                    MinimumCutoffFrequency = reader.ReadSingle(),
                                    Beta = reader.ReadSingle(),
                                    CutoffForDerivative = reader.ReadSingle()
                                };
                                oneEuroFilters.Add(oneEuroFilter);
                            }
                            clip.OneEuroFilters = oneEuroFilters;

                            // Each foot-sliding entry takes 8 bytes.
                            var numRemoveFootSlidingFilters = reader.ReadUInt64();
                            var removeFootSlidingFilters = new List<RemoveFootSlidingFilter>();
                            for (ulong k = 0; k < numRemoveFootSlidingFilters; k++)
                            {
                                // Threshold is read before Offset, as the initializer order fixes.
                                var removeFootSlidingFilter = new RemoveFootSlidingFilter
                                {
                                    Threshold = reader.ReadSingle(),
                                    Offset = reader.ReadSingle()
                                };
                                removeFootSlidingFilters.Add(removeFootSlidingFilter);
                            }
                            clip.RemoveFootSlidingFilters = removeFootSlidingFilters;

                            // AnimationBundleOriginal is always stored, so its five flags are read
                            // with no outer presence flag.
                            var originalAnimationBundle = new AnimationBundle();
                            if (reader.ReadBoolean())
                            {
                                originalAnimationBundle.HumanAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                originalAnimationBundle.HumanAnimationId = null;
                            }

                            if (reader.ReadBoolean())
                            {
                                originalAnimationBundle.FacialAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                originalAnimationBundle.FacialAnimationId = null;
                            }

                            if (reader.ReadBoolean())
                            {
                                originalAnimationBundle.LipSyncAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                originalAnimationBundle.LipSyncAnimationId = null;
                            }

                            if (reader.ReadBoolean())
                            {
                                originalAnimationBundle.AudioClipAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                originalAnimationBundle.AudioClipAnimationId = null;
                            }

                            if (reader.ReadBoolean())
                            {
                                originalAnimationBundle.TransformAnimationId = reader.ReadInt32();
                            }
                            else
                            {
                                originalAnimationBundle.TransformAnimationId = null;
                            }

                            // This video id list uses a UInt64 count with Int32 ids and no flags,
                            // the same as in takes.
                            var numVideoAnimationIds = reader.ReadUInt64();
                            var videoAnimationIds = new List<int>();
                            for (ulong k = 0; k < numVideoAnimationIds; k++)
                            {
                                var videoAnimationId = reader.ReadInt32();
                                videoAnimationIds.Add(videoAnimationId);
                            }

                            originalAnimationBundle.VideoAnimationIds = videoAnimationIds;
                            // The always-present bundle is attached before the flag for the sample
                            // bundle is read.
                            clip.AnimationBundleOriginal = originalAnimationBundle;

                            // The sample bundle has an outer presence flag. When it is set, a full
                            // bundle with five inner flags and a video id list follows.
                            if (reader.ReadBoolean())
                            {
                                var animationBundle = new AnimationBundle();
                                // The inner flags start immediately after the outer one, so a
                                // present sample bundle with nothing inside costs 1 + 5 + 8 = 14
                                // bytes.
                                if (reader.ReadBoolean())
                                {
                                    animationBundle.HumanAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    animationBundle.HumanAnimationId = null;
                                }

                                if (reader.ReadBoolean())
                                {
                                    animationBundle.FacialAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    animationBundle.FacialAnimationId = null;
                                }

                                if (reader.ReadBoolean())
                                {
                                    animationBundle.LipSyncAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    animationBundle.LipSyncAnimationId = null;
                                }

                                if (reader.ReadBoolean())
                                {
                                    animationBundle.AudioClipAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    animationBundle.AudioClipAnimationId = null;
                                }

                                if (reader.ReadBoolean())
                                {
                                    animationBundle.TransformAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    animationBundle.TransformAnimationId = null;
                                }

                                // The sample bundle's video ids follow its five optional ids.
                                var numSampleVideoAnimationIds = reader.ReadUInt64();
                                var sampleVideoAnimationIds = new List<int>();
                                for (ulong k = 0; k < numSampleVideoAnimationIds; k++)
                                {
                                    var videoAnimationId = reader.ReadInt32();
                                    sampleVideoAnimationIds.Add(videoAnimationId);
                                }

                                animationBundle.VideoAnimationIds = sampleVideoAnimationIds;
                                clip.AnimationBundleSample = animationBundle;
                            }
                            else
                            {
                                // An absent sample bundle is null rather than an empty bundle, and
                                // no further bundle bytes are read.
                                clip.AnimationBundleSample = null;
                            }

                            // The clip's animatable id is optional and follows the bundles.
                            if (reader.ReadBoolean())
                            {
                                clip.AnimatableId = reader.ReadInt32();
                            }
                            else
                            {
                                clip.AnimatableId = null;
                            }

                            // Begin is always present and ends the clip record.
                            clip.Begin = reader.ReadSingle();

                            clips.Add(clip);
                        }
                        // Clips are attached to their track in stream order.
                        track.Clips = clips;

                        tracks.Add(track);
                    }
                    // Tracks are attached after the last track.
                    timeline.Tracks = tracks;
                }
                // After the tracks come the timeline's CurrentTime, followed by the optional In
                // and Out.
                timeline.CurrentTime = reader.ReadSingle();

                // The timeline In uses the one-byte presence pattern.
                if (reader.ReadBoolean())
                {
                    timeline.In = reader.ReadSingle();
                }
                else
                {
                    timeline.In = null;
                }

                // The timeline Out is the last optional value in the stream.
                if (reader.ReadBoolean())
                {
                    timeline.Out = reader.ReadSingle();
                }
                else
                {
                    timeline.Out = null;
                }

                // The timeline is attached last, once every section has been read.
                project.Timeline = timeline;
                // The return sits inside the timeline block, so it comes after the final read.
                return project;
            }
        }

        /// <summary>
        /// Fills buffer from index 0 up to count by calling stream.Read repeatedly, because a
        /// single Read may return fewer bytes than requested before the end of the stream. For
        /// example, with count 10, reads of 6 and then 4 bytes finish after two calls. A count of 0
        /// returns at once without touching the stream.
        /// </summary>
        private static void ReadFully(Stream stream, byte[] buffer, int count)
        {
            var offset = 0;
            while (offset < count)
            {
                // Each call asks only for the bytes still missing and writes them after those
                // already read.
                var read = stream.Read(buffer, offset, count - offset);
                // Stream.Read returns 0 at the end of the stream. Treating 0 or less as fatal
                // stops the loop from spinning forever on a truncated payload.
                if (read <= 0)
                {
                    // Throwing here means a caller never sees a partly filled buffer treated as
                    // complete.
                    throw new EndOfStreamException();
                }

                // The offset advances by the actual amount read, so the loop ends exactly when
                // count bytes have arrived.
                offset += read;
            }
        }
    }
}
