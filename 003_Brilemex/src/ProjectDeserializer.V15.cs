/*
 * Rebuilds a SerializedProject from a BinaryReader positioned at the start of V15 project data,
 * reading each section in a fixed order: human, facial, lip sync, audio clip, transform,
 * triangulated pose and video animations, then the next take number, brilemexs, takes and the
 * timeline. Each section is a UInt64 count followed by that many records. Every animation curve
 * uses one layout: a UInt64 key count, 28 bytes per key, then two Int32 wrap modes. Keys are
 * either block-copied into a pinned Keyframe array or read field by field, and the choice is made
 * once from the runtime size of Keyframe. Nothing in the stream is tagged or skippable, so each
 * read depends on every earlier one, and adding, removing or reordering a single read shifts every
 * value after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Brilemex.Serialization.V15;
using UnityEngine;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {

        /// <summary>
        /// Starts at the reader's current position, does no version or header check of its own, and
        /// stops right after the timeline's optional Out value. An exception from any read, such as
        /// EndOfStreamException on truncated data, propagates out and no project is returned. The
        /// method is marked unsafe because the block-copy key path takes a pointer into a pinned
        /// Keyframe array.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV15(BinaryReader reader)
        {
            // Unsafe.SizeOf gives the managed size of Keyframe. 28 is the byte size of one stored
            // key: six Single fields plus one Int32 is 7 × 4 = 28. The value is computed once, so
            // every curve in this call takes the same key path.
            int keyframeSize = Unsafe.SizeOf<Keyframe>();
            // Outside the editor, a size other than 28 only logs a warning and reading continues
            // on the field-by-field path. Inside the editor the same fallback happens without a
            // warning.
            if (!Application.isEditor && keyframeSize != 28)
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");


            // Each section list is built in a local first and assigned to the project only after
            // its loop ends, so the project is filled strictly in stream order.
            var project = new SerializedProject();

            //Human Animations
            var humanAnimationsCount = reader.ReadUInt64();
            // Each human record holds an Int32 Id, a counted array of muscle curves, and then five
            // poses (Body, LeftFoot, RightFoot, LeftHand, RightHand) of seven curves each, 35
            // fixed curves in all.
            var humanAnimations = new List<HumanAnimation>();
            // The UInt64 count is cast to Int64 for the comparison. A stored count with the top
            // bit set becomes negative and the loop body does not run.
            for (Int64 i = 0; i < (Int64) humanAnimationsCount; i++)
            {
                // The initializer reads Id first, so a record's first four bytes are its Id and
                // the muscle count follows them.
                var humanAnimation = new HumanAnimation
                {
                    Id = reader.ReadInt32()
                };


                //HumanAnimation.Muscle[]
                var musclesLength = reader.ReadUInt64();
                // The array length comes straight from the stored count. A count of zero gives an
                // empty array, no curve reads happen, and the next bytes belong to Body Position
                // X.
                var muscles = new AnimationCurve[musclesLength];
                // Each muscle entry is one complete curve. For n keys it takes 8 (count) + 28n
                // (keys) + 8 (wrap modes) bytes, so a 5-key muscle takes 156 bytes.
                for (Int64 j = 0; j < (Int64) musclesLength; j++)
                {
                    // Each slot gets its own new curve before its keys and wrap modes are read
                    // into it.
                    muscles[j] = new AnimationCurve();

                    //Muscles[i].AnimationCurve

                    if(keyframeSize == 28)
                    {
                        // Block-copy path. The UInt64 key count sizes the array directly, and the
                        // bytes read next are count × 28, e.g. 3 keys read 84 bytes.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        // An empty curve skips both the byte read and the copy. fixed on a
                        // zero-length array yields a null pointer, so this guard keeps
                        // Marshal.Copy from being called with it. Only the 8-byte count has been
                        // consumed.
                        if(keys.Length > 0)
                        {
                            // SizeOf<Keyframe> is 28 in this branch, so 4 keys read 112 bytes. The
                            // stored key order must match Keyframe's in-memory field order, or
                            // values land in the wrong fields.
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            // fixed pins the array so the garbage collector cannot move it while
                            // Marshal.Copy writes the raw bytes through the pointer. The pin is
                            // released when the statement ends.
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                        }
                        // Setting keys replaces the curve's whole key set with the decoded array.
                        muscles[j].keys = keys;
                    }
                    else
                    {
                        // Field-by-field path. It starts with the same UInt64 count as the
                        // block-copy path, so both paths consume identical bytes for the same
                        // curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        // Each iteration consumes exactly 28 bytes, the same stride the block copy
                        // assumes, so data written for one path reads correctly through the other.
                        for(ulong k = 0; k < length; k++)
                        {
                            // Keyframe is a struct, so this starts from default values, and every
                            // field used by the curve is then set from the stream.
                            var keyframe = new Keyframe();


                            // Byte offsets within a stored key are: time 0, value 4, inTangent 8,
                            // outTangent 12, weightedMode 16, inWeight 20, outWeight 24.
                            keyframe.time = reader.ReadSingle();
                            keyframe.value = reader.ReadSingle();
                            keyframe.inTangent = reader.ReadSingle();
                            keyframe.outTangent = reader.ReadSingle();
                            // The Int32 is cast to WeightedMode without a range check, so any
                            // stored integer becomes an enum value as is.
                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                            keyframe.inWeight = reader.ReadSingle();
                            keyframe.outWeight = reader.ReadSingle();

                            // The ulong loop index addresses the array directly, and slot k
                            // receives the k-th key read from the stream.
                            keys[k] = keyframe;
                        }
                        muscles[j].keys = keys;
                    }

                    // Two Int32 wrap modes follow the keys of every curve, pre before post. Both
                    // are cast to WrapMode without validation.
                    muscles[j].preWrapMode = (WrapMode)reader.ReadInt32();
                    // This completes one muscle curve. The next muscle, or Body Position X after
                    // the last muscle, starts at the very next byte.
                    muscles[j].postWrapMode = (WrapMode)reader.ReadInt32();
                }

                // Slot j holds the j-th muscle curve in stream order. Nothing here maps slots to
                // specific muscles.
                humanAnimation.Muscles = muscles;

                //Body

                var body = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //Body.Position.X

                if(keyframeSize == 28)
                {
                    // Body Position X is the first of the 35 fixed curves in every human record,
                    // and its UInt64 key count is the first thing read for it.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // For Body Position X with 10 keys, this pulls 10 × 28 = 280 bytes.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    // The curve was created in the PositionAnimation initializer, so only its keys
                    // and wrap modes need filling.
                    body.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for Body Position X: the key count, then one 28-byte key per
                    // iteration.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        // Each filled key struct is stored into its slot before the next 28 bytes
                        // are read.
                        keys[k] = keyframe;
                    }
                    body.Position.X.keys = keys;
                }

                // These Body Position X wrap modes close the first fixed curve. Even an empty
                // curve costs 16 bytes, so with zero muscles a human record is at least 4 + 8 + 35
                // × 16 = 572 bytes.
                body.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // The initializer set only X, so Y is created here, after X's bytes are fully
                // consumed.
                body.Position.Y = new AnimationCurve();

                //Body.Position.Y

                if(keyframeSize == 28)
                {
                    // Body Position Y, fixed curve 2 of 35, starts right after X's post-wrap
                    // Int32.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    body.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for Body Position Y. It reads the same 28-byte key stride as the
                    // block copy.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    body.Position.Y.keys = keys;
                }

                // Body Position Y wrap modes. A 2-key Y curve took 8 + 56 + 8 = 72 bytes in total.
                body.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // Z is the last position component, created only after Y is complete.
                body.Position.Z = new AnimationCurve();

                //Body.Position.Z

                if(keyframeSize == 28)
                {
                    // Body Position Z, fixed curve 3 of 35, ends the position block of the Body
                    // pose.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    body.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for Body Position Z, read key by key.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    body.Position.Z.keys = keys;
                }

                // Body Position Z wrap modes, after which the three position curves of Body are
                // done.
                body.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // The rotation object starts with only X. Y, Z and W are each created just before
                // their own bytes are read.
                body.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //Body.Rotation.X

                if(keyframeSize == 28)
                {
                    // Body Rotation X, fixed curve 4 of 35. Rotation is stored as four independent
                    // curves, X, Y, Z, W, in that order.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    body.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for Body Rotation X. Component values are taken as stored, with no
                    // normalization here.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    body.Rotation.X.keys = keys;
                }

                // Body Rotation X wrap modes. The rotation components are kept as separate curves,
                // and nothing here ties their key times together.
                body.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // Y is created only now, matching the stream order X, Y, Z, W.
                body.Rotation.Y = new AnimationCurve();

                //Body.Rotation.Y

                if(keyframeSize == 28)
                {
                    // Body Rotation Y, fixed curve 5 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    body.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for Body Rotation Y. The loop runs once per stored key and runs
                    // zero times for an empty curve.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    body.Rotation.Y.keys = keys;
                }

                // Body Rotation Y wrap modes, read as two Int32 values.
                body.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // Z follows Y in stream order.
                body.Rotation.Z = new AnimationCurve();

                //Body.Rotation.Z

                if(keyframeSize == 28)
                {
                    // Body Rotation Z, fixed curve 6 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    body.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for Body Rotation Z. 6 keys here consume 168 bytes.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    body.Rotation.Z.keys = keys;
                }

                // Body Rotation Z wrap modes.
                body.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // W is the fourth and last rotation component.
                body.Rotation.W = new AnimationCurve();

                //Body.Rotation.W

                if(keyframeSize == 28)
                {
                    // Body Rotation W, fixed curve 7 of 35 and the last curve of the Body pose.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    body.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for Body Rotation W, read the same way as the other components.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    body.Rotation.W.keys = keys;
                }

                // Body Rotation W wrap modes. After these, the Body pose has consumed its seven
                // curves, at least 7 × 16 = 112 bytes.
                body.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                body.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // Body is attached only after all seven of its curves are read. LeftFoot's
                // Position X count is the next value in the stream.
                humanAnimation.Body = body;

                //LeftFoot

                var leftFoot = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //LeftFoot.Position.X

                if(keyframeSize == 28)
                {
                    // LeftFoot Position X, fixed curve 8 of 35. Each foot and hand pose repeats
                    // the Body layout exactly: three position curves, then four rotation curves.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // With 7 keys this reads 196 bytes into the pinned array.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Position X, read key by key.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Position.X.keys = keys;
                }

                // LeftFoot Position X wrap modes.
                leftFoot.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftFoot Y is created after X is complete, as in the Body pose.
                leftFoot.Position.Y = new AnimationCurve();

                //LeftFoot.Position.Y

                if(keyframeSize == 28)
                {
                    // LeftFoot Position Y, fixed curve 9 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Position.Y.keys = keys;
                }

                // LeftFoot Position Y wrap modes, two Int32 values cast to WrapMode.
                leftFoot.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // Z completes LeftFoot's position.
                leftFoot.Position.Z = new AnimationCurve();

                //LeftFoot.Position.Z

                if(keyframeSize == 28)
                {
                    // LeftFoot Position Z, fixed curve 10 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Position.Z.keys = keys;
                }

                // LeftFoot Position Z wrap modes.
                leftFoot.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftFoot rotation begins with X only, and the remaining components are added one
                // at a time.
                leftFoot.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //LeftFoot.Rotation.X

                if(keyframeSize == 28)
                {
                    // LeftFoot Rotation X, fixed curve 11 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Rotation.X.keys = keys;
                }

                // LeftFoot Rotation X wrap modes.
                leftFoot.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftFoot Rotation Y is created for the next curve in the stream.
                leftFoot.Rotation.Y = new AnimationCurve();

                //LeftFoot.Rotation.Y

                if(keyframeSize == 28)
                {
                    // LeftFoot Rotation Y, fixed curve 12 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Rotation.Y.keys = keys;
                }

                // LeftFoot Rotation Y wrap modes.
                leftFoot.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftFoot Rotation Z is created next.
                leftFoot.Rotation.Z = new AnimationCurve();

                //LeftFoot.Rotation.Z

                if(keyframeSize == 28)
                {
                    // LeftFoot Rotation Z, fixed curve 13 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Rotation.Z.keys = keys;
                }

                // LeftFoot Rotation Z wrap modes.
                leftFoot.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftFoot Rotation W is the pose's final curve.
                leftFoot.Rotation.W = new AnimationCurve();

                //LeftFoot.Rotation.W

                if(keyframeSize == 28)
                {
                    // LeftFoot Rotation W, fixed curve 14 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftFoot.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for LeftFoot Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftFoot.Rotation.W.keys = keys;
                }

                // LeftFoot Rotation W wrap modes end the LeftFoot pose.
                leftFoot.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                leftFoot.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // With LeftFoot attached, 14 of the 35 fixed curves have been read. RightFoot
                // follows in the same seven-curve layout.
                humanAnimation.LeftFoot = leftFoot;

                //RightFoot

                var rightFoot = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //RightFoot.Position.X

                if(keyframeSize == 28)
                {
                    // RightFoot Position X, fixed curve 15 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 1 key reads exactly 28 bytes, a single Keyframe.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Position X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Position.X.keys = keys;
                }

                // RightFoot Position X wrap modes.
                rightFoot.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightFoot Y is created after X.
                rightFoot.Position.Y = new AnimationCurve();

                //RightFoot.Position.Y

                if(keyframeSize == 28)
                {
                    // RightFoot Position Y, fixed curve 16 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Position.Y.keys = keys;
                }

                // RightFoot Position Y wrap modes.
                rightFoot.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightFoot Z is created after Y.
                rightFoot.Position.Z = new AnimationCurve();

                //RightFoot.Position.Z

                if(keyframeSize == 28)
                {
                    // RightFoot Position Z, fixed curve 17 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Position.Z.keys = keys;
                }

                // RightFoot Position Z wrap modes.
                rightFoot.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightFoot rotation is created with X only.
                rightFoot.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //RightFoot.Rotation.X

                if(keyframeSize == 28)
                {
                    // RightFoot Rotation X, fixed curve 18 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Rotation.X.keys = keys;
                }

                // RightFoot Rotation X wrap modes.
                rightFoot.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightFoot Rotation Y is created next.
                rightFoot.Rotation.Y = new AnimationCurve();

                //RightFoot.Rotation.Y

                if(keyframeSize == 28)
                {
                    // RightFoot Rotation Y, fixed curve 19 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Rotation.Y.keys = keys;
                }

                // RightFoot Rotation Y wrap modes.
                rightFoot.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightFoot Rotation Z is created next.
                rightFoot.Rotation.Z = new AnimationCurve();

                //RightFoot.Rotation.Z

                if(keyframeSize == 28)
                {
                    // RightFoot Rotation Z, fixed curve 20 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Rotation.Z.keys = keys;
                }

                // RightFoot Rotation Z wrap modes.
                rightFoot.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightFoot Rotation W is the final RightFoot curve.
                rightFoot.Rotation.W = new AnimationCurve();

                //RightFoot.Rotation.W

                if(keyframeSize == 28)
                {
                    // RightFoot Rotation W, fixed curve 21 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightFoot.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for RightFoot Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightFoot.Rotation.W.keys = keys;
                }

                // RightFoot Rotation W wrap modes end the RightFoot pose.
                rightFoot.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                rightFoot.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // 21 of the 35 fixed curves are now read. The two hand poses remain.
                humanAnimation.RightFoot = rightFoot;

                //LeftHand

                var leftHand = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //LeftHand.Position.X

                if(keyframeSize == 28)
                {
                    // LeftHand Position X, fixed curve 22 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 20 keys read 560 bytes in a single call.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Position X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Position.X.keys = keys;
                }

                // LeftHand Position X wrap modes.
                leftHand.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftHand Y is created after X.
                leftHand.Position.Y = new AnimationCurve();

                //LeftHand.Position.Y

                if(keyframeSize == 28)
                {
                    // LeftHand Position Y, fixed curve 23 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Position.Y.keys = keys;
                }

                // LeftHand Position Y wrap modes.
                leftHand.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftHand Z is created after Y.
                leftHand.Position.Z = new AnimationCurve();

                //LeftHand.Position.Z

                if(keyframeSize == 28)
                {
                    // LeftHand Position Z, fixed curve 24 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Position.Z.keys = keys;
                }

                // LeftHand Position Z wrap modes.
                leftHand.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftHand rotation is created with X only.
                leftHand.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //LeftHand.Rotation.X

                if(keyframeSize == 28)
                {
                    // LeftHand Rotation X, fixed curve 25 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Rotation.X.keys = keys;
                }

                // LeftHand Rotation X wrap modes.
                leftHand.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftHand Rotation Y is created next.
                leftHand.Rotation.Y = new AnimationCurve();

                //LeftHand.Rotation.Y

                if(keyframeSize == 28)
                {
                    // LeftHand Rotation Y, fixed curve 26 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Rotation.Y.keys = keys;
                }

                // LeftHand Rotation Y wrap modes.
                leftHand.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftHand Rotation Z is created next.
                leftHand.Rotation.Z = new AnimationCurve();

                //LeftHand.Rotation.Z

                if(keyframeSize == 28)
                {
                    // LeftHand Rotation Z, fixed curve 27 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Rotation.Z.keys = keys;
                }

                // LeftHand Rotation Z wrap modes.
                leftHand.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftHand Rotation W is the final LeftHand curve.
                leftHand.Rotation.W = new AnimationCurve();

                //LeftHand.Rotation.W

                if(keyframeSize == 28)
                {
                    // LeftHand Rotation W, fixed curve 28 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftHand.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for LeftHand Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftHand.Rotation.W.keys = keys;
                }

                // LeftHand Rotation W wrap modes end the LeftHand pose.
                leftHand.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                leftHand.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // 28 of the 35 fixed curves are read. RightHand supplies the last seven.
                humanAnimation.LeftHand = leftHand;

                //RightHand

                var rightHand = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //RightHand.Position.X

                if(keyframeSize == 28)
                {
                    // RightHand Position X, fixed curve 29 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 2 keys read 56 bytes.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Position X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Position.X.keys = keys;
                }

                // RightHand Position X wrap modes.
                rightHand.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightHand Y is created after X.
                rightHand.Position.Y = new AnimationCurve();

                //RightHand.Position.Y

                if(keyframeSize == 28)
                {
                    // RightHand Position Y, fixed curve 30 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Position.Y.keys = keys;
                }

                // RightHand Position Y wrap modes.
                rightHand.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightHand Z is created after Y.
                rightHand.Position.Z = new AnimationCurve();

                //RightHand.Position.Z

                if(keyframeSize == 28)
                {
                    // RightHand Position Z, fixed curve 31 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Position.Z.keys = keys;
                }

                // RightHand Position Z wrap modes.
                rightHand.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightHand rotation is created with X only.
                rightHand.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //RightHand.Rotation.X

                if(keyframeSize == 28)
                {
                    // RightHand Rotation X, fixed curve 32 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Rotation.X.keys = keys;
                }

                // RightHand Rotation X wrap modes.
                rightHand.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightHand Rotation Y is created next.
                rightHand.Rotation.Y = new AnimationCurve();

                //RightHand.Rotation.Y

                if(keyframeSize == 28)
                {
                    // RightHand Rotation Y, fixed curve 33 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Rotation.Y.keys = keys;
                }

                // RightHand Rotation Y wrap modes.
                rightHand.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightHand Rotation Z is created next.
                rightHand.Rotation.Z = new AnimationCurve();

                //RightHand.Rotation.Z

                if(keyframeSize == 28)
                {
                    // RightHand Rotation Z, fixed curve 34 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Rotation.Z.keys = keys;
                }

                // RightHand Rotation Z wrap modes.
                rightHand.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightHand Rotation W is the last of the 35 fixed curves.
                rightHand.Rotation.W = new AnimationCurve();

                //RightHand.Rotation.W

                if(keyframeSize == 28)
                {
                    // RightHand Rotation W, fixed curve 35 of 35.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightHand.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for RightHand Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightHand.Rotation.W.keys = keys;
                }

                // These two Int32 values are the last bytes of one human record. The next Int32 is
                // either the next record's Id or, after the final record, the facial count's first
                // bytes.
                rightHand.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                rightHand.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // The record is complete only here, after all five poses and the muscles are set.
                humanAnimation.RightHand = rightHand;

                // Records are appended in stream order, so list index i matches the i-th record in
                // the file, not its Id.
                humanAnimations.Add(humanAnimation);
            }

            // An empty list is assigned when the count was zero, so the property is set even then.
            project.HumanAnimations = humanAnimations;

            //Facial Animations
            var facialAnimationsCount = reader.ReadUInt64();
            // Each facial record holds an Int32 Id, a Single Duration, named blend-shape curves,
            // then HeadPose and CameraPose (seven curves each) and LeftEye and RightEye (four
            // rotation curves each), 22 fixed curves in all.
            var facialAnimations = new List<FacialAnimation>();
            // Same Int64 comparison as the human loop. A count with the top bit set skips the loop
            // entirely.
            for (Int64 i = 0; i < (Int64) facialAnimationsCount; i++)
            {
                // Id then Duration, read in initializer order, are the first eight bytes of each
                // facial record. Lip sync records store their duration after the blend shapes
                // instead.
                var facialAnimation = new FacialAnimation
                {
                    Id = reader.ReadInt32(),
                    Duration = reader.ReadSingle()
                };


                //FacialAnimation.BlendShape[]
                var blendShapesLength = reader.ReadUInt64();
                // Each entry pairs a name with its curve. Order is kept and repeated names are not
                // checked.
                var blendShapes = new List<(string Name, AnimationCurve Curve)>();
                // For each blend shape, the stream holds a string and then one full curve. With
                // zero blend shapes, HeadPose Position X follows the count directly.
                for (Int64 j = 0; j < (Int64) blendShapesLength; j++)
                {
                    (string Name, AnimationCurve Curve) blendShape;
                    // ReadString reads a 7-bit-encoded length prefix and then that many bytes in
                    // the reader's encoding, so the name has variable size and fixes where the
                    // curve starts.
                    blendShape.Name = reader.ReadString();
                    // The curve is created after the name has been read, so its key count is the
                    // next value in the stream.
                    blendShape.Curve = new AnimationCurve();

                    //BlendShapes[i].AnimationCurve

                    if(keyframeSize == 28)
                    {
                        // Block copy for one blend-shape curve. 30 keys read 840 bytes.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if(keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                        }
                        blendShape.Curve.keys = keys;
                    }
                    else
                    {
                        // Fallback for a blend-shape curve, read key by key in the shared 28-byte
                        // layout.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for(ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe();


                            keyframe.time = reader.ReadSingle();
                            keyframe.value = reader.ReadSingle();
                            keyframe.inTangent = reader.ReadSingle();
                            keyframe.outTangent = reader.ReadSingle();
                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                            keyframe.inWeight = reader.ReadSingle();
                            keyframe.outWeight = reader.ReadSingle();

                            keys[k] = keyframe;
                        }
                        blendShape.Curve.keys = keys;
                    }

                    // Wrap modes close this blend shape. The next name's length prefix, or
                    // HeadPose, follows.
                    blendShape.Curve.preWrapMode = (WrapMode)reader.ReadInt32();
                    blendShape.Curve.postWrapMode = (WrapMode)reader.ReadInt32();

                    // The value tuple is copied into the list. Its Curve field still refers to the
                    // curve just filled.
                    blendShapes.Add(blendShape);
                }

                // Blend shapes are attached before any pose curve is read, matching their place in
                // the stream.
                facialAnimation.BlendShapes = blendShapes;

                //HeadPose

                var headPose = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //HeadPose.Position.X

                if(keyframeSize == 28)
                {
                    // HeadPose Position X, facial fixed curve 1 of 22. HeadPose uses the same
                    // seven-curve pose layout as the human poses.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 12 keys read 336 bytes.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Position X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Position.X.keys = keys;
                }

                // HeadPose Position X wrap modes.
                headPose.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // HeadPose Y is created once X is complete.
                headPose.Position.Y = new AnimationCurve();

                //HeadPose.Position.Y

                if(keyframeSize == 28)
                {
                    // HeadPose Position Y, facial fixed curve 2 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Position.Y.keys = keys;
                }

                // HeadPose Position Y wrap modes.
                headPose.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // HeadPose Z is created next.
                headPose.Position.Z = new AnimationCurve();

                //HeadPose.Position.Z

                if(keyframeSize == 28)
                {
                    // HeadPose Position Z, facial fixed curve 3 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Position.Z.keys = keys;
                }

                // HeadPose Position Z wrap modes.
                headPose.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // HeadPose rotation is created with X only.
                headPose.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //HeadPose.Rotation.X

                if(keyframeSize == 28)
                {
                    // HeadPose Rotation X, facial fixed curve 4 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Rotation.X.keys = keys;
                }

                // HeadPose Rotation X wrap modes.
                headPose.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // HeadPose Rotation Y is created next.
                headPose.Rotation.Y = new AnimationCurve();

                //HeadPose.Rotation.Y

                if(keyframeSize == 28)
                {
                    // HeadPose Rotation Y, facial fixed curve 5 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Rotation.Y.keys = keys;
                }

                // HeadPose Rotation Y wrap modes.
                headPose.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // HeadPose Rotation Z is created next.
                headPose.Rotation.Z = new AnimationCurve();

                //HeadPose.Rotation.Z

                if(keyframeSize == 28)
                {
                    // HeadPose Rotation Z, facial fixed curve 6 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Rotation.Z.keys = keys;
                }

                // HeadPose Rotation Z wrap modes.
                headPose.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // HeadPose Rotation W is the final HeadPose curve.
                headPose.Rotation.W = new AnimationCurve();

                //HeadPose.Rotation.W

                if(keyframeSize == 28)
                {
                    // HeadPose Rotation W, facial fixed curve 7 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    headPose.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for HeadPose Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    headPose.Rotation.W.keys = keys;
                }

                // HeadPose Rotation W wrap modes end HeadPose.
                headPose.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                headPose.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose is attached. CameraPose's Position X count is the next value in the
                // stream.
                facialAnimation.HeadPose = headPose;

                //CameraPose

                var cameraPose = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    }
                };

                //CameraPose.Position.X

                if(keyframeSize == 28)
                {
                    // CameraPose Position X, facial fixed curve 8 of 22, in the same pose layout
                    // as HeadPose.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 8 keys read 224 bytes.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Position.X.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Position X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Position.X.keys = keys;
                }

                // CameraPose Position X wrap modes.
                cameraPose.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // CameraPose Y is created after X.
                cameraPose.Position.Y = new AnimationCurve();

                //CameraPose.Position.Y

                if(keyframeSize == 28)
                {
                    // CameraPose Position Y, facial fixed curve 9 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Position.Y.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Position.Y.keys = keys;
                }

                // CameraPose Position Y wrap modes.
                cameraPose.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // CameraPose Z is created after Y.
                cameraPose.Position.Z = new AnimationCurve();

                //CameraPose.Position.Z

                if(keyframeSize == 28)
                {
                    // CameraPose Position Z, facial fixed curve 10 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Position.Z.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Position.Z.keys = keys;
                }

                // CameraPose Position Z wrap modes.
                cameraPose.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // CameraPose rotation is created with X only.
                cameraPose.Rotation = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //CameraPose.Rotation.X

                if(keyframeSize == 28)
                {
                    // CameraPose Rotation X, facial fixed curve 11 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Rotation.X.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Rotation.X.keys = keys;
                }

                // CameraPose Rotation X wrap modes.
                cameraPose.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // CameraPose Rotation Y is created next.
                cameraPose.Rotation.Y = new AnimationCurve();

                //CameraPose.Rotation.Y

                if(keyframeSize == 28)
                {
                    // CameraPose Rotation Y, facial fixed curve 12 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Rotation.Y.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Rotation.Y.keys = keys;
                }

                // CameraPose Rotation Y wrap modes.
                cameraPose.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // CameraPose Rotation Z is created next.
                cameraPose.Rotation.Z = new AnimationCurve();

                //CameraPose.Rotation.Z

                if(keyframeSize == 28)
                {
                    // CameraPose Rotation Z, facial fixed curve 13 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Rotation.Z.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Rotation.Z.keys = keys;
                }

                // CameraPose Rotation Z wrap modes.
                cameraPose.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // CameraPose Rotation W is the final CameraPose curve.
                cameraPose.Rotation.W = new AnimationCurve();

                //CameraPose.Rotation.W

                if(keyframeSize == 28)
                {
                    // CameraPose Rotation W, facial fixed curve 14 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    cameraPose.Rotation.W.keys = keys;
                }
                else
                {
                    // Fallback for CameraPose Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    cameraPose.Rotation.W.keys = keys;
                }

                // CameraPose Rotation W wrap modes end CameraPose.
                cameraPose.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                cameraPose.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose is attached. The eyes follow as bare rotation animations with no
                // position curves.
                facialAnimation.CameraPose = cameraPose;

                //LeftEye

                var leftEye = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //LeftEye.X

                if(keyframeSize == 28)
                {
                    // LeftEye X, facial fixed curve 15 of 22. Each eye is a RotationAnimation of
                    // four curves, so it costs at least 4 × 16 = 64 bytes.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 15 keys read 420 bytes.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftEye.X.keys = keys;
                }
                else
                {
                    // Fallback for LeftEye X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftEye.X.keys = keys;
                }

                // LeftEye X wrap modes.
                leftEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
                leftEye.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftEye Y is created after X.
                leftEye.Y = new AnimationCurve();

                //LeftEye.Y

                if(keyframeSize == 28)
                {
                    // LeftEye Y, facial fixed curve 16 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftEye.Y.keys = keys;
                }
                else
                {
                    // Fallback for LeftEye Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftEye.Y.keys = keys;
                }

                // LeftEye Y wrap modes.
                leftEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                leftEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftEye Z is created after Y.
                leftEye.Z = new AnimationCurve();

                //LeftEye.Z

                if(keyframeSize == 28)
                {
                    // LeftEye Z, facial fixed curve 17 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftEye.Z.keys = keys;
                }
                else
                {
                    // Fallback for LeftEye Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftEye.Z.keys = keys;
                }

                // LeftEye Z wrap modes.
                leftEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                leftEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // LeftEye W is the last LeftEye curve.
                leftEye.W = new AnimationCurve();

                //LeftEye.W

                if(keyframeSize == 28)
                {
                    // LeftEye W, facial fixed curve 18 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    leftEye.W.keys = keys;
                }
                else
                {
                    // Fallback for LeftEye W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    leftEye.W.keys = keys;
                }

                // LeftEye W wrap modes end the left eye.
                leftEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
                leftEye.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftEye is attached. RightEye uses the same four-curve layout.
                facialAnimation.LeftEye = leftEye;

                //RightEye

                var rightEye = new RotationAnimation
                {
                    X = new AnimationCurve()
                };

                //RightEye.X

                if(keyframeSize == 28)
                {
                    // RightEye X, facial fixed curve 19 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        // 4 keys read 112 bytes.
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightEye.X.keys = keys;
                }
                else
                {
                    // Fallback for RightEye X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightEye.X.keys = keys;
                }

                // RightEye X wrap modes.
                rightEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
                rightEye.X.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightEye Y is created after X.
                rightEye.Y = new AnimationCurve();

                //RightEye.Y

                if(keyframeSize == 28)
                {
                    // RightEye Y, facial fixed curve 20 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightEye.Y.keys = keys;
                }
                else
                {
                    // Fallback for RightEye Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightEye.Y.keys = keys;
                }

                // RightEye Y wrap modes.
                rightEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                rightEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightEye Z is created after Y.
                rightEye.Z = new AnimationCurve();

                //RightEye.Z

                if(keyframeSize == 28)
                {
                    // RightEye Z, facial fixed curve 21 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightEye.Z.keys = keys;
                }
                else
                {
                    // Fallback for RightEye Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightEye.Z.keys = keys;
                }

                // RightEye Z wrap modes.
                rightEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                rightEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                // RightEye W is the final curve of the facial record.
                rightEye.W = new AnimationCurve();

                //RightEye.W

                if(keyframeSize == 28)
                {
                    // RightEye W, facial fixed curve 22 of 22.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if(keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                    }
                    rightEye.W.keys = keys;
                }
                else
                {
                    // Fallback for RightEye W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for(ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe();


                        keyframe.time = reader.ReadSingle();
                        keyframe.value = reader.ReadSingle();
                        keyframe.inTangent = reader.ReadSingle();
                        keyframe.outTangent = reader.ReadSingle();
                        keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                        keyframe.inWeight = reader.ReadSingle();
                        keyframe.outWeight = reader.ReadSingle();

                        keys[k] = keyframe;
                    }
                    rightEye.W.keys = keys;
                }

                // These are the last bytes of one facial record. With no blend shapes and empty
                // curves, a record is 4 + 4 + 8 + 22 × 16 = 368 bytes.
                rightEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
                rightEye.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightEye is attached last, completing the record.
                facialAnimation.RightEye = rightEye;

                // Facial records keep stream order in the list.
                facialAnimations.Add(facialAnimation);
            }

            // Assigned even when empty. The lip sync count is the next UInt64 in the stream.
            project.FacialAnimations = facialAnimations;

            //Lip Sync

            var lipSyncCount = reader.ReadUInt64();
            // Each lip sync record holds an Int32 Id, named blend-shape curves, and a trailing
            // Single Duration.
            var lipSyncAnimations = new List<LipSyncAnimation>();
            // Same Int64-cast loop bound as the earlier sections.
            for (Int64 i = 0; i < (Int64) lipSyncCount; i++)
            {
                // Only Id is read up front. Duration comes after the blend shapes, unlike in
                // facial records.
                var lipSync = new LipSyncAnimation
                {
                    Id = reader.ReadInt32(),
                };


                //lipSync.BlendShape[]
                var blendShapesLength = reader.ReadUInt64();
                // Same (Name, Curve) tuple list as facial records, in stream order.
                var blendShapes = new List<(string Name, AnimationCurve Curve)>();
                // Each iteration reads one name string followed by one full curve.
                for (Int64 j = 0; j < (Int64) blendShapesLength; j++)
                {
                    (string Name, AnimationCurve Curve) blendShape;
                    // The length-prefixed name decides where this blend shape's curve count
                    // starts.
                    blendShape.Name = reader.ReadString();
                    blendShape.Curve = new AnimationCurve();

                    // keyframeSize is the same local computed at the start, so lip sync curves
                    // take the same path as every other curve.
                    if(keyframeSize == 28)
                    {
                        // 50 keys read 1400 bytes.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if(keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes), keys.Length * Unsafe.SizeOf<Keyframe>());
                        }
                        blendShape.Curve.keys = keys;
                    }
                    else
                    {
                        // Fallback for a lip sync blend-shape curve, using the shared 28-byte key
                        // layout.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for(ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe();


                            keyframe.time = reader.ReadSingle();
                            keyframe.value = reader.ReadSingle();
                            keyframe.inTangent = reader.ReadSingle();
                            keyframe.outTangent = reader.ReadSingle();
                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                            keyframe.inWeight = reader.ReadSingle();
                            keyframe.outWeight = reader.ReadSingle();

                            keys[k] = keyframe;
                        }
                        blendShape.Curve.keys = keys;
                    }

                    // Wrap modes close the blend shape. The next name, or the Duration after the
                    // last one, follows.
                    blendShape.Curve.preWrapMode = (WrapMode)reader.ReadInt32();
                    blendShape.Curve.postWrapMode = (WrapMode)reader.ReadInt32();

                    blendShapes.Add(blendShape);
                }

                // Blend shapes are attached before Duration is read, matching their place in the
                // stream.
                lipSync.BlendShapes = blendShapes;

                // Duration is the final four bytes of a lip sync record. Reading it earlier would
                // take bytes from the first blend-shape name.
                lipSync.Duration = reader.ReadSingle();
                // Records are appended in stream order.
                lipSyncAnimations.Add(lipSync);
            }

            // The audio clip count is the next UInt64 in the stream.
            project.LipSyncAnimations = lipSyncAnimations;


            //Audio Clip

            var audioClipsCount = reader.ReadUInt64();
            // Each audio record holds an Int32 Id, a name, Int32 channels, Int32 sample rate, a
            // UInt64 sample count, and then 4 bytes per float sample.
            var audioClipAnimations= new List<AudioClipAnimation>();
            // Same Int64-cast loop bound as the other sections.
            for (Int64 i = 0; i < (Int64) audioClipsCount; i++)
            {
                // Id comes first, before the clip's own fields.
                var audioClipAnimation = new AudioClipAnimation
                {
                    Id = reader.ReadInt32()
                };

                #region Audio Clip

                // The name is read first because AudioClip.Create needs it.
                string name = reader.ReadString();
                // The channel count later divides the total sample count, so a stored value of
                // zero makes the division throw.
                int channels = reader.ReadInt32();
                // The sample rate is passed straight to AudioClip.Create as the clip frequency.
                int sampleRate = reader.ReadInt32();
                // This counts all float samples across all channels, not samples per channel.
                var sampleCount = reader.ReadUInt64();
                // The float buffer is sized from the stored count before any sample bytes are
                // read.
                var floats = new float[sampleCount];
                // The sample bytes are copied raw into the float array, 4 bytes per sample, so
                // 1000 samples take 4000 bytes, read in the machine's byte order. The byte count
                // is cast to Int32 for ReadBytes and BlockCopy.
                Buffer.BlockCopy(reader.ReadBytes((Int32)(sampleCount * 4)), 0, floats, 0, (Int32)(sampleCount * 4));

                #endregion

                // The per-channel length is the total divided by channels. 48000 stereo floats
                // give 24000 samples per channel. The final false creates a non-streamed clip so
                // SetData can fill it.
                audioClipAnimation.AudioClip = AudioClip.Create(name, floats.Length / channels, channels, sampleRate, false);
                // The interleaved buffer is written into the clip from offset 0.
                audioClipAnimation.AudioClip.SetData(floats, 0);

                audioClipAnimations.Add(audioClipAnimation);
            }

            // The transform animation count follows the last audio sample.
            project.AudioClipAnimations = audioClipAnimations;

            //transform animations

            var transformAnimationsCount = reader.ReadUInt64();
            // Each transform record holds an Int32 Id and one pose of seven curves, position X, Y,
            // Z then rotation X, Y, Z, W, so at least 4 + 7 × 16 = 116 bytes.
            var transformAnimations = new List<TransformAnimation>();
            // Same Int64-cast loop bound as the earlier sections.
            for (Int64 i = 0; i < (Int64) transformAnimationsCount; i++)
            {
                // Id is read before any curve of this record.
                var transform = new TransformAnimation
                {
                    Id = reader.ReadInt32(),
                };

                //PoseAnimation
                var poseAnimation = new PoseAnimation();

                //poseAnimation.Position
                var positionAnimation = new PositionAnimation();

                //PoseAnimation.Position.X

                positionAnimation.X = new AnimationCurve();
                // Position X. Here each curve object is created before the branch and the key is
                // read in an object initializer, but the bytes consumed are the same as in the
                // earlier sections.
                if (keyframeSize == 28)
                {
                    // 6 keys read 168 bytes.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    positionAnimation.X.keys = keys;
                }
                else
                {
                    // Fallback for transform Position X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        // Object initializer assignments run in textual order, so the reads happen
                        // in the same order as the explicit assignments used earlier: time, value,
                        // inTangent, outTangent, weightedMode, inWeight, outWeight.
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };


                        keys[k] = keyframe;
                    }

                    positionAnimation.X.keys = keys;
                }

                // Transform Position X wrap modes.
                positionAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                positionAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                //PoseAnimation.Position.Y

                positionAnimation.Y = new AnimationCurve();
                // Position Y starts immediately after X's post-wrap value.
                if (keyframeSize == 28)
                {
                    // Each key is 28 bytes here as well.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    positionAnimation.Y.keys = keys;
                }
                else
                {
                    // Fallback for transform Position Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };


                        keys[k] = keyframe;
                    }

                    positionAnimation.Y.keys = keys;
                }

                // Transform Position Y wrap modes.
                positionAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                positionAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                //PoseAnimation.Position.Z

                positionAnimation.Z = new AnimationCurve();
                // Position Z, the last position component.
                if (keyframeSize == 28)
                {
                    // 9 keys read 252 bytes.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    positionAnimation.Z.keys = keys;
                }
                else
                {
                    // Fallback for transform Position Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };

                        keys[k] = keyframe;
                    }

                    positionAnimation.Z.keys = keys;
                }

                // Transform Position Z wrap modes.
                positionAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                positionAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // Position is attached once its three curves are complete. Rotation starts at the
                // next byte.
                poseAnimation.Position = positionAnimation;

                //PoseAnimation.Rotation
                var rotationAnimation = new RotationAnimation();

                //PosAnimation.Rotation.X

                rotationAnimation.X = new AnimationCurve();
                // Rotation X, the first of four rotation curves.
                if (keyframeSize == 28)
                {
                    // 25 keys read 700 bytes.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    rotationAnimation.X.keys = keys;
                }
                else
                {
                    // Fallback for transform Rotation X.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };


                        keys[k] = keyframe;
                    }

                    rotationAnimation.X.keys = keys;
                }

                // Transform Rotation X wrap modes.
                rotationAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                rotationAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                //PosAnimation.Rotation.Y

                rotationAnimation.Y = new AnimationCurve();
                // Rotation Y.
                if (keyframeSize == 28)
                {
                    // Block copy for transform Rotation Y.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    rotationAnimation.Y.keys = keys;
                }
                else
                {
                    // Fallback for transform Rotation Y.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };


                        keys[k] = keyframe;
                    }

                    rotationAnimation.Y.keys = keys;
                }

                // Transform Rotation Y wrap modes.
                rotationAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                rotationAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                //PosAnimation.Rotation.Z

                rotationAnimation.Z = new AnimationCurve();
                // Rotation Z.
                if (keyframeSize == 28)
                {
                    // Block copy for transform Rotation Z.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    rotationAnimation.Z.keys = keys;
                }
                else
                {
                    // Fallback for transform Rotation Z.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };

                        keys[k] = keyframe;
                    }

                    rotationAnimation.Z.keys = keys;
                }

                // Transform Rotation Z wrap modes.
                rotationAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                rotationAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                //PosAnimation.Rotation.W

                rotationAnimation.W = new AnimationCurve();
                // Rotation W, the last curve of a transform record.
                if (keyframeSize == 28)
                {
                    // Block copy for transform Rotation W.
                    var keys = new Keyframe[reader.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                        fixed (Keyframe* keyframes = keys)
                            System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                keys.Length * Unsafe.SizeOf<Keyframe>());
                    }

                    rotationAnimation.W.keys = keys;
                }
                else
                {
                    // Fallback for transform Rotation W.
                    var length = reader.ReadUInt64();
                    var keys = new Keyframe[length];
                    for (ulong k = 0; k < length; k++)
                    {
                        var keyframe = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle()
                        };


                        keys[k] = keyframe;
                    }

                    rotationAnimation.W.keys = keys;
                }

                // These two Int32 values end the transform record.
                rotationAnimation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                rotationAnimation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // Rotation is attached after all four components are read.
                poseAnimation.Rotation = rotationAnimation;

                // The finished pose is attached to the transform record.
                transform.PoseAnimation = poseAnimation;

                // Records keep their stream order.
                transformAnimations.Add(transform);
            }
            // The triangulated pose count is the next UInt64 in the stream.
            project.TransformAnimations = transformAnimations;

            //triangulated pose animations

            var triangulatedPoseAnimationCount = reader.ReadUInt64();
            // Each triangulated record holds an Int32 Id and then three counted arrays of
            // PositionAnimation (body, left hand, right hand), each entry being three curves.
            var triangulatedPoseAnimations = new List<TriangulatedPoseAnimation>();
            // Same Int64-cast loop bound as the other sections.
            for (Int64 i = 0; i < (Int64) triangulatedPoseAnimationCount; i++)
            {
                // Id comes before the three arrays.
                var triangulatedPose = new TriangulatedPoseAnimation
                {
                    Id = reader.ReadInt32()
                };

                //BodyAnimation[]
                var bodyAnimationLength = reader.ReadUInt64();

                // The array is sized from the stored count. A count of zero gives an empty array
                // and the left-hand count follows directly.
                triangulatedPose.BodyAnimation = new PositionAnimation[bodyAnimationLength];

                // Each body entry reads X, Y and Z curves, at least 3 × 16 = 48 bytes.
                for(ulong b = 0; b < bodyAnimationLength; b++)
                {
                    // Each entry gets a fresh PositionAnimation, and its curves are created one by
                    // one below.
                    var positionAnimation = new PositionAnimation();

                    //positionAnimation X

                    positionAnimation.X = new AnimationCurve();
                    // Body entry X curve.
                    if (keyframeSize == 28)
                    {
                        // 3 keys read 84 bytes.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.X.keys = keys;
                    }
                    else
                    {
                        // Fallback for a body entry's X curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };


                            keys[k] = keyframe;
                        }

                        positionAnimation.X.keys = keys;
                    }

                    // Body entry X wrap modes.
                    positionAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                    //positionAnimation Y

                    positionAnimation.Y = new AnimationCurve();
                    // Body entry Y curve.
                    if (keyframeSize == 28)
                    {
                        // Block copy for a body entry's Y curve.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.Y.keys = keys;
                    }
                    else
                    {
                        // Fallback for a body entry's Y curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };


                            keys[k] = keyframe;
                        }

                        positionAnimation.Y.keys = keys;
                    }

                    // Body entry Y wrap modes.
                    positionAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                    //positionAnimation Z

                    positionAnimation.Z = new AnimationCurve();
                    // Body entry Z curve.
                    if (keyframeSize == 28)
                    {
                        // Block copy for a body entry's Z curve.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.Z.keys = keys;
                    }
                    else
                    {
                        // Fallback for a body entry's Z curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };

                            keys[k] = keyframe;
                        }

                        positionAnimation.Z.keys = keys;
                    }

                    // These values end one body entry. The next entry, or the left-hand count,
                    // follows.
                    positionAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                    // Slot b holds the b-th entry in stream order.
                    triangulatedPose.BodyAnimation[b] = positionAnimation;
                }

                //leftHand animation
                var leftHandAnimationLength = reader.ReadUInt64();

                // The left-hand array has its own UInt64 count, independent of the body count.
                triangulatedPose.LeftHandAnimation = new PositionAnimation[leftHandAnimationLength];

                // Each left-hand entry uses the same three-curve layout as a body entry.
                for(ulong b = 0; b < leftHandAnimationLength; b++)
                {
                    // A fresh PositionAnimation is created for each left-hand slot.
                    var positionAnimation = new PositionAnimation();

                    //positionAnimation X

                    positionAnimation.X = new AnimationCurve();
                    // Left-hand entry X curve.
                    if (keyframeSize == 28)
                    {
                        // 11 keys read 308 bytes.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.X.keys = keys;
                    }
                    else
                    {
                        // Fallback for a left-hand entry's X curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };


                            keys[k] = keyframe;
                        }

                        positionAnimation.X.keys = keys;
                    }

                    // Left-hand entry X wrap modes.
                    positionAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                    //positionAnimation Y

                    positionAnimation.Y = new AnimationCurve();
                    // Left-hand entry Y curve.
                    if (keyframeSize == 28)
                    {
                        // Block copy for a left-hand entry's Y curve.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.Y.keys = keys;
                    }
                    else
                    {
                        // Fallback for a left-hand entry's Y curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };


                            keys[k] = keyframe;
                        }

                        positionAnimation.Y.keys = keys;
                    }

                    // Left-hand entry Y wrap modes.
                    positionAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                    //positionAnimation Z

                    positionAnimation.Z = new AnimationCurve();
                    // Left-hand entry Z curve.
                    if (keyframeSize == 28)
                    {
                        // Block copy for a left-hand entry's Z curve.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.Z.keys = keys;
                    }
                    else
                    {
                        // Fallback for a left-hand entry's Z curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };

                            keys[k] = keyframe;
                        }

                        positionAnimation.Z.keys = keys;
                    }

                    // These values end one left-hand entry.
                    positionAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                    // The entry is stored at its stream position.
                    triangulatedPose.LeftHandAnimation[b] = positionAnimation;
                }

                //rightHand animation

                var rightHandAnimationLength = reader.ReadUInt64();

                // The right-hand array also has its own UInt64 count.
                triangulatedPose.RightHandAnimation = new PositionAnimation[rightHandAnimationLength];

                // Each right-hand entry again reads X, Y and Z curves.
                for(ulong b = 0; b < rightHandAnimationLength; b++)
                {
                    // A fresh PositionAnimation is created for each right-hand slot.
                    var positionAnimation = new PositionAnimation();

                    //positionAnimation X

                    positionAnimation.X = new AnimationCurve();
                    // Right-hand entry X curve.
                    if (keyframeSize == 28)
                    {
                        // 5 keys read 140 bytes.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.X.keys = keys;
                    }
                    else
                    {
                        // Fallback for a right-hand entry's X curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };


                            keys[k] = keyframe;
                        }

                        positionAnimation.X.keys = keys;
                    }

                    // Right-hand entry X wrap modes.
                    positionAnimation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                    //positionAnimation Y

                    positionAnimation.Y = new AnimationCurve();
                    // Right-hand entry Y curve.
                    if (keyframeSize == 28)
                    {
                        // Block copy for a right-hand entry's Y curve.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.Y.keys = keys;
                    }
                    else
                    {
                        // Fallback for a right-hand entry's Y curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };


                            keys[k] = keyframe;
                        }

                        positionAnimation.Y.keys = keys;
                    }

                    // Right-hand entry Y wrap modes.
                    positionAnimation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                    //positionAnimation Z

                    positionAnimation.Z = new AnimationCurve();
                    // Right-hand entry Z curve.
                    if (keyframeSize == 28)
                    {
                        // Block copy for a right-hand entry's Z curve.
                        var keys = new Keyframe[reader.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                            fixed (Keyframe* keyframes = keys)
                                System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                    keys.Length * Unsafe.SizeOf<Keyframe>());
                        }

                        positionAnimation.Z.keys = keys;
                    }
                    else
                    {
                        // Fallback for a right-hand entry's Z curve.
                        var length = reader.ReadUInt64();
                        var keys = new Keyframe[length];
                        for (ulong k = 0; k < length; k++)
                        {
                            var keyframe = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle()
                            };

                            keys[k] = keyframe;
                        }

                        positionAnimation.Z.keys = keys;
                    }

                    // These values end one right-hand entry. After the last entry, the record is
                    // complete.
                    positionAnimation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                    // The entry is stored at its stream position.
                    triangulatedPose.RightHandAnimation[b] = positionAnimation;
                }
                // Records keep stream order.
                triangulatedPoseAnimations.Add(triangulatedPose);
            }
            // The video count is the next UInt64 in the stream.
            project.TriangulatedPoseAnimations = triangulatedPoseAnimations;

            //Video

            var videoCount = reader.ReadUInt64();
            // Each video record holds fixed metadata, optional intrinsics, a 4 × 4 extrinsics
            // matrix, optional mocap landmark curves, and then rotation and flip flags.
            var videos = new List<VideoAnimation>();
            // This loop compares ulong values directly, so every stored count is honoured, unlike
            // the Int64-cast loops above.
            for (ulong i = 0; i < videoCount; i++)
            {
                // The initializer reads in textual order: Int32 Id, string Path, Single Duration,
                // Int32 Width, Int32 Height, Single FrameRate, Single SyncOffset, one-byte Muted,
                // Int32 ResolutionIndex.
                VideoAnimation video = new VideoAnimation
                {
                    Id = reader.ReadInt32(),
                    Path = reader.ReadString(),
                    Duration = reader.ReadSingle(),
                    Width = reader.ReadInt32(),
                    Height = reader.ReadInt32(),
                    FrameRate = reader.ReadSingle(),
                    SyncOffset = reader.ReadSingle(),
                    Muted = reader.ReadBoolean(),
                    ResolutionIndex = reader.ReadInt32(),
                };
                // A one-byte flag marks whether an intrinsics block follows. When it is false, no
                // intrinsics bytes are present and the extrinsics come next.
                if (reader.ReadBoolean()) //true -> not null
                {
                    // The preset is built only when the flag was true.
                    IntrinsicsCalibrationPreset intrinsicsCalibrationPreset = new IntrinsicsCalibrationPreset();
                    // intrinsicsMatrix
                    IntrinsicsMatrix intrinsicsMatrix = new IntrinsicsMatrix();
                    // The intrinsics matrix is twelve Doubles, rows 0 to 2 by columns 0 to 3 in
                    // row-major order, 96 bytes in all.
                    intrinsicsMatrix.M00 = reader.ReadDouble();
                    intrinsicsMatrix.M01 = reader.ReadDouble();
                    intrinsicsMatrix.M02 = reader.ReadDouble();
                    intrinsicsMatrix.M03 = reader.ReadDouble();
                    // Second row of the intrinsics matrix.
                    intrinsicsMatrix.M10 = reader.ReadDouble();
                    intrinsicsMatrix.M11 = reader.ReadDouble();
                    intrinsicsMatrix.M12 = reader.ReadDouble();
                    intrinsicsMatrix.M13 = reader.ReadDouble();
                    // Third and last row of the intrinsics matrix.
                    intrinsicsMatrix.M20 = reader.ReadDouble();
                    intrinsicsMatrix.M21 = reader.ReadDouble();
                    intrinsicsMatrix.M22 = reader.ReadDouble();
                    intrinsicsMatrix.M23 = reader.ReadDouble();

                    // The matrix is attached before the distortion values are read.
                    intrinsicsCalibrationPreset.IntrinsicsMatrix = intrinsicsMatrix;

                    // distortionCoefficients
                    DistortionCoefficients distortionCoefficients = new DistortionCoefficients();
                    // Five Doubles, 40 bytes, in the order K1, K2, P1, P2, K3. K3 is stored last,
                    // not after K2.
                    distortionCoefficients.K1 = reader.ReadDouble();
                    distortionCoefficients.K2 = reader.ReadDouble();
                    distortionCoefficients.P1 = reader.ReadDouble();
                    distortionCoefficients.P2 = reader.ReadDouble();
                    // K3 ends the distortion block.
                    distortionCoefficients.K3 = reader.ReadDouble();

                    intrinsicsCalibrationPreset.DistortionCoefficients = distortionCoefficients;

                    // other properties
                    intrinsicsCalibrationPreset.Width = reader.ReadInt32();
                    // Width and Height of the preset are separate from the video's own Width and
                    // Height read above.
                    intrinsicsCalibrationPreset.Height = reader.ReadInt32();
                    // A length-prefixed string, so the preset's total size varies with its name.
                    intrinsicsCalibrationPreset.PresetName = reader.ReadString();
                    // One byte. This is the last value of the intrinsics block.
                    intrinsicsCalibrationPreset.IsBuildInPreset = reader.ReadBoolean();

                    // assign
                    video.IntrinsicsCalibrationPreset = intrinsicsCalibrationPreset;
                }
                else
                {
                    // An absent block leaves the property null, and no bytes were consumed beyond
                    // the flag.
                    video.IntrinsicsCalibrationPreset = null;
                }

                // Extrinsic Matrix
                ExtrinsicsMatrix extrinsicsMatrix = new ExtrinsicsMatrix();
                // The extrinsics matrix is always present: sixteen Doubles, 128 bytes, row-major
                // from M00 to M33.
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
                // The fourth row is stored only for the extrinsics, which is why this matrix has
                // 16 values and the intrinsics only 12.
                extrinsicsMatrix.M30 = reader.ReadDouble();
                extrinsicsMatrix.M31 = reader.ReadDouble();
                extrinsicsMatrix.M32 = reader.ReadDouble();
                extrinsicsMatrix.M33 = reader.ReadDouble();

                // The extrinsics are attached before the mocap flag is read.
                video.ExtrinsicsMatrix = extrinsicsMatrix;

                // A second one-byte flag marks whether mocap landmark data follows.
                if (reader.ReadBoolean()) //true -> not null
                {
                    // Mocap holds three counted landmark arrays (body, left hand, right hand) with
                    // four curves per landmark.
                    EstimatedPoseAnimation mocap = new EstimatedPoseAnimation();

                    // Mocap body animation - Landmark Animation

                    //landmark animation array
                    var landmarkAnimationLength = reader.ReadUInt64();
                    // The body landmark array is sized from the stored count.
                    LandmarkAnimation[] bodyAnimation = new LandmarkAnimation[landmarkAnimationLength];

                    // Each landmark reads X, Y, Z and Visibility curves in that order, at least 4
                    // × 16 = 64 bytes.
                    for (ulong j = 0; j < landmarkAnimationLength; j++)
                    {
                        // A fresh LandmarkAnimation is created per slot.
                        LandmarkAnimation animation = new LandmarkAnimation();

                        // The X curve is created right before its key count is read.
                        animation.X = new AnimationCurve();
                        // Same keyframeSize check as every other curve.
                        if (keyframeSize == 28)
                        {
                            // 33 keys read 924 bytes.
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.X.keys = keys;
                        }
                        else
                        {
                            // Fallback for a landmark X curve.
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.X.keys = keys;
                        }

                        // Landmark X wrap modes.
                        animation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                        // The Y curve follows X.
                        animation.Y = new AnimationCurve();
                        // Block copy or fallback for landmark Y, chosen by the same keyframeSize
                        // check.
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Y.keys = keys;
                        }
                        else
                        {
                            // Fallback for a landmark Y curve.
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Y.keys = keys;
                        }

                        // Landmark Y wrap modes.
                        animation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                        // The Z curve follows Y.
                        animation.Z = new AnimationCurve();
                        // Landmark Z uses the same key layout.
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Z.keys = keys;
                        }
                        else
                        {
                            // Fallback for a landmark Z curve.
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Z.keys = keys;
                        }

                        // Landmark Z wrap modes.
                        animation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Visibility is a fourth curve, stored after the three coordinates, with
                        // the same curve layout.
                        animation.Visibility = new AnimationCurve();
                        // Visibility keys are read exactly like coordinate keys.
                        if (keyframeSize == 28)
                        {
                            // Block copy for a Visibility curve.
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Visibility.keys = keys;
                        }
                        else
                        {
                            // Fallback for a Visibility curve.
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Visibility.keys = keys;
                        }

                        // These values end one body landmark.
                        animation.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Slot j holds the j-th body landmark in stream order.
                        bodyAnimation[j] = animation;
                    }

                    // Body landmarks are attached before the left-hand count is read.
                    mocap.BodyAnimation = bodyAnimation;

                    // Mocap left hand animation - Landmark Animation

                    //landmark animation array
                    landmarkAnimationLength = reader.ReadUInt64();
                    // The same local count variable is reused for the left-hand array's own UInt64
                    // count.
                    LandmarkAnimation[] leftHandAnimation = new LandmarkAnimation[landmarkAnimationLength];

                    // Each left-hand landmark reads the same four curves.
                    for (ulong j = 0; j < landmarkAnimationLength; j++)
                    {
                        LandmarkAnimation animation = new LandmarkAnimation();

                        // Left-hand landmark X curve.
                        animation.X = new AnimationCurve();
                        // The key path is chosen by the same keyframeSize check as before.
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.X.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.X.keys = keys;
                        }

                        // Left-hand landmark X wrap modes.
                        animation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Left-hand landmark Y curve.
                        animation.Y = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Y.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Y.keys = keys;
                        }

                        // Left-hand landmark Y wrap modes.
                        animation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Left-hand landmark Z curve.
                        animation.Z = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Z.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Z.keys = keys;
                        }

                        // Left-hand landmark Z wrap modes.
                        animation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Left-hand landmark Visibility curve.
                        animation.Visibility = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Visibility.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Visibility.keys = keys;
                        }

                        // These values end one left-hand landmark.
                        animation.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Stored at its stream position.
                        leftHandAnimation[j] = animation;
                    }

                    // Left-hand landmarks are attached before the right-hand count is read.
                    mocap.LeftHandAnimation = leftHandAnimation;

                    // Mocap right hand animation - Landmark Animation

                    //landmark animation array
                    landmarkAnimationLength = reader.ReadUInt64();
                    // The right-hand array has its own count, read into the same reused variable.
                    LandmarkAnimation[] rightHandAnimation = new LandmarkAnimation[landmarkAnimationLength];

                    // Each right-hand landmark reads the same four curves.
                    for (ulong j = 0; j < landmarkAnimationLength; j++)
                    {
                        LandmarkAnimation animation = new LandmarkAnimation();

                        // Right-hand landmark X curve.
                        animation.X = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.X.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.X.keys = keys;
                        }

                        // Right-hand landmark X wrap modes.
                        animation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Right-hand landmark Y curve.
                        animation.Y = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Y.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Y.keys = keys;
                        }

                        // Right-hand landmark Y wrap modes.
                        animation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Right-hand landmark Z curve.
                        animation.Z = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Z.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Z.keys = keys;
                        }

                        // Right-hand landmark Z wrap modes.
                        animation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Right-hand landmark Visibility curve.
                        animation.Visibility = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keys = new Keyframe[reader.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                byte[] bytesArray = reader.ReadBytes(keys.Length * Unsafe.SizeOf<Keyframe>());
                                fixed (Keyframe* keyframes = keys)
                                    System.Runtime.InteropServices.Marshal.Copy(bytesArray, 0, new System.IntPtr(keyframes),
                                        keys.Length * Unsafe.SizeOf<Keyframe>());
                            }

                            animation.Visibility.keys = keys;
                        }
                        else
                        {
                            var length = reader.ReadUInt64();
                            var keys = new Keyframe[length];
                            for (ulong k = 0; k < length; k++)
                            {
                                var keyframe = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };


                                keys[k] = keyframe;
                            }

                            animation.Visibility.keys = keys;
                        }

                        // These values end one right-hand landmark. After the last one, the mocap
                        // block is complete.
                        animation.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                        animation.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Stored at its stream position.
                        rightHandAnimation[j] = animation;
                    }

                    // The right-hand landmarks complete the mocap object.
                    mocap.RightHandAnimation = rightHandAnimation;

                    // Mocap is attached only when its flag was true and all three arrays have been
                    // read.
                    video.Mocap = mocap;
                }
                else
                {
                    // Without mocap, the flag byte was the only byte consumed.
                    video.Mocap = null;
                }

                // Rotation, FlippedX and FlippedY (Int32 plus two bytes) always end a video
                // record, whether or not the optional blocks were present.
                video.Rotation = reader.ReadInt32();
                // One byte each for the two flip flags.
                video.FlippedX = reader.ReadBoolean();
                video.FlippedY = reader.ReadBoolean();

                // Videos keep stream order.
                videos.Add(video);
            }

            // The next four bytes are NextAvailableTakeNumber.
            project.VideoAnimations = videos;

            // A single Int32 between the videos and the brilemex section.
            project.NextAvailableTakeNumber = reader.ReadInt32();

            //brilemexs

            var brilemexsCount = reader.ReadUInt64();
            // Each brilemex record holds an Int32 Id, a Path string, a foot offset, a rotation
            // offset, counted remapping entries, two sets of eye remap values, counted pose
            // offsets, a flag and a UserName string.
            var brilemexs = new List<Serialization.V15.Brilemex>();
            // This loop compares ulong values directly.
            for (ulong i = 0; i < brilemexsCount; i++)
            {
                // Id then Path, read in initializer order.
                Serialization.V15.Brilemex brilemex = new Serialization.V15.Brilemex
                {
                    Id = reader.ReadInt32(),
                    Path = reader.ReadString(),
                };
                // foot offset
                Vector3 footOffset = new Vector3();
                // Three Singles in x, y, z order.
                footOffset.x = reader.ReadSingle();
                footOffset.y = reader.ReadSingle();
                footOffset.z = reader.ReadSingle();

                // Vector3 is a struct, so the filled value is stored in the record.
                brilemex.FootOffset = footOffset;

                // rotation offset
                Quaternion rotationOffset = new Quaternion();
                // Four Singles, x, y, z, w, assigned directly. No normalization is applied here.
                rotationOffset.x = reader.ReadSingle();
                rotationOffset.y = reader.ReadSingle();
                rotationOffset.z = reader.ReadSingle();
                rotationOffset.w = reader.ReadSingle();

                // The rotation offset is stored as read.
                brilemex.RotationOffset = rotationOffset;

                // AppleNameToBlendShapeRemapping
                var remappingBlendShapeApplesLength = reader.ReadUInt64();
                // The remapping entries keep stream order, and repeated names are not checked.
                var remappingBlendShapeApples = new List<RemappingBlendShapeApple>();
                // Each entry is a string followed by two Singles.
                for (ulong j = 0; j < remappingBlendShapeApplesLength; j++)
                {
                    // Initializer order gives the name first, then MinRemapping, then
                    // MaxRemapping.
                    var remappingBlendShapeApple = new RemappingBlendShapeApple()
                    {
                        AppleName = reader.ReadString(),
                        MinRemapping = reader.ReadSingle(),
                        MaxRemapping = reader.ReadSingle()
                    };
                    // Entries are appended in stream order.
                    remappingBlendShapeApples.Add(remappingBlendShapeApple);
                }

                // Attached before the eye values are read.
                brilemex.AppleNameToBlendShapeRemapping = remappingBlendShapeApples;

                // LeftEyeRemapValues
                EyeRemapValues leftEyeRemapValues = new EyeRemapValues();
                // Four Singles in the order MinVertical, MaxVertical, MinHorizontal,
                // MaxHorizontal, 16 bytes per eye.
                leftEyeRemapValues.MinVertical = reader.ReadSingle();
                leftEyeRemapValues.MaxVertical = reader.ReadSingle();
                leftEyeRemapValues.MinHorizontal = reader.ReadSingle();
                leftEyeRemapValues.MaxHorizontal = reader.ReadSingle();

                // Left eye values come first in the stream.
                brilemex.LeftEyeRemapValues = leftEyeRemapValues;

                // RightEyeRemapValues
                EyeRemapValues rightEyeRemapValues = new EyeRemapValues();
                // The right eye uses the same four-Single order.
                rightEyeRemapValues.MinVertical = reader.ReadSingle();
                rightEyeRemapValues.MaxVertical = reader.ReadSingle();
                rightEyeRemapValues.MinHorizontal = reader.ReadSingle();
                rightEyeRemapValues.MaxHorizontal = reader.ReadSingle();

                brilemex.RightEyeRemapValues = rightEyeRemapValues;

                // PoseOffsets
                var poseOffsetsCount = reader.ReadUInt64();
                // Keyed by bone, so each bone can hold only one offset.
                var poseOffsets = new Dictionary<HumanBodyBones, Vector3>();
                // Each entry is an Int32 bone followed by three Singles, 16 bytes.
                for(ulong j = 0; j < poseOffsetsCount; j++)
                {
                    HumanBodyBones bone = new HumanBodyBones();
                    Vector3 positionOffset = new Vector3();

                    // The Int32 is cast to HumanBodyBones without a range check.
                    bone = (HumanBodyBones) reader.ReadInt32();
                    // Initializer order gives x, then y, then z.
                    positionOffset = new Vector3()
                    {
                        x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()
                    };
                    // Dictionary.Add throws ArgumentException when a bone repeats, which ends the
                    // whole read.
                    poseOffsets.Add(bone, positionOffset);
                }

                // Attached after all offsets are read.
                brilemex.PoseOffsets = poseOffsets;

                // One byte.
                brilemex.EnforceTPoseOnImport = reader.ReadBoolean();

                // UserName is the last field of a brilemex record.
                brilemex.UserName = reader.ReadString();

                brilemexs.Add(brilemex);
            }
            // The take count follows the last brilemex.
            project.Brilemexs = brilemexs;

            //takes
            var takesCount = reader.ReadUInt64();
            // Each take holds Id, Name, an optional BrilemexId, recording settings, an animation
            // bundle, optional In and Out, CurrentTime, several optional values, a lens preset
            // string, intervals and IsPose.
            var takes = new List<Take>();
            // This loop compares ulong values directly.
            for (ulong i = 0; i < takesCount; i++)
            {
                // BrilemexId uses the pattern used throughout: a one-byte flag, then an Int32 only
                // when the flag is true. The conditional evaluates the flag first, so an absent
                // value costs 1 byte and a present one 5 bytes.
                Take take = new Take
                {
                    Id = reader.ReadInt32(),
                    Name = reader.ReadString(),
                    BrilemexId = reader.ReadBoolean() ? (int?) reader.ReadInt32() : null
                };

                // recordingSettings
                RecordingSettings recordingSettings = new RecordingSettings();

                // Three one-byte flags in the order Facial, LipSync, Audio.
                recordingSettings.Facial = reader.ReadBoolean();
                recordingSettings.LipSync = reader.ReadBoolean();
                recordingSettings.Audio = reader.ReadBoolean();

                // The bone flag array has a UInt64 length followed by one byte per flag.
                var countBoolArray = reader.ReadUInt64();
                // The array is sized from the stored count.
                bool[] myHumanBones = new bool[countBoolArray];
                // Each byte is copied straight into one bool element, since a bool occupies one
                // byte in the array. 55 flags take 55 bytes. The count is cast to Int32.
                Buffer.BlockCopy(reader.ReadBytes((Int32)countBoolArray),0, myHumanBones,0,(Int32)countBoolArray);

                // The flag array is attached to the settings.
                recordingSettings.HumanBones = myHumanBones;
                take.RecordingSettings = recordingSettings;

                // animationBundle
                AnimationBundle animationBundle = new AnimationBundle();

                // Six optional ids in a fixed order (human, facial, lip sync, audio clip,
                // transform, triangulated pose), each as a flag plus an optional Int32.
                animationBundle.HumanAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                animationBundle.FacialAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                animationBundle.LipSyncAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                animationBundle.AudioClipAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                animationBundle.TransformAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                // The last of the six optional ids. The video id count follows.
                animationBundle.TriangulatedPoseAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                // Video ids are a plain counted Int32 list with no per-item flags.
                var countInt32 = reader.ReadUInt64();
                List<int> videoAnimationIds = new List<int>();
                for (ulong j = 0; j < countInt32; j++)
                {
                    int id = reader.ReadInt32();
                    videoAnimationIds.Add(id);
                }

                // Attached after the list is read.
                animationBundle.VideoAnimationIds = videoAnimationIds;

                take.AnimationBundle = animationBundle;

                // In and Out are optional Singles, each behind its own flag byte.
                take.In = reader.ReadBoolean() ? (float?)reader.ReadSingle() : null;
                take.Out = reader.ReadBoolean() ? (float?)reader.ReadSingle() : null;

                // CurrentTime is always present.
                take.CurrentTime = reader.ReadSingle();

                // An optional Int32 cast to the enum without a range check.
                take.TakeVideoAnimationType = reader.ReadBoolean() ? (TakeVideoAnimationType?)reader.ReadInt32() : null;

                // Another optional Int32, using the flag pattern.
                take.CalibrationTakeReferenceId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;

                // Always present as a length-prefixed string.
                take.CurrentLensPreset = reader.ReadString();

                // The intervals are a UInt64 count followed by Start and End Singles, 8 bytes
                // each.
                var countIntervalArray = reader.ReadUInt64();
                var humanMotionFromMocap = new List<Interval>();
                for(ulong j = 0; j < countIntervalArray; j++)
                {
                    // Initializer order reads Start before End.
                    var interval = new Interval()
                    {
                        Start = reader.ReadSingle(),
                        End = reader.ReadSingle()
                    };
                    humanMotionFromMocap.Add(interval);
                }

                // Intervals are attached in stream order.
                take.HumanMotionFromMocap = humanMotionFromMocap;

                // One byte. This is the last field of a take.
                take.IsPose = reader.ReadBoolean();

                takes.Add(take);
            }
            // Tracks for the timeline follow the takes.
            project.Takes = takes;

            //timeline

            Timeline timeline = new Timeline();

            //tracks
            var tracksCount = reader.ReadUInt64();
            // Each track holds Name, counted clips, and then three flags.
            var tracks = new List<Track>();
            // This loop compares ulong values directly.
            for (ulong i = 0; i < tracksCount; i++)
            {
                // The name comes before the clips.
                Track track = new Track
                {
                    Name = reader.ReadString()
                };

                //clips
                var clipsCount = reader.ReadUInt64();
                // Each clip holds Id, Name, crop times, recording settings, five filter lists,
                // TakeReferenceId, an optional bundle, an optional BrilemexId, Begin, group ids
                // and IsPose.
                var clips = new List<Clip>();
                // Clips keep stream order.
                for (ulong j = 0; j < clipsCount; j++)
                {
                    // Initializer order: Int32 Id, string Name, Single CroppedStart, Single
                    // CroppedEnd.
                    Clip clip = new Clip
                    {
                        Id = reader.ReadInt32(),
                        Name = reader.ReadString(),
                        CroppedStart = reader.ReadSingle(),
                        CroppedEnd = reader.ReadSingle()
                    };

                    // recordingSettings
                    RecordingSettings recordingSettings = new RecordingSettings();

                    // Same recording-settings layout as in takes: three flags, then the counted
                    // bone flags.
                    recordingSettings.Facial = reader.ReadBoolean();
                    recordingSettings.LipSync = reader.ReadBoolean();
                    recordingSettings.Audio = reader.ReadBoolean();

                    // The bone flag count for this clip.
                    var countBoolArray = reader.ReadUInt64();
                    bool[] myHumanBones = new bool[countBoolArray];
                    // One byte per bone flag, copied raw, as in takes.
                    Buffer.BlockCopy(reader.ReadBytes((Int32)countBoolArray),0, myHumanBones,0,(Int32)countBoolArray);

                    recordingSettings.HumanBones = myHumanBones;

                    clip.RecordingSettings = recordingSettings;

                    // keyframeReductionFilters
                    var keyframeReductionFiltersLength = reader.ReadUInt64();
                    // Each keyframe reduction filter is a single Single, 4 bytes.
                    var keyframeReductionFilters = new List<KeyframeReductionFilter>();
                    for (ulong k = 0; k < keyframeReductionFiltersLength; k++)
                    {
                        // ReductionAmount is the filter's only stored value.
                        var keyframeReductionFilter = new KeyframeReductionFilter()
                        {
                            ReductionAmount = reader.ReadSingle()
                        };
                        keyframeReductionFilters.Add(keyframeReductionFilter);
                    }

                    clip.KeyframeReductionFilters = keyframeReductionFilters;

                    // lipSyncFilters
                    var lipSyncFiltersLength = reader.ReadUInt64();
                    // Lip sync filters carry no payload. Only their UInt64 count is stored, so any
                    // number of them costs 8 bytes.
                    var lipSyncFilters = new List<LipSyncFilter>();
                    for (ulong k = 0; k < lipSyncFiltersLength; k++)
                    {
                        // A default filter is created for each counted entry without reading any
                        // bytes.
                        var lipSyncFilter = new LipSyncFilter();
                        lipSyncFilters.Add(lipSyncFilter);
                    }

                    clip.LipSyncFilters = lipSyncFilters;

                    // medianFilters
                    var medianFiltersLength = reader.ReadUInt64();
                    // Each median filter is one UInt32 window size.
                    var medianFilters = new List<MedianFilter>();
                    for (ulong k = 0; k < medianFiltersLength; k++)
                    {
                        // WindowSize is read as unsigned, 4 bytes.
                        var medianFilter = new MedianFilter()
                        {
                            WindowSize = reader.ReadUInt32()
                        };
                        medianFilters.Add(medianFilter);
                    }

                    clip.MedianFilters = medianFilters;

                    // oneEuroFilters
                    var oneEuroFiltersLength = reader.ReadUInt64();
                    // Each one-euro filter is 20 bytes: an Int32 body part and four Singles.
                    var oneEuroFilters = new List<OneEuroFilter>();
                    for (ulong k = 0; k < oneEuroFiltersLength; k++)
                    {
                        // Initializer order: BodyPart, Frequency, MinimumCutoffFrequency, Beta,
                        // CutoffForDerivative. BodyPart is cast without a range check.
                        var oneEuroFilter = new OneEuroFilter()
                        {
                            BodyPart = (BodyPart) reader.ReadInt32(),
                            Frequency = reader.ReadSingle(),
                            MinimumCutoffFrequency = reader.ReadSingle(),
                            Beta = reader.ReadSingle(),
                            CutoffForDerivative = reader.ReadSingle()
                        };
                        oneEuroFilters.Add(oneEuroFilter);
                    }

                    clip.OneEuroFilters = oneEuroFilters;

                    // removeFootSlidingFilters
                    var removeFootSlidingFiltersLength = reader.ReadUInt64();
                    // Each foot-sliding filter is two Singles.
                    var removeFootSlidingFilters = new List<RemoveFootSlidingFilter>();
                    for (ulong k = 0; k < removeFootSlidingFiltersLength; k++)
                    {
                        // Threshold is read before Offset.
                        var removeFootSlidingOneEuroFilter = new RemoveFootSlidingFilter()
                        {
                            Threshold = reader.ReadSingle(),
                            Offset = reader.ReadSingle()
                        };
                        removeFootSlidingFilters.Add(removeFootSlidingOneEuroFilter);
                    }

                    clip.RemoveFootSlidingFilters = removeFootSlidingFilters;

                    // TakeReferenceId is a plain Int32 with no presence flag, unlike the optional
                    // ids around it.
                    clip.TakeReferenceId = reader.ReadInt32();

                    // animationBundle
                    if (reader.ReadBoolean())
                    {
                        // The optional bundle is built only when its flag byte is true.
                        AnimationBundle animationBundleSample = new AnimationBundle();

                        // Same six-id bundle layout as in takes.
                        animationBundleSample.HumanAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                        animationBundleSample.FacialAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                        animationBundleSample.LipSyncAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                        animationBundleSample.AudioClipAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                        animationBundleSample.TransformAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                        animationBundleSample.TriangulatedPoseAnimationId = reader.ReadBoolean() ? (int?)reader.ReadInt32() : null;
                        // A counted list of video ids, as in the take bundle.
                        var countInt32 = reader.ReadUInt64();
                        List<int> animationBundleSampleVideoAnimationIds = new List<int>();
                        for (ulong k = 0; k < countInt32; k++)
                        {
                            int id = reader.ReadInt32();
                            animationBundleSampleVideoAnimationIds.Add(id);
                        }

                        animationBundleSample.VideoAnimationIds = animationBundleSampleVideoAnimationIds;


                        // Attached only when the bundle is present.
                        clip.AnimationBundleSample = animationBundleSample;
                    }
                    else
                    {
                        // With no bundle, only the flag byte was consumed.
                        clip.AnimationBundleSample = null;
                    }

                    // Optional BrilemexId using the flag pattern.
                    clip.BrilemexId = reader.ReadBoolean() ? (int?) reader.ReadInt32() : null;
                    // Begin is always present.
                    clip.Begin = reader.ReadSingle();

                    // Group ids are a UInt64 count followed by Int32 values.
                    var groupIdsLength = reader.ReadUInt64();
                    var groupIds = new List<int>();
                    for (ulong k = 0; k < groupIdsLength; k++)
                    {
                        int groupId = reader.ReadInt32();
                        groupIds.Add(groupId);
                    }

                    // Attached in stream order.
                    clip.GroupIds = groupIds;

                    // One byte. This is the last field of a clip.
                    clip.IsPose = reader.ReadBoolean();

                    clips.Add(clip);
                }

                // The clips are attached before the track's flags are read.
                track.Clips = clips;

                // Sampling, Locked and Visible are three bytes after the clips.
                track.Sampling = reader.ReadBoolean();
                track.Locked = reader.ReadBoolean();
                track.Visible = reader.ReadBoolean();

                tracks.Add(track);
            }

            // Tracks are attached to the timeline.
            timeline.Tracks = tracks;

            // CurrentTime is always present.
            timeline.CurrentTime = reader.ReadSingle();

            // Optional In, using the flag pattern.
            timeline.In = reader.ReadBoolean() ? (float?)reader.ReadSingle() : null;

            // Optional Out. This is the last value read for the project.
            timeline.Out = reader.ReadBoolean() ? (float?)reader.ReadSingle() : null;

            // The timeline is attached last.
            project.Timeline = timeline;

            // Returns the fully built project, with the reader left just past the last value read.
            return project;
        }
    }
}
