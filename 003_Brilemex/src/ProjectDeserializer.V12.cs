/*
 * Rebuilds a V12 SerializedProject from a binary stream in one forward pass. Every field is read
 * in a fixed order with no tags or seeking, so each read must line up exactly with what the writer
 * produced, and a changed field shifts all later reads. Collections are a UInt64 count followed by
 * their elements. Optional values are a boolean flag followed by the value only when the flag is
 * true. Every curve is a key count, 28-byte keys and two wrap modes. The Keyframe size measured at
 * the start decides, for all curves, between bulk copying and per-field reading. Audio clips are
 * created as Unity objects while reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using UnityEngine;
namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Sections come in this order: human, facial, lip-sync, audio-clip, transform and
        /// triangulated-pose animations, then video animations, the next take number, Brilemex
        /// entries, takes, and finally the timeline. unsafe is needed only for the pinned pointer
        /// used by the bulk keyframe copy. On success the reader is left just past the timeline's
        /// optional Out value. When any read throws, nothing is returned and the stream stays
        /// wherever that read stopped.
        /// </summary>
        private static unsafe global::Brilemex.Serialization.V12.SerializedProject ReadProjectV12(BinaryReader reader)
        {
            // Measured from the Keyframe layout of the running build and reused by every curve
            // below. The stream stores each key as 28 bytes: six floats plus one int, in the order
            // the per-field branch reads them. Only a struct of exactly 28 bytes can receive those
            // bytes verbatim.
            int sz = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();
            // Outside the editor a size mismatch is logged once per call, not once per curve.
            // Inside the editor it is never logged, and the slower per-field path is taken without
            // notice; the bytes consumed are the same either way.
            if (!Application.isEditor && sz != 28)
            {
                Debug.LogWarning($"Keyframe size is {sz} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            // obj is filled section by section and is returned only after the timeline, the last
            // section, has been read.
            var obj = new global::Brilemex.Serialization.V12.SerializedProject();
            // Like every count in this format, this is an unsigned 64-bit value. A count of zero
            // gives an empty list and consumes only these eight bytes, with no element data after
            // them.
            var humanAnimationCount = reader.ReadUInt64();
            var humanAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.HumanAnimation>();
            // Each human animation takes at least 572 bytes: a 4-byte Id, an 8-byte muscle count,
            // and five poses of seven curve records. A curve with no keys is 16 bytes: an 8-byte
            // key count plus two 4-byte wrap modes.
            for (ulong humanAnimationIndex = 0; humanAnimationIndex < humanAnimationCount; ++humanAnimationIndex)
            {
            global::Brilemex.Serialization.V12.HumanAnimation humanAnimationElement;
            var humanAnimation = new global::Brilemex.Serialization.V12.HumanAnimation();
            humanAnimation.Id = reader.ReadInt32();
            // The muscle curves come straight after the Id, and muscles[i] is the i-th curve
            // record in the stream because the loop fills the array in index order. With m keyless
            // muscles this part takes 8 + 16·m bytes.
            var muscleCount = reader.ReadUInt64();
            var muscles = new UnityEngine.AnimationCurve[muscleCount];
            for (ulong muscleIndex = 0; muscleIndex < muscleCount; ++muscleIndex)
            {
            // The curve exists before its keys are read, so either branch below can assign keys
            // and wrap modes to the same instance.
            muscles[muscleIndex] = new UnityEngine.AnimationCurve();
            // sz never changes during the call, so every curve takes the same branch. Either
            // branch consumes 8 + 28·n bytes for n keys before the wrap modes are read.
            if(sz == 28)
            {
            // For example, a count of 3 means the next 84 bytes are keyframe data for this curve,
            // and the two wrap modes follow them.
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            // This guard is needed because &keys[0] on an empty array throws
            // IndexOutOfRangeException. A curve with zero keys reads no key bytes and goes
            // straight to its wrap modes.
            if(keys.Length > 0)
            {
            // Reads all keys of the curve as one block of count × 28 bytes. If the stream ends
            // early, ReadBytes hands back a shorter array, and the copy below then throws instead
            // of leaving the keys partly filled.
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            // Pinning stops the garbage collector from moving the array while raw bytes are
            // written through its address. The pin is released when the block ends.
            fixed (void* keysPtr = &keys[0])
            {
            // The bytes go directly into the Keyframe structs, so the stream's per-key order must
            // equal the struct's field order. Only the size is checked before this path is chosen.
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            // Assigning the finished array sets all keys in one call instead of adding them one at
            // a time.
            muscles[muscleIndex].keys = keys;
            }
            else
            {
            // Per-field path, used when Keyframe is not 28 bytes. Each key still occupies 28
            // stream bytes, read as time, value, inTangent, outTangent, weightedMode, inWeight and
            // outWeight, so the stream position after the loop matches the bulk path.
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            // Starts from a default Keyframe, so any member not read below keeps its default
            // value.
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            // weightedMode is an int32 on the stream and is cast to WeightedMode without checking
            // that the number names a defined member.
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            muscles[muscleIndex].keys = keys;
            }
            // The two wrap modes follow the keys of every curve, pre before post, as int32 values
            // cast to WrapMode. They are present even when the curve has no keys, which is why a
            // keyless curve still costs 16 bytes.
            muscles[muscleIndex].preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            muscles[muscleIndex].postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            }
            // The five poses follow the muscles in the fixed order body, left foot, right foot,
            // left hand, right hand, and each uses the same seven-curve layout.
            humanAnimation.Muscles = muscles;
            // A pose is a position part of three curves (X, Y, Z) followed by a rotation part of
            // four curves (X, Y, Z, W). With all seven curves keyless the pose takes 7 × 16 = 112
            // bytes. For m keyless muscles it starts 12 + 16·m bytes into the human animation
            // record.
            var body = new global::Brilemex.Serialization.V12.PoseAnimation();
            var bodyPosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Body position X is the first of the 35 pose curves after the muscles. With three
            // keys it costs 8 + 84 + 8 = 100 bytes.
            bodyPosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyPosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyPosition.X.keys = keys;
            }
            bodyPosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyPosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Body position Y starts right after X's post-wrap mode, 16 bytes into the pose when X
            // has no keys. A wrong key count in X would shift this read and every one after it.
            bodyPosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyPosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyPosition.Y.keys = keys;
            }
            bodyPosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyPosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Body position Z is the third and last position curve. With keyless X and Y it begins
            // 32 bytes into the pose.
            bodyPosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyPosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyPosition.Z.keys = keys;
            }
            bodyPosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyPosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // The position part is attached before the rotation curves are read. The rotation's
            // four curves follow at once, with no separator or count in between.
            body.Position = bodyPosition;
            // The rotation is kept as four separate curves, one per component, not as Quaternion
            // values, and nothing here normalizes them.
            var bodyRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            // Rotation X begins 48 bytes into the pose when the three position curves have no
            // keys.
            bodyRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyRotation.X.keys = keys;
            }
            bodyRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Rotation Y sits at offset 64 in a pose whose earlier curves are all keyless. One key
            // in rotation X would move it to 92.
            bodyRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyRotation.Y.keys = keys;
            }
            bodyRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Rotation Z sits at offset 80 under the same keyless assumption. It has its own
            // count, so it may hold a different number of keys than X and Y.
            bodyRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyRotation.Z.keys = keys;
            }
            bodyRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // W is the fourth rotation curve and the last of the pose. With all curves keyless the
            // pose ends at 112 bytes, where the left foot begins.
            bodyRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyRotation.W.keys = keys;
            }
            bodyRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            body.Rotation = bodyRotation;
            // The body is complete here: all seven curves and their wrap modes have been consumed,
            // 112 bytes or more.
            humanAnimation.Body = body;
            // The left foot is the second pose. With m keyless muscles and a keyless body it
            // begins 124 + 16·m bytes into the human animation record.
            var leftFoot = new global::Brilemex.Serialization.V12.PoseAnimation();
            var leftFootPosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // First of the seven left-foot curves, in the same record format as the body's: key
            // count, keys, then two wrap modes.
            leftFootPosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootPosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootPosition.X.keys = keys;
            }
            leftFootPosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootPosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-foot position Y. A record with 10 keys here would span 8 + 280 + 8 = 296 bytes.
            leftFootPosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootPosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootPosition.Y.keys = keys;
            }
            leftFootPosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootPosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-foot position Z closes the position part; the three position curves take at
            // least 48 bytes together.
            leftFootPosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootPosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootPosition.Z.keys = keys;
            }
            leftFootPosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootPosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFoot.Position = leftFootPosition;
            // The left-foot rotation follows directly, as four curves in X, Y, Z, W order.
            var leftFootRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            leftFootRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootRotation.X.keys = keys;
            }
            leftFootRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-foot rotation Y; its bytes start where rotation X's post-wrap mode ends.
            leftFootRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootRotation.Y.keys = keys;
            }
            leftFootRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-foot rotation Z. Four keys here cost 8 + 112 + 8 = 128 bytes.
            leftFootRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootRotation.Z.keys = keys;
            }
            leftFootRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // W completes the left-foot pose; its rotation part takes at least 64 bytes.
            leftFootRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftFootRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftFootRotation.W.keys = keys;
            }
            leftFootRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFootRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftFoot.Rotation = leftFootRotation;
            // The left foot is attached after its seven curves. With every curve keyless the
            // record so far spans 236 + 16·m bytes.
            humanAnimation.LeftFoot = leftFoot;
            // The right foot is the third pose. It starts 236 + 16·m bytes into the record when
            // every earlier curve is keyless.
            var rightFoot = new global::Brilemex.Serialization.V12.PoseAnimation();
            var rightFootPosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Right-foot position X. Like every curve it reads its own key count first, so curves
            // within one pose can hold different numbers of keys.
            rightFootPosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootPosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootPosition.X.keys = keys;
            }
            rightFootPosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootPosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-foot position Y. Each curve has its own wrap modes, so X, Y and Z may wrap
            // differently.
            rightFootPosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootPosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootPosition.Y.keys = keys;
            }
            rightFootPosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootPosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-foot position Z, the last position curve of this pose; rotation X's key count
            // follows it.
            rightFootPosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootPosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootPosition.Z.keys = keys;
            }
            rightFootPosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootPosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFoot.Position = rightFootPosition;
            // The right-foot rotation is four curves, in the same component order X, Y, Z, W as
            // every other rotation part in the stream.
            var rightFootRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            rightFootRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootRotation.X.keys = keys;
            }
            rightFootRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-foot rotation Y. Six keys here would take 8 + 168 + 8 = 184 bytes.
            rightFootRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootRotation.Y.keys = keys;
            }
            rightFootRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-foot rotation Z, read through the same sz branch that every other curve in
            // this call takes.
            rightFootRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootRotation.Z.keys = keys;
            }
            rightFootRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-foot rotation W. After its post-wrap mode, the left hand's position X key
            // count follows immediately.
            rightFootRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightFootRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightFootRotation.W.keys = keys;
            }
            rightFootRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFootRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightFoot.Rotation = rightFootRotation;
            // Three of the five poses are done. With all curves keyless the record now stands at
            // 348 + 16·m bytes.
            humanAnimation.RightFoot = rightFoot;
            // The left hand is the fourth pose and is read exactly like the feet and the body.
            var leftHand = new global::Brilemex.Serialization.V12.PoseAnimation();
            var leftHandPosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Left-hand position X. Two keys here cost 8 + 56 + 8 = 72 bytes.
            leftHandPosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandPosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandPosition.X.keys = keys;
            }
            leftHandPosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandPosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand position Y. On a build whose Keyframe is not 28 bytes, this and every
            // other curve goes through the per-field loop and ends at the same stream position.
            leftHandPosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandPosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandPosition.Y.keys = keys;
            }
            leftHandPosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandPosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand position Z. A keyless curve still consumes its 8-byte count and 8 bytes of
            // wrap modes.
            leftHandPosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandPosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandPosition.Z.keys = keys;
            }
            leftHandPosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandPosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHand.Position = leftHandPosition;
            // The left-hand rotation follows, again as X, Y, Z, W.
            var leftHandRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            leftHandRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandRotation.X.keys = keys;
            }
            leftHandRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandRotation.Y.keys = keys;
            }
            leftHandRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand rotation Z; with keyless curves before it, it starts 80 bytes into the
            // left-hand pose.
            leftHandRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandRotation.Z.keys = keys;
            }
            leftHandRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand rotation W ends the fourth pose.
            leftHandRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandRotation.W.keys = keys;
            }
            leftHandRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHand.Rotation = leftHandRotation;
            // With keyless curves the record now stands at 460 + 16·m bytes; only the right hand
            // remains.
            humanAnimation.LeftHand = leftHand;
            // The right hand is the fifth and last pose of the human animation.
            var rightHand = new global::Brilemex.Serialization.V12.PoseAnimation();
            var rightHandPosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Right-hand position X. One key costs 8 + 28 + 8 = 44 bytes.
            rightHandPosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandPosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandPosition.X.keys = keys;
            }
            rightHandPosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandPosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand position Y. Twenty keys would take 8 + 560 + 8 = 576 bytes.
            rightHandPosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandPosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandPosition.Y.keys = keys;
            }
            rightHandPosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandPosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand position Z; the right hand's rotation follows it.
            rightHandPosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandPosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandPosition.Z.keys = keys;
            }
            rightHandPosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandPosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHand.Position = rightHandPosition;
            // The right-hand rotation holds the final four curve records of the human animation.
            var rightHandRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            rightHandRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandRotation.X.keys = keys;
            }
            rightHandRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand rotation Y. Any key count, including zero, is valid because the empty
            // case is guarded.
            rightHandRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandRotation.Y.keys = keys;
            }
            rightHandRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand rotation Z, the 34th of the 35 pose curves.
            rightHandRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandRotation.Z.keys = keys;
            }
            rightHandRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand rotation W is the 35th pose curve. After its post-wrap mode comes the
            // next human animation's Id, or the facial section's count after the last record.
            rightHandRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandRotation.W.keys = keys;
            }
            rightHandRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHand.Rotation = rightHandRotation;
            humanAnimation.RightHand = rightHand;
            // The element is complete only after all five poses. It is added in stream order, so
            // list index i matches the i-th record.
            humanAnimationElement = humanAnimation;
            humanAnimations.Add(humanAnimationElement);
            }
            // Human animations are attached before the facial count is read, because the sections
            // have no markers between them.
            obj.HumanAnimations = humanAnimations;
            // Facial section count. A facial record takes at least 368 bytes with no blend shapes
            // and keyless curves: 16 bytes of Id, Duration and count, two 112-byte poses, and two
            // 64-byte eye rotations.
            var facialAnimationCount = reader.ReadUInt64();
            var facialAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.FacialAnimation>();
            for (ulong facialAnimationIndex = 0; facialAnimationIndex < facialAnimationCount; ++facialAnimationIndex)
            {
            global::Brilemex.Serialization.V12.FacialAnimation facialAnimationElement;
            var facialAnimation = new global::Brilemex.Serialization.V12.FacialAnimation();
            facialAnimation.Id = reader.ReadInt32();
            // Duration is read before the blend shapes here, unlike the lip-sync record, where it
            // comes after them.
            facialAnimation.Duration = reader.ReadSingle();
            // Blend shapes are a count followed by name-and-curve pairs. The list keeps stream
            // order and allows repeated names.
            var blendShapeCount = reader.ReadUInt64();
            var blendShapes = new System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>>();
            for (ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCount; ++blendShapeIndex)
            {
            System.ValueTuple<string, UnityEngine.AnimationCurve> blendShapeElement;
            // The tuple is a struct: its items are set on this local copy, and the finished value
            // is added to the list afterwards.
            var blendShape = new System.ValueTuple<string, UnityEngine.AnimationCurve>();
            // Names use BinaryReader's length-prefixed string format, decoded with the reader's
            // encoding. With UTF-8, a three-letter ASCII name takes 1 + 3 = 4 bytes.
            blendShape.Item1 = reader.ReadString();
            // The curve follows its name directly. A 4-byte name and a keyless curve make a
            // 20-byte blend shape entry.
            blendShape.Item2 = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            blendShape.Item2.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            blendShape.Item2.keys = keys;
            }
            // The wrap modes end the blend shape. The next bytes are the following name or, after
            // the last one, the head pose.
            blendShape.Item2.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            blendShape.Item2.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            blendShapeElement = blendShape;
            blendShapes.Add(blendShapeElement);
            }
            facialAnimation.BlendShapes = blendShapes;
            // The head pose has seven curves in the same position-then-rotation layout as the
            // human poses. It starts 16 bytes plus the size of the blend shapes into the facial
            // record.
            var headPose = new global::Brilemex.Serialization.V12.PoseAnimation();
            var headPosePosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Head position X; like all curves, its key count is read before any keys.
            headPosePosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPosePosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPosePosition.X.keys = keys;
            }
            headPosePosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPosePosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Head position Y. Three keys here take 100 bytes, pushing every later facial curve 84
            // bytes further on.
            headPosePosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPosePosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPosePosition.Y.keys = keys;
            }
            headPosePosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPosePosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Head position Z; the three head position curves take at least 48 bytes.
            headPosePosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPosePosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPosePosition.Z.keys = keys;
            }
            headPosePosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPosePosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPose.Position = headPosePosition;
            // The head rotation is four curves, X, Y, Z, W.
            var headPoseRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            headPoseRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPoseRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPoseRotation.X.keys = keys;
            }
            headPoseRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPoseRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Head rotation Y starts 64 bytes into the head pose when the earlier head curves are
            // keyless.
            headPoseRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPoseRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPoseRotation.Y.keys = keys;
            }
            headPoseRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPoseRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Head rotation Z is read with its own wrap modes, independent of the other
            // components.
            headPoseRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPoseRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPoseRotation.Z.keys = keys;
            }
            headPoseRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPoseRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Head rotation W. With keyless curves the head pose ends 112 bytes after it started,
            // where the camera pose begins.
            headPoseRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            headPoseRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            headPoseRotation.W.keys = keys;
            }
            headPoseRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPoseRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            headPose.Rotation = headPoseRotation;
            // Once the head pose is attached, the camera pose follows with the same layout.
            facialAnimation.HeadPose = headPose;
            // The camera pose is 112 bytes or more and is read exactly like the head pose.
            var cameraPose = new global::Brilemex.Serialization.V12.PoseAnimation();
            var cameraPosePosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Camera position X; each of the camera's curves keeps its own key count and wrap
            // modes.
            cameraPosePosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPosePosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPosePosition.X.keys = keys;
            }
            cameraPosePosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPosePosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Camera position Y. One key here costs 44 bytes.
            cameraPosePosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPosePosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPosePosition.Y.keys = keys;
            }
            cameraPosePosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPosePosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Camera position Z; after it the camera rotation curves start.
            cameraPosePosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPosePosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPosePosition.Z.keys = keys;
            }
            cameraPosePosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPosePosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPose.Position = cameraPosePosition;
            // The camera rotation is four curves; the last one is followed by the left eye.
            var cameraPoseRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            cameraPoseRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPoseRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPoseRotation.X.keys = keys;
            }
            cameraPoseRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPoseRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Camera rotation Y, 64 bytes into the camera pose under the keyless assumption.
            cameraPoseRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPoseRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPoseRotation.Y.keys = keys;
            }
            cameraPoseRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPoseRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Camera rotation Z. Five keys here would take 8 + 140 + 8 = 156 bytes.
            cameraPoseRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPoseRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPoseRotation.Z.keys = keys;
            }
            cameraPoseRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPoseRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Camera rotation W ends the second pose of the facial record.
            cameraPoseRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            cameraPoseRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            cameraPoseRotation.W.keys = keys;
            }
            cameraPoseRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPoseRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            cameraPose.Rotation = cameraPoseRotation;
            facialAnimation.CameraPose = cameraPose;
            // The left eye is a rotation part only: four curves with no position, so it takes at
            // least 64 bytes instead of 112.
            var leftEye = new global::Brilemex.Serialization.V12.RotationAnimation();
            // Left-eye X. When all earlier facial curves are keyless, the eye starts 224 bytes
            // after the head pose begins.
            leftEye.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftEye.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftEye.X.keys = keys;
            }
            leftEye.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftEye.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-eye Y follows X's post-wrap mode directly.
            leftEye.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftEye.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftEye.Y.keys = keys;
            }
            leftEye.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftEye.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-eye Z, the third of the eye's four curves.
            leftEye.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftEye.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftEye.Z.keys = keys;
            }
            leftEye.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftEye.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-eye W; the right eye's X key count follows directly.
            leftEye.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftEye.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftEye.W.keys = keys;
            }
            leftEye.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftEye.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            facialAnimation.LeftEye = leftEye;
            // The right eye is the last part of each facial record, again four rotation curves.
            var rightEye = new global::Brilemex.Serialization.V12.RotationAnimation();
            // Right-eye X starts 288 bytes after the head pose begins under the keyless
            // assumption.
            rightEye.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightEye.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightEye.X.keys = keys;
            }
            rightEye.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightEye.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-eye Y. Two keys here take 72 bytes.
            rightEye.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightEye.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightEye.Y.keys = keys;
            }
            rightEye.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightEye.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-eye Z, read through the same branch as every other curve.
            rightEye.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightEye.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightEye.Z.keys = keys;
            }
            rightEye.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightEye.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-eye W closes the facial record. With all curves keyless, it ends 352 bytes
            // after the head pose starts.
            rightEye.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightEye.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightEye.W.keys = keys;
            }
            rightEye.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightEye.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            facialAnimation.RightEye = rightEye;
            facialAnimationElement = facialAnimation;
            // Facial records are kept in stream order, so list index i is the i-th record read.
            facialAnimations.Add(facialAnimationElement);
            }
            // After the facial list comes the lip-sync count, with no marker between the sections.
            obj.FacialAnimations = facialAnimations;
            // Lip-sync section. A record with no blend shapes is 16 bytes: Id, an 8-byte count,
            // and Duration.
            var lipSyncAnimationCount = reader.ReadUInt64();
            var lipSyncAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.LipSyncAnimation>();
            for (ulong lipSyncAnimationIndex = 0; lipSyncAnimationIndex < lipSyncAnimationCount; ++lipSyncAnimationIndex)
            {
            global::Brilemex.Serialization.V12.LipSyncAnimation lipSyncAnimationElement;
            var lipSyncAnimation = new global::Brilemex.Serialization.V12.LipSyncAnimation();
            lipSyncAnimation.Id = reader.ReadInt32();
            // Blend shapes use the same name-then-curve layout as in facial records.
            var blendShapeCount = reader.ReadUInt64();
            var blendShapes = new System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>>();
            for (ulong blendShapeIndex = 0; blendShapeIndex < blendShapeCount; ++blendShapeIndex)
            {
            System.ValueTuple<string, UnityEngine.AnimationCurve> blendShapeElement;
            var blendShape = new System.ValueTuple<string, UnityEngine.AnimationCurve>();
            // The name is read with the reader's string format; names are not checked for
            // duplicates.
            blendShape.Item1 = reader.ReadString();
            // This is the same curve record as everywhere else: count, keys, wrap modes.
            blendShape.Item2 = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            blendShape.Item2.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            blendShape.Item2.keys = keys;
            }
            blendShape.Item2.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            blendShape.Item2.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            blendShapeElement = blendShape;
            blendShapes.Add(blendShapeElement);
            }
            lipSyncAnimation.BlendShapes = blendShapes;
            // Duration comes after the blend shapes in lip-sync records, the reverse of facial
            // records, so the two cannot share one reading order.
            lipSyncAnimation.Duration = reader.ReadSingle();
            lipSyncAnimationElement = lipSyncAnimation;
            lipSyncAnimations.Add(lipSyncAnimationElement);
            }
            obj.LipSyncAnimations = lipSyncAnimations;
            // Audio-clip section. Each record is an Id, a clip name, channels and frequency as
            // int32, then a sample count and raw float samples.
            var audioClipAnimationCount = reader.ReadUInt64();
            var audioClipAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.AudioClipAnimation>();
            for (ulong audioClipAnimationIndex = 0; audioClipAnimationIndex < audioClipAnimationCount; ++audioClipAnimationIndex)
            {
            global::Brilemex.Serialization.V12.AudioClipAnimation audioClipAnimationElement;
            var audioClipAnimation = new global::Brilemex.Serialization.V12.AudioClipAnimation();
            audioClipAnimation.Id = reader.ReadInt32();
            // The name is held locally because it is used only when the clip is created, after the
            // samples are read.
            var clipName = reader.ReadString();
            // Channels and frequency are also read before the samples, but they too are used only
            // when the clip is created.
            var channels = reader.ReadInt32();
            var frequency = reader.ReadInt32();
            float[] samples;
            // The sample count is the number of floats across all channels. SetData below takes
            // them as the clip's interleaved data.
            var sampleCount = reader.ReadUInt64();
            // The float array is sized from the 64-bit count, while the byte count below is cast
            // to int.
            var sampleData = new float[sampleCount];
            // Each float is 4 raw bytes copied as they are. For 96,000 samples this reads 384,000
            // bytes.
            Buffer.BlockCopy(reader.ReadBytes((int)(sampleCount * 4)), 0, sampleData, 0, (int)(sampleCount * 4));
            samples = sampleData;
            // The length per channel is the total sample count divided by channels, so 96,000
            // floats over 2 channels give a 48,000-frame clip. The final false asks for a clip
            // that is not streamed and whose data is set right away.
            audioClipAnimation.AudioClip = UnityEngine.AudioClip.Create(clipName, samples.Length / channels, channels, frequency, false);
            // SetData fills the clip from frame 0 with the samples just read. The clip is a Unity
            // object created during deserialization.
            audioClipAnimation.AudioClip.SetData(samples, 0);
            audioClipAnimationElement = audioClipAnimation;
            audioClipAnimations.Add(audioClipAnimationElement);
            }
            obj.AudioClipAnimations = audioClipAnimations;
            // Transform section. Each record is an Id and one seven-curve pose, at least 116
            // bytes.
            var transformAnimationCount = reader.ReadUInt64();
            var transformAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.TransformAnimation>();
            for (ulong transformAnimationIndex = 0; transformAnimationIndex < transformAnimationCount; ++transformAnimationIndex)
            {
            global::Brilemex.Serialization.V12.TransformAnimation transformAnimationElement;
            var transformAnimation = new global::Brilemex.Serialization.V12.TransformAnimation();
            transformAnimation.Id = reader.ReadInt32();
            // The pose uses the same position-then-rotation layout as the human and facial poses.
            var poseAnimation = new global::Brilemex.Serialization.V12.PoseAnimation();
            var poseAnimationPosition = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Position X of the transform pose; its count comes right after the 4-byte Id.
            poseAnimationPosition.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationPosition.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationPosition.X.keys = keys;
            }
            poseAnimationPosition.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationPosition.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Position Y starts 20 bytes into the record when X is keyless.
            poseAnimationPosition.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationPosition.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationPosition.Y.keys = keys;
            }
            poseAnimationPosition.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationPosition.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Position Z, the last of the three position curves.
            poseAnimationPosition.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationPosition.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationPosition.Z.keys = keys;
            }
            poseAnimationPosition.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationPosition.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimation.Position = poseAnimationPosition;
            // The rotation part is four curves read after the position part.
            var poseAnimationRotation = new global::Brilemex.Serialization.V12.RotationAnimation();
            poseAnimationRotation.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationRotation.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationRotation.X.keys = keys;
            }
            poseAnimationRotation.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationRotation.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Rotation Y. Ten keys here would take 296 bytes.
            poseAnimationRotation.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationRotation.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationRotation.Y.keys = keys;
            }
            poseAnimationRotation.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationRotation.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Rotation Z; its wrap modes are read even when the curve has no keys.
            poseAnimationRotation.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationRotation.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationRotation.Z.keys = keys;
            }
            poseAnimationRotation.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationRotation.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Rotation W ends the transform record; the next Id or the triangulated-pose count
            // follows.
            poseAnimationRotation.W = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            poseAnimationRotation.W.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            poseAnimationRotation.W.keys = keys;
            }
            poseAnimationRotation.W.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimationRotation.W.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            poseAnimation.Rotation = poseAnimationRotation;
            // Only the pose and the Id are stored per transform animation.
            transformAnimation.PoseAnimation = poseAnimation;
            transformAnimationElement = transformAnimation;
            transformAnimations.Add(transformAnimationElement);
            }
            obj.TransformAnimations = transformAnimations;
            // Triangulated-pose section. Each record is an Id followed by three joint arrays, for
            // body, left hand and right hand, each with its own count, so a record with no joints
            // takes 28 bytes.
            var triangulatedPoseAnimationCount = reader.ReadUInt64();
            var triangulatedPoseAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.TriangulatedPoseAnimation>();
            for (ulong triangulatedPoseAnimationIndex = 0; triangulatedPoseAnimationIndex < triangulatedPoseAnimationCount; ++triangulatedPoseAnimationIndex)
            {
            global::Brilemex.Serialization.V12.TriangulatedPoseAnimation triangulatedPoseAnimationElement;
            var triangulatedPoseAnimation = new global::Brilemex.Serialization.V12.TriangulatedPoseAnimation();
            triangulatedPoseAnimation.Id = reader.ReadInt32();
            var bodyJointCount = reader.ReadUInt64();
            // Joints are position-only: three curves (X, Y, Z) each, at least 48 bytes per joint.
            // For example, two keyless joints take 96 bytes after the count.
            var bodyAnimation = new global::Brilemex.Serialization.V12.PositionAnimation[bodyJointCount];
            for (ulong bodyJointIndex = 0; bodyJointIndex < bodyJointCount; ++bodyJointIndex)
            {
            var bodyJoint = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Joint X; the joint's index in the array matches its order in the stream.
            bodyJoint.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyJoint.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyJoint.X.keys = keys;
            }
            bodyJoint.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyJoint.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Joint Y starts 16 bytes into the joint when X has no keys.
            bodyJoint.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyJoint.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyJoint.Y.keys = keys;
            }
            bodyJoint.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyJoint.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Joint Z is the last of the joint's three curves. The next joint's X follows, or the
            // left-hand count after the last joint.
            bodyJoint.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            bodyJoint.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            bodyJoint.Z.keys = keys;
            }
            bodyJoint.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyJoint.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            bodyAnimation[bodyJointIndex] = bodyJoint;
            }
            triangulatedPoseAnimation.BodyAnimation = bodyAnimation;
            // The left-hand joint array is read with the same three-curve joint layout; its count
            // may differ from the body's.
            var leftHandJointCount = reader.ReadUInt64();
            var leftHandAnimation = new global::Brilemex.Serialization.V12.PositionAnimation[leftHandJointCount];
            for (ulong leftHandJointIndex = 0; leftHandJointIndex < leftHandJointCount; ++leftHandJointIndex)
            {
            var leftHandJoint = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Left-hand joint X. A joint with 5 keys on each of its three curves takes 3 × (16 +
            // 140) = 468 bytes.
            leftHandJoint.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandJoint.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandJoint.X.keys = keys;
            }
            leftHandJoint.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandJoint.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand joint Y, read through the same branch as every other curve.
            leftHandJoint.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandJoint.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandJoint.Y.keys = keys;
            }
            leftHandJoint.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandJoint.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand joint Z completes the joint.
            leftHandJoint.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            leftHandJoint.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            leftHandJoint.Z.keys = keys;
            }
            leftHandJoint.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandJoint.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            leftHandAnimation[leftHandJointIndex] = leftHandJoint;
            }
            triangulatedPoseAnimation.LeftHandAnimation = leftHandAnimation;
            // The right-hand joint array is the last part of the triangulated record.
            var rightHandJointCount = reader.ReadUInt64();
            var rightHandAnimation = new global::Brilemex.Serialization.V12.PositionAnimation[rightHandJointCount];
            for (ulong rightHandJointIndex = 0; rightHandJointIndex < rightHandJointCount; ++rightHandJointIndex)
            {
            var rightHandJoint = new global::Brilemex.Serialization.V12.PositionAnimation();
            // Right-hand joint X, in the same record format.
            rightHandJoint.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandJoint.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandJoint.X.keys = keys;
            }
            rightHandJoint.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandJoint.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand joint Y. One key here costs 44 bytes.
            rightHandJoint.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandJoint.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandJoint.Y.keys = keys;
            }
            rightHandJoint.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandJoint.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand joint Z. After the last joint comes the next record's Id or the video
            // count.
            rightHandJoint.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            rightHandJoint.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            rightHandJoint.Z.keys = keys;
            }
            rightHandJoint.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandJoint.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            rightHandAnimation[rightHandJointIndex] = rightHandJoint;
            }
            triangulatedPoseAnimation.RightHandAnimation = rightHandAnimation;
            triangulatedPoseAnimationElement = triangulatedPoseAnimation;
            triangulatedPoseAnimations.Add(triangulatedPoseAnimationElement);
            }
            obj.TriangulatedPoseAnimations = triangulatedPoseAnimations;
            // Video section. Each record mixes plain fields, an optional intrinsics preset, a
            // fixed extrinsics matrix, optional landmark data, and three trailing fields.
            var videoAnimationCount = reader.ReadUInt64();
            var videoAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.VideoAnimation>();
            for (ulong videoAnimationIndex = 0; videoAnimationIndex < videoAnimationCount; ++videoAnimationIndex)
            {
            global::Brilemex.Serialization.V12.VideoAnimation videoAnimationElement;
            var videoAnimation = new global::Brilemex.Serialization.V12.VideoAnimation();
            videoAnimation.Id = reader.ReadInt32();
            // The path uses the reader's length-prefixed string format.
            videoAnimation.Path = reader.ReadString();
            // Duration, Width, Height, FrameRate, SyncOffset, Muted and ResolutionIndex follow in
            // this exact order. Together with the Id they take 29 bytes plus the path string.
            videoAnimation.Duration = reader.ReadSingle();
            videoAnimation.Width = reader.ReadInt32();
            videoAnimation.Height = reader.ReadInt32();
            videoAnimation.FrameRate = reader.ReadSingle();
            videoAnimation.SyncOffset = reader.ReadSingle();
            // Muted is one byte; any nonzero byte reads as true.
            videoAnimation.Muted = reader.ReadBoolean();
            videoAnimation.ResolutionIndex = reader.ReadInt32();
            // Presence flag. When false, no preset bytes follow and IntrinsicsCalibrationPreset is
            // null. When true, the preset takes 145 bytes plus its name string.
            if(reader.ReadBoolean())
            {
            var intrinsicsCalibrationPreset = new global::Brilemex.Serialization.V12.IntrinsicsCalibrationPreset();
            // A 3 × 4 matrix of doubles read row by row: M00 to M03, then M10 to M13, then M20 to
            // M23, 96 bytes in all.
            var intrinsicsCalibrationPresetIntrinsicsMatrix = new global::Brilemex.Serialization.V12.IntrinsicsMatrix();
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
            // Five doubles in the order K1, K2, P1, P2, K3, with K3 last, 40 bytes.
            var intrinsicsCalibrationPresetDistortionCoefficients = new global::Brilemex.Serialization.V12.DistortionCoefficients();
            intrinsicsCalibrationPresetDistortionCoefficients.K1 = reader.ReadDouble();
            intrinsicsCalibrationPresetDistortionCoefficients.K2 = reader.ReadDouble();
            intrinsicsCalibrationPresetDistortionCoefficients.P1 = reader.ReadDouble();
            intrinsicsCalibrationPresetDistortionCoefficients.P2 = reader.ReadDouble();
            intrinsicsCalibrationPresetDistortionCoefficients.K3 = reader.ReadDouble();
            intrinsicsCalibrationPreset.DistortionCoefficients = intrinsicsCalibrationPresetDistortionCoefficients;
            // The preset's own Width and Height are stored separately from the video's Width and
            // Height read earlier.
            intrinsicsCalibrationPreset.Width = reader.ReadInt32();
            intrinsicsCalibrationPreset.Height = reader.ReadInt32();
            // The preset name is a length-prefixed string read before the final flag.
            intrinsicsCalibrationPreset.PresetName = reader.ReadString();
            // One byte, nonzero meaning true; it ends the preset.
            intrinsicsCalibrationPreset.IsBuildInPreset = reader.ReadBoolean();
            videoAnimation.IntrinsicsCalibrationPreset = intrinsicsCalibrationPreset;
            }
            else
            {
            videoAnimation.IntrinsicsCalibrationPreset = null;
            }
            // The extrinsics matrix has no presence flag and is always 16 doubles: a 4 × 4 matrix
            // read row by row, 128 bytes.
            var extrinsicsMatrix = new global::Brilemex.Serialization.V12.ExtrinsicsMatrix();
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
            // Second presence flag. Landmark data follows only when it is true; otherwise Mocap is
            // null and the trailing fields come next.
            if(reader.ReadBoolean())
            {
            var mocap = new global::Brilemex.Serialization.V12.EstimatedPoseAnimation();
            // The landmark arrays come in the order body, left hand, right hand, each with its own
            // count.
            var mocapBodyLandmarkCount = reader.ReadUInt64();
            var mocapBodyAnimation = new global::Brilemex.Serialization.V12.LandmarkAnimation[mocapBodyLandmarkCount];
            for (ulong mocapBodyLandmarkIndex = 0; mocapBodyLandmarkIndex < mocapBodyLandmarkCount; ++mocapBodyLandmarkIndex)
            {
            // A landmark is four curves (X, Y, Z and Visibility), at least 64 bytes each.
            var mocapBodyLandmark = new global::Brilemex.Serialization.V12.LandmarkAnimation();
            // Landmark X; like all curves, it is a count, keys, and wrap modes.
            mocapBodyLandmark.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapBodyLandmark.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapBodyLandmark.X.keys = keys;
            }
            mocapBodyLandmark.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapBodyLandmark.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Landmark Y starts 16 bytes into the landmark when X is keyless.
            mocapBodyLandmark.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapBodyLandmark.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapBodyLandmark.Y.keys = keys;
            }
            mocapBodyLandmark.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapBodyLandmark.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Landmark Z. Three keys here take 100 bytes.
            mocapBodyLandmark.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapBodyLandmark.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapBodyLandmark.Z.keys = keys;
            }
            mocapBodyLandmark.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapBodyLandmark.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Visibility is a fourth curve, read exactly like the coordinates; it ends the
            // landmark.
            mocapBodyLandmark.Visibility = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapBodyLandmark.Visibility.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapBodyLandmark.Visibility.keys = keys;
            }
            mocapBodyLandmark.Visibility.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapBodyLandmark.Visibility.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapBodyAnimation[mocapBodyLandmarkIndex] = mocapBodyLandmark;
            }
            mocap.BodyAnimation = mocapBodyAnimation;
            // Left-hand landmarks use the same four-curve layout as the body landmarks.
            var mocapLeftHandLandmarkCount = reader.ReadUInt64();
            var mocapLeftHandAnimation = new global::Brilemex.Serialization.V12.LandmarkAnimation[mocapLeftHandLandmarkCount];
            for (ulong mocapLeftHandLandmarkIndex = 0; mocapLeftHandLandmarkIndex < mocapLeftHandLandmarkCount; ++mocapLeftHandLandmarkIndex)
            {
            var mocapLeftHandLandmark = new global::Brilemex.Serialization.V12.LandmarkAnimation();
            // Left-hand landmark X. Three keyless landmarks here take 3 × 64 = 192 bytes after the
            // count.
            mocapLeftHandLandmark.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapLeftHandLandmark.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapLeftHandLandmark.X.keys = keys;
            }
            mocapLeftHandLandmark.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapLeftHandLandmark.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand landmark Y; its key count is independent of X's.
            mocapLeftHandLandmark.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapLeftHandLandmark.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapLeftHandLandmark.Y.keys = keys;
            }
            mocapLeftHandLandmark.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapLeftHandLandmark.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Left-hand landmark Z, the last coordinate curve before Visibility.
            mocapLeftHandLandmark.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapLeftHandLandmark.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapLeftHandLandmark.Z.keys = keys;
            }
            mocapLeftHandLandmark.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapLeftHandLandmark.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Visibility closes each left-hand landmark; the next landmark's X count follows.
            mocapLeftHandLandmark.Visibility = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapLeftHandLandmark.Visibility.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapLeftHandLandmark.Visibility.keys = keys;
            }
            mocapLeftHandLandmark.Visibility.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapLeftHandLandmark.Visibility.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapLeftHandAnimation[mocapLeftHandLandmarkIndex] = mocapLeftHandLandmark;
            }
            mocap.LeftHandAnimation = mocapLeftHandAnimation;
            // The right-hand landmarks complete the optional landmark block.
            var mocapRightHandLandmarkCount = reader.ReadUInt64();
            var mocapRightHandAnimation = new global::Brilemex.Serialization.V12.LandmarkAnimation[mocapRightHandLandmarkCount];
            for (ulong mocapRightHandLandmarkIndex = 0; mocapRightHandLandmarkIndex < mocapRightHandLandmarkCount; ++mocapRightHandLandmarkIndex)
            {
            var mocapRightHandLandmark = new global::Brilemex.Serialization.V12.LandmarkAnimation();
            // Right-hand landmark X; its array index equals its position in the stream.
            mocapRightHandLandmark.X = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapRightHandLandmark.X.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapRightHandLandmark.X.keys = keys;
            }
            mocapRightHandLandmark.X.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapRightHandLandmark.X.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand landmark Y. Two keys here take 72 bytes.
            mocapRightHandLandmark.Y = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapRightHandLandmark.Y.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapRightHandLandmark.Y.keys = keys;
            }
            mocapRightHandLandmark.Y.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapRightHandLandmark.Y.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand landmark Z, read through the same branch as all other curves.
            mocapRightHandLandmark.Z = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapRightHandLandmark.Z.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapRightHandLandmark.Z.keys = keys;
            }
            mocapRightHandLandmark.Z.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapRightHandLandmark.Z.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            // Right-hand landmark visibility. After the last landmark, the video record's trailing
            // fields follow.
            mocapRightHandLandmark.Visibility = new UnityEngine.AnimationCurve();
            if(sz == 28)
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            if(keys.Length > 0)
            {
            byte[] keyBytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            fixed (void* keysPtr = &keys[0])
            {
            Marshal.Copy(keyBytes, 0, new IntPtr(keysPtr), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
            }
            }
            mocapRightHandLandmark.Visibility.keys = keys;
            }
            else
            {
            var keyCount = reader.ReadUInt64();
            var keys = new UnityEngine.Keyframe[keyCount];
            for (ulong keyIndex = 0; keyIndex < keyCount; ++keyIndex)
            {
            var key = new UnityEngine.Keyframe();
            key.time = reader.ReadSingle();
            key.value = reader.ReadSingle();
            key.inTangent = reader.ReadSingle();
            key.outTangent = reader.ReadSingle();
            key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
            key.inWeight = reader.ReadSingle();
            key.outWeight = reader.ReadSingle();
            keys[keyIndex] = key;
            }
            mocapRightHandLandmark.Visibility.keys = keys;
            }
            mocapRightHandLandmark.Visibility.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapRightHandLandmark.Visibility.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            mocapRightHandAnimation[mocapRightHandLandmarkIndex] = mocapRightHandLandmark;
            }
            mocap.RightHandAnimation = mocapRightHandAnimation;
            videoAnimation.Mocap = mocap;
            }
            else
            {
            videoAnimation.Mocap = null;
            }
            // Rotation, FlippedX and FlippedY end every video record, whether or not the optional
            // blocks were present, and take 6 bytes.
            videoAnimation.Rotation = reader.ReadInt32();
            videoAnimation.FlippedX = reader.ReadBoolean();
            videoAnimation.FlippedY = reader.ReadBoolean();
            videoAnimationElement = videoAnimation;
            videoAnimations.Add(videoAnimationElement);
            }
            obj.VideoAnimations = videoAnimations;
            // A single int32 sits between the video list and the Brilemex count, outside any list.
            obj.NextAvailableTakeNumber = reader.ReadInt32();
            // Brilemex section. Each entry holds offsets, blend shape remapping, eye remap ranges,
            // per-bone offsets and a final flag.
            var brilemexCount = reader.ReadUInt64();
            var brilemexs = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Brilemex>();
            for (ulong brilemexIndex = 0; brilemexIndex < brilemexCount; ++brilemexIndex)
            {
            global::Brilemex.Serialization.V12.Brilemex brilemexElement;
            var brilemex = new global::Brilemex.Serialization.V12.Brilemex();
            brilemex.Id = reader.ReadInt32();
            brilemex.Path = reader.ReadString();
            // A Vector3 read as x, y, z floats, 12 bytes.
            var footOffset = new UnityEngine.Vector3();
            footOffset.x = reader.ReadSingle();
            footOffset.y = reader.ReadSingle();
            footOffset.z = reader.ReadSingle();
            brilemex.FootOffset = footOffset;
            // A Quaternion read as x, y, z, w floats and stored as read; it is not normalized
            // here.
            var rotationOffset = new UnityEngine.Quaternion();
            rotationOffset.x = reader.ReadSingle();
            rotationOffset.y = reader.ReadSingle();
            rotationOffset.z = reader.ReadSingle();
            rotationOffset.w = reader.ReadSingle();
            brilemex.RotationOffset = rotationOffset;
            // Remapping entries are a name string followed by two floats, MinRemapping then
            // MaxRemapping. The list keeps stream order and repeated names.
            var remappingCount = reader.ReadUInt64();
            var appleNameToBlendShapeRemapping = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.RemappingBlendShapeApple>();
            for (ulong remappingIndex = 0; remappingIndex < remappingCount; ++remappingIndex)
            {
            global::Brilemex.Serialization.V12.RemappingBlendShapeApple remappingElement;
            var remapping = new global::Brilemex.Serialization.V12.RemappingBlendShapeApple();
            remapping.AppleName = reader.ReadString();
            remapping.MinRemapping = reader.ReadSingle();
            remapping.MaxRemapping = reader.ReadSingle();
            remappingElement = remapping;
            appleNameToBlendShapeRemapping.Add(remappingElement);
            }
            brilemex.AppleNameToBlendShapeRemapping = appleNameToBlendShapeRemapping;
            // Each eye remap is four floats in the order MinVertical, MaxVertical, MinHorizontal,
            // MaxHorizontal, left eye first, 16 bytes each.
            var leftEyeRemapValues = new global::Brilemex.Serialization.V12.EyeRemapValues();
            leftEyeRemapValues.MinVertical = reader.ReadSingle();
            leftEyeRemapValues.MaxVertical = reader.ReadSingle();
            leftEyeRemapValues.MinHorizontal = reader.ReadSingle();
            leftEyeRemapValues.MaxHorizontal = reader.ReadSingle();
            brilemex.LeftEyeRemapValues = leftEyeRemapValues;
            var rightEyeRemapValues = new global::Brilemex.Serialization.V12.EyeRemapValues();
            rightEyeRemapValues.MinVertical = reader.ReadSingle();
            rightEyeRemapValues.MaxVertical = reader.ReadSingle();
            rightEyeRemapValues.MinHorizontal = reader.ReadSingle();
            rightEyeRemapValues.MaxHorizontal = reader.ReadSingle();
            brilemex.RightEyeRemapValues = rightEyeRemapValues;
            // Pose offsets become a dictionary keyed by bone. Each entry is an int32 bone followed
            // by three floats, 16 bytes, so two entries take 40 bytes including the count.
            var poseOffsetCount = reader.ReadUInt64();
            var poseOffsets = new System.Collections.Generic.Dictionary<UnityEngine.HumanBodyBones, UnityEngine.Vector3>();
            for (ulong poseOffsetIndex = 0; poseOffsetIndex < poseOffsetCount; ++poseOffsetIndex)
            {
            UnityEngine.HumanBodyBones bone = new UnityEngine.HumanBodyBones();
            UnityEngine.Vector3 offset;
            // The bone number is cast to HumanBodyBones without checking that it names a defined
            // bone.
            bone = (UnityEngine.HumanBodyBones)reader.ReadInt32();
            // Object initializer members run in textual order, so x, y and z are read in that
            // order from the stream.
            offset = new UnityEngine.Vector3
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle()
            };
            // Dictionary.Add throws ArgumentException for a key that is already present, so each
            // bone may appear at most once per entry; a repeat ends the whole read.
            poseOffsets.Add(bone, offset);
            }
            brilemex.PoseOffsets = poseOffsets;
            // A single byte ends the entry; nonzero means true.
            brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
            brilemexElement = brilemex;
            brilemexs.Add(brilemexElement);
            }
            obj.Brilemexs = brilemexs;
            // Takes hold a name, an optional Brilemex id, recording settings, an animation bundle
            // of ids, optional In and Out, timing and calibration fields, and mocap intervals.
            var takeCount = reader.ReadUInt64();
            var takes = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Take>();
            for (ulong takeIndex = 0; takeIndex < takeCount; ++takeIndex)
            {
            global::Brilemex.Serialization.V12.Take takeElement;
            var take = new global::Brilemex.Serialization.V12.Take();
            take.Id = reader.ReadInt32();
            take.Name = reader.ReadString();
            // Optional id: a flag byte, then four bytes only when the flag is true, so it costs 1
            // or 5 bytes.
            if(reader.ReadBoolean())
            {
            take.BrilemexId = reader.ReadInt32();
            }
            else
            {
            take.BrilemexId = null;
            }
            // Recording settings are three flag bytes, a bone count, and one byte per bone flag.
            // For 3 bones that is 3 + 8 + 3 = 14 bytes.
            var recordingSettings = new global::Brilemex.Serialization.V12.RecordingSettings();
            recordingSettings.Facial = reader.ReadBoolean();
            recordingSettings.LipSync = reader.ReadBoolean();
            recordingSettings.Audio = reader.ReadBoolean();
            var recordingSettingsHumanBoneCount = reader.ReadUInt64();
            var recordingSettingsHumanBones = new bool[recordingSettingsHumanBoneCount];
            // Buffer.BlockCopy copies raw bytes into the bool array, one byte per element, so the
            // bytes 01 00 01 give true, false, true. The count is cast to int for both the read
            // and the copy.
            Buffer.BlockCopy(reader.ReadBytes((int)recordingSettingsHumanBoneCount), 0, recordingSettingsHumanBones, 0, (int)recordingSettingsHumanBoneCount);
            recordingSettings.HumanBones = recordingSettingsHumanBones;
            take.RecordingSettings = recordingSettings;
            // The bundle holds six optional int ids, each a flag plus 4 bytes when present, then a
            // list of video ids. With nothing present and no video ids it takes 6 + 8 = 14 bytes;
            // with all six present and two video ids it takes 30 + 8 + 8 = 46.
            var animationBundle = new global::Brilemex.Serialization.V12.AnimationBundle();
            if(reader.ReadBoolean())
            {
            animationBundle.HumanAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundle.HumanAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundle.FacialAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundle.FacialAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundle.LipSyncAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundle.LipSyncAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundle.AudioClipAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundle.AudioClipAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundle.TransformAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundle.TransformAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundle.TriangulatedPoseAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundle.TriangulatedPoseAnimationId = null;
            }
            // Video ids form a list, not an optional value: a count, then four bytes per id.
            var animationBundleVideoAnimationIdCount = reader.ReadUInt64();
            var animationBundleVideoAnimationIds = new System.Collections.Generic.List<int>();
            for (ulong animationBundleVideoAnimationIdIndex = 0; animationBundleVideoAnimationIdIndex < animationBundleVideoAnimationIdCount; ++animationBundleVideoAnimationIdIndex)
            {
            int animationBundleVideoAnimationIdElement;
            animationBundleVideoAnimationIdElement = reader.ReadInt32();
            animationBundleVideoAnimationIds.Add(animationBundleVideoAnimationIdElement);
            }
            animationBundle.VideoAnimationIds = animationBundleVideoAnimationIds;
            take.AnimationBundle = animationBundle;
            // In and Out are optional floats of 1 or 5 bytes each; a false flag leaves them null
            // rather than zero.
            if(reader.ReadBoolean())
            {
            take.In = reader.ReadSingle();
            }
            else
            {
            take.In = null;
            }
            if(reader.ReadBoolean())
            {
            take.Out = reader.ReadSingle();
            }
            else
            {
            take.Out = null;
            }
            // CurrentTime is not optional and always takes four bytes.
            take.CurrentTime = reader.ReadSingle();
            if(reader.ReadBoolean())
            {
            // The int32 is cast to TakeVideoAnimationType without checking that it names a defined
            // member.
            take.TakeVideoAnimationType = (global::Brilemex.Serialization.V12.TakeVideoAnimationType)reader.ReadInt32();
            }
            else
            {
            take.TakeVideoAnimationType = null;
            }
            if(reader.ReadBoolean())
            {
            take.CalibrationTakeReferenceId = reader.ReadInt32();
            }
            else
            {
            take.CalibrationTakeReferenceId = null;
            }
            // CurrentLensPreset is a plain string, not behind a flag, so its length prefix is
            // always read.
            take.CurrentLensPreset = reader.ReadString();
            // Intervals are Start then End floats, 8 bytes each, kept in stream order with no
            // check that Start comes before End.
            var intervalCount = reader.ReadUInt64();
            var humanMotionFromMocap = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Interval>();
            for (ulong intervalIndex = 0; intervalIndex < intervalCount; ++intervalIndex)
            {
            global::Brilemex.Serialization.V12.Interval intervalElement;
            var interval = new global::Brilemex.Serialization.V12.Interval();
            interval.Start = reader.ReadSingle();
            interval.End = reader.ReadSingle();
            intervalElement = interval;
            humanMotionFromMocap.Add(intervalElement);
            }
            take.HumanMotionFromMocap = humanMotionFromMocap;
            takeElement = take;
            takes.Add(takeElement);
            }
            obj.Takes = takes;
            // The timeline is a single object, not a list, and it is the last part of the stream.
            var timeline = new global::Brilemex.Serialization.V12.Timeline();
            // Each track is a name, a clip list, and then the Sampling, Locked and Visible flags
            // after the clips.
            var timelineTrackCount = reader.ReadUInt64();
            var timelineTracks = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Track>();
            for (ulong timelineTrackIndex = 0; timelineTrackIndex < timelineTrackCount; ++timelineTrackIndex)
            {
            global::Brilemex.Serialization.V12.Track timelineTrackElement;
            var timelineTrack = new global::Brilemex.Serialization.V12.Track();
            timelineTrack.Name = reader.ReadString();
            // Clips are the most complex timeline data: identity and crop times, recording
            // settings, five filter lists, a take reference, an optional sample bundle, an
            // optional Brilemex id, a start time, and group ids.
            var clipCount = reader.ReadUInt64();
            var clips = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.Clip>();
            for (ulong clipIndex = 0; clipIndex < clipCount; ++clipIndex)
            {
            global::Brilemex.Serialization.V12.Clip clipElement;
            var clip = new global::Brilemex.Serialization.V12.Clip();
            clip.Id = reader.ReadInt32();
            clip.Name = reader.ReadString();
            // CroppedStart and CroppedEnd are plain floats, read in that order.
            clip.CroppedStart = reader.ReadSingle();
            clip.CroppedEnd = reader.ReadSingle();
            // This uses the same recording settings layout as in takes: three flags, a bone count,
            // and one byte per bone.
            var recordingSettings = new global::Brilemex.Serialization.V12.RecordingSettings();
            recordingSettings.Facial = reader.ReadBoolean();
            recordingSettings.LipSync = reader.ReadBoolean();
            recordingSettings.Audio = reader.ReadBoolean();
            var recordingSettingsHumanBoneCount = reader.ReadUInt64();
            var recordingSettingsHumanBones = new bool[recordingSettingsHumanBoneCount];
            Buffer.BlockCopy(reader.ReadBytes((int)recordingSettingsHumanBoneCount), 0, recordingSettingsHumanBones, 0, (int)recordingSettingsHumanBoneCount);
            recordingSettings.HumanBones = recordingSettingsHumanBones;
            clip.RecordingSettings = recordingSettings;
            // Five filter lists follow in a fixed order: keyframe reduction, lip sync, median,
            // one-euro and foot sliding. Each has its own count, even when it is zero.
            var keyframeReductionFilterCount = reader.ReadUInt64();
            var keyframeReductionFilters = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.KeyframeReductionFilter>();
            for (ulong keyframeReductionFilterIndex = 0; keyframeReductionFilterIndex < keyframeReductionFilterCount; ++keyframeReductionFilterIndex)
            {
            global::Brilemex.Serialization.V12.KeyframeReductionFilter keyframeReductionFilterElement;
            var keyframeReductionFilter = new global::Brilemex.Serialization.V12.KeyframeReductionFilter();
            // A keyframe reduction filter is one float, 4 bytes.
            keyframeReductionFilter.ReductionAmount = reader.ReadSingle();
            keyframeReductionFilterElement = keyframeReductionFilter;
            keyframeReductionFilters.Add(keyframeReductionFilterElement);
            }
            clip.KeyframeReductionFilters = keyframeReductionFilters;
            // Lip-sync filters carry no data: a count of 3 adds three default filters and consumes
            // only the eight count bytes.
            var lipSyncFilterCount = reader.ReadUInt64();
            var lipSyncFilters = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.LipSyncFilter>();
            for (ulong lipSyncFilterIndex = 0; lipSyncFilterIndex < lipSyncFilterCount; ++lipSyncFilterIndex)
            {
            global::Brilemex.Serialization.V12.LipSyncFilter lipSyncFilterElement;
            var lipSyncFilter = new global::Brilemex.Serialization.V12.LipSyncFilter();
            lipSyncFilterElement = lipSyncFilter;
            lipSyncFilters.Add(lipSyncFilterElement);
            }
            clip.LipSyncFilters = lipSyncFilters;
            var medianFilterCount = reader.ReadUInt64();
            var medianFilters = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.MedianFilter>();
            for (ulong medianFilterIndex = 0; medianFilterIndex < medianFilterCount; ++medianFilterIndex)
            {
            global::Brilemex.Serialization.V12.MedianFilter medianFilterElement;
            var medianFilter = new global::Brilemex.Serialization.V12.MedianFilter();
            // Each median filter is one unsigned 32-bit WindowSize.
            medianFilter.WindowSize = reader.ReadUInt32();
            medianFilterElement = medianFilter;
            medianFilters.Add(medianFilterElement);
            }
            clip.MedianFilters = medianFilters;
            var oneEuroFilterCount = reader.ReadUInt64();
            var oneEuroFilters = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.OneEuroFilter>();
            for (ulong oneEuroFilterIndex = 0; oneEuroFilterIndex < oneEuroFilterCount; ++oneEuroFilterIndex)
            {
            global::Brilemex.Serialization.V12.OneEuroFilter oneEuroFilterElement;
            var oneEuroFilter = new global::Brilemex.Serialization.V12.OneEuroFilter();
            // A one-euro filter is 20 bytes: an int32 body part cast to BodyPart without a range
            // check, then Frequency, MinimumCutoffFrequency, Beta and CutoffForDerivative as
            // floats.
            oneEuroFilter.BodyPart = (global::Brilemex.Serialization.V12.BodyPart)reader.ReadInt32();
            oneEuroFilter.Frequency = reader.ReadSingle();
            oneEuroFilter.MinimumCutoffFrequency = reader.ReadSingle();
            oneEuroFilter.Beta = reader.ReadSingle();
            oneEuroFilter.CutoffForDerivative = reader.ReadSingle();
            oneEuroFilterElement = oneEuroFilter;
            oneEuroFilters.Add(oneEuroFilterElement);
            }
            clip.OneEuroFilters = oneEuroFilters;
            var removeFootSlidingFilterCount = reader.ReadUInt64();
            var removeFootSlidingFilters = new System.Collections.Generic.List<global::Brilemex.Serialization.V12.RemoveFootSlidingFilter>();
            for (ulong removeFootSlidingFilterIndex = 0; removeFootSlidingFilterIndex < removeFootSlidingFilterCount; ++removeFootSlidingFilterIndex)
            {
            global::Brilemex.Serialization.V12.RemoveFootSlidingFilter removeFootSlidingFilterElement;
            var removeFootSlidingFilter = new global::Brilemex.Serialization.V12.RemoveFootSlidingFilter();
            // Foot sliding filters are two floats, Threshold then Offset, 8 bytes.
            removeFootSlidingFilter.Threshold = reader.ReadSingle();
            removeFootSlidingFilter.Offset = reader.ReadSingle();
            removeFootSlidingFilterElement = removeFootSlidingFilter;
            removeFootSlidingFilters.Add(removeFootSlidingFilterElement);
            }
            clip.RemoveFootSlidingFilters = removeFootSlidingFilters;
            // TakeReferenceId is a plain int32, not behind a presence flag, unlike BrilemexId
            // below.
            clip.TakeReferenceId = reader.ReadInt32();
            // A flag decides whether a whole animation bundle follows. Its layout matches the
            // take's bundle: six optional ids and a list of video ids.
            if(reader.ReadBoolean())
            {
            var animationBundleSample = new global::Brilemex.Serialization.V12.AnimationBundle();
            if(reader.ReadBoolean())
            {
            animationBundleSample.HumanAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundleSample.HumanAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundleSample.FacialAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundleSample.FacialAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundleSample.LipSyncAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundleSample.LipSyncAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundleSample.AudioClipAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundleSample.AudioClipAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundleSample.TransformAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundleSample.TransformAnimationId = null;
            }
            if(reader.ReadBoolean())
            {
            animationBundleSample.TriangulatedPoseAnimationId = reader.ReadInt32();
            }
            else
            {
            animationBundleSample.TriangulatedPoseAnimationId = null;
            }
            var animationBundleSampleVideoAnimationIdCount = reader.ReadUInt64();
            var animationBundleSampleVideoAnimationIds = new System.Collections.Generic.List<int>();
            for (ulong animationBundleSampleVideoAnimationIdIndex = 0; animationBundleSampleVideoAnimationIdIndex < animationBundleSampleVideoAnimationIdCount; ++animationBundleSampleVideoAnimationIdIndex)
            {
            int animationBundleSampleVideoAnimationIdElement;
            animationBundleSampleVideoAnimationIdElement = reader.ReadInt32();
            animationBundleSampleVideoAnimationIds.Add(animationBundleSampleVideoAnimationIdElement);
            }
            animationBundleSample.VideoAnimationIds = animationBundleSampleVideoAnimationIds;
            clip.AnimationBundleSample = animationBundleSample;
            }
            else
            {
            // With a false flag the sample bundle is null, and the next bytes are BrilemexId's
            // flag.
            clip.AnimationBundleSample = null;
            }
            if(reader.ReadBoolean())
            {
            clip.BrilemexId = reader.ReadInt32();
            }
            else
            {
            clip.BrilemexId = null;
            }
            // Begin is a plain float read after BrilemexId.
            clip.Begin = reader.ReadSingle();
            // Group ids are a count followed by int32 values, stored in stream order with
            // duplicates kept.
            var groupIdCount = reader.ReadUInt64();
            var groupIds = new System.Collections.Generic.List<int>();
            for (ulong groupIdIndex = 0; groupIdIndex < groupIdCount; ++groupIdIndex)
            {
            int groupIdElement;
            groupIdElement = reader.ReadInt32();
            groupIds.Add(groupIdElement);
            }
            clip.GroupIds = groupIds;
            clipElement = clip;
            clips.Add(clipElement);
            }
            timelineTrack.Clips = clips;
            // The three track flags come after all clips, one byte each.
            timelineTrack.Sampling = reader.ReadBoolean();
            timelineTrack.Locked = reader.ReadBoolean();
            timelineTrack.Visible = reader.ReadBoolean();
            timelineTrackElement = timelineTrack;
            timelineTracks.Add(timelineTrackElement);
            }
            timeline.Tracks = timelineTracks;
            // The timeline's CurrentTime is a plain float; the In and Out after it are optional, 1
            // or 5 bytes each.
            timeline.CurrentTime = reader.ReadSingle();
            if(reader.ReadBoolean())
            {
            timeline.In = reader.ReadSingle();
            }
            else
            {
            timeline.In = null;
            }
            if(reader.ReadBoolean())
            {
            timeline.Out = reader.ReadSingle();
            }
            else
            {
            timeline.Out = null;
            }
            obj.Timeline = timeline;
            // The reader is left just past the timeline's Out field. No check is made for
            // remaining bytes, so any trailing data is left unread.
            return obj;
        }
    }
}
