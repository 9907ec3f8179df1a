/*
 * Rebuilds a whole SerializedProject from a binary stream laid out in one fixed order: human,
 * facial, lip-sync, audio-clip, transform and video animations, then two int32 counters, the
 * Brilemex and prop lists, the takes, and last the timeline with its tracks and clips. Every list
 * is preceded by an unsigned 64-bit count and every optional value by a boolean flag. Nothing in
 * the stream names its fields, so the reads must match the writer byte for byte and in the same
 * order. Animation curves make up most of the data, and each is stored as a key count, the keys,
 * then two wrap modes. The keys are either block-copied into a pinned Keyframe array or read one
 * field at a time, chosen by the runtime size of Keyframe. The method keeps all state in locals
 * and returns the filled project only after the timeline's last field; a truncated stream ends in
 * an exception instead of a partial project.
 */
using System;
using System.Collections.Generic;
using Brilemex.Serialization.V5;
using UnityEngine;

namespace Brilemex {
    public static partial class ProjectDeserializer {
        /// <summary>
        /// Reads forward from the reader's current position and never seeks, leaving the reader
        /// just past the timeline's Out value when it returns. It is marked unsafe only because the
        /// fast keyframe path takes a pointer into a managed array. No exception is caught here, so
        /// a short or misaligned stream reaches the caller as an exception.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV5(System.IO.BinaryReader bf) {
            // Unsafe.SizeOf gives the managed size of Keyframe on the running platform. The stream
            // stores each key as six 4-byte floats and one 4-byte int, 28 bytes in all, in the
            // field order of the slow path below. When the struct is also 28 bytes, its memory is
            // taken to line up with the stream, so a whole key array can be filled in one copy.
            // The size is computed once here and tested again before every curve, so every curve
            // in one call takes the same path.
            int sizeOfKeyframe = System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>();
            // Only player builds log the size mismatch; in the editor a different size falls back
            // to the per-field reader without a message. Both paths consume the same bytes and
            // give the same keys; only the speed differs.
            if (!Application.isEditor && sizeOfKeyframe != 28) {
                Debug.LogWarning($"Keyframe size is {sizeOfKeyframe} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            // The project is filled section by section as each list finishes, and it is handed
            // back only at the very end of the method.
            SerializedProject m = new SerializedProject();
            // First value read: a 64-bit count of human animations. Nothing bounds it, so a
            // corrupt count keeps the loop going until a later read runs past the end of the
            // stream and throws.
            ulong humanAnimationCount = bf.ReadUInt64();
            // Entries are collected in stream order. Ids are taken as stored and never checked for
            // duplicates, so two entries with the same id both end up in the list.
            List<HumanAnimation> humanAnimations = new List<HumanAnimation>();

            // Each human animation is an int32 id, a counted array of muscle curves, then five
            // poses in the fixed order body, left foot, right foot, left hand, right hand. Each
            // pose has seven curves, so one entry holds muscleCount + 35 curves. For example, 10
            // muscles give 45 curves, and with 2 keys per curve (72 bytes each) the entry takes 4
            // + 8 + 45 × 72 = 3252 bytes.
            for (ulong humanAnimationIndex = 0; humanAnimationIndex < humanAnimationCount; ++humanAnimationIndex) {
                HumanAnimation humanAnimationElement;
                HumanAnimation humanAnimation = new HumanAnimation();
                humanAnimation.Id = bf.ReadInt32();
                // The muscle count is the second field of the entry, right after the id, and it
                // sizes the curve array directly.
                ulong muscleCount = bf.ReadUInt64();

                // The array is sized before any curve is read, and the loop fills every slot in
                // index order. No slot is left empty unless a read throws, and then the whole
                // method exits.
                UnityEngine.AnimationCurve[] muscles = new UnityEngine.AnimationCurve[muscleCount];
                for (ulong muscleIndex = 0; muscleIndex < muscleCount; ++muscleIndex) {
                    // Each curve starts as a fresh AnimationCurve and then receives its keys and
                    // both wrap modes. So all bytes of one curve record are read before the next
                    // curve begins.
                    muscles[muscleIndex] = new UnityEngine.AnimationCurve();
                    // Fast path, taken when Keyframe is 28 bytes: the count sizes the array, then
                    // count × 28 raw bytes are copied into the array's memory. For 3 keys that is
                    // 84 bytes. Adding the 8-byte count and the two 4-byte wrap modes, the curve
                    // takes 100 bytes of stream, the same as on the slow path.
                    if (sizeOfKeyframe == 28) {
                        // The 64-bit count is read and used as the array length in one expression,
                        // so its 8 bytes are consumed even when it is zero.
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        // An empty curve must skip the copy, because taking &keys[0] on a
                        // zero-length array throws IndexOutOfRangeException. The count has already
                        // been read, so the next reads are still this curve's wrap modes.
                        if (keys.Length > 0)
                        {
                            // fixed pins the array so the garbage collector cannot move it while
                            // raw bytes are written through the pointer. The pointer is valid only
                            // inside this block.
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                // ReadBytes pulls count × 28 bytes, and Marshal.Copy writes them
                                // over the keys in memory order, so the stream's per-key layout
                                // must match Keyframe's field layout exactly. The bytes land in
                                // native byte order, while ReadSingle on the slow path always
                                // reads little-endian; the two agree on little-endian machines. If
                                // the stream ends early, ReadBytes returns a shorter array and the
                                // copy throws, because the length asked for is larger than that
                                // array.
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        muscles[muscleIndex].keys = keys;
                    } else {
                        // Slow path, for platforms where Keyframe is not 28 bytes: the same bytes
                        // are decoded field by field, so the stream format does not change with
                        // the platform.
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        // The counter is a ulong to match the 64-bit count, and C# accepts it
                        // directly as an array index in keys[keyIndex].
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            // Starting from default leaves any Keyframe field that is not in the
                            // stream at its zero value; only the seven stored fields are set
                            // below.
                            UnityEngine.Keyframe  key = default;
                            // The read order time, value, inTangent, outTangent, weightedMode,
                            // inWeight, outWeight is the byte layout the fast path copies
                            // wholesale. Swapping two of these lines would mix up fields without
                            // any read failing.
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            // weightedMode is stored as a 4-byte int and cast to the enum as read.
                            // A number with no named member still becomes that enum value.
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            // Both weights are always present in the stream, whatever weightedMode
                            // says, so each key costs exactly 28 bytes.
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            // Keyframe is a struct, so the filled local is copied into the array
                            // slot; changing key after this line would not touch the array.
                            keys[keyIndex] = key;
                        }
                        muscles[muscleIndex].keys = keys;
                    }
                    // After the keys of every curve come two int32 wrap modes, pre before post,
                    // cast to WrapMode as read. preWrapMode governs the curve before its first key
                    // and postWrapMode after its last. These eight bytes are read even for a curve
                    // with no keys.
                    muscles[muscleIndex].preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    muscles[muscleIndex].postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                }
                // The array is attached only after all its curves are filled; the five poses
                // follow directly in the stream.
                humanAnimation.Muscles = muscles;
                // Body pose: position X, Y, Z, then rotation X, Y, Z, W, each a full curve record.
                // The same seven-curve layout is used later for the feet, the hands, the facial
                // head and body, and the transform animations.
                PoseAnimation body = new PoseAnimation();
                // The position holds three curves and the rotation four, and both are filled one
                // component at a time in axis order.
                PositionAnimation bodyPosition = new PositionAnimation();
                bodyPosition.X = new UnityEngine.AnimationCurve();
                // Body position X is an ordinary curve record: count, keys, pre wrap mode, post
                // wrap mode. If every one of the seven body curves had 2 keys, the whole body pose
                // would take 7 × 72 = 504 bytes.
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    // The zero-key check is repeated for every curve, because each record has its
                    // own count and any of them may be zero.
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyPosition.X.keys = keys;
                } else {
                    // On the slow path the count goes into keyCount as a separate step, but it is
                    // still the first 8 bytes of the record, where the fast path reads it too.
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyPosition.X.keys = keys;
                }
                // X's wrap modes are the last bytes of its record, and Y's key count follows at
                // once. There is no length or marker for a record as a whole, so a miscount
                // anywhere shifts every later read.
                bodyPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // Y has its own key count, so the position components can hold different numbers
                // of keys.
                bodyPosition.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyPosition.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyPosition.Y.keys = keys;
                }
                bodyPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // Z is the last position curve; once its wrap modes are read, the position object
                // is complete.
                bodyPosition.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyPosition.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyPosition.Z.keys = keys;
                }
                bodyPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // The position is attached before any rotation curve is read. The order of these
                // assignments has no effect on the stream; only the order of the reads does.
                body.Position = bodyPosition;
                // Rotation is stored as four separate curves X, Y, Z, W, one per component. Each
                // has its own key count and wrap modes, and nothing here normalizes the four
                // components against each other.
                RotationAnimation bodyRotation = new RotationAnimation();
                bodyRotation.X = new UnityEngine.AnimationCurve();
                // The fast or slow choice here is the same as for the position curves, because
                // sizeOfKeyframe does not change after it is computed.
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyRotation.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyRotation.X.keys = keys;
                }
                bodyRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyRotation.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyRotation.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyRotation.Y.keys = keys;
                }
                bodyRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyRotation.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyRotation.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyRotation.Z.keys = keys;
                }
                bodyRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // W is the fourth rotation component. A pose here always reads exactly four
                // rotation curves after its three position curves.
                bodyRotation.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    bodyRotation.W.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    bodyRotation.W.keys = keys;
                }
                bodyRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                bodyRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // Attaching the rotation after W completes the body pose, which is stored on the
                // animation before the left foot is read.
                body.Rotation = bodyRotation;
                humanAnimation.Body = body;
                // Left foot pose, with the same seven-curve layout as the body. No marker
                // separates the poses, so only their position in the stream tells them apart.
                PoseAnimation leftFoot = new PoseAnimation();
                PositionAnimation leftFootPosition = new PositionAnimation();
                leftFootPosition.X = new UnityEngine.AnimationCurve();
                // Left foot position X starts on the byte right after the body rotation W post
                // wrap mode.
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootPosition.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootPosition.X.keys = keys;
                }
                leftFootPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootPosition.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootPosition.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootPosition.Y.keys = keys;
                }
                leftFootPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootPosition.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootPosition.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootPosition.Z.keys = keys;
                }
                leftFootPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // The left foot position is complete; its rotation follows in the same X, Y, Z, W
                // order as the body's.
                leftFoot.Position = leftFootPosition;
                // The left foot rotation curves have key counts that are independent of its
                // position curves and of each other.
                RotationAnimation leftFootRotation = new RotationAnimation();
                leftFootRotation.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootRotation.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootRotation.X.keys = keys;
                }
                leftFootRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootRotation.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootRotation.Y.keys = keys;
                }
                leftFootRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootRotation.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootRotation.Z.keys = keys;
                }
                leftFootRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftFootRotation.W.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftFootRotation.W.keys = keys;
                }
                leftFootRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFootRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftFoot.Rotation = leftFootRotation;
                // The left foot is stored and the right foot follows. Both use identical layouts,
                // so if the feet were written in the other order they would be swapped here with
                // no error.
                humanAnimation.LeftFoot = leftFoot;
                // Right foot pose: another seven curve records, three position and four rotation.
                PoseAnimation rightFoot = new PoseAnimation();
                PositionAnimation rightFootPosition = new PositionAnimation();
                rightFootPosition.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootPosition.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootPosition.X.keys = keys;
                }
                rightFootPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootPosition.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootPosition.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootPosition.Y.keys = keys;
                }
                rightFootPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootPosition.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootPosition.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootPosition.Z.keys = keys;
                }
                rightFootPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFoot.Position = rightFootPosition;
                RotationAnimation rightFootRotation = new RotationAnimation();
                rightFootRotation.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootRotation.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootRotation.X.keys = keys;
                }
                rightFootRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootRotation.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootRotation.Y.keys = keys;
                }
                rightFootRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootRotation.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootRotation.Z.keys = keys;
                }
                rightFootRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightFootRotation.W.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightFootRotation.W.keys = keys;
                }
                rightFootRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFootRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightFoot.Rotation = rightFootRotation;
                // Both feet are done, and the two hand poses follow, left hand first.
                humanAnimation.RightFoot = rightFoot;
                // Left hand pose, laid out like the feet and the body. It is the fourth of the
                // five poses in a human animation.
                PoseAnimation leftHand = new PoseAnimation();
                PositionAnimation leftHandPosition = new PositionAnimation();
                leftHandPosition.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandPosition.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandPosition.X.keys = keys;
                }
                leftHandPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandPosition.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandPosition.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandPosition.Y.keys = keys;
                }
                leftHandPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandPosition.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandPosition.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandPosition.Z.keys = keys;
                }
                leftHandPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHand.Position = leftHandPosition;
                // The left hand rotation comes after its three position curves, as in every pose
                // record.
                RotationAnimation leftHandRotation = new RotationAnimation();
                leftHandRotation.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandRotation.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandRotation.X.keys = keys;
                }
                leftHandRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandRotation.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandRotation.Y.keys = keys;
                }
                leftHandRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandRotation.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandRotation.Z.keys = keys;
                }
                leftHandRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    leftHandRotation.W.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    leftHandRotation.W.keys = keys;
                }
                leftHandRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHandRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                leftHand.Rotation = leftHandRotation;
                // The left hand is stored; the right hand, the last pose of the entry, comes next.
                humanAnimation.LeftHand = leftHand;
                // Right hand pose, the fifth and last pose of a human animation.
                PoseAnimation rightHand = new PoseAnimation();
                PositionAnimation rightHandPosition = new PositionAnimation();
                rightHandPosition.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandPosition.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandPosition.X.keys = keys;
                }
                rightHandPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandPosition.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandPosition.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandPosition.Y.keys = keys;
                }
                rightHandPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandPosition.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandPosition.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandPosition.Z.keys = keys;
                }
                rightHandPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHand.Position = rightHandPosition;
                RotationAnimation rightHandRotation = new RotationAnimation();
                rightHandRotation.X = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandRotation.X.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandRotation.X.keys = keys;
                }
                rightHandRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandRotation.Y = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandRotation.Y.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandRotation.Y.keys = keys;
                }
                rightHandRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandRotation.Z = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandRotation.Z.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandRotation.Z.keys = keys;
                }
                rightHandRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                // Right hand rotation W is the last curve of a human animation.
                rightHandRotation.W = new UnityEngine.AnimationCurve();
                if (sizeOfKeyframe == 28) {
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                    if (keys.Length > 0)
                    {
                        fixed (void* curveKeyframesPtr = &keys[0])
                        {
                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                        }
                    }
                    rightHandRotation.W.keys = keys;
                } else {
                    ulong keyCount = bf.ReadUInt64();
                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                        UnityEngine.Keyframe  key = default;
                        key.time = bf.ReadSingle();
                        key.value = bf.ReadSingle();
                        key.inTangent = bf.ReadSingle();
                        key.outTangent = bf.ReadSingle();
                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                        key.inWeight = bf.ReadSingle();
                        key.outWeight = bf.ReadSingle();
                        keys[keyIndex] = key;
                    }
                    rightHandRotation.W.keys = keys;
                }
                // These two wrap modes are the last bytes of one human animation entry; the next
                // int32 is either the next entry's id or, after the last entry, part of the facial
                // count.
                rightHandRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHandRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                rightHand.Rotation = rightHandRotation;
                humanAnimation.RightHand = rightHand;
                humanAnimationElement = humanAnimation;
                // An entry is added only after all its muscle and pose curves are read, so the
                // list never holds a half-read animation.
                humanAnimations.Add(humanAnimationElement);
            }

            // Attached once the loop ends. The nested blocks below change only variable scope, not
            // read order; the stream is still read strictly top to bottom.
            m.HumanAnimations = humanAnimations;
            // The facial count follows the last human animation's final wrap mode with nothing in
            // between; with zero human animations it comes right after the first count.
            ulong facialAnimationCount = bf.ReadUInt64();
            {
                List<FacialAnimation> facialAnimations = new List<FacialAnimation>();

                // Each facial animation is an int32 id, a list of named blend-shape curves, a head
                // pose, a float Duration, a counted muscle curve array and a body pose, in that
                // order.
                for (ulong facialAnimationIndex = 0; facialAnimationIndex < facialAnimationCount; ++facialAnimationIndex) {
                    FacialAnimation facialAnimationElement;
                    FacialAnimation facialAnimation = new FacialAnimation();
                    facialAnimation.Id = bf.ReadInt32();
                    // A 64-bit count of blend shapes; zero gives an empty list and no curve
                    // records.
                    ulong blendShapeCount = bf.ReadUInt64();
                    {
                        // Stored as a list of (name, curve) pairs, so duplicate names stay as
                        // separate entries and the stored order is kept.
                        List<(string, UnityEngine.AnimationCurve)> blendShapes = new List<(string, UnityEngine.AnimationCurve)>();

                        for (ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCount; ++blendShapeIndex) {
                            (string, UnityEngine.AnimationCurve) blendShapeElement, blendShape;
                            // The name is a length-prefixed string in the format BinaryReader
                            // reads, and it comes before its curve. An empty name is a single zero
                            // length byte and still yields an entry.
                            blendShape.Item1 = bf.ReadString();
                            blendShape.Item2 = new UnityEngine.AnimationCurve();
                            // Blend-shape curves use the same record as muscles and pose
                            // components: count, keys, two wrap modes.
                            if (sizeOfKeyframe == 28) {
                                UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                if (keys.Length > 0)
                                {
                                    fixed (void* curveKeyframesPtr = &keys[0])
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                    }
                                }
                                blendShape.Item2.keys = keys;
                            } else {
                                ulong keyCount = bf.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                    UnityEngine.Keyframe  key = default;
                                    key.time = bf.ReadSingle();
                                    key.value = bf.ReadSingle();
                                    key.inTangent = bf.ReadSingle();
                                    key.outTangent = bf.ReadSingle();
                                    key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                    key.inWeight = bf.ReadSingle();
                                    key.outWeight = bf.ReadSingle();
                                    keys[keyIndex] = key;
                                }
                                blendShape.Item2.keys = keys;
                            }
                            blendShape.Item2.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                            blendShape.Item2.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                            // The tuple is copied by value, but Item2 is a reference, so the list
                            // holds the curve object filled above.
                            blendShapeElement = blendShape;
                            blendShapes.Add(blendShapeElement);
                        }

                        // Assigned inside the block that owns the list; a zero count gives an
                        // empty list, not null.
                        facialAnimation.BlendShapes = blendShapes;
                    }
                    // Head transform pose, with the same seven-curve layout as the human poses. It
                    // comes after the blend shapes and before Duration.
                    PoseAnimation headTransform = new PoseAnimation();
                    PositionAnimation headTransformPosition = new PositionAnimation();
                    headTransformPosition.X = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformPosition.X.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformPosition.X.keys = keys;
                    }
                    headTransformPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformPosition.Y = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformPosition.Y.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformPosition.Y.keys = keys;
                    }
                    headTransformPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformPosition.Z = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformPosition.Z.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformPosition.Z.keys = keys;
                    }
                    headTransformPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransform.Position = headTransformPosition;
                    // Head rotation, four component curves as in every pose.
                    RotationAnimation headTransformRotation = new RotationAnimation();
                    headTransformRotation.X = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformRotation.X.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformRotation.X.keys = keys;
                    }
                    headTransformRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.Y = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformRotation.Y.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformRotation.Y.keys = keys;
                    }
                    headTransformRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.Z = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformRotation.Z.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformRotation.Z.keys = keys;
                    }
                    headTransformRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.W = new UnityEngine.AnimationCurve();
                    if (sizeOfKeyframe == 28) {
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                        if (keys.Length > 0)
                        {
                            fixed (void* curveKeyframesPtr = &keys[0])
                            {
                                System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                            }
                        }
                        headTransformRotation.W.keys = keys;
                    } else {
                        ulong keyCount = bf.ReadUInt64();
                        UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                        for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                            UnityEngine.Keyframe  key = default;
                            key.time = bf.ReadSingle();
                            key.value = bf.ReadSingle();
                            key.inTangent = bf.ReadSingle();
                            key.outTangent = bf.ReadSingle();
                            key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                            key.inWeight = bf.ReadSingle();
                            key.outWeight = bf.ReadSingle();
                            keys[keyIndex] = key;
                        }
                        headTransformRotation.W.keys = keys;
                    }
                    headTransformRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransformRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                    headTransform.Rotation = headTransformRotation;
                    // The head pose is stored before Duration, which comes next in the stream.
                    facialAnimation.HeadTransform = headTransform;
                    // Duration is one float between the head pose and the muscle count. It is
                    // stored as a value, not worked out from the curve times.
                    facialAnimation.Duration = bf.ReadSingle();
                    // A 64-bit muscle count, read after Duration, sizes a curve array built the
                    // same way as the human muscles.
                    ulong muscleCount = bf.ReadUInt64();
                    {
                        UnityEngine.AnimationCurve[] muscles = new UnityEngine.AnimationCurve[muscleCount];
                        for (ulong muscleIndex = 0; muscleIndex < muscleCount; ++muscleIndex) {
                            muscles[muscleIndex] = new UnityEngine.AnimationCurve();
                            if (sizeOfKeyframe == 28) {
                                UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                if (keys.Length > 0)
                                {
                                    fixed (void* curveKeyframesPtr = &keys[0])
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                    }
                                }
                                muscles[muscleIndex].keys = keys;
                            } else {
                                ulong keyCount = bf.ReadUInt64();
                                UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                    UnityEngine.Keyframe  key = default;
                                    key.time = bf.ReadSingle();
                                    key.value = bf.ReadSingle();
                                    key.inTangent = bf.ReadSingle();
                                    key.outTangent = bf.ReadSingle();
                                    key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                    key.inWeight = bf.ReadSingle();
                                    key.outWeight = bf.ReadSingle();
                                    keys[keyIndex] = key;
                                }
                                muscles[muscleIndex].keys = keys;
                            }
                            muscles[muscleIndex].preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                            muscles[muscleIndex].postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        }
                        // The muscle array is attached, and a body pose follows as the last part
                        // of the facial entry.
                        facialAnimation.Muscles = muscles;
                        // Facial entries end with their own body pose, laid out like a human
                        // animation's body. No feet or hands are stored here, so a facial entry
                        // holds blend-shape count + muscle count + 14 curves.
                        PoseAnimation body = new PoseAnimation();
                        PositionAnimation bodyPosition = new PositionAnimation();
                        bodyPosition.X = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyPosition.X.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyPosition.X.keys = keys;
                        }
                        bodyPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyPosition.Y = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyPosition.Y.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyPosition.Y.keys = keys;
                        }
                        bodyPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyPosition.Z = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyPosition.Z.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyPosition.Z.keys = keys;
                        }
                        bodyPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        body.Position = bodyPosition;
                        RotationAnimation bodyRotation = new RotationAnimation();
                        bodyRotation.X = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyRotation.X.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyRotation.X.keys = keys;
                        }
                        bodyRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.Y = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyRotation.Y.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyRotation.Y.keys = keys;
                        }
                        bodyRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.Z = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyRotation.Z.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyRotation.Z.keys = keys;
                        }
                        bodyRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.W = new UnityEngine.AnimationCurve();
                        if (sizeOfKeyframe == 28) {
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                            if (keys.Length > 0)
                            {
                                fixed (void* curveKeyframesPtr = &keys[0])
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                }
                            }
                            bodyRotation.W.keys = keys;
                        } else {
                            ulong keyCount = bf.ReadUInt64();
                            UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                            for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                UnityEngine.Keyframe  key = default;
                                key.time = bf.ReadSingle();
                                key.value = bf.ReadSingle();
                                key.inTangent = bf.ReadSingle();
                                key.outTangent = bf.ReadSingle();
                                key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                key.inWeight = bf.ReadSingle();
                                key.outWeight = bf.ReadSingle();
                                keys[keyIndex] = key;
                            }
                            bodyRotation.W.keys = keys;
                        }
                        bodyRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        bodyRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                        body.Rotation = bodyRotation;
                        facialAnimation.Body = body;
                        // The entry is complete after the body rotation W wrap modes; the element
                        // variable refers to the same object that goes into the list.
                        facialAnimationElement = facialAnimation;
                        facialAnimations.Add(facialAnimationElement);
                    }
                }
                // Attached once every facial entry is read; the lip-sync count follows the last
                // entry's final wrap mode.
                m.FacialAnimations = facialAnimations;
                ulong lipSyncAnimationCount = bf.ReadUInt64();
                {
                    List<LipSyncAnimation> lipSyncAnimations = new List<LipSyncAnimation>();

                    // Each lip-sync animation is an int32 id, named blend-shape curves in the same
                    // layout as the facial ones, and a float Duration. It has no poses and no
                    // muscles.
                    for (ulong lipSyncAnimationIndex = 0; lipSyncAnimationIndex < lipSyncAnimationCount; ++lipSyncAnimationIndex) {
                        LipSyncAnimation lipSyncAnimationElement;
                        LipSyncAnimation lipSyncAnimation = new LipSyncAnimation();
                        lipSyncAnimation.Id = bf.ReadInt32();
                        // The blend-shape block matches the facial one: a count, then for each
                        // entry a string name followed by one curve record.
                        ulong blendShapeCount = bf.ReadUInt64();
                        {
                            List<(string, UnityEngine.AnimationCurve)> blendShapes = new List<(string, UnityEngine.AnimationCurve)>();

                            for (ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCount; ++blendShapeIndex) {
                                (string, UnityEngine.AnimationCurve) blendShapeElement, blendShape;
                                // The string is read before the curve record that belongs to it;
                                // reading them the other way round would misread both.
                                blendShape.Item1 = bf.ReadString();
                                blendShape.Item2 = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    blendShape.Item2.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    blendShape.Item2.keys = keys;
                                }
                                blendShape.Item2.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                blendShape.Item2.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                blendShapeElement = blendShape;
                                blendShapes.Add(blendShapeElement);
                            }

                            lipSyncAnimation.BlendShapes = blendShapes;
                        }
                        // Duration comes after all blend-shape curves, so it is the last 4 bytes
                        // of a lip-sync entry.
                        lipSyncAnimation.Duration = bf.ReadSingle();
                        lipSyncAnimationElement = lipSyncAnimation;
                        lipSyncAnimations.Add(lipSyncAnimationElement);
                    }

                    // The lip-sync list is attached; the audio-clip count comes next.
                    m.LipSyncAnimations = lipSyncAnimations;
                    // A 64-bit count of audio-clip animations.
                    ulong audioClipAnimationCount = bf.ReadUInt64();
                    {
                        List<AudioClipAnimation> audioClipAnimations = new List<AudioClipAnimation>();

                        // Each audio entry is an int32 id, a string clip name, int32 channels,
                        // int32 frequency, a 64-bit sample count and that many 4-byte float
                        // samples. A clip is built from these values in place of stored raw bytes.
                        for (ulong audioClipAnimationIndex = 0; audioClipAnimationIndex < audioClipAnimationCount; ++audioClipAnimationIndex) {
                            AudioClipAnimation audioClipAnimationElement;
                            // The object initializer runs ReadInt32 before the name is read, so
                            // the id comes first in the entry.
                            AudioClipAnimation audioClipAnimation = new AudioClipAnimation { Id = bf.ReadInt32() };
                            string clipName = bf.ReadString();
                            // Channels and frequency are stored as int32 and passed unchanged to
                            // AudioClip.Create.
                            int channels = bf.ReadInt32();
                            int frequency = bf.ReadInt32();
                            int lengthSamples;
                            {
                                // The count is the total number of float values across all
                                // channels, not the number per channel.
                                ulong sampleCount = bf.ReadUInt64();
                                float[] sampleData = new float[sampleCount];
                                // The sample block is count × 4 bytes of raw floats, copied with
                                // Buffer.BlockCopy in native byte order. The size is computed as a
                                // ulong and cast to int for both the read and the copy. If fewer
                                // bytes remain, BlockCopy throws because the array it is given is
                                // shorter than the count.
                                Buffer.BlockCopy(bf.ReadBytes((int)(sampleCount * sizeof(float))), 0, sampleData, 0, (int)(sampleCount * sizeof(float)));
                                // The floats are copied into a List and back to an array before
                                // SetData; their values and order do not change.
                                System.Collections.Generic.List<float> samples = new List<float>();
                                samples.AddRange(sampleData);
                                // Integer division turns the interleaved total into samples per
                                // channel. For example, 96000 floats with 2 channels give
                                // lengthSamples 48000, which at a frequency of 48000 is a
                                // one-second clip. A channels value of zero throws
                                // DivideByZeroException here, and any remainder is left out of the
                                // clip length.
                                lengthSamples = samples.Count / channels;
                                // The clip is created non-streaming (last argument false), so all
                                // its data is supplied at once through SetData below.
                                audioClipAnimation.AudioClip = UnityEngine.AudioClip.Create(clipName, lengthSamples, channels, frequency, false);
                                // SetData starts at offset 0 and receives the whole float array in
                                // its stored interleaved order.
                                audioClipAnimation.AudioClip.SetData(samples.ToArray(), 0);
                            }
                            audioClipAnimationElement = audioClipAnimation;
                            audioClipAnimations.Add(audioClipAnimationElement);
                        }

                        // The audio list is attached; the transform animation count follows.
                        m.AudioClipAnimations = audioClipAnimations;
                        // A 64-bit count of transform animations.
                        ulong transformAnimationCount = bf.ReadUInt64();
                        {
                            List<TransformAnimation> transformAnimations = new List<TransformAnimation>();

                            // Each transform animation is only an int32 id and one pose of seven
                            // curves, with no muscles or blend shapes.
                            for (ulong transformAnimationIndex = 0; transformAnimationIndex < transformAnimationCount; ++transformAnimationIndex) {
                                TransformAnimation transformAnimationElement;
                                TransformAnimation transformAnimation = new TransformAnimation();
                                transformAnimation.Id = bf.ReadInt32();
                                PoseAnimation poseAnimation = new PoseAnimation();
                                PositionAnimation poseAnimationPosition = new PositionAnimation();
                                // The transform pose begins with position X, laid out exactly like
                                // the human body pose.
                                poseAnimationPosition.X = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationPosition.X.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationPosition.X.keys = keys;
                                }
                                poseAnimationPosition.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationPosition.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationPosition.Y = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationPosition.Y.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationPosition.Y.keys = keys;
                                }
                                poseAnimationPosition.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationPosition.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationPosition.Z = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationPosition.Z.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationPosition.Z.keys = keys;
                                }
                                poseAnimationPosition.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationPosition.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimation.Position = poseAnimationPosition;
                                // The transform rotation follows its position, as four component
                                // curves X, Y, Z, W.
                                RotationAnimation poseAnimationRotation = new RotationAnimation();
                                poseAnimationRotation.X = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationRotation.X.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationRotation.X.keys = keys;
                                }
                                poseAnimationRotation.X.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationRotation.X.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationRotation.Y = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationRotation.Y.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationRotation.Y.keys = keys;
                                }
                                poseAnimationRotation.Y.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationRotation.Y.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationRotation.Z = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationRotation.Z.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationRotation.Z.keys = keys;
                                }
                                poseAnimationRotation.Z.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationRotation.Z.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                // The W component's wrap modes end the transform entry.
                                poseAnimationRotation.W = new UnityEngine.AnimationCurve();
                                if (sizeOfKeyframe == 28) {
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[bf.ReadUInt64()];
                                    if (keys.Length > 0)
                                    {
                                        fixed (void* curveKeyframesPtr = &keys[0])
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bf.ReadBytes(keys.Length * sizeOfKeyframe), 0, (IntPtr)curveKeyframesPtr, keys.Length * sizeOfKeyframe);
                                        }
                                    }
                                    poseAnimationRotation.W.keys = keys;
                                } else {
                                    ulong keyCount = bf.ReadUInt64();
                                    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                                    for (ulong keyIndex = 0; keyIndex < keyCount; keyIndex++) {
                                        UnityEngine.Keyframe  key = default;
                                        key.time = bf.ReadSingle();
                                        key.value = bf.ReadSingle();
                                        key.inTangent = bf.ReadSingle();
                                        key.outTangent = bf.ReadSingle();
                                        key.weightedMode = (UnityEngine.WeightedMode)bf.ReadInt32();
                                        key.inWeight = bf.ReadSingle();
                                        key.outWeight = bf.ReadSingle();
                                        keys[keyIndex] = key;
                                    }
                                    poseAnimationRotation.W.keys = keys;
                                }
                                poseAnimationRotation.W.preWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimationRotation.W.postWrapMode = (UnityEngine.WrapMode)bf.ReadInt32();
                                poseAnimation.Rotation = poseAnimationRotation;
                                // The pose is stored on the transform animation before the entry
                                // is added.
                                transformAnimation.PoseAnimation = poseAnimation;
                                transformAnimationElement = transformAnimation;
                                transformAnimations.Add(transformAnimationElement);
                            }

                            // The transform list is attached; the video count follows.
                            m.TransformAnimations = transformAnimations;
                            // A 64-bit count of video animations.
                            ulong videoAnimationCount = bf.ReadUInt64();
                            {
                                List<VideoAnimation> videoAnimations = new List<VideoAnimation>();

                                // Each video entry is an int32 id, a path string, a counted byte
                                // block, five timing and size values, a muted flag, an int32
                                // resolution index, 12 intrinsic floats, 5 distortion floats, 16
                                // extrinsic floats and a lens preset string.
                                for (ulong videoAnimationIndex = 0; videoAnimationIndex < videoAnimationCount; ++videoAnimationIndex) {
                                    VideoAnimation videoAnimationElement;
                                    VideoAnimation videoAnimation = new VideoAnimation();
                                    videoAnimation.Id = bf.ReadInt32();
                                    // The path is a length-prefixed string and is only stored;
                                    // nothing here opens or checks it.
                                    videoAnimation.Path = bf.ReadString();
                                    // The byte count is 64-bit in the stream but cast to int for
                                    // ReadBytes. The bytes are kept as they are and not decoded
                                    // here. If fewer remain, ReadBytes returns what is left and
                                    // the next ReadSingle throws EndOfStreamException.
                                    ulong byteCount = bf.ReadUInt64();
                                    videoAnimation.Bytes = bf.ReadBytes((int)byteCount);
                                    // Duration, width, height, frame rate and sync offset follow
                                    // as float, int32, int32, float, float, 20 bytes in all.
                                    videoAnimation.Duration = bf.ReadSingle();
                                    videoAnimation.Width = bf.ReadInt32();
                                    videoAnimation.Height = bf.ReadInt32();
                                    videoAnimation.FrameRate = bf.ReadSingle();
                                    videoAnimation.SyncOffset = bf.ReadSingle();
                                    // ReadBoolean takes one byte, and any nonzero byte reads as
                                    // true.
                                    videoAnimation.Muted = bf.ReadBoolean();
                                    videoAnimation.ResolutionIndex = bf.ReadInt32();
                                    // The intrinsics are twelve floats read row by row: M00 to
                                    // M03, then M10 to M13, then M20 to M23, three rows of four.
                                    IntrinsicsMatrix intrinsics = default;
                                    intrinsics.M00 = bf.ReadSingle();
                                    intrinsics.M01 = bf.ReadSingle();
                                    intrinsics.M02 = bf.ReadSingle();
                                    intrinsics.M03 = bf.ReadSingle();
                                    intrinsics.M10 = bf.ReadSingle();
                                    intrinsics.M11 = bf.ReadSingle();
                                    intrinsics.M12 = bf.ReadSingle();
                                    intrinsics.M13 = bf.ReadSingle();
                                    intrinsics.M20 = bf.ReadSingle();
                                    intrinsics.M21 = bf.ReadSingle();
                                    intrinsics.M22 = bf.ReadSingle();
                                    intrinsics.M23 = bf.ReadSingle();
                                    videoAnimation.Intrinsics = intrinsics;
                                    // The five distortion floats are read in the order K1, K2, P1,
                                    // P2, K3, with K3 last and not next to K2; the writer must use
                                    // the same order.
                                    DistortionCoefficients distortionCoefficients = default;
                                    distortionCoefficients.K1 = bf.ReadSingle();
                                    distortionCoefficients.K2 = bf.ReadSingle();
                                    distortionCoefficients.P1 = bf.ReadSingle();
                                    distortionCoefficients.P2 = bf.ReadSingle();
                                    distortionCoefficients.K3 = bf.ReadSingle();
                                    videoAnimation.DistortionCoefficients = distortionCoefficients;
                                    // The extrinsics are sixteen floats, four rows of four, read
                                    // row by row like the intrinsics. With the twelve intrinsic
                                    // and five distortion values, each video entry carries 33
                                    // camera floats.
                                    ExtrinsicsMatrix extrinsics = default;
                                    extrinsics.M00 = bf.ReadSingle();
                                    extrinsics.M01 = bf.ReadSingle();
                                    extrinsics.M02 = bf.ReadSingle();
                                    extrinsics.M03 = bf.ReadSingle();
                                    extrinsics.M10 = bf.ReadSingle();
                                    extrinsics.M11 = bf.ReadSingle();
                                    extrinsics.M12 = bf.ReadSingle();
                                    extrinsics.M13 = bf.ReadSingle();
                                    extrinsics.M20 = bf.ReadSingle();
                                    extrinsics.M21 = bf.ReadSingle();
                                    extrinsics.M22 = bf.ReadSingle();
                                    extrinsics.M23 = bf.ReadSingle();
                                    extrinsics.M30 = bf.ReadSingle();
                                    extrinsics.M31 = bf.ReadSingle();
                                    extrinsics.M32 = bf.ReadSingle();
                                    extrinsics.M33 = bf.ReadSingle();
                                    videoAnimation.Extrinsics = extrinsics;
                                    // The lens preset string is the last field of a video entry.
                                    videoAnimation.CurrentLensPreset = bf.ReadString();
                                    videoAnimationElement = videoAnimation;
                                    videoAnimations.Add(videoAnimationElement);
                                }

                                m.VideoAnimations = videoAnimations;
                                // Two int32 counters sit between the video list and the Brilemex
                                // list. They are taken as stored and not worked out from the ids
                                // read above.
                                m.NextAvailableId = bf.ReadInt32();
                                m.NextAvailableTakeNumber = bf.ReadInt32();
                                // A 64-bit count of entries of the V5 Brilemex type.
                                ulong animatableBrilemexCount = bf.ReadUInt64();
                                {
                                    // The type is written with global:: so that the name resolves
                                    // to the V5 type instead of the enclosing Brilemex namespace.
                                    List<global::Brilemex.Serialization.V5.Brilemex> animatableBrilemexs = new List<global::Brilemex.Serialization.V5.Brilemex>();

                                    // Each entry is an int32 id, a path string and a counted byte
                                    // block, the same three-part layout used for props below.
                                    for (ulong animatableBrilemexIndex = 0; animatableBrilemexIndex < animatableBrilemexCount; ++animatableBrilemexIndex) {
                                        global::Brilemex.Serialization.V5.Brilemex animatableBrilemexElement;
                                        global::Brilemex.Serialization.V5.Brilemex animatableBrilemex = new global::Brilemex.Serialization.V5.Brilemex();
                                        animatableBrilemex.Id = bf.ReadInt32();
                                        animatableBrilemex.Path = bf.ReadString();
                                        ulong byteCount = bf.ReadUInt64();
                                        // As with video bytes, the 64-bit count is cast to int and
                                        // the bytes are kept undecoded; a short read makes the
                                        // next int32 read throw.
                                        animatableBrilemex.Bytes = bf.ReadBytes((int)byteCount);
                                        animatableBrilemexElement = animatableBrilemex;
                                        animatableBrilemexs.Add(animatableBrilemexElement);
                                    }

                                    m.AnimatableBrilemexs = animatableBrilemexs;
                                    // A 64-bit count of props, which follows the last Brilemex
                                    // entry directly.
                                    ulong animatablePropCount = bf.ReadUInt64();
                                    {
                                        List<Prop> animatableProps = new List<Prop>();

                                        // Each prop uses the same id, path, bytes layout as the
                                        // entries above.
                                        for (ulong animatablePropIndex = 0; animatablePropIndex < animatablePropCount; ++animatablePropIndex) {
                                            Prop animatablePropElement;
                                            Prop animatableProp = new Prop();
                                            animatableProp.Id = bf.ReadInt32();
                                            animatableProp.Path = bf.ReadString();
                                            ulong byteCount = bf.ReadUInt64();
                                            animatableProp.Bytes = bf.ReadBytes((int)byteCount);
                                            animatablePropElement = animatableProp;
                                            animatableProps.Add(animatablePropElement);
                                        }

                                        m.AnimatableProps = animatableProps;
                                        // A 64-bit count of takes.
                                        ulong takeCount = bf.ReadUInt64();
                                        {
                                            List<Take> takes = new List<Take>();

                                            // Each take is an int32 id, a name, an optional
                                            // animatable id, seven recording flags, an animation
                                            // bundle, optional In and Out floats, a float
                                            // CurrentTime, an optional calibration reference id, a
                                            // calibration flag and a lens preset string.
                                            for (ulong takeIndex = 0; takeIndex < takeCount; ++takeIndex) {
                                                Take takeElement;
                                                Take take = new Take();
                                                take.Id = bf.ReadInt32();
                                                take.Name = bf.ReadString();
                                                // An optional int is a boolean flag followed by the
                                                // value only when the flag is true. A false flag
                                                // costs one byte and gives null; a true flag costs
                                                // five bytes. The conditional calls ReadBoolean
                                                // first, so flag and value are consumed in that
                                                // order.
                                                take.AnimatableId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                // Seven one-byte flags in the fixed order Facial,
                                                // LipSync, Audio, UpperBody, Fingers, LowerBody,
                                                // Video. Clips later use the same seven-byte layout.
                                                RecordingSettings recordingSettings = new RecordingSettings();
                                                recordingSettings.Facial = bf.ReadBoolean();
                                                recordingSettings.LipSync = bf.ReadBoolean();
                                                recordingSettings.Audio = bf.ReadBoolean();
                                                recordingSettings.UpperBody = bf.ReadBoolean();
                                                recordingSettings.Fingers = bf.ReadBoolean();
                                                recordingSettings.LowerBody = bf.ReadBoolean();
                                                recordingSettings.Video = bf.ReadBoolean();
                                                take.RecordingSettings = recordingSettings;
                                                // The bundle is five optional animation ids, each a
                                                // flag plus an int32 when present, in the order
                                                // human, facial, lip-sync, audio clip, transform,
                                                // then a counted list of video ids.
                                                AnimationBundle animationBundle = new AnimationBundle();
                                                animationBundle.HumanAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                animationBundle.FacialAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                animationBundle.LipSyncAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                animationBundle.AudioClipAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                animationBundle.TransformAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                // The video ids are a plain 64-bit count followed by
                                                // int32 ids, with no flag per entry. A zero count
                                                // gives an empty list, not null.
                                                ulong videoAnimationIdCount = bf.ReadUInt64();
                                                {
                                                    List<int> videoAnimationIds = new List<int>();
                                                    for (ulong videoAnimationIdIndex = 0; videoAnimationIdIndex < videoAnimationIdCount; ++videoAnimationIdIndex) {
                                                        int videoAnimationIdElement = bf.ReadInt32();
                                                        videoAnimationIds.Add(videoAnimationIdElement);
                                                    }
                                                    animationBundle.VideoAnimationIds = videoAnimationIds;
                                                }
                                                take.AnimationBundle = animationBundle;
                                                // In and Out are optional floats: a flag byte, then
                                                // four bytes only when the flag is true. For
                                                // example, In present and Out absent costs 5 + 1 = 6
                                                // bytes.
                                                take.In = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                take.Out = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                // CurrentTime is always present and is read as a
                                                // plain float.
                                                take.CurrentTime = bf.ReadSingle();
                                                // The calibration reference is optional and uses the
                                                // same flag-then-int32 rule; the calibration flag
                                                // after it is a plain boolean.
                                                take.CalibrationTakeReferenceId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                take.IsCalibrationTake = bf.ReadBoolean();
                                                // The lens preset string closes the take entry.
                                                take.CurrentLensPreset = bf.ReadString();
                                                takeElement = take;
                                                takes.Add(takeElement);
                                            }

                                            // The takes are attached, and the timeline follows as
                                            // the last section.
                                            m.Takes = takes;
                                            // The timeline object is created before its tracks are
                                            // read, and its own fields are set after the track
                                            // list is complete.
                                            Timeline timeline = new Timeline();
                                            // A 64-bit count of tracks.
                                            ulong trackCount = bf.ReadUInt64();
                                            {
                                                List<Track> tracks = new List<Track>();

                                                // Each track is a name string followed by a counted
                                                // list of clips; tracks carry no other fields.
                                                for (ulong trackIndex = 0; trackIndex < trackCount; ++trackIndex) {
                                                    Track trackElement;
                                                    Track track = new Track();
                                                    track.Name = bf.ReadString();
                                                    ulong clipCount = bf.ReadUInt64();
                                                    {
                                                        List<Clip> clips = new List<Clip>();

                                                        // Each clip is a name, CroppedStart and CroppedEnd
                                                        // floats, seven recording flags, five filter lists,
                                                        // an int32 take reference, an optional animation
                                                        // bundle sample, an optional animatable id and a
                                                        // Begin float.
                                                        for (ulong clipIndex = 0; clipIndex < clipCount; ++clipIndex) {
                                                            Clip clipElement;
                                                            Clip clip = new Clip();
                                                            clip.Name = bf.ReadString();
                                                            // The two cropping floats are taken as stored;
                                                            // nothing here checks them against each other or
                                                            // against Begin.
                                                            clip.CroppedStart = bf.ReadSingle();
                                                            clip.CroppedEnd = bf.ReadSingle();
                                                            // The same seven flags in the same order as a take's
                                                            // recording settings.
                                                            RecordingSettings recordingSettings = new RecordingSettings();
                                                            recordingSettings.Facial = bf.ReadBoolean();
                                                            recordingSettings.LipSync = bf.ReadBoolean();
                                                            recordingSettings.Audio = bf.ReadBoolean();
                                                            recordingSettings.UpperBody = bf.ReadBoolean();
                                                            recordingSettings.Fingers = bf.ReadBoolean();
                                                            recordingSettings.LowerBody = bf.ReadBoolean();
                                                            recordingSettings.Video = bf.ReadBoolean();
                                                            clip.RecordingSettings = recordingSettings;
                                                            // Five filter lists follow in fixed order: keyframe
                                                            // reduction, lip sync, median, one-euro, remove foot
                                                            // sliding. Each is a 64-bit count and then its
                                                            // elements; an empty list is just the 8-byte count.
                                                            ulong keyframeReductionFilterCount = bf.ReadUInt64();
                                                            {
                                                                List<KeyframeReductionFilter> keyframeReductionFilters = new List<KeyframeReductionFilter>();
                                                                for (ulong keyframeReductionFilterIndex = 0; keyframeReductionFilterIndex < keyframeReductionFilterCount; ++keyframeReductionFilterIndex) {
                                                                    // Each keyframe reduction filter is a single float,
                                                                    // ReductionAmount.
                                                                    KeyframeReductionFilter keyframeReductionFilterElement = new KeyframeReductionFilter { ReductionAmount = bf.ReadSingle() };
                                                                    keyframeReductionFilters.Add(keyframeReductionFilterElement);
                                                                }
                                                                clip.KeyframeReductionFilters = keyframeReductionFilters;
                                                            }
                                                            ulong lipSyncFilterCount = bf.ReadUInt64();
                                                            {
                                                                List<LipSyncFilter> lipSyncFilters = new List<LipSyncFilter>();
                                                                for (ulong lipSyncFilterIndex = 0; lipSyncFilterIndex < lipSyncFilterCount; ++lipSyncFilterIndex) {
                                                                    // Lip-sync filters have no fields in the stream:
                                                                    // only their count is read, and that many default
                                                                    // instances are created. A count of 3 consumes 8
                                                                    // bytes in all and yields three filters.
                                                                    LipSyncFilter lipSyncFilterElement = new LipSyncFilter();
                                                                    lipSyncFilters.Add(lipSyncFilterElement);
                                                                }
                                                                clip.LipSyncFilters = lipSyncFilters;
                                                            }
                                                            ulong medianFilterCount = bf.ReadUInt64();
                                                            {
                                                                List<MedianFilter> medianFilters = new List<MedianFilter>();
                                                                for (ulong medianFilterIndex = 0; medianFilterIndex < medianFilterCount; ++medianFilterIndex) {
                                                                    // WindowSize is the only unsigned 32-bit value read
                                                                    // in this method.
                                                                    MedianFilter medianFilterElement = new MedianFilter { WindowSize = bf.ReadUInt32() };
                                                                    medianFilters.Add(medianFilterElement);
                                                                }
                                                                clip.MedianFilters = medianFilters;
                                                            }
                                                            ulong oneEuroFilterCount = bf.ReadUInt64();
                                                            {
                                                                List<OneEuroFilter> oneEuroFilters = new List<OneEuroFilter>();
                                                                for (ulong oneEuroFilterIndex = 0; oneEuroFilterIndex < oneEuroFilterCount; ++oneEuroFilterIndex) {
                                                                    // Object initializer members are evaluated in the
                                                                    // order written, so the reads go BodyPart,
                                                                    // Frequency, MinimumCutoffFrequency, Beta,
                                                                    // CutoffForDerivative; reordering these lines would
                                                                    // reorder the reads. BodyPart is an int32 cast to
                                                                    // the enum as read, and each filter takes 20 bytes.
                                                                    OneEuroFilter oneEuroFilterElement = new OneEuroFilter {
                                                                        BodyPart = (BodyPart)bf.ReadInt32(),
                                                                        Frequency = bf.ReadSingle(),
                                                                        MinimumCutoffFrequency = bf.ReadSingle(),
                                                                        Beta = bf.ReadSingle(),
                                                                        CutoffForDerivative = bf.ReadSingle(),
                                                                    };
                                                                    oneEuroFilters.Add(oneEuroFilterElement);
                                                                }
                                                                clip.OneEuroFilters = oneEuroFilters;
                                                            }
                                                            ulong removeFootSlidingFilterCount = bf.ReadUInt64();
                                                            {
                                                                List<RemoveFootSlidingFilter> removeFootSlidingFilters = new List<RemoveFootSlidingFilter>();
                                                                for (ulong removeFootSlidingFilterIndex = 0; removeFootSlidingFilterIndex < removeFootSlidingFilterCount; ++removeFootSlidingFilterIndex) {
                                                                    // Each foot-sliding filter is Threshold then Offset,
                                                                    // two floats read in initializer order, 8 bytes per
                                                                    // filter.
                                                                    RemoveFootSlidingFilter removeFootSlidingFilterElement = new RemoveFootSlidingFilter {
                                                                        Threshold = bf.ReadSingle(),
                                                                        Offset = bf.ReadSingle(),
                                                                    };
                                                                    removeFootSlidingFilters.Add(removeFootSlidingFilterElement);
                                                                }
                                                                clip.RemoveFootSlidingFilters = removeFootSlidingFilters;
                                                            }
                                                            // TakeReferenceId is a plain int32 that is always
                                                            // present, unlike the optional ids around it.
                                                            clip.TakeReferenceId = bf.ReadInt32();
                                                            // A flag decides whether a whole animation bundle
                                                            // follows. When it is false no bundle bytes are
                                                            // present and the sample is set to null. When it is
                                                            // true the layout matches the take's bundle: five
                                                            // optional ids and a counted list of video ids.
                                                            if (bf.ReadBoolean()) {
                                                                AnimationBundle animationBundleSample = new AnimationBundle();
                                                                animationBundleSample.HumanAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                animationBundleSample.FacialAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                animationBundleSample.LipSyncAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                animationBundleSample.AudioClipAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                animationBundleSample.TransformAnimationId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                                // The sample's video id list has the same
                                                                // count-then-ids form as the take's list.
                                                                ulong videoAnimationIdCount = bf.ReadUInt64();
                                                                {
                                                                    List<int> videoAnimationIds = new List<int>();
                                                                    for (ulong videoAnimationIdIndex = 0; videoAnimationIdIndex < videoAnimationIdCount; ++videoAnimationIdIndex) {
                                                                        int videoAnimationIdElement = bf.ReadInt32();
                                                                        videoAnimationIds.Add(videoAnimationIdElement);
                                                                    }
                                                                    animationBundleSample.VideoAnimationIds = videoAnimationIds;
                                                                }
                                                                clip.AnimationBundleSample = animationBundleSample;
                                                            } else clip.AnimationBundleSample = null;
                                                            // The clip's animatable id is optional, with the
                                                            // same flag-then-int32 rule as the take's.
                                                            clip.AnimatableId = bf.ReadBoolean() ? bf.ReadInt32() : (int?)null;
                                                            // Begin is the clip's last field, read as a plain
                                                            // float.
                                                            clip.Begin = bf.ReadSingle();
                                                            clipElement = clip;
                                                            clips.Add(clipElement);
                                                        }

                                                        // The clip list is attached to the track once every
                                                        // clip is read, and the track is then added.
                                                        track.Clips = clips;
                                                        trackElement = track;
                                                        tracks.Add(trackElement);
                                                    }
                                                }

                                                // All tracks are read; three timeline fields follow
                                                // them.
                                                timeline.Tracks = tracks;
                                                // CurrentTime is a plain float, read before the two
                                                // optional bounds.
                                                timeline.CurrentTime = bf.ReadSingle();
                                                // In and Out follow the same optional float encoding
                                                // as a take's, a flag byte and then four bytes only
                                                // when set.
                                                timeline.In = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                timeline.Out = bf.ReadBoolean() ? bf.ReadSingle() : (float?)null;
                                                // The timeline is attached to the project last,
                                                // after all of its fields are read.
                                                m.Timeline = timeline;
                                                // Returned right after the timeline's Out value. The
                                                // reader is left just past it, and nothing checks
                                                // for trailing bytes.
                                                return m;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
