/*
 * Rebuilds a V29 SerializedProject from a binary stream by reading every field in one fixed
 * sequence. The byte layout is defined only by the order of the reader calls below, so it must
 * match whatever wrote the data. The method reads the sections in turn: header, then human,
 * facial, lip-sync, audio, world-pose and video animations. After those come the next take number,
 * Brilemex entries, takes, timeline tracks with their clips, two texture lists and an optional
 * directional light. Collections are a UInt64 count followed by their elements, and optional
 * values are a Boolean flag followed by the value only when set. Every animation curve goes
 * through one of two interchangeable decoders, chosen once from the measured Keyframe size.
 */
using System;
using System.IO;

using Brilemex.Serialization.V29;

using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

using static System.Runtime.CompilerServices.Unsafe;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        #region Deserialization

        /// <summary>
        /// Reads a V29 SerializedProject from a BinaryReader.
        /// </summary>
        private static SerializedProject ReadProjectV29(BinaryReader reader)
        {
            // Measured once and reused by every curve decoder in the method. Unsafe.SizeOf gives
            // the size of the Keyframe struct in memory. The per-field path shows that each stored
            // keyframe is seven 4-byte fields, 28 bytes in all. Only when the struct is also 28
            // bytes can a run of stored records be copied straight over a Keyframe array. Any
            // other size routes every curve through the slower per-field reads.
            var keyframeSize = SizeOf<Keyframe>();
            // The warning is logged only in player builds; in the editor a mismatched size falls
            // back to the per-field path without logging. Loading continues in both cases, because
            // both decoders consume exactly the same bytes and only their speed differs.
            if (!Application.isEditor && keyframeSize != 28) {
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            // Every read from here on advances the shared reader, and the fields are assigned
            // strictly in stream order. Moving, adding or removing any single read shifts every
            // byte after it and corrupts the rest of the project.
            var project = new SerializedProject();

            // The project frame rate is two Int32 values, numerator then denominator. Object
            // initializers evaluate in textual order, so the property order here is the stream
            // order. For example, stored values 30000 and 1001 give a rate of 30000/1001. A zero
            // denominator is accepted as read.
            project.FrameRate = new Rational
            {
                Numerator = reader.ReadInt32(),
                Denominator = reader.ReadInt32(),
            };
            // The application name and timestamp use BinaryReader's length-prefixed string format,
            // so each read consumes its length prefix plus the encoded characters. The timestamp
            // stays as text; nothing here parses it into a date type.
            project.LastSavedByApplicationName = reader.ReadString();
            project.LastSavedTimestamp = reader.ReadString();

            // Section counts are UInt64 throughout. A count of zero gives an empty list and moves
            // straight on to the facial section's count. The list grows through Add, so the stored
            // count is used only as a loop bound, not as a capacity.
            var humanAnimationsCount = reader.ReadUInt64();
            var humanAnimations = new System.Collections.Generic.List<HumanAnimation>();
            // Each human record is an Int32 id, a counted array of muscle curves, then five pose
            // blocks: Body, LeftFoot, RightFoot, LeftHand, RightHand. With no muscles and every
            // curve empty, one record takes 4 + 8 + 5 × 120 = 612 bytes.
            for (ulong i = 0; i < humanAnimationsCount; i++) {
                // The id is read before the muscle count. The record is filled in place as reading
                // proceeds and is added to the list only once all five poses are complete.
                var humanAnimation = new HumanAnimation { Id = reader.ReadInt32() };

                // The muscle count sizes the array directly, so Muscles ends up with exactly that
                // many curves, each at the same index it had in the stream. A count of zero gives
                // an empty array and the pose blocks start right after the count.
                var musclesCount = reader.ReadUInt64();
                var muscles = new AnimationCurve[musclesCount];
                for (ulong j = 0; j < musclesCount; j++) {
                    // The curve object is created before its keys are known, because its keys and
                    // its two wrap modes are assigned by separate reads below.
                    muscles[j] = new AnimationCurve();
                    // Fast path, taken only when the in-memory Keyframe is 28 bytes wide like a
                    // stored record, so all keyframes of this curve can be moved in one copy
                    // instead of seven reads per key.
                    if (keyframeSize == 28) {
                        // The UInt64 keyframe count is read inside the array-size expression.
                        // These are the same 8 bytes the per-field branch reads into
                        // keyframesCount, so the stream position after this read is identical on
                        // both paths.
                        var keyframes = new Keyframe[reader.ReadUInt64()];
                        // A curve with zero keyframes stores only its count, so the read and the
                        // copy are skipped and an empty array is assigned. Pinning an empty array
                        // with fixed yields a null pointer, which this guard keeps away from
                        // Marshal.Copy.
                        if (keyframes.Length > 0) {
                            // The length is keyframes.Length × 28: for 3 keyframes this reads 84
                            // bytes in one call. If the stream ends early, ReadBytes returns a
                            // shorter array, and the copy below asks for the full length, so it
                            // throws.
                            var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                            // The fixed statement pins the array, so the garbage collector cannot
                            // move it while Marshal.Copy writes through the raw pointer. The bytes
                            // fill the struct in memory order. That order must be time, value,
                            // inTangent, outTangent, weightedMode, inWeight, outWeight, the same
                            // order the per-field branch reads.
                            unsafe {
                                fixed (void* ptr = keyframes)
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr),
                                        keyframes.Length * SizeOf<Keyframe>());
                            }
                        }

                        // The whole array is assigned to keys in one step, so the curve gets every
                        // keyframe at once.
                        muscles[j].keys = keyframes;
                    }
                    else {
                        // Per-field path for any other Keyframe size. It reads the count, then
                        // each record field by field, consuming the same 8 + 28 × n bytes as the
                        // bulk copy. Data written once therefore loads the same way whichever path
                        // the running build takes.
                        var keyframesCount = reader.ReadUInt64();
                        var keyframes = new Keyframe[keyframesCount];
                        for (ulong k = 0; k < keyframesCount; k++) {
                            // Seven reads per key, fixed by the initializer's textual order: four
                            // floats, the weighted mode as an Int32, then the in and out weights.
                            // The WeightedMode cast does not check its range, so an unknown
                            // integer is kept as an undefined enum value.
                            keyframes[k] = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }

                        // Assigned exactly as in the fast branch, so code that reads Muscles
                        // cannot tell which decoder ran.
                        muscles[j].keys = keyframes;
                    }

                    // Every curve ends with two Int32 wrap modes, pre then post, read after the
                    // keys on both paths. An empty curve therefore costs 8 + 8 = 16 bytes, and one
                    // with n keys costs 16 + 28n; for n = 3 that is 100 bytes. Neither cast
                    // validates the integer.
                    muscles[j].preWrapMode = (WrapMode)reader.ReadInt32();
                    muscles[j].postWrapMode = (WrapMode)reader.ReadInt32();
                }

                // Muscles is assigned once the loop has filled every slot, and before any pose
                // data is read.
                humanAnimation.Muscles = muscles;
                // Only Position.X and Rotation.X exist when this block is created. Y, Z and W are
                // each created just before their own reads, so the pose is complete only after all
                // seven of its curves have been decoded.
                humanAnimation.Body = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // Body Position.X is the first of the seven Body curves and starts right after the
                // last muscle curve's post wrap mode. It uses the same count-then-records decoder
                // as the muscles.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        // The read length is the stored count × 28. For a Body X curve of 10 keys
                        // this reads 280 bytes, following the 8-byte count already consumed.
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            // Pinned for the duration of the copy only; once the fixed block ends,
                            // the array can move again and keeps the copied values.
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Position.X. It reads the count, then seven values
                    // per key, and leaves the reader where the fast branch would.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        // Same field order as the muscle keys: time, value, the two tangents, the
                        // weighted mode as an Int32, then the two weights.
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Position.X.keys = keyframes;
                }

                // The X wrap modes come straight after its keys, so the next 8 bytes after them
                // are the Y curve's keyframe count.
                humanAnimation.Body.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // Y must be created before its keys are assigned; setting keys on a null curve
                // reference would throw NullReferenceException. This line therefore stays ahead of
                // the reads below.
                humanAnimation.Body.Position.Y = new AnimationCurve();
                // Body Position.Y is decoded exactly like X. It starts at its UInt64 count, which
                // immediately follows X's two wrap modes.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        // A 4-key Y curve means 112 bytes are read here, copied straight over the
                        // pinned array.
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Position.Y. The stream consumed matches the fast
                    // branch byte for byte.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Position.Y.keys = keyframes;
                }

                // Y wrap modes end the second position curve; the reader now sits at the Z curve's
                // keyframe count.
                humanAnimation.Body.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // Z is created just in time like Y, because the initializer above only built X.
                humanAnimation.Body.Position.Z = new AnimationCurve();
                // Body Position.Z uses the same two-branch decoder; an empty Z consumes only its
                // count and later its wrap modes.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Position.Z.keys = keyframes;
                }

                // Z's pre and post wrap modes end the three position curves of the Body block.
                humanAnimation.Body.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // After the position curves come two Int32 enums, axis convention then chirality.
                // They belong to the position part only; rotation parts carry no such pair. Both
                // casts accept any integer, so unknown values pass through unchanged.
                humanAnimation.Body.Position.System = (AxisConvention)reader.ReadInt32();
                humanAnimation.Body.Position.Chirality = (Chirality)reader.ReadInt32();

                // Body Rotation.X was created in the block initializer, so unlike Y, Z and W no
                // new curve is made before its keys are read.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        // Raw read for Rotation.X: 2 keys take 56 bytes, 0 keys skip this branch
                        // entirely.
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Rotation.X. Its count variable is spelled
                    // keyframeCount but is used the same way as keyframesCount everywhere else.
                    var keyframeCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframeCount];
                    for (ulong j = 0; j < keyframeCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Rotation.X.keys = keyframes;
                }

                // Rotation.X wrap modes; this curve has used 16 + 28n bytes in total.
                humanAnimation.Body.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // Rotation is stored as four separate scalar curves X, Y, Z and W, each decoded on
                // its own. Nothing here normalizes the values that the four curves produce
                // together.
                humanAnimation.Body.Rotation.Y = new AnimationCurve();
                // Body Rotation.Y keys follow directly after X's post wrap mode.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Rotation.Y.keys = keyframes;
                }

                humanAnimation.Body.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // Rotation.Z is created and decoded the same way as Y.
                humanAnimation.Body.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Rotation.Z.keys = keyframes;
                }

                humanAnimation.Body.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // W is the last of the seven Body curves. If all seven are empty, the Body block
                // is 7 × 16 + 2 × 4 = 120 bytes, counting the axis and chirality pair.
                humanAnimation.Body.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.Body.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for Body Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.Body.Rotation.W.keys = keyframes;
                }

                // These two wrap modes are the last reads of the Body block; the next 8 bytes are
                // LeftFoot's Position.X count.
                humanAnimation.Body.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.Body.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot is the second of five pose blocks, with the same 120-byte minimum
                // layout as Body. A fresh PoseAnimation is built, so no curve object is shared
                // between poses.
                humanAnimation.LeftFoot = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // LeftFoot Position.X count begins right after Body Rotation.W's post wrap mode.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        // For 5 keys the copy reads 140 bytes for this curve.
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Position.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Position.X.keys = keyframes;
                }

                humanAnimation.LeftFoot.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot Position.Y is created before use, as in Body.
                humanAnimation.LeftFoot.Position.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Position.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Position.Y.keys = keyframes;
                }

                humanAnimation.LeftFoot.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot Position.Z is the last position curve of this pose.
                humanAnimation.LeftFoot.Position.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Position.Z.keys = keyframes;
                }

                humanAnimation.LeftFoot.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot axis convention and chirality sit between position Z and rotation X,
                // exactly as in Body.
                humanAnimation.LeftFoot.Position.System = (AxisConvention)reader.ReadInt32();
                humanAnimation.LeftFoot.Position.Chirality = (Chirality)reader.ReadInt32();

                // LeftFoot Rotation.X already exists from the initializer, so its keys are read
                // without creating a curve.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Rotation.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Rotation.X.keys = keyframes;
                }

                humanAnimation.LeftFoot.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot Rotation.Y is created immediately before it is decoded.
                humanAnimation.LeftFoot.Rotation.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Rotation.Y.keys = keyframes;
                }

                humanAnimation.LeftFoot.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot Rotation.Z.
                humanAnimation.LeftFoot.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Rotation.Z.keys = keyframes;
                }

                humanAnimation.LeftFoot.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftFoot Rotation.W is the final curve of this pose.
                humanAnimation.LeftFoot.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftFoot.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftFoot Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftFoot.Rotation.W.keys = keyframes;
                }

                // End of LeftFoot. A foot block with one 3-key curve and six empty ones takes 120
                // + 84 = 204 bytes.
                humanAnimation.LeftFoot.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftFoot.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot is the third pose block and repeats the LeftFoot layout, starting
                // right after LeftFoot Rotation.W's post wrap mode.
                humanAnimation.RightFoot = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // RightFoot Position.X keys, copied in bulk when the struct size allows it.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Position.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Position.X.keys = keyframes;
                }

                humanAnimation.RightFoot.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot Position.Y.
                humanAnimation.RightFoot.Position.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Position.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Position.Y.keys = keyframes;
                }

                humanAnimation.RightFoot.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot Position.Z.
                humanAnimation.RightFoot.Position.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Position.Z.keys = keyframes;
                }

                humanAnimation.RightFoot.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot axis convention and chirality: 8 bytes between the position and
                // rotation curves.
                humanAnimation.RightFoot.Position.System = (AxisConvention)reader.ReadInt32();
                humanAnimation.RightFoot.Position.Chirality = (Chirality)reader.ReadInt32();

                // RightFoot Rotation.X, whose curve came from the block initializer.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Rotation.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Rotation.X.keys = keyframes;
                }

                humanAnimation.RightFoot.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot Rotation.Y.
                humanAnimation.RightFoot.Rotation.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Rotation.Y.keys = keyframes;
                }

                humanAnimation.RightFoot.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot Rotation.Z.
                humanAnimation.RightFoot.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Rotation.Z.keys = keyframes;
                }

                humanAnimation.RightFoot.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightFoot Rotation.W, the last curve of the third pose.
                humanAnimation.RightFoot.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightFoot.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for RightFoot Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightFoot.Rotation.W.keys = keyframes;
                }

                humanAnimation.RightFoot.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightFoot.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand is the fourth pose block, laid out exactly like the feet and Body.
                humanAnimation.LeftHand = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // LeftHand Position.X keys start right after RightFoot Rotation.W's wrap modes.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Position.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Position.X.keys = keyframes;
                }

                humanAnimation.LeftHand.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand Position.Y.
                humanAnimation.LeftHand.Position.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Position.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Position.Y.keys = keyframes;
                }

                humanAnimation.LeftHand.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand Position.Z.
                humanAnimation.LeftHand.Position.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Position.Z.keys = keyframes;
                }

                humanAnimation.LeftHand.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand axis convention and chirality, read as raw Int32 casts.
                humanAnimation.LeftHand.Position.System = (AxisConvention)reader.ReadInt32();
                humanAnimation.LeftHand.Position.Chirality = (Chirality)reader.ReadInt32();

                // LeftHand Rotation.X, whose curve already exists from the initializer.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Rotation.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Rotation.X.keys = keyframes;
                }

                humanAnimation.LeftHand.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand Rotation.Y.
                humanAnimation.LeftHand.Rotation.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Rotation.Y.keys = keyframes;
                }

                humanAnimation.LeftHand.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand Rotation.Z.
                humanAnimation.LeftHand.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Rotation.Z.keys = keyframes;
                }

                humanAnimation.LeftHand.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftHand Rotation.W.
                humanAnimation.LeftHand.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.LeftHand.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftHand Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.LeftHand.Rotation.W.keys = keyframes;
                }

                humanAnimation.LeftHand.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.LeftHand.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand is the fifth and last pose block of a human record; after its
                // Rotation.W wrap modes the record is complete.
                humanAnimation.RightHand = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // RightHand Position.X keys.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Position.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Position.X.keys = keyframes;
                }

                humanAnimation.RightHand.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand Position.Y.
                humanAnimation.RightHand.Position.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Position.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Position.Y.keys = keyframes;
                }

                humanAnimation.RightHand.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand Position.Z.
                humanAnimation.RightHand.Position.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Position.Z.keys = keyframes;
                }

                humanAnimation.RightHand.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand axis convention and chirality.
                humanAnimation.RightHand.Position.System = (AxisConvention)reader.ReadInt32();
                humanAnimation.RightHand.Position.Chirality = (Chirality)reader.ReadInt32();

                // RightHand Rotation.X.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Rotation.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Rotation.X.keys = keyframes;
                }

                humanAnimation.RightHand.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand Rotation.Y.
                humanAnimation.RightHand.Rotation.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Rotation.Y.keys = keyframes;
                }

                humanAnimation.RightHand.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand Rotation.Z.
                humanAnimation.RightHand.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Rotation.Z.keys = keyframes;
                }

                humanAnimation.RightHand.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightHand Rotation.W is the last curve of the human record.
                humanAnimation.RightHand.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    humanAnimation.RightHand.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for RightHand Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    humanAnimation.RightHand.Rotation.W.keys = keyframes;
                }

                // After these two reads, the next bytes are either the next human record's id or,
                // after the last record, the facial section count.
                humanAnimation.RightHand.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                humanAnimation.RightHand.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // The record is appended only after all five poses are read. A read that throws
                // partway leaves no half-built record in the list, and the exception leaves this
                // method.
                humanAnimations.Add(humanAnimation);
            }

            // The human list is attached as built, in stream order; records are not sorted or
            // de-duplicated by id.
            project.HumanAnimations = humanAnimations;

            // Facial section: a UInt64 count, then for each record an Int32 id, named blend-shape
            // curves, HeadPose, CameraPose, LeftEye and RightEye.
            var facialAnimationsCount = reader.ReadUInt64();
            var facialAnimations = new System.Collections.Generic.List<FacialAnimation>();
            for (ulong i = 0; i < facialAnimationsCount; i++) {
                var facialAnimation = new FacialAnimation
                {
                    Id = reader.ReadInt32()
                };

                // Blend shapes are stored as a count of (name, curve) pairs. The tuple list keeps
                // stream order and allows a name to repeat, which a dictionary would reject.
                var blendShapesCount = reader.ReadUInt64();
                var blendShapes = new System.Collections.Generic.List<(string, AnimationCurve)>();
                for (ulong j = 0; j < blendShapesCount; j++) {
                    // The name string comes before its curve, so each entry costs the string plus
                    // at least 16 bytes of curve.
                    var key = reader.ReadString();
                    var value = new AnimationCurve();
                    // The blend-shape curve uses the same two-branch keyframe decoder as the human
                    // curves.
                    if (keyframeSize == 28) {
                        var keyframes = new Keyframe[reader.ReadUInt64()];
                        if (keyframes.Length > 0) {
                            // Raw block for one blend-shape curve: 20 keys read 560 bytes.
                            var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                            unsafe {
                                fixed (void* ptr = keyframes)
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                            }
                        }

                        value.keys = keyframes;
                    }
                    else {
                        // Per-field branch for a blend-shape curve, using k as its index because j
                        // is taken by the entry loop.
                        var keyframesCount = reader.ReadUInt64();
                        var keyframes = new Keyframe[keyframesCount];
                        for (ulong k = 0; k < keyframesCount; k++) {
                            keyframes[k] = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }

                        value.keys = keyframes;
                    }

                    // Wrap modes end each blend-shape entry; the following bytes are the next
                    // entry's name string.
                    value.preWrapMode = (WrapMode)reader.ReadInt32();
                    value.postWrapMode = (WrapMode)reader.ReadInt32();
                    // The pair is built only after the curve is fully populated, then appended in
                    // stream order.
                    var curve = (key, value);
                    blendShapes.Add(curve);
                }

                // BlendShapes is attached before any head pose data is read.
                facialAnimation.BlendShapes = blendShapes;

                // HeadPose has the same layout as the human poses: three position curves, two
                // Int32 enums, four rotation curves. With empty curves it takes 120 bytes.
                facialAnimation.HeadPose = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // HeadPose Position.X count follows the last blend-shape entry's post wrap mode.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Position.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Position.X.keys = keyframes;
                }

                facialAnimation.HeadPose.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose Position.Y.
                facialAnimation.HeadPose.Position.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Position.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Position.Y.keys = keyframes;
                }

                facialAnimation.HeadPose.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose Position.Z.
                facialAnimation.HeadPose.Position.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Position.Z.keys = keyframes;
                }

                facialAnimation.HeadPose.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose axis convention and chirality, placed as in every pose block.
                facialAnimation.HeadPose.Position.System = (AxisConvention)reader.ReadInt32();
                facialAnimation.HeadPose.Position.Chirality = (Chirality)reader.ReadInt32();

                // HeadPose Rotation.X, created in the initializer above.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Rotation.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Rotation.X.keys = keyframes;
                }

                facialAnimation.HeadPose.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose Rotation.Y.
                facialAnimation.HeadPose.Rotation.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Rotation.Y.keys = keyframes;
                }

                facialAnimation.HeadPose.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose Rotation.Z.
                facialAnimation.HeadPose.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Rotation.Z.keys = keyframes;
                }

                facialAnimation.HeadPose.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // HeadPose Rotation.W closes the head pose.
                facialAnimation.HeadPose.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.HeadPose.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for HeadPose Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.HeadPose.Rotation.W.keys = keyframes;
                }

                facialAnimation.HeadPose.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.HeadPose.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose follows HeadPose with an identical 7-curve layout and its own curve
                // objects.
                facialAnimation.CameraPose = new PoseAnimation
                {
                    Position = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    },
                    Rotation = new RotationAnimation
                    {
                        X = new AnimationCurve(),
                    }
                };
                // CameraPose Position.X.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Position.X.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Position.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Position.X.keys = keyframes;
                }

                facialAnimation.CameraPose.Position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose Position.Y.
                facialAnimation.CameraPose.Position.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Position.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Position.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Position.Y.keys = keyframes;
                }

                facialAnimation.CameraPose.Position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose Position.Z.
                facialAnimation.CameraPose.Position.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Position.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Position.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Position.Z.keys = keyframes;
                }

                facialAnimation.CameraPose.Position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Position.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose axis convention and chirality.
                facialAnimation.CameraPose.Position.System = (AxisConvention)reader.ReadInt32();
                facialAnimation.CameraPose.Position.Chirality = (Chirality)reader.ReadInt32();

                // CameraPose Rotation.X.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Rotation.X.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Rotation.X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Rotation.X.keys = keyframes;
                }

                facialAnimation.CameraPose.Rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose Rotation.Y.
                facialAnimation.CameraPose.Rotation.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Rotation.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Rotation.Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Rotation.Y.keys = keyframes;
                }

                facialAnimation.CameraPose.Rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose Rotation.Z.
                facialAnimation.CameraPose.Rotation.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Rotation.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Rotation.Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Rotation.Z.keys = keyframes;
                }

                facialAnimation.CameraPose.Rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // CameraPose Rotation.W.
                facialAnimation.CameraPose.Rotation.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.CameraPose.Rotation.W.keys = keyframes;
                }
                else {
                    // Per-field branch for CameraPose Rotation.W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.CameraPose.Rotation.W.keys = keyframes;
                }

                facialAnimation.CameraPose.Rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.CameraPose.Rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // Eyes are rotation-only: four curves X, Y, Z, W and no axis or chirality pair. An
                // eye block with empty curves is 4 × 16 = 64 bytes.
                facialAnimation.LeftEye = new RotationAnimation
                {
                    X = new AnimationCurve()
                };
                // LeftEye X keys follow CameraPose Rotation.W's wrap modes.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.LeftEye.X.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftEye X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.LeftEye.X.keys = keyframes;
                }

                facialAnimation.LeftEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.LeftEye.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftEye Y.
                facialAnimation.LeftEye.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.LeftEye.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftEye Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.LeftEye.Y.keys = keyframes;
                }

                facialAnimation.LeftEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.LeftEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftEye Z.
                facialAnimation.LeftEye.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.LeftEye.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftEye Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.LeftEye.Z.keys = keyframes;
                }

                facialAnimation.LeftEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.LeftEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // LeftEye W.
                facialAnimation.LeftEye.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.LeftEye.W.keys = keyframes;
                }
                else {
                    // Per-field branch for LeftEye W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.LeftEye.W.keys = keyframes;
                }

                facialAnimation.LeftEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.LeftEye.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightEye follows LeftEye with the same four-curve layout.
                facialAnimation.RightEye = new RotationAnimation
                {
                    X = new AnimationCurve()
                };
                // RightEye X keys.
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.RightEye.X.keys = keyframes;
                }
                else {
                    // Per-field branch for RightEye X.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.RightEye.X.keys = keyframes;
                }

                facialAnimation.RightEye.X.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.RightEye.X.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightEye Y.
                facialAnimation.RightEye.Y = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.RightEye.Y.keys = keyframes;
                }
                else {
                    // Per-field branch for RightEye Y.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.RightEye.Y.keys = keyframes;
                }

                facialAnimation.RightEye.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.RightEye.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightEye Z.
                facialAnimation.RightEye.Z = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.RightEye.Z.keys = keyframes;
                }
                else {
                    // Per-field branch for RightEye Z.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.RightEye.Z.keys = keyframes;
                }

                facialAnimation.RightEye.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.RightEye.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                // RightEye W is the last curve of a facial record.
                facialAnimation.RightEye.W = new AnimationCurve();
                if (keyframeSize == 28) {
                    var keyframes = new Keyframe[reader.ReadUInt64()];
                    if (keyframes.Length > 0) {
                        var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                        unsafe {
                            fixed (void* ptr = keyframes)
                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                        }
                    }

                    facialAnimation.RightEye.W.keys = keyframes;
                }
                else {
                    // Per-field branch for RightEye W.
                    var keyframesCount = reader.ReadUInt64();
                    var keyframes = new Keyframe[keyframesCount];
                    for (ulong j = 0; j < keyframesCount; j++) {
                        keyframes[j] = new Keyframe
                        {
                            time = reader.ReadSingle(),
                            value = reader.ReadSingle(),
                            inTangent = reader.ReadSingle(),
                            outTangent = reader.ReadSingle(),
                            weightedMode = (WeightedMode)reader.ReadInt32(),
                            inWeight = reader.ReadSingle(),
                            outWeight = reader.ReadSingle(),
                        };
                    }

                    facialAnimation.RightEye.W.keys = keyframes;
                }

                facialAnimation.RightEye.W.preWrapMode = (WrapMode)reader.ReadInt32();
                facialAnimation.RightEye.W.postWrapMode = (WrapMode)reader.ReadInt32();

                // A facial record with no blend shapes and all curves empty totals 4 + 8 + 120 +
                // 120 + 64 + 64 = 380 bytes.
                facialAnimations.Add(facialAnimation);
            }

            project.FacialAnimations = facialAnimations;

            // Lip-sync records hold only an Int32 id and named blend-shape curves, in the same
            // pair layout as facial blend shapes, with no poses after them.
            var lipSyncAnimationsCount = reader.ReadUInt64();
            var lipSyncAnimations = new System.Collections.Generic.List<LipSyncAnimation>();
            for (ulong i = 0; i < lipSyncAnimationsCount; i++) {
                var lipSyncAnimation = new LipSyncAnimation
                {
                    Id = reader.ReadInt32()
                };

                // The blend-shape count for this lip-sync record; zero means the next record's id
                // follows at once.
                var blendShapesCount = reader.ReadUInt64();
                var blendShapes = new System.Collections.Generic.List<(string, AnimationCurve)>();
                for (ulong j = 0; j < blendShapesCount; j++) {
                    // The name string precedes its curve, as in the facial entries.
                    var key = reader.ReadString();
                    var value = new AnimationCurve();
                    // The same two-branch keyframe decoder as everywhere else.
                    if (keyframeSize == 28) {
                        var keyframes = new Keyframe[reader.ReadUInt64()];
                        if (keyframes.Length > 0) {
                            var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                            unsafe {
                                fixed (void* ptr = keyframes)
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                            }
                        }

                        value.keys = keyframes;
                    }
                    else {
                        // Per-field branch for a lip-sync curve.
                        var keyframesCount = reader.ReadUInt64();
                        var keyframes = new Keyframe[keyframesCount];
                        for (ulong k = 0; k < keyframesCount; k++) {
                            keyframes[k] = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }

                        value.keys = keyframes;
                    }

                    // Wrap modes end the entry.
                    value.preWrapMode = (WrapMode)reader.ReadInt32();
                    value.postWrapMode = (WrapMode)reader.ReadInt32();
                    var curve = (key, value);
                    blendShapes.Add(curve);
                }

                // Nothing follows the blend shapes in a lip-sync record, so the next id, or the
                // audio count, comes directly after.
                lipSyncAnimation.BlendShapes = blendShapes;
                lipSyncAnimations.Add(lipSyncAnimation);
            }

            project.LipSyncAnimations = lipSyncAnimations;

            // Audio section: each record is an Int32 id, a name, sample rate, channel count and a
            // counted float sample array, turned into a Unity AudioClip on the spot.
            var audioClipAnimationsCount = reader.ReadUInt64();
            var audioClipAnimations = new System.Collections.Generic.List<AudioClipAnimation>();
            for (ulong i = 0; i < audioClipAnimationsCount; i++) {
                var audioClipAnimation = new AudioClipAnimation
                {
                    Id = reader.ReadInt32(),
                };
                // Name, frequency and channel count are read before the samples and passed
                // unchanged to AudioClip.Create.
                var name = reader.ReadString();
                var freq = reader.ReadInt32();
                var chan = reader.ReadInt32();
                float[] data;
                // The count is the total number of floats across all channels, each stored as 4
                // bytes; 96000 floats occupy 384000 bytes.
                ulong count = reader.ReadUInt64();
                var retv = new float[count];
                // Buffer.BlockCopy reinterprets the raw bytes as floats in the machine's byte
                // order. Both lengths are cast to int, so count × 4 must fit in an Int32.
                Buffer.BlockCopy(reader.ReadBytes((int)(count * 4)), 0, retv, 0, (int)(count * 4));
                data = retv;
                // The per-channel length is data.Length / chan: 96000 floats with 2 channels give
                // a 48000-sample clip. Integer division drops any remainder, and a channel count
                // of zero throws DivideByZeroException. The final false creates a non-streamed
                // clip.
                audioClipAnimation.AudioClip = AudioClip.Create(name, data.Length / chan, chan, freq, false);
                // SetData at offset 0 loads the samples from the start of the clip; for more than
                // one channel Unity reads them as interleaved.
                audioClipAnimation.AudioClip.SetData(data, 0);
                audioClipAnimations.Add(audioClipAnimation);
            }

            project.AudioClipAnimations = audioClipAnimations;

            // World-pose section: each record is an Int32 id and a counted array of position-only
            // animations.
            var worldPoseAnimationsCount = reader.ReadUInt64();
            var worldPoseAnimations = new System.Collections.Generic.List<WorldPoseAnimation>();
            for (ulong i = 0; i < worldPoseAnimationsCount; i++) {
                var worldPoseAnimation = new WorldPoseAnimation()
                {
                    Id = reader.ReadInt32(),
                };

                var positionAnimationsCount = reader.ReadUInt64();
                // The array is sized from the count. Each element has three curves plus the axis
                // pair, so an empty one takes 3 × 16 + 8 = 56 bytes.
                var positionAnimations = new PositionAnimation[positionAnimationsCount];
                for (ulong j = 0; j < positionAnimationsCount; j++) {
                    // Only X is created up front; Y and Z are created just before their reads.
                    positionAnimations[j] = new PositionAnimation
                    {
                        X = new AnimationCurve()
                    };
                    // Position X keys of this world-pose entry.
                    if (keyframeSize == 28) {
                        var keyframes = new Keyframe[reader.ReadUInt64()];
                        if (keyframes.Length > 0) {
                            var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                            unsafe {
                                fixed (void* ptr = keyframes)
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                            }
                        }

                        positionAnimations[j].X.keys = keyframes;
                    }
                    else {
                        // Per-field branch for X.
                        var keyframesCount = reader.ReadUInt64();
                        var keyframes = new Keyframe[keyframesCount];
                        for (ulong k = 0; k < keyframesCount; k++) {
                            keyframes[k] = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }

                        positionAnimations[j].X.keys = keyframes;
                    }

                    positionAnimations[j].X.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimations[j].X.postWrapMode = (WrapMode)reader.ReadInt32();

                    // Y curve.
                    positionAnimations[j].Y = new AnimationCurve();
                    if (keyframeSize == 28) {
                        var keyframes = new Keyframe[reader.ReadUInt64()];
                        if (keyframes.Length > 0) {
                            var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                            unsafe {
                                fixed (void* ptr = keyframes)
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                            }
                        }

                        positionAnimations[j].Y.keys = keyframes;
                    }
                    else {
                        // Per-field branch for Y.
                        var keyframesCount = reader.ReadUInt64();
                        var keyframes = new Keyframe[keyframesCount];
                        for (ulong k = 0; k < keyframesCount; k++) {
                            keyframes[k] = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }

                        positionAnimations[j].Y.keys = keyframes;
                    }

                    positionAnimations[j].Y.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimations[j].Y.postWrapMode = (WrapMode)reader.ReadInt32();

                    // Z curve.
                    positionAnimations[j].Z = new AnimationCurve();
                    if (keyframeSize == 28) {
                        var keyframes = new Keyframe[reader.ReadUInt64()];
                        if (keyframes.Length > 0) {
                            var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                            unsafe {
                                fixed (void* ptr = keyframes)
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                            }
                        }

                        positionAnimations[j].Z.keys = keyframes;
                    }
                    else {
                        // Per-field branch for Z.
                        var keyframesCount = reader.ReadUInt64();
                        var keyframes = new Keyframe[keyframesCount];
                        for (ulong k = 0; k < keyframesCount; k++) {
                            keyframes[k] = new Keyframe
                            {
                                time = reader.ReadSingle(),
                                value = reader.ReadSingle(),
                                inTangent = reader.ReadSingle(),
                                outTangent = reader.ReadSingle(),
                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                inWeight = reader.ReadSingle(),
                                outWeight = reader.ReadSingle(),
                            };
                        }

                        positionAnimations[j].Z.keys = keyframes;
                    }

                    positionAnimations[j].Z.preWrapMode = (WrapMode)reader.ReadInt32();
                    positionAnimations[j].Z.postWrapMode = (WrapMode)reader.ReadInt32();

                    // Axis convention and chirality close each position animation, after Z as in
                    // the pose blocks.
                    positionAnimations[j].System = (AxisConvention)reader.ReadInt32();
                    positionAnimations[j].Chirality = (Chirality)reader.ReadInt32();
                }

                // The array is fully populated before it is attached and the record appended.
                worldPoseAnimation.PositionAnimations = positionAnimations;
                worldPoseAnimations.Add(worldPoseAnimation);
            }

            project.WorldPoseAnimations = worldPoseAnimations;

            // Video section: each record has fixed metadata, an optional calibration preset, an
            // extrinsics matrix, optional mocap landmarks, then rotation and flip flags.
            var videoAnimationsCount = reader.ReadUInt64();
            var videoAnimations = new System.Collections.Generic.List<VideoAnimation>();
            for (ulong i = 0; i < videoAnimationsCount; i++) {
                // The initializer reads in textual order: id, path string, duration, width,
                // height, frame-rate numerator and denominator, sync offset, muted byte,
                // resolution index. Reordering these properties would shift every later field.
                var videoAnimation = new VideoAnimation
                {
                    Id = reader.ReadInt32(),
                    Path = reader.ReadString(),
                    Duration = reader.ReadInt32(),
                    Width = reader.ReadInt32(),
                    Height = reader.ReadInt32(),
                    FrameRate = new Rational
                    {
                        Numerator = reader.ReadInt32(),
                        Denominator = reader.ReadInt32(),
                    },
                    SyncOffset = reader.ReadInt32(),
                    Muted = reader.ReadBoolean(),
                    ResolutionIndex = reader.ReadInt32(),
                };
                // The optional calibration preset is one Boolean byte, followed by the whole
                // preset only when that byte is true.
                bool hasIntrinsicsCalibrationPreset = reader.ReadBoolean();
                if (hasIntrinsicsCalibrationPreset) {
                    // Preset layout: 12 doubles of a 3 × 4 intrinsic matrix row by row, 5
                    // distortion doubles in K1, K2, P1, P2, K3 order, then width, height, a name
                    // string and a built-in flag. Without the string that is 96 + 40 + 8 + 1 = 145
                    // bytes.
                    videoAnimation.IntrinsicsCalibrationPreset = new IntrinsicsCalibrationPreset
                    {
                        IntrinsicMatrix = new IntrinsicMatrix
                        {
                            M00 = reader.ReadDouble(), M01 = reader.ReadDouble(), M02 = reader.ReadDouble(), M03 = reader.ReadDouble(),
                            M10 = reader.ReadDouble(), M11 = reader.ReadDouble(), M12 = reader.ReadDouble(), M13 = reader.ReadDouble(),
                            M20 = reader.ReadDouble(), M21 = reader.ReadDouble(), M22 = reader.ReadDouble(), M23 = reader.ReadDouble()
                        },
                        DistortionCoefficients = new DistortionCoefficients
                        {
                            K1 = reader.ReadDouble(), K2 = reader.ReadDouble(), P1 = reader.ReadDouble(), P2 = reader.ReadDouble(), K3 = reader.ReadDouble()
                        },
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        PresetName = reader.ReadString(),
                        IsBuiltInPreset = reader.ReadBoolean()
                    };
                }
                else {
                    // With no preset, only the flag byte was consumed and the extrinsics follow at
                    // once.
                    videoAnimation.IntrinsicsCalibrationPreset = null;
                }

                // Extrinsics matrix
                videoAnimation.ExtrinsicsMatrix = new ExtrinsicsMatrix
                {
                    M00 = reader.ReadDouble(), M01 = reader.ReadDouble(), M02 = reader.ReadDouble(), M03 = reader.ReadDouble(),
                    M10 = reader.ReadDouble(), M11 = reader.ReadDouble(), M12 = reader.ReadDouble(), M13 = reader.ReadDouble(),
                    M20 = reader.ReadDouble(), M21 = reader.ReadDouble(), M22 = reader.ReadDouble(), M23 = reader.ReadDouble(),
                    M30 = reader.ReadDouble(), M31 = reader.ReadDouble(), M32 = reader.ReadDouble(), M33 = reader.ReadDouble()
                };
                // The mocap flag follows the extrinsics matrix, which is always stored as 16
                // doubles (128 bytes) with no presence flag.
                bool hasMocap = reader.ReadBoolean();
                if (hasMocap) {
                    // The container is created first so its type and landmarks can be set in
                    // place.
                    videoAnimation.Mocap = new MocapPoseAnimation();

                    // The type discriminator is read before the landmarks; it does not change how
                    // many curves are read per landmark.
                    videoAnimation.Mocap.Type = (MocapPoseAnimation.TypeDiscriminator)reader.ReadInt32();
                    var landmarksAnimationCount = reader.ReadUInt64();
                    // Each landmark has four curves X, Y, Z and Visibility and no axis pair, so an
                    // empty one costs 64 bytes.
                    var landmarksAnimation = new LandmarkAnimation[landmarksAnimationCount];
                    for (ulong j = 0; j < landmarksAnimationCount; j++) {
                        landmarksAnimation[j] = new LandmarkAnimation
                        {
                            X = new AnimationCurve()
                        };

                        // Landmark X keys.
                        if (keyframeSize == 28) {
                            var keyframes = new Keyframe[reader.ReadUInt64()];
                            if (keyframes.Length > 0) {
                                var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                                unsafe {
                                    fixed (void* ptr = keyframes)
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                                }
                            }

                            landmarksAnimation[j].X.keys = keyframes;
                        }
                        else {
                            // Per-field branch for landmark X.
                            var keyframesCount = reader.ReadUInt64();
                            var keyframes = new Keyframe[keyframesCount];
                            for (ulong k = 0; k < keyframesCount; k++) {
                                keyframes[k] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle(),
                                };
                            }

                            landmarksAnimation[j].X.keys = keyframes;
                        }

                        landmarksAnimation[j].X.preWrapMode = (WrapMode)reader.ReadInt32();
                        landmarksAnimation[j].X.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Landmark Y.
                        landmarksAnimation[j].Y = new AnimationCurve();
                        if (keyframeSize == 28) {
                            var keyframes = new Keyframe[reader.ReadUInt64()];
                            if (keyframes.Length > 0) {
                                var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                                unsafe {
                                    fixed (void* ptr = keyframes)
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                                }
                            }

                            landmarksAnimation[j].Y.keys = keyframes;
                        }
                        else {
                            // Per-field branch for landmark Y.
                            var keyframesCount = reader.ReadUInt64();
                            var keyframes = new Keyframe[keyframesCount];
                            for (ulong k = 0; k < keyframesCount; k++) {
                                keyframes[k] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle(),
                                };
                            }

                            landmarksAnimation[j].Y.keys = keyframes;
                        }

                        landmarksAnimation[j].Y.preWrapMode = (WrapMode)reader.ReadInt32();
                        landmarksAnimation[j].Y.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Landmark Z.
                        landmarksAnimation[j].Z = new AnimationCurve();
                        if (keyframeSize == 28) {
                            var keyframes = new Keyframe[reader.ReadUInt64()];
                            if (keyframes.Length > 0) {
                                var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                                unsafe {
                                    fixed (void* ptr = keyframes)
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                                }
                            }

                            landmarksAnimation[j].Z.keys = keyframes;
                        }
                        else {
                            // Per-field branch for landmark Z.
                            var keyframesCount = reader.ReadUInt64();
                            var keyframes = new Keyframe[keyframesCount];
                            for (ulong k = 0; k < keyframesCount; k++) {
                                keyframes[k] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle(),
                                };
                            }

                            landmarksAnimation[j].Z.keys = keyframes;
                        }

                        landmarksAnimation[j].Z.preWrapMode = (WrapMode)reader.ReadInt32();
                        landmarksAnimation[j].Z.postWrapMode = (WrapMode)reader.ReadInt32();

                        // Visibility is the fourth landmark curve, decoded like the coordinates.
                        landmarksAnimation[j].Visibility = new AnimationCurve();
                        if (keyframeSize == 28) {
                            var keyframes = new Keyframe[reader.ReadUInt64()];
                            if (keyframes.Length > 0) {
                                var bytes = reader.ReadBytes(keyframes.Length * SizeOf<Keyframe>());
                                unsafe {
                                    fixed (void* ptr = keyframes)
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(ptr), keyframes.Length * SizeOf<Keyframe>());
                                }
                            }

                            landmarksAnimation[j].Visibility.keys = keyframes;
                        }
                        else {
                            // Per-field branch for Visibility.
                            var keyframesCount = reader.ReadUInt64();
                            var keyframes = new Keyframe[keyframesCount];
                            for (ulong k = 0; k < keyframesCount; k++) {
                                keyframes[k] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle(),
                                };
                            }

                            landmarksAnimation[j].Visibility.keys = keyframes;
                        }

                        landmarksAnimation[j].Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                        landmarksAnimation[j].Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                    }

                    // The complete landmark array is attached once every landmark has been read.
                    videoAnimation.Mocap.LandmarksAnimation = landmarksAnimation;
                }
                else {
                    // Without mocap, only the flag byte was consumed.
                    videoAnimation.Mocap = null;
                }

                // Rotation is a plain Int32 and the two flip flags are single bytes; these three
                // reads close the video record.
                videoAnimation.Rotation = reader.ReadInt32();
                videoAnimation.FlippedX = reader.ReadBoolean();
                videoAnimation.FlippedY = reader.ReadBoolean();

                videoAnimations.Add(videoAnimation);
            }

            project.VideoAnimations = videoAnimations;

            // The next available take number is one Int32 between the video and Brilemex sections.
            project.NextAvailableTakeNumber = reader.ReadInt32();

            // Brilemex section: each entry is an id, model type, path, a remapping list, two
            // eye-remap blocks, pose offsets, a T-pose flag and a user name.
            var brilemexsCount = reader.ReadUInt64();
            var brilemexs = new System.Collections.Generic.List<Serialization.V29.Brilemex>();
            for (ulong i = 0; i < brilemexsCount; i++) {
                var brilemex = new Serialization.V29.Brilemex
                {
                    Id = reader.ReadInt32(),
                    ModelType = (BrilemexModelType)reader.ReadInt32(),
                    Path = reader.ReadString(),
                };

                // The remapping list is a count followed by entries of a name string and two
                // floats.
                var appleNameToBlendShapeRemappingCount = reader.ReadUInt64();
                var appleNameToBlendShapeRemapping = new System.Collections.Generic.List<RemappingBlendShapeApple>();
                for (ulong j = 0; j < appleNameToBlendShapeRemappingCount; j++){
                    // Name first, then the min and max remap floats.
                    var remapping = new RemappingBlendShapeApple
                    {
                        AppleName = reader.ReadString(),
                        MinRemapping = reader.ReadSingle(),
                        MaxRemapping = reader.ReadSingle()
                    };
                    appleNameToBlendShapeRemapping.Add(remapping);
                }
                brilemex.AppleNameToBlendShapeRemapping = appleNameToBlendShapeRemapping;

                // Left eye remap is four floats: vertical min and max, then horizontal min and
                // max. The right eye block follows with the same 16 bytes.
                var leftEyeRemapValues = new EyeRemapValues
                {
                    MinVertical = reader.ReadSingle(),
                    MaxVertical = reader.ReadSingle(),
                    MinHorizontal = reader.ReadSingle(),
                    MaxHorizontal = reader.ReadSingle()
                };
                brilemex.LeftEyeRemapValues = leftEyeRemapValues;

                // Right eye remap, same order as the left.
                var rightEyeRemapValues = new EyeRemapValues
                {
                    MinVertical = reader.ReadSingle(),
                    MaxVertical = reader.ReadSingle(),
                    MinHorizontal = reader.ReadSingle(),
                    MaxHorizontal = reader.ReadSingle()
                };
                brilemex.RightEyeRemapValues = rightEyeRemapValues;

                // Pose offsets are a count, then pairs of an Int32 bone and three floats, 16 bytes
                // each.
                var poseOffsetsCount = reader.ReadUInt64();
                var poseOffsets = new System.Collections.Generic.Dictionary<HumanBodyBones, Vector3>();
                for (ulong j = 0; j < poseOffsetsCount; j++){
                    var k = (HumanBodyBones)0;
                    var v = new Vector3();
                    // The bone cast accepts any integer, including values outside the
                    // HumanBodyBones range.
                    k = (HumanBodyBones)reader.ReadInt32();
                    v = new Vector3{x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()};
                    // Dictionary.Add throws ArgumentException if a bone appears twice, which stops
                    // the whole load; the map holds at most one offset per bone.
                    poseOffsets.Add(k, v);
                }
                brilemex.PoseOffsets = poseOffsets;

                // The T-pose flag byte and the user name string close the entry.
                brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
                brilemex.UserName = reader.ReadString();

                brilemexs.Add(brilemex);
            }

            project.Brilemexs = brilemexs;

            // Takes section: each take has id, name, an optional Brilemex id, recording settings,
            // an animation bundle, optional in/out points, time, calibration reference, lens
            // preset, mocap intervals and a pose flag.
            var takesCount = reader.ReadUInt64();
            var takes = new System.Collections.Generic.List<Take>();
            for (ulong i = 0; i < takesCount; i++) {
                var take = new Take
                {
                    Id = reader.ReadInt32(),
                    Name = reader.ReadString(),
                };

                // Optional Int32 pattern: a flag byte, then the Int32 only when it is true, so a
                // set id takes 5 bytes and an unset one 1 byte. The same pattern repeats for every
                // nullable id below.
                bool brilemexIdHasValue = reader.ReadBoolean();
                if (brilemexIdHasValue) {
                    take.BrilemexId = reader.ReadInt32();
                }
                else {
                    take.BrilemexId = null;
                }

                // Three Boolean bytes in the order facial, lip sync, audio.
                take.RecordingSettings = new RecordingSettings
                {
                    Facial = reader.ReadBoolean(),
                    LipSync = reader.ReadBoolean(),
                    Audio = reader.ReadBoolean(),
                };
                // The bone mask is stored one byte per bool, and BlockCopy maps each byte to one
                // bool: length 3 with bytes 1, 0, 1 gives true, false, true. The length is cast to
                // int.
                var humanBonesLength = reader.ReadUInt64();
                var humanBones = new bool[humanBonesLength];
                Buffer.BlockCopy(reader.ReadBytes((int)humanBonesLength), 0, humanBones, 0, (int)humanBonesLength);
                take.RecordingSettings.HumanBones = humanBones;

                // A take's bundle is always present, unlike a clip's sample bundle, which has its
                // own presence flag.
                take.AnimationBundle = new AnimationBundle();
                // Human animation id, optional.
                bool humanAnimationIdHasValue = reader.ReadBoolean();
                if (humanAnimationIdHasValue) {
                    take.AnimationBundle.HumanAnimationId = reader.ReadInt32();
                }
                else {
                    take.AnimationBundle.HumanAnimationId = null;
                }

                // Facial animation id, optional.
                bool facialAnimationIdHasValue = reader.ReadBoolean();
                if (facialAnimationIdHasValue) {
                    take.AnimationBundle.FacialAnimationId = reader.ReadInt32();
                }
                else {
                    take.AnimationBundle.FacialAnimationId = null;
                }

                // Lip-sync animation id, optional.
                bool lipSyncAnimationIdHasValue = reader.ReadBoolean();
                if (lipSyncAnimationIdHasValue) {
                    take.AnimationBundle.LipSyncAnimationId = reader.ReadInt32();
                }
                else {
                    take.AnimationBundle.LipSyncAnimationId = null;
                }

                // Audio clip animation id, optional.
                bool audioClipAnimationIdHasValue = reader.ReadBoolean();
                if (audioClipAnimationIdHasValue) {
                    take.AnimationBundle.AudioClipAnimationId = reader.ReadInt32();
                }
                else {
                    take.AnimationBundle.AudioClipAnimationId = null;
                }

                // World-pose animation id, optional.
                bool worldPoseAnimationIdHasValue = reader.ReadBoolean();
                if (worldPoseAnimationIdHasValue) {
                    take.AnimationBundle.WorldPoseAnimationId = reader.ReadInt32();
                }
                else {
                    take.AnimationBundle.WorldPoseAnimationId = null;
                }

                // Video ids are a plain counted list of Int32, so a take can reference several
                // videos or none.
                var videoAnimationIdsCount = reader.ReadUInt64();
                var videoAnimationIds = new System.Collections.Generic.List<int>();
                for (ulong j = 0; j < videoAnimationIdsCount; j++) {
                    var id = reader.ReadInt32();
                    videoAnimationIds.Add(id);
                }

                take.AnimationBundle.VideoAnimationIds = videoAnimationIds;
                // In and Out points are independent optional Int32 values, so either can be set
                // without the other.
                bool inHasValue = reader.ReadBoolean();
                if (inHasValue) {
                    take.In = reader.ReadInt32();
                }
                else {
                    take.In = null;
                }

                bool outHasValue = reader.ReadBoolean();
                if (outHasValue) {
                    take.Out = reader.ReadInt32();
                }
                else {
                    take.Out = null;
                }

                // Current time is a float and is always present, between Out and the calibration
                // reference.
                take.CurrentTime = reader.ReadSingle();
                // The calibration take reference is optional.
                bool calibrationTakeReferenceIdHasValue = reader.ReadBoolean();
                if (calibrationTakeReferenceIdHasValue) {
                    take.CalibrationTakeReferenceId = reader.ReadInt32();
                }
                else {
                    take.CalibrationTakeReferenceId = null;
                }

                // The lens preset string is read unconditionally.
                take.CurrentLensPreset = reader.ReadString();
                // Mocap intervals are Int32 From/To pairs, 8 bytes each.
                var humanMotionFromMocapCount = reader.ReadUInt64();
                var humanMotionFromMocap = new System.Collections.Generic.List<Interval>();
                for (ulong j = 0; j < humanMotionFromMocapCount; j++) {
                    var humanMotionFromMocapElement = new Interval
                    {
                        From = reader.ReadInt32(),
                        To = reader.ReadInt32(),
                    };
                    humanMotionFromMocap.Add(humanMotionFromMocapElement);
                }

                take.HumanMotionFromMocap = humanMotionFromMocap;
                // The pose flag is the last field of a take.
                take.IsPose = reader.ReadBoolean();

                takes.Add(take);
            }

            project.Takes = takes;

            // The timeline object is created before the track count so tracks, time and in/out
            // points can be attached to it.
            project.Timeline = new Serialization.V29.Timeline();

            // Tracks section: each track is a name, a counted list of clips, then six Boolean
            // flags.
            var tracksCount = reader.ReadUInt64();
            var tracks = new System.Collections.Generic.List<Track>();
            for (ulong i = 0; i < tracksCount; i++) {
                var track = new Track
                {
                    Name = reader.ReadString(),
                };

                // The clip count for this track.
                var clipsCount = reader.ReadUInt64();
                var clips = new System.Collections.Generic.List<Clip>();
                for (ulong j = 0; j < clipsCount; j++) {
                    // Clip header: id, name, cropped start and cropped end.
                    var clip = new Clip
                    {
                        Id = reader.ReadInt32(),
                        Name = reader.ReadString(),
                        CroppedStart = reader.ReadInt32(),
                        CroppedEnd = reader.ReadInt32(),
                    };

                    // Same three recording-setting bytes as a take.
                    clip.RecordingSettings = new RecordingSettings
                    {
                        Facial = reader.ReadBoolean(),
                        LipSync = reader.ReadBoolean(),
                        Audio = reader.ReadBoolean(),
                    };
                    // Same one-byte-per-bool mask layout as a take's human bones.
                    var humanBonesLength = reader.ReadUInt64();
                    var humanBones = new bool[humanBonesLength];
                    Buffer.BlockCopy(reader.ReadBytes((int)humanBonesLength), 0, humanBones, 0, (int)humanBonesLength);
                    clip.RecordingSettings.HumanBones = humanBones;

                    // Filters come in five typed lists in fixed order: keyframe reduction, lip
                    // sync, median, one-euro, foot sliding. Each list is a count followed by
                    // fixed-size entries.
                    var keyframeReductionFiltersCount = reader.ReadUInt64();
                    var keyframeReductionFilters = new System.Collections.Generic.List<KeyframeReductionFilter>();
                    for (ulong k = 0; k < keyframeReductionFiltersCount; k++) {
                        // Keyframe reduction entries are one float each.
                        var filter = new KeyframeReductionFilter
                        {
                            ReductionAmount = reader.ReadSingle(),
                        };
                        keyframeReductionFilters.Add(filter);
                    }

                    clip.KeyframeReductionFilters = keyframeReductionFilters;
                    // Lip-sync filter entries store no fields; only the count is read, and that
                    // many empty filters are created.
                    var lipSyncFiltersCount = reader.ReadUInt64();
                    var lipSyncFilters = new System.Collections.Generic.List<LipSyncFilter>();
                    for (ulong k = 0; k < lipSyncFiltersCount; k++) {
                        var filter = new LipSyncFilter
                        {
                        };
                        lipSyncFilters.Add(filter);
                    }

                    clip.LipSyncFilters = lipSyncFilters;
                    var medianFiltersCount = reader.ReadUInt64();
                    var medianFilters = new System.Collections.Generic.List<MedianFilter>();
                    for (ulong k = 0; k < medianFiltersCount; k++) {
                        // Median filter window size is a UInt32.
                        var filter = new MedianFilter
                        {
                            WindowSize = reader.ReadUInt32(),
                        };
                        medianFilters.Add(filter);
                    }

                    clip.MedianFilters = medianFilters;
                    var oneEuroFiltersCount = reader.ReadUInt64();
                    var oneEuroFilters = new System.Collections.Generic.List<OneEuroFilter>();
                    for (ulong k = 0; k < oneEuroFiltersCount; k++) {
                        // One-euro entry: body part as an Int32, then frequency, minimum cutoff,
                        // beta and derivative cutoff floats, 20 bytes per entry.
                        var filter = new OneEuroFilter
                        {
                            BodyPart = (BodyPart)reader.ReadInt32(),
                            Frequency = reader.ReadSingle(),
                            MinimumCutoffFrequency = reader.ReadSingle(),
                            Beta = reader.ReadSingle(),
                            CutoffForDerivative = reader.ReadSingle(),
                        };
                        oneEuroFilters.Add(filter);
                    }

                    clip.OneEuroFilters = oneEuroFilters;
                    var removeFootSlidingFiltersCount = reader.ReadUInt64();
                    var removeFootSlidingFilters = new System.Collections.Generic.List<RemoveFootSlidingFilter>();
                    for (ulong k = 0; k < removeFootSlidingFiltersCount; k++) {
                        // Foot-sliding entry: threshold then offset, two floats.
                        var filter = new RemoveFootSlidingFilter
                        {
                            Threshold = reader.ReadSingle(),
                            Offset = reader.ReadSingle(),
                        };
                        removeFootSlidingFilters.Add(filter);
                    }

                    clip.RemoveFootSlidingFilters = removeFootSlidingFilters;
                    // The take reference is a required Int32, not an optional value.
                    clip.TakeReferenceId = reader.ReadInt32();
                    // The sample bundle is optional as a whole. When present, its layout matches a
                    // take's bundle: five optional ids then a counted list of video ids.
                    bool animationBundleSampleHasValue = reader.ReadBoolean();
                    if (animationBundleSampleHasValue) {
                        var animationBundleSample = new AnimationBundle();
                        bool humanAnimationIdHasValue = reader.ReadBoolean();
                        if (humanAnimationIdHasValue) {
                            animationBundleSample.HumanAnimationId = reader.ReadInt32();
                        }
                        else {
                            animationBundleSample.HumanAnimationId = null;
                        }

                        bool facialAnimationIdHasValue = reader.ReadBoolean();
                        if (facialAnimationIdHasValue) {
                            animationBundleSample.FacialAnimationId = reader.ReadInt32();
                        }
                        else {
                            animationBundleSample.FacialAnimationId = null;
                        }

                        bool lipSyncAnimationIdHasValue = reader.ReadBoolean();
                        if (lipSyncAnimationIdHasValue) {
                            animationBundleSample.LipSyncAnimationId = reader.ReadInt32();
                        }
                        else {
                            animationBundleSample.LipSyncAnimationId = null;
                        }

                        bool audioClipAnimationIdHasValue = reader.ReadBoolean();
                        if (audioClipAnimationIdHasValue) {
                            animationBundleSample.AudioClipAnimationId = reader.ReadInt32();
                        }
                        else {
                            animationBundleSample.AudioClipAnimationId = null;
                        }

                        bool worldPoseAnimationIdHasValue = reader.ReadBoolean();
                        if (worldPoseAnimationIdHasValue) {
                            animationBundleSample.WorldPoseAnimationId = reader.ReadInt32();
                        }
                        else {
                            animationBundleSample.WorldPoseAnimationId = null;
                        }

                        // Video ids of the sample bundle, using l as its index because k is taken
                        // by the clip-level loops.
                        var videoAnimationIdsCount = reader.ReadUInt64();
                        var videoAnimationIds = new System.Collections.Generic.List<int>();
                        for (ulong l = 0; l < videoAnimationIdsCount; l++) {
                            var id = reader.ReadInt32();
                            videoAnimationIds.Add(id);
                        }

                        animationBundleSample.VideoAnimationIds = videoAnimationIds;
                        clip.AnimationBundleSample = animationBundleSample;
                    }
                    else {
                        clip.AnimationBundleSample = null;
                    }

                    // Optional Brilemex id for the clip.
                    bool brilemexIdHasValue = reader.ReadBoolean();
                    if (brilemexIdHasValue) {
                        clip.BrilemexId = reader.ReadInt32();
                    }
                    else {
                        clip.BrilemexId = null;
                    }

                    // Begin is an Int32, read after the Brilemex id.
                    clip.Begin = reader.ReadInt32();
                    // Group ids are a counted Int32 list.
                    var groupIdsCount = reader.ReadUInt64();
                    var groupIds = new System.Collections.Generic.List<int>();
                    for (ulong k = 0; k < groupIdsCount; k++) {
                        var id = reader.ReadInt32();
                        groupIds.Add(id);
                    }

                    clip.GroupIds = groupIds;
                    clip.IsPose = reader.ReadBoolean();
                    // Resting face values are a float array stored as count × 4 raw bytes; 52
                    // values take 208 bytes. The length is cast to int.
                    var restingFaceBlendShapesCount = reader.ReadUInt64();
                    var restingFaceBlendShapes = new float[restingFaceBlendShapesCount];
                    Buffer.BlockCopy(reader.ReadBytes((int)(restingFaceBlendShapesCount * 4)), 0, restingFaceBlendShapes, 0, (int)(restingFaceBlendShapesCount * 4));
                    clip.RestingFaceBlendShapes = restingFaceBlendShapes;
                    // Reach animations: each is a target enum and a counted list of transition
                    // intervals.
                    var reachAnimationsCount = reader.ReadUInt64();
                    var reachAnimations = new System.Collections.Generic.List<ReachAnimation>();
                    for (ulong k = 0; k < reachAnimationsCount; k++) {
                        var reachAnimation = new ReachAnimation
                        {
                            Target = (ReachTarget)reader.ReadInt32(),
                        };

                        var intervalsCount = reader.ReadUInt64();
                        var intervals = new System.Collections.Generic.List<IntervalWithTransition>();
                        for (ulong l = 0; l < intervalsCount; l++) {
                            // Each interval is four floats, From, To, TransitionFrom and
                            // TransitionTo, 16 bytes. These are floats, while take intervals use
                            // Int32.
                            var interval = new IntervalWithTransition
                            {
                                From = reader.ReadSingle(),
                                To = reader.ReadSingle(),
                                TransitionFrom = reader.ReadSingle(),
                                TransitionTo = reader.ReadSingle(),
                            };
                            intervals.Add(interval);
                        }

                        reachAnimation.Intervals = intervals;
                        reachAnimations.Add(reachAnimation);
                    }

                    clip.ReachAnimations = reachAnimations;
                    // Salient animations: each is a type enum and a counted list of poses.
                    var salientAnimationsCount = reader.ReadUInt64();
                    var salientAnimations = new System.Collections.Generic.List<SalientAnimation>();
                    for (ulong k = 0; k < salientAnimationsCount; k++) {
                        var salientAnimation = new SalientAnimation
                        {
                            Type = (SalientAnimationType)reader.ReadInt32(),
                        };

                        var posesCount = reader.ReadUInt64();
                        var poses = new System.Collections.Generic.List<SalientPose>();
                        for (ulong l = 0; l < posesCount; l++) {
                            // Each pose is a key type Int32 and a frame Int32.
                            var pose = new SalientPose
                            {
                                Type = (KeyType)reader.ReadInt32(),
                                Frame = reader.ReadInt32(),
                            };
                            poses.Add(pose);
                        }

                        salientAnimation.Poses = poses;
                        salientAnimations.Add(salientAnimation);
                    }

                    clip.SalientAnimations = salientAnimations;
                    // Rotation offset, then position offset, three floats each, close the clip.
                    clip.RotationOffset = new Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                    };
                    clip.PositionOffset = new Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                    };
                    clips.Add(clip);
                }

                track.Clips = clips;
                // Six Boolean bytes follow the clips in this fixed order.
                track.Sampling = reader.ReadBoolean();
                track.Locked = reader.ReadBoolean();
                track.Visible = reader.ReadBoolean();
                track.SamplingAudio = reader.ReadBoolean();
                track.ReachTracksExpanded = reader.ReadBoolean();
                track.SalientTracksExpanded = reader.ReadBoolean();

                tracks.Add(track);
            }

            // Timeline tail: current time float, then optional In and Out points.
            project.Timeline.Tracks = tracks;
            project.Timeline.CurrentTime = reader.ReadSingle();
            bool inPointHasValue = reader.ReadBoolean();
            if (inPointHasValue) {
                project.Timeline.In = reader.ReadInt32();
            }
            else {
                project.Timeline.In = null;
            }

            bool outPointHasValue = reader.ReadBoolean();
            if (outPointHasValue) {
                project.Timeline.Out = reader.ReadInt32();
            }
            else {
                project.Timeline.Out = null;
            }

            // Skybox textures: each is image data, optional depth data, a transform and a depth
            // factor.
            var skyboxTexturesCount = reader.ReadUInt64();
            var skyboxTextures = new System.Collections.Generic.List<MeshFromTexture>();
            for (ulong i = 0; i < skyboxTexturesCount; i++) {
                var skyboxTexture = new MeshFromTexture();
                var serializableTexture2D = new SerializableTexture2D();
                // Width and height come before the byte length. Nothing here checks the byte count
                // against width × height.
                serializableTexture2D.Width = reader.ReadInt32();
                serializableTexture2D.Height = reader.ReadInt32();
                var serializableTexture2DbytesLength = reader.ReadUInt64();
                serializableTexture2D.Bytes = new byte[serializableTexture2DbytesLength];
                // ReadFully is given the reader's BaseStream and the preallocated buffer. The
                // length is cast to int, so it must fit in an Int32.
                ReadFully(reader.BaseStream, serializableTexture2D.Bytes, (int)serializableTexture2DbytesLength);
                skyboxTexture.Texture2D = serializableTexture2D;
                // Depth texture is optional and uses the same width, height and byte layout.
                bool Texture2DDepthHasValue = reader.ReadBoolean();
                if (Texture2DDepthHasValue) {
                    var serializableTexture2DDepth = new SerializableTexture2D(); serializableTexture2DDepth.Width = reader.ReadInt32(); serializableTexture2DDepth.Height = reader.ReadInt32();
                    var serializableTexture2DDepthbytesLength = reader.ReadUInt64();
                    serializableTexture2DDepth.Bytes = new byte[serializableTexture2DDepthbytesLength];
                    ReadFully(reader.BaseStream, serializableTexture2DDepth.Bytes, (int)serializableTexture2DDepthbytesLength);
                    skyboxTexture.Texture2DDepth = serializableTexture2DDepth;
                }
                else {
                    skyboxTexture.Texture2DDepth = null;
                }
                // Placement: position as 3 floats, rotation as 4 floats in x, y, z, w order, scale
                // as 3 floats, then the depth factor. That is 44 bytes per texture after the image
                // data.
                skyboxTexture.Position = new Vector3 {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()};
                skyboxTexture.Rotation = new Quaternion {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle(), w = reader.ReadSingle()};
                skyboxTexture.Scale = new Vector3 {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()};
                skyboxTexture.DepthFactor = reader.ReadSingle();
                skyboxTextures.Add(skyboxTexture);
            }
            project.SkyboxTextures = skyboxTextures;

            // Two-dimensional textures use exactly the skybox layout.
            var twoDimensionalTextureCount = reader.ReadUInt64();
            var twoDimensionalTexture = new System.Collections.Generic.List<MeshFromTexture>();
            for (ulong i = 0; i < twoDimensionalTextureCount; i++) {
                var textureFromMesh = new MeshFromTexture();
                var serializableTexture2D = new SerializableTexture2D();
                serializableTexture2D.Width = reader.ReadInt32();
                serializableTexture2D.Height = reader.ReadInt32();
                var serializableTexture2DbytesLength = reader.ReadUInt64();
                serializableTexture2D.Bytes = new byte[serializableTexture2DbytesLength];
                // Image bytes go through ReadFully on the base stream, as for skybox textures.
                ReadFully(reader.BaseStream, serializableTexture2D.Bytes, (int)serializableTexture2DbytesLength);
                textureFromMesh.Texture2D = serializableTexture2D;
                // Optional depth image.
                bool Texture2DDepthHasValue = reader.ReadBoolean();
                if (Texture2DDepthHasValue) {
                    var serializableTexture2DDepth = new SerializableTexture2D(); serializableTexture2DDepth.Width = reader.ReadInt32(); serializableTexture2DDepth.Height = reader.ReadInt32();
                    var serializableTexture2DDepthbytesLength = reader.ReadUInt64();
                    serializableTexture2DDepth.Bytes = new byte[serializableTexture2DDepthbytesLength];
                    ReadFully(reader.BaseStream, serializableTexture2DDepth.Bytes, (int)serializableTexture2DDepthbytesLength);
                    textureFromMesh.Texture2DDepth = serializableTexture2DDepth;
                }
                else {
                    textureFromMesh.Texture2DDepth = null;
                }
                // The same 44-byte placement block as the skybox entries.
                textureFromMesh.Position = new Vector3 {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()};
                textureFromMesh.Rotation = new Quaternion {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle(), w = reader.ReadSingle()};
                textureFromMesh.Scale = new Vector3 {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()};
                textureFromMesh.DepthFactor = reader.ReadSingle();
                twoDimensionalTexture.Add(textureFromMesh);
            }

            project.TwoDimensionalTexture = twoDimensionalTexture;
            // The directional light is optional.
            bool directionalLightHasValue = reader.ReadBoolean();
            if (directionalLightHasValue) {
                // Active byte first, then position, rotation and scale floats with no depth
                // factor: 1 + 40 = 41 bytes.
                project.DirectionalLight = new SerializableDirectionalLight()
                {
                    Active = reader.ReadBoolean(),
                    Position = new Vector3 {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()},
                    Rotation = new Quaternion {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle(), w = reader.ReadSingle()},
                    Scale = new Vector3 {x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle()},
                };
            }
            else {
                project.DirectionalLight = null;
            }

            // The reader is left just after the last light field. Ids in takes and clips stay
            // plain integers and are not resolved against the animation lists here.
            return project;
        }
        
        #endregion Deserialization
    }
}
