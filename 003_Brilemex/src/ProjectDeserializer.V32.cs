/*
 * Rebuilds a SerializedProject from a binary stream in the V32 layout by reading each field in the
 * exact order it was written. Nothing in the data marks where a field begins or ends, so reading
 * one value too many or too few shifts every value after it. The single method walks the project
 * from top to bottom: header values, six animation lists, a take counter, model entries, takes,
 * the timeline, two texture lists and an optional light. Every curve uses one inline pattern: a
 * UInt64 key count, the keys, then two Int32 wrap modes. Optional values are a one-byte flag,
 * followed by the value only when the flag is true.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using Brilemex.Serialization.V32;

namespace Brilemex
{
public static partial class ProjectDeserializer
{
    /// <summary>
    /// Reads from the reader's current position and returns a new project. The first bytes it
    /// consumes are the frame rate, so any file header or version marker must already have been
    /// read by the caller. The method is marked unsafe because the fast keyframe path pins arrays
    /// and copies raw bytes into them. No field is validated. Fixed-size reads such as ReadInt32
    /// throw EndOfStreamException when the stream runs out. Enum casts keep whatever integer was
    /// stored, and the exception propagates out before any result is returned.
    /// </summary>
    private static unsafe SerializedProject ReadProjectV32(BinaryReader reader)
    {
        // Measured once and reused by every curve read below, so all curves in one call take the
        // same branch. Unsafe.SizeOf gives the struct's managed size, including any padding, which
        // is exactly the number of bytes the pinned copy writes for each key. The stored format
        // uses 28 bytes per key whichever branch decodes it. This value therefore only chooses how
        // those bytes are decoded, never how many are consumed.
        var keyframeSize = Unsafe.SizeOf<Keyframe>();
     
        // Seven 4-byte fields make the 28 stored bytes of a key. A different in-memory size does
        // not stop loading, because the fallback branch still consumes exactly 28 bytes per key.
        // The mismatch therefore only produces a warning, and only in a player build. In the
        // editor the slower branch is taken without any message.
        if (!Application.isEditor && keyframeSize != 28) // 28 is the size of a Keyframe in Unity
        {
            // Logged at most once per load, because the check runs before any curve is read rather
            // than inside the curve loops.
            Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
        }

        // Each section below assigns its own property in stream order, and optional sections are
        // set to null explicitly when their flag is false. The object is only returned after the
        // last section. An exception part-way through leaves the caller with no project at all
        // rather than a partly filled one.
        var result = new SerializedProject();

        // The object initializer evaluates its expressions in textual order, so the first Int32
        // becomes the numerator and the second the denominator. Both are stored exactly as read. A
        // zero denominator is not rejected here, and no reduction of the fraction takes place.
        result.FrameRate = new Rational { Numerator = reader.ReadInt32(), Denominator = reader.ReadInt32() };
        // Both header strings use BinaryReader's length prefix, a 7-bit-encoded byte count,
        // followed by the encoded characters. An empty string therefore costs a single byte, and a
        // 20-character ASCII name under UTF-8 costs 21 bytes.
        result.LastSavedByApplicationName = reader.ReadString();
        // Kept as text. Nothing here parses the timestamp, so any string, well-formed date or not,
        // loads unchanged.
        result.LastSavedTimestamp = reader.ReadString();

        {
            // Human animation section. Every list in this format begins with a UInt64 element
            // count, which is why the loops use ulong counters. A count of zero leaves an empty
            // list, never null, and moves straight on to the facial section's count. A count
            // larger than the data that follows ends with the reader running out of stream
            // part-way through an element.
            var count = reader.ReadUInt64();
            // No capacity is reserved from the stored count, so the list grows only as elements
            // are actually decoded. A damaged count therefore fails by running out of stream
            // rather than by allocating a huge list up front.
            var list = new List<HumanAnimation>();

            for (ulong i = 0; i < count; i++)
            {
                HumanAnimation ret;
                {
                    // The element is built in its own block and only reaches the list after all of
                    // its fields are read. A read failure inside the block throws before the Add,
                    // so the list never holds a half-decoded element.
                    var value = new HumanAnimation();
                    // The Id is the first field of every element and is read as a plain Int32
                    // before any curve. Nothing here checks it for uniqueness across the list, so
                    // duplicates load as two separate elements.
                    value.Id = reader.ReadInt32();
                    {
                        // Muscle curves come first in each element: a UInt64 count, then that many
                        // complete curves, each with its keys and two wrap modes. With zero
                        // muscles this costs only the 8-byte count and leaves an empty array
                        // rather than null.
                        var count0 = reader.ReadUInt64();
                        // Sized directly from the UInt64 count; C# accepts a ulong array length. A
                        // count too large for an array fails here, before any curve bytes are
                        // read.
                        var array = new AnimationCurve[count0];
                        // Curves are read strictly by index, so slot j always holds the j-th
                        // stored curve. What each index stands for is left to the code that uses
                        // the array.
                        for (ulong j = 0; j < count0; j++)
                        {
                            // Each slot gets its own curve instance before its keys are read. The
                            // assignments that follow always target the slot being decoded, and no
                            // two slots share a curve.
                            array[j] = new AnimationCurve();
                            // Fast branch: when Keyframe is 28 bytes in memory, the stored keys
                            // can be laid over a Keyframe array byte for byte. That replaces seven
                            // reader calls per key with one ReadBytes and one copy. Example: a
                            // muscle curve with 50 keys reads its 8-byte count, then 1,400 bytes
                            // in a single call, then its 8 bytes of wrap modes, 1,416 bytes in
                            // all.
                            if (keyframeSize == 28)
                            {
                                // The key count for this muscle curve is present even when zero.
                                // That keeps every curve's layout the same, a count, keys, then
                                // wrap modes, whatever it holds.
                                var count1 = reader.ReadUInt64();
                                // Allocated from the stored count before any key bytes are read.
                                // On this branch the elements start zeroed and are then
                                // overwritten in one piece by the copy.
                                var keyframes = new Keyframe[count1];
                                // Zero keys skip the read, the pin and the copy entirely. A fixed
                                // statement on an empty array would yield a null pointer. The
                                // empty array is still assigned to the curve below, so the curve
                                // ends up with no keys rather than keeping stale ones.
                                if (keyframes.Length > 0)
                                {
                                    // Byte total computed in Int32 as Length × 28, since
                                    // Unsafe.SizeOf here equals keyframeSize. Examples: 3 keys
                                    // give 84 bytes, 1,000 keys give 28,000.
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    // ReadBytes does not throw when the stream ends early; it
                                    // returns whatever bytes remain, which may be fewer than
                                    // requested. The copy below still asks for the full Length ×
                                    // 28 bytes from that array.
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    // Pinning stops the garbage collector from moving the array
                                    // while its address is the copy destination. The pin is
                                    // released as soon as this block ends, so the array is only
                                    // fixed for the duration of one copy.
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        // Overwrites the keys with the raw bytes in memory order.
                                        // The stored bytes must therefore already match Keyframe's
                                        // field layout and the machine's byte order. Unlike
                                        // ReadSingle, which always decodes little-endian, this
                                        // branch performs no per-field conversion.
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }

                                }
                                // The curve receives the whole key array in one assignment. On
                                // this branch every key's contents came from the copy above, or
                                // the array is empty when the count was zero.
                                array[j].keys = keyframes;
                            }
                            else
                            {
                                // Fallback branch for any other struct size: each key is rebuilt
                                // field by field. It still consumes exactly 28 bytes per key, six
                                // floats and one Int32, so the stream position after the loop
                                // matches what the fast branch would reach. The wrap-mode reads
                                // that follow therefore start at the same offset either way.
                                var count1 = reader.ReadUInt64();
                                // Allocated from the same UInt64 count the fast branch reads. Here
                                // each element is constructed explicitly instead of being
                                // overwritten by a copy.
                                var temp = new Keyframe[count1];
                                // The loop counter is a ulong to match the stored count. C#
                                // accepts ulong array indices, so temp[k] needs no cast.
                                for (ulong k = 0; k < count1; k++)
                                {
                                    // Object initializers evaluate in textual order, so the fields
                                    // are read as time, value, in-tangent, out-tangent, weighted
                                    // mode, in-weight and out-weight. Moving one of these lines
                                    // would swap values between fields without any error, because
                                    // every field except the weighted mode is a float.
                                    temp[k] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                // Assigned after every key is built. Example: 2 stored keys
                                // consume 56 bytes in this loop, the same 56 bytes a single
                                // ReadBytes would take on the fast branch.
                                array[j].keys = temp;
                            }

                            // The two wrap modes close every curve on either branch, adding 8
                            // bytes. Worked sizes: a 3-key curve is 8 + 84 + 8 = 100 bytes, and an
                            // empty curve is 16. The casts keep any Int32, whether or not it names
                            // a defined WrapMode member.
                            array[j].preWrapMode = (WrapMode)reader.ReadInt32();
                            // The post-wrap mode is the last value of the curve. After it comes
                            // the next muscle curve's key count, or, once all muscles are read,
                            // the first count of the Body pose.
                            array[j].postWrapMode = (WrapMode)reader.ReadInt32();
                        }
                        // Muscles are complete. Five poses follow in a fixed order, Body,
                        // LeftFoot, RightFoot, LeftHand and RightHand, each a position part
                        // followed by a rotation part.
                        value.Muscles = array;
                    }
                    {
                        // Body pose. With every curve empty it occupies 120 bytes: the position
                        // part is three 16-byte curves plus 8 bytes of unit and system, 56 in all,
                        // and the rotation part is four 16-byte curves, 64. Each stored key adds
                        // 28 bytes to that figure and to every offset after it.
                        var value0 = new PoseAnimation();
                        {
                            // Position part: X, Y and Z curves in that order, each complete with
                            // its own wrap modes, followed by two Int32 enum values that belong to
                            // the part as a whole.
                            var value1 = new PositionAnimation();
                            // X is created before the branch, so both branches assign keys to the
                            // same curve and share the wrap-mode reads that follow them.
                            value1.X = new AnimationCurve();
                            // Same test as for the muscles. keyframeSize is a local that stays
                            // fixed for the whole call, so this branch always agrees with the one
                            // taken by every other curve in the project.
                            if (keyframeSize == 28)
                            {
                                // X key count of the body position. In an element with no muscles
                                // it sits at byte 12, after the 4-byte Id and the 8-byte muscle
                                // count.
                                var count0 = reader.ReadUInt64();
                                // For a body X curve with 4 stored keys this array has 4 elements,
                                // and the block below reads 112 bytes into it.
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                // Field-by-field route for the body X keys. It consumes the same
                                // bytes as the block copy, so the X wrap modes that follow sit at
                                // the same offset.
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            // The X wrap modes sit between the X keys and the Y key count. Y
                            // cannot be decoded until these 8 bytes have been consumed.
                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            // Y curve of the body position, decoded exactly like X. Its count
                            // begins immediately after X's post-wrap mode.
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                // The Y key count sits at 16 + 28n bytes from the start of the
                                // body pose when X has n keys: 16 with an empty X, 128 with 4 X
                                // keys.
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            // Y wrap modes. When every curve is empty they occupy bytes 24 to 31
                            // of the body pose.
                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            // Z is the last curve of the position part. Its wrap modes are
                            // followed not by another curve but by the two enum values of the
                            // part.
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                // Z key count. With X and Y both empty it sits at byte 32 of the
                                // body pose.
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            // Z wrap modes. In an all-empty body pose they occupy bytes 40 to 47,
                            // leaving unit and system at bytes 48 and 52.
                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            // Unit and coordinate system are single values for the whole position
                            // part, read only after all three curves. The cast accepts any Int32,
                            // defined member or not.
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            // System follows Unit as a separate Int32. Swapping these two reads
                            // would mix up the two enum types without any error, because both
                            // casts accept any integer.
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            // Assigned once the position part is complete. The rotation part's X
                            // key count is the very next value in the stream.
                            value0.Position = value1;
                        }
                        {
                            // Rotation part: four curves, X, Y, Z and W. Unlike the position part
                            // it has no trailing enum values, so it ends directly after W's
                            // post-wrap mode. Empty, it takes 4 × 16 = 64 bytes.
                            var value1 = new RotationAnimation();
                            // Rotation X begins at byte 56 of an all-empty body pose, straight
                            // after the position part's System value.
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            // Rotation Y. In an all-empty body pose its key count sits at byte 72.
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            // Rotation Z, at byte 88 of an all-empty body pose.
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            // W is the fourth rotation curve and has no counterpart in the
                            // position part. In an all-empty body pose its count sits at byte 104,
                            // and its wrap modes end the pose at byte 120.
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            // W's wrap modes are the final bytes of the rotation part. No unit or
                            // coordinate system follows a rotation.
                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        // The body pose is stored only after both parts are read; LeftFoot starts
                        // next. With zero muscles and empty curves the element has consumed 4 + 8
                        // + 120 = 132 bytes so far.
                        value.Body = value0;
                    }
                    {
                        // LeftFoot pose, with the same layout as Body. With zero muscles and empty
                        // curves it begins at byte 132 of the element, after the Id (4), the
                        // muscle count (8) and the Body pose (120).
                        var value0 = new PoseAnimation();
                        {
                            // LeftFoot position part: three curves plus unit and system, read
                            // exactly as for the body, with the same two-branch read repeated for
                            // each curve.
                            var value1 = new PositionAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            // LeftFoot unit and system. With empty curves they sit at bytes 180
                            // and 184 of the element, 132 + 48 and 132 + 52.
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            value0.Position = value1;
                        }
                        {
                            // LeftFoot rotation part, four curves with no trailing enums. In the
                            // all-empty example it begins at byte 188.
                            var value1 = new RotationAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            // LeftFoot W curve. Its post-wrap mode is the last value of the
                            // LeftFoot pose.
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        // LeftFoot stored. In the all-empty example the element has consumed 252
                        // bytes at this point.
                        value.LeftFoot = value0;
                    }
                    {
                        // RightFoot pose, the same layout as the other four. With zero muscles and
                        // empty curves it starts at byte 252, that is 132 + 120.
                        var value0 = new PoseAnimation();
                        {
                            // RightFoot position part. In the all-empty example its unit and
                            // system end up at bytes 300 and 304 of the element.
                            var value1 = new PositionAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            value0.Position = value1;
                        }
                        {
                            // RightFoot rotation part, starting at byte 308 in the all-empty
                            // example.
                            var value1 = new RotationAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        // RightFoot stored. 372 bytes have been consumed so far in the all-empty
                        // example, and the two hands follow.
                        value.RightFoot = value0;
                    }
                    {
                        // LeftHand pose. In the all-empty example it begins at byte 372, after
                        // three 120-byte poses that follow the 12 bytes of Id and muscle count.
                        var value0 = new PoseAnimation();
                        {
                            // LeftHand position part: X, Y and Z curves, then unit and system,
                            // with the same 56-byte minimum as every other position part.
                            var value1 = new PositionAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            value0.Position = value1;
                        }
                        {
                            // LeftHand rotation part, from byte 428 in the all-empty example.
                            var value1 = new RotationAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        // LeftHand stored; only RightHand remains in this element.
                        value.LeftHand = value0;
                    }
                    {
                        // RightHand pose, the last of the five. In the all-empty example it spans
                        // bytes 492 to 612, so a minimal HumanAnimation is 612 bytes long.
                        var value0 = new PoseAnimation();
                        {
                            // RightHand position part. Every stored key anywhere earlier in the
                            // element adds 28 bytes to each offset after it, so the 492 figure is
                            // the smallest possible start.
                            var value1 = new PositionAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            value0.Position = value1;
                        }
                        {
                            // RightHand rotation part, from byte 548 in the all-empty example. Its
                            // W wrap modes end the element at byte 612.
                            var value1 = new RotationAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        value.RightHand = value0;
                    }

                    // A HumanAnimation ends after the RightHand W post-wrap mode. No terminator or
                    // length is stored, so the next element's Id follows directly.
                    ret = value;
                }

                // Elements are appended in stream order, so list index i holds the i-th stored
                // element. Lookup by Id is left to the code that uses the list.
                list.Add(ret);
            }

            // Assigned after every element is read. The facial section's UInt64 count is the next
            // value in the stream.
            result.HumanAnimations = list;
        }

        {
            // Facial animation section: a UInt64 count, then per element an Id, a named
            // blend-shape list, a head pose, a camera pose and two eye rotations. Empty count
            // means an empty list, with the lip-sync count next.
            var count = reader.ReadUInt64();
            var list = new List<FacialAnimation>();

            for (ulong i = 0; i < count; i++)
            {
                FacialAnimation ret;
                {
                    // Facial elements share the Id-first pattern of the human elements. The Id is
                    // read as an Int32 with no uniqueness check.
                    var value = new FacialAnimation();
                    value.Id = reader.ReadInt32();
                    {
                        // Blend shapes are stored as name/curve pairs: a UInt64 count, then per
                        // pair a length-prefixed string and a complete curve.
                        var count0 = reader.ReadUInt64();
                        // Pairs are appended in stored order, and repeated names are kept, because
                        // a list rather than a dictionary holds them.
                        var list0 = new List<(string, AnimationCurve)>();

                        for (ulong j = 0; j < count0; j++)
                        {
                            (string, AnimationCurve) ret0;
                            {
                                (string, AnimationCurve) value0 =
                                (
                                    reader.ReadString(),
                                    new AnimationCurve()
                                );

                                // The tuple literal is evaluated left to right, so the name is
                                // read before this branch reads the curve's key count. Example
                                // with a UTF-8 reader: a shape named with 8 ASCII characters and 2
                                // keys takes 1 + 8 + 8 + 56 + 8 = 81 bytes.
                                if (keyframeSize == 28)
                                {
                                    // Key count for the blend-shape curve. It is read only after
                                    // the name, because the tuple was constructed first.
                                    var count1 = reader.ReadUInt64();
                                    var keyframes = new Keyframe[count1];
                                    if (keyframes.Length > 0)
                                    {
                                        var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                        var bytes = reader.ReadBytes(bytesToRead);
                                        fixed (Keyframe* dest = keyframes)
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    // Item2 is the curve created in the tuple. AnimationCurve is a
                                    // class, so setting its keys through the tuple field changes
                                    // the same object that later goes into the list.
                                    value0.Item2.keys = keyframes;
                                }
                                else
                                {
                                    var count1 = reader.ReadUInt64();
                                    var temp = new Keyframe[count1];
                                    for (ulong k = 0; k < count1; k++)
                                    {
                                        temp[k] = new Keyframe
                                        {
                                            time = reader.ReadSingle(),
                                            value = reader.ReadSingle(),
                                            inTangent = reader.ReadSingle(),
                                            outTangent = reader.ReadSingle(),
                                            weightedMode = (WeightedMode)reader.ReadInt32(),
                                            inWeight = reader.ReadSingle(),
                                            outWeight = reader.ReadSingle()
                                        };
                                    }
                                    value0.Item2.keys = temp;
                                }
                                // Wrap modes close the blend-shape curve on either branch. The
                                // next pair's name, or the HeadPose once all pairs are read,
                                // follows immediately.
                                value0.Item2.preWrapMode = (WrapMode)reader.ReadInt32();
                                value0.Item2.postWrapMode = (WrapMode)reader.ReadInt32();

                                // ValueTuple is a struct, so this copies the pair. The copy still
                                // refers to the same curve object, which is why the key and
                                // wrap-mode assignments above carry over into the list.
                                ret0 = value0;
                            }

                            list0.Add(ret0);
                        }

                        // Blend shapes are done. The head pose follows with the same
                        // position-then-rotation layout used for the human poses.
                        value.BlendShapes = list0;
                    }
                    {
                        // HeadPose: a position part (three curves plus unit and system) and a
                        // rotation part (four curves), 120 bytes when every curve is empty.
                        var value0 = new PoseAnimation();
                        {
                            // Head position part with unit and system. In a facial element with no
                            // blend shapes it begins at byte 12, after the Id and the 8-byte pair
                            // count.
                            var value1 = new PositionAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            value0.Position = value1;
                        }
                        {
                            // Head rotation part: four curves, 64 bytes when empty, closing the
                            // head pose.
                            var value1 = new RotationAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        // Head pose complete. The camera pose follows with an identical layout.
                        value.HeadPose = value0;
                    }
                    {
                        // CameraPose is read exactly like HeadPose. As a pose it has both a
                        // position and a rotation part, unlike the eyes read after it.
                        var value0 = new PoseAnimation();
                        {
                            // Camera position part. Its X count sits at byte 132 of a facial
                            // element that has no blend shapes and an all-empty head pose.
                            var value1 = new PositionAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Unit = (PositionUnit)reader.ReadInt32();
                            value1.System = (CoordinateSystem)reader.ReadInt32();
                            value0.Position = value1;
                        }
                        {
                            // Camera rotation part. With everything empty its W wrap modes end at
                            // byte 252 of the facial element.
                            var value1 = new RotationAnimation();
                            value1.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.X.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.X.keys = temp;
                            }

                            value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Y.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Y.keys = temp;
                            }

                            value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.Z.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.Z.keys = temp;
                            }

                            value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count0 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count0];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value1.W.keys = keyframes;
                            }
                            else
                            {
                                var count0 = reader.ReadUInt64();
                                var temp = new Keyframe[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    temp[j] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value1.W.keys = temp;
                            }

                            value1.W.preWrapMode = (WrapMode)reader.ReadInt32();
                            value1.W.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Rotation = value1;
                        }
                        // The eyes come after the two poses. They are rotation parts only, four
                        // curves each, with no position part.
                        value.CameraPose = value0;
                    }
                    {
                        // LeftEye rotation: X, Y, Z and W curves with nothing after them, 64 bytes
                        // when empty. It is stored as a RotationAnimation directly rather than
                        // inside a pose.
                        var value0 = new RotationAnimation();
                        // Left eye X curve. The eye rotations begin at byte 252 of a facial
                        // element with no blend shapes and empty poses.
                        value0.X = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.X.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.X.keys = temp;
                        }

                        value0.X.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.X.postWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Y = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.Y.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.Y.keys = temp;
                        }

                        value0.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Z = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.Z.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.Z.keys = temp;
                        }

                        value0.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                        // Left eye W curve, the fourth and last; in the all-empty example it
                        // starts at byte 252 + 48 = 300.
                        value0.W = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.W.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.W.keys = temp;
                        }

                        value0.W.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.W.postWrapMode = (WrapMode)reader.ReadInt32();
                        // Left eye stored. In the all-empty example 316 bytes have been consumed.
                        value.LeftEye = value0;
                    }
                    {
                        // RightEye rotation, the last field of a facial element, with the same
                        // four-curve layout as the left eye.
                        var value0 = new RotationAnimation();
                        value0.X = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.X.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.X.keys = temp;
                        }

                        value0.X.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.X.postWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Y = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.Y.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.Y.keys = temp;
                        }

                        value0.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Z = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.Z.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.Z.keys = temp;
                        }

                        value0.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                        // Right eye W curve. Its post-wrap mode is the final value of the facial
                        // element.
                        value0.W = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var count0 = reader.ReadUInt64();
                            var keyframes = new Keyframe[count0];
                            if (keyframes.Length > 0)
                            {
                                var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                var bytes = reader.ReadBytes(bytesToRead);
                                fixed (Keyframe* dest = keyframes)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                }
                            }
                            value0.W.keys = keyframes;
                        }
                        else
                        {
                            var count0 = reader.ReadUInt64();
                            var temp = new Keyframe[count0];
                            for (ulong j = 0; j < count0; j++)
                            {
                                temp[j] = new Keyframe
                                {
                                    time = reader.ReadSingle(),
                                    value = reader.ReadSingle(),
                                    inTangent = reader.ReadSingle(),
                                    outTangent = reader.ReadSingle(),
                                    weightedMode = (WeightedMode)reader.ReadInt32(),
                                    inWeight = reader.ReadSingle(),
                                    outWeight = reader.ReadSingle()
                                };
                            }
                            value0.W.keys = temp;
                        }

                        value0.W.preWrapMode = (WrapMode)reader.ReadInt32();
                        value0.W.postWrapMode = (WrapMode)reader.ReadInt32();
                        // Right eye stored. A facial element with no blend shapes and empty curves
                        // ends here, at 4 + 8 + 120 + 120 + 64 + 64 = 380 bytes.
                        value.RightEye = value0;
                    }

                    // The facial element is finished; nothing separates it from the next element's
                    // Id.
                    ret = value;
                }

                list.Add(ret);
            }

            // Assigned after every element. The lip-sync section's UInt64 count is the next value
            // in the stream.
            result.FacialAnimations = list;
        }

        {
            // Lip-sync section. Each element is only an Id and a named blend-shape list, read the
            // same way as the facial blend shapes. An element with no shapes is 12 bytes: the Id
            // and the pair count.
            var count = reader.ReadUInt64();
            var list = new List<LipSyncAnimation>();

            for (ulong i = 0; i < count; i++)
            {
                LipSyncAnimation ret;
                {
                    var value = new LipSyncAnimation();
                    value.Id = reader.ReadInt32();
                    {
                        // Blend-shape count for this lip-sync element. Each pair is a name string
                        // and a complete curve, exactly as in the facial section.
                        var count0 = reader.ReadUInt64();
                        var list0 = new List<(string, AnimationCurve)>();

                        for (ulong j = 0; j < count0; j++)
                        {
                            (string, AnimationCurve) ret0;
                            {
                                (string, AnimationCurve) value0 =
                                (
                                    reader.ReadString(),
                                    new AnimationCurve()
                                );

                                // The name was read first by the tuple literal; only now does this
                                // branch read the curve's key count and keys.
                                if (keyframeSize == 28)
                                {
                                    var count1 = reader.ReadUInt64();
                                    var keyframes = new Keyframe[count1];
                                    if (keyframes.Length > 0)
                                    {
                                        var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                        var bytes = reader.ReadBytes(bytesToRead);
                                        fixed (Keyframe* dest = keyframes)
                                        {
                                            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                        }
                                    }
                                    // The keys land on the curve held by the tuple. Because the
                                    // curve is a reference type, the list entry added below sees
                                    // them.
                                    value0.Item2.keys = keyframes;
                                }
                                else
                                {
                                    var count1 = reader.ReadUInt64();
                                    var temp = new Keyframe[count1];
                                    for (ulong k = 0; k < count1; k++)
                                    {
                                        temp[k] = new Keyframe
                                        {
                                            time = reader.ReadSingle(),
                                            value = reader.ReadSingle(),
                                            inTangent = reader.ReadSingle(),
                                            outTangent = reader.ReadSingle(),
                                            weightedMode = (WeightedMode)reader.ReadInt32(),
                                            inWeight = reader.ReadSingle(),
                                            outWeight = reader.ReadSingle()
                                        };
                                    }
                                    value0.Item2.keys = temp;
                                }
                                // Wrap modes close the lip-sync curve. The next pair, or the next
                                // element's Id, follows.
                                value0.Item2.preWrapMode = (WrapMode)reader.ReadInt32();
                                value0.Item2.postWrapMode = (WrapMode)reader.ReadInt32();

                                // Copies the struct pair. The curve reference inside it is shared,
                                // so nothing assigned above is lost.
                                ret0 = value0;
                            }

                            list0.Add(ret0);
                        }

                        // Assigned after the last pair. A lip-sync element has no further fields.
                        value.BlendShapes = list0;
                    }

                    ret = value;
                }

                list.Add(ret);
            }

            result.LipSyncAnimations = list;
        }

        {
            // Audio clip section. Each element is an Id followed by raw audio, which is turned
            // into an AudioClip during loading rather than kept as bytes.
            var count = reader.ReadUInt64();
            var list = new List<AudioClipAnimation>();

            for (ulong i = 0; i < count; i++)
            {
                AudioClipAnimation ret;
                {
                    var value = new AudioClipAnimation();
                    value.Id = reader.ReadInt32();
                    {
                        // The clip name, channel count and sample rate come before the sample
                        // data, and all three go straight into AudioClip.Create. With an empty
                        // name and no samples an element is 21 bytes.
                        var name = reader.ReadString();
                        // The channel count is an Int32 and is used as a divisor below.
                        var channels = reader.ReadInt32();
                        var sampleRate = reader.ReadInt32();
                        // Total number of float samples for all channels together, stored as one
                        // array. It is a UInt64, like every other count in the format.
                        var count0 = reader.ReadUInt64();
                        // One float per stored sample, sized from the UInt64 count before any
                        // sample bytes are read.
                        var data = new float[count0];
                        // Samples are stored as raw 4-byte floats. BlockCopy moves count × 4 bytes
                        // into the float array without converting each value, so they are taken in
                        // the machine's byte order. Example: 96,000 samples read 384,000 bytes.
                        Buffer.BlockCopy(reader.ReadBytes((int)(count0 * 4)), 0, data, 0, (int)(count0 * 4));
                        // The length per channel is the sample total divided by the channel count:
                        // 96,000 samples in 2 channels make a 48,000-frame clip. Integer division
                        // drops any remainder. A channel count of zero throws
                        // DivideByZeroException before the clip is created. The final false
                        // creates a clip that is not streamed.
                        var clip = AudioClip.Create(name, data.Length / channels, channels, sampleRate, false);
                        // Fills the clip from offset 0 with the whole array, so the clip holds
                        // exactly the stored samples.
                        clip.SetData(data, 0);
                        // The element keeps the created clip, not the raw float array.
                        value.AudioClip = clip;
                    }

                    ret = value;
                }

                list.Add(ret);
            }

            result.AudioClipAnimations = list;
        }

        {
            // World pose section. Each element is an Id and an array of position parts, each with
            // three curves plus unit and system, and no rotation parts.
            var count = reader.ReadUInt64();
            var list = new List<WorldPoseAnimation>();

            for (ulong i = 0; i < count; i++)
            {
                WorldPoseAnimation ret;
                {
                    var value = new WorldPoseAnimation();
                    value.Id = reader.ReadInt32();
                    {
                        // Entry count for this element's position parts. Zero leaves an empty
                        // array.
                        var count0 = reader.ReadUInt64();
                        var array = new PositionAnimation[count0];
                        for (ulong j = 0; j < count0; j++)
                        {
                            // Same position layout as in the human poses. An empty entry is 56
                            // bytes, so an element with 2 empty entries is 4 + 8 + 112 = 124
                            // bytes.
                            var value0 = new PositionAnimation();
                            value0.X = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                // X key count for this entry. Entries follow each other with no
                                // separator, so entry j + 1 begins right after entry j's System
                                // value.
                                var count1 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count1];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value0.X.keys = keyframes;
                            }
                            else
                            {
                                var count1 = reader.ReadUInt64();
                                var temp = new Keyframe[count1];
                                for (ulong k = 0; k < count1; k++)
                                {
                                    temp[k] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value0.X.keys = temp;
                            }

                            value0.X.preWrapMode = (WrapMode)reader.ReadInt32();
                            value0.X.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Y = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count1 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count1];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value0.Y.keys = keyframes;
                            }
                            else
                            {
                                var count1 = reader.ReadUInt64();
                                var temp = new Keyframe[count1];
                                for (ulong k = 0; k < count1; k++)
                                {
                                    temp[k] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value0.Y.keys = temp;
                            }

                            value0.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Z = new AnimationCurve();
                            if (keyframeSize == 28)
                            {
                                var count1 = reader.ReadUInt64();
                                var keyframes = new Keyframe[count1];
                                if (keyframes.Length > 0)
                                {
                                    var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                    var bytes = reader.ReadBytes(bytesToRead);
                                    fixed (Keyframe* dest = keyframes)
                                    {
                                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                    }
                                }
                                value0.Z.keys = keyframes;
                            }
                            else
                            {
                                var count1 = reader.ReadUInt64();
                                var temp = new Keyframe[count1];
                                for (ulong k = 0; k < count1; k++)
                                {
                                    temp[k] = new Keyframe
                                    {
                                        time = reader.ReadSingle(),
                                        value = reader.ReadSingle(),
                                        inTangent = reader.ReadSingle(),
                                        outTangent = reader.ReadSingle(),
                                        weightedMode = (WeightedMode)reader.ReadInt32(),
                                        inWeight = reader.ReadSingle(),
                                        outWeight = reader.ReadSingle()
                                    };
                                }
                                value0.Z.keys = temp;
                            }

                            value0.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                            value0.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                            // Unit and system close each position entry. The next entry's X count
                            // follows directly.
                            value0.Unit = (PositionUnit)reader.ReadInt32();
                            value0.System = (CoordinateSystem)reader.ReadInt32();
                            // Entries are stored by index: slot j always holds the j-th stored
                            // position part.
                            array[j] = value0;
                        }
                        value.PositionAnimations = array;
                    }

                    ret = value;
                }

                list.Add(ret);
            }

            result.WorldPoseAnimations = list;
        }

        {
            // Video section. Per element: a block of scalar metadata, an optional calibration
            // preset, a 4 × 4 extrinsics matrix, optional motion-capture landmarks and a final
            // transformation value. With an empty path and neither option present, an element is
            // 168 bytes.
            var count = reader.ReadUInt64();
            var list = new List<VideoAnimation>();

            for (ulong i = 0; i < count; i++)
            {
                VideoAnimation ret;
                {
                    var value = new VideoAnimation();
                    value.Id = reader.ReadInt32();
                    // Path is a length-prefixed string. The file it names is not opened here.
                    value.Path = reader.ReadString();
                    // Duration, width and height are three Int32 values read in that order.
                    // Nothing here relates them to the file at Path.
                    value.Duration = reader.ReadInt32();
                    value.Width = reader.ReadInt32();
                    value.Height = reader.ReadInt32();
                    // The video frame rate uses the same numerator-then-denominator pair as the
                    // project header, read left to right by the initializer.
                    value.FrameRate = new Rational { Numerator = reader.ReadInt32(), Denominator = reader.ReadInt32() };
                    // The sync offset is a signed Int32, so it may be negative as stored.
                    value.SyncOffset = reader.ReadInt32();
                    // A Boolean takes one byte, and BinaryReader treats any nonzero byte as true.
                    value.Muted = reader.ReadBoolean();
                    value.ResolutionIndex = reader.ReadInt32();
                    {
                        // Optional calibration preset: a one-byte flag, then the preset's fields
                        // only when the flag is true. With the flag false nothing else is read,
                        // the preset is set to null, and the extrinsics matrix comes next.
                        var has = reader.ReadBoolean();
                        if (has)
                        {
                            var value0 = new IntrinsicsCalibrationPreset();
                            {
                                // Intrinsic matrix: twelve doubles, 96 bytes, read row by row as
                                // M00 through M23, three rows of four.
                                var value1 = new IntrinsicMatrix();
                                value1.M00 = reader.ReadDouble();
                                value1.M01 = reader.ReadDouble();
                                value1.M02 = reader.ReadDouble();
                                value1.M03 = reader.ReadDouble();
                                value1.M10 = reader.ReadDouble();
                                value1.M11 = reader.ReadDouble();
                                value1.M12 = reader.ReadDouble();
                                value1.M13 = reader.ReadDouble();
                                value1.M20 = reader.ReadDouble();
                                value1.M21 = reader.ReadDouble();
                                value1.M22 = reader.ReadDouble();
                                value1.M23 = reader.ReadDouble();
                                value0.IntrinsicMatrix = value1;
                            }
                            {
                                // Five distortion doubles, 40 bytes, read in the order K1, K2, P1,
                                // P2, K3. The stored order must match exactly, since nothing in
                                // the data labels them.
                                var value1 = new DistortionCoefficients();
                                value1.K1 = reader.ReadDouble();
                                value1.K2 = reader.ReadDouble();
                                value1.P1 = reader.ReadDouble();
                                value1.P2 = reader.ReadDouble();
                                value1.K3 = reader.ReadDouble();
                                value0.DistortionCoefficients = value1;
                            }
                            // Preset width and height, then its name and built-in flag. A preset
                            // with an empty name is 96 + 40 + 8 + 1 + 1 = 146 bytes.
                            value0.Width = reader.ReadInt32();
                            value0.Height = reader.ReadInt32();
                            value0.PresetName = reader.ReadString();
                            // The built-in flag is the last field of the preset; the extrinsics
                            // matrix follows.
                            value0.IsBuiltInPreset = reader.ReadBoolean();
                            value.IntrinsicsCalibrationPreset = value0;
                        }
                        else
                        {
                            // No preset: the flag byte was the only thing read, so the extrinsics
                            // begin immediately after it.
                            value.IntrinsicsCalibrationPreset = null;
                        }
                    }
                    {
                        // The extrinsics are always present, unlike the intrinsics: sixteen
                        // doubles, 128 bytes, read row by row from M00 to M33.
                        var value0 = new ExtrinsicsMatrix();
                        value0.M00 = reader.ReadDouble();
                        value0.M01 = reader.ReadDouble();
                        value0.M02 = reader.ReadDouble();
                        value0.M03 = reader.ReadDouble();
                        value0.M10 = reader.ReadDouble();
                        value0.M11 = reader.ReadDouble();
                        value0.M12 = reader.ReadDouble();
                        value0.M13 = reader.ReadDouble();
                        value0.M20 = reader.ReadDouble();
                        value0.M21 = reader.ReadDouble();
                        value0.M22 = reader.ReadDouble();
                        value0.M23 = reader.ReadDouble();
                        value0.M30 = reader.ReadDouble();
                        value0.M31 = reader.ReadDouble();
                        value0.M32 = reader.ReadDouble();
                        value0.M33 = reader.ReadDouble();
                        value.ExtrinsicsMatrix = value0;
                    }
                    {
                        // Optional motion-capture data, again behind a one-byte flag. When false,
                        // Mocap is null and the next value read is the transformation.
                        var has = reader.ReadBoolean();
                        if (has)
                        {
                            var value0 = new MocapPoseAnimation();
                            // Type is read before the landmarks but does not change how they are
                            // read: every landmark has the same four-curve layout whatever the
                            // type.
                            value0.Type = (MocapPoseAnimation.TypeDiscriminator)reader.ReadInt32();
                            {
                                var count0 = reader.ReadUInt64();
                                // Landmark array sized from a UInt64 count. Each landmark is X, Y,
                                // Z and Visibility curves, 64 bytes when all four are empty.
                                var array = new LandmarkAnimation[count0];
                                for (ulong j = 0; j < count0; j++)
                                {
                                    var value1 = new LandmarkAnimation();
                                    // Landmark X curve. Landmarks follow each other with no
                                    // separator, so every landmark must be decoded in full to find
                                    // where the next one starts.
                                    value1.X = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var keyframes = new Keyframe[count1];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                            var bytes = reader.ReadBytes(bytesToRead);
                                            fixed (Keyframe* dest = keyframes)
                                            {
                                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        value1.X.keys = keyframes;
                                    }
                                    else
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var temp = new Keyframe[count1];
                                        for (ulong k = 0; k < count1; k++)
                                        {
                                            temp[k] = new Keyframe
                                            {
                                                time = reader.ReadSingle(),
                                                value = reader.ReadSingle(),
                                                inTangent = reader.ReadSingle(),
                                                outTangent = reader.ReadSingle(),
                                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                                inWeight = reader.ReadSingle(),
                                                outWeight = reader.ReadSingle()
                                            };
                                        }
                                        value1.X.keys = temp;
                                    }

                                    value1.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                    value1.X.postWrapMode = (WrapMode)reader.ReadInt32();
                                    value1.Y = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var keyframes = new Keyframe[count1];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                            var bytes = reader.ReadBytes(bytesToRead);
                                            fixed (Keyframe* dest = keyframes)
                                            {
                                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        value1.Y.keys = keyframes;
                                    }
                                    else
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var temp = new Keyframe[count1];
                                        for (ulong k = 0; k < count1; k++)
                                        {
                                            temp[k] = new Keyframe
                                            {
                                                time = reader.ReadSingle(),
                                                value = reader.ReadSingle(),
                                                inTangent = reader.ReadSingle(),
                                                outTangent = reader.ReadSingle(),
                                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                                inWeight = reader.ReadSingle(),
                                                outWeight = reader.ReadSingle()
                                            };
                                        }
                                        value1.Y.keys = temp;
                                    }

                                    value1.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                    value1.Y.postWrapMode = (WrapMode)reader.ReadInt32();
                                    value1.Z = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var keyframes = new Keyframe[count1];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                            var bytes = reader.ReadBytes(bytesToRead);
                                            fixed (Keyframe* dest = keyframes)
                                            {
                                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        value1.Z.keys = keyframes;
                                    }
                                    else
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var temp = new Keyframe[count1];
                                        for (ulong k = 0; k < count1; k++)
                                        {
                                            temp[k] = new Keyframe
                                            {
                                                time = reader.ReadSingle(),
                                                value = reader.ReadSingle(),
                                                inTangent = reader.ReadSingle(),
                                                outTangent = reader.ReadSingle(),
                                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                                inWeight = reader.ReadSingle(),
                                                outWeight = reader.ReadSingle()
                                            };
                                        }
                                        value1.Z.keys = temp;
                                    }

                                    value1.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                    value1.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                    // Visibility is a fourth curve, read exactly like X, Y and Z.
                                    // Its wrap modes are the last bytes of a landmark.
                                    value1.Visibility = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var keyframes = new Keyframe[count1];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytesToRead = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                                            var bytes = reader.ReadBytes(bytesToRead);
                                            fixed (Keyframe* dest = keyframes)
                                            {
                                                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)dest, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        value1.Visibility.keys = keyframes;
                                    }
                                    else
                                    {
                                        var count1 = reader.ReadUInt64();
                                        var temp = new Keyframe[count1];
                                        for (ulong k = 0; k < count1; k++)
                                        {
                                            temp[k] = new Keyframe
                                            {
                                                time = reader.ReadSingle(),
                                                value = reader.ReadSingle(),
                                                inTangent = reader.ReadSingle(),
                                                outTangent = reader.ReadSingle(),
                                                weightedMode = (WeightedMode)reader.ReadInt32(),
                                                inWeight = reader.ReadSingle(),
                                                outWeight = reader.ReadSingle()
                                            };
                                        }
                                        value1.Visibility.keys = temp;
                                    }

                                    value1.Visibility.preWrapMode = (WrapMode)reader.ReadInt32();
                                    value1.Visibility.postWrapMode = (WrapMode)reader.ReadInt32();
                                    array[j] = value1;
                                }
                                // Landmarks are attached after the last one is read. The mocap
                                // block has no other fields.
                                value0.LandmarksAnimation = array;
                            }
                            value.Mocap = value0;
                        }
                        else
                        {
                            // No mocap: only the flag byte was consumed, and the transformation
                            // follows immediately.
                            value.Mocap = null;
                        }
                    }
                    // The transformation closes every video element. It is read after the optional
                    // mocap block whether or not that block was present.
                    value.Transformation = (VideoTransformation)reader.ReadInt32();

                    ret = value;
                }

                list.Add(ret);
            }

            result.VideoAnimations = list;
        }

        // A single Int32 between the video list and the model list. It belongs to the project, not
        // to any take.
        result.NextAvailableTakeNumber = reader.ReadInt32();

        {
            // Model section: a UInt64 count, then per entry an Id, a model type, a path, remapping
            // data, two eye remap blocks, pose offsets, a Boolean and a user name. A minimal entry
            // with empty strings and lists is 59 bytes.
            var count = reader.ReadUInt64();
            // The element type is written with global:: because this code sits inside namespace
            // Brilemex. There the bare name Brilemex resolves to the namespace rather than to the
            // type in Brilemex.Serialization.V32.
            var list = new List<global::Brilemex.Serialization.V32.Brilemex>();

            for (ulong i = 0; i < count; i++)
            {
                global::Brilemex.Serialization.V32.Brilemex ret;
                {
                    var value = new global::Brilemex.Serialization.V32.Brilemex();
                    value.Id = reader.ReadInt32();
                    // Model type and path. The type is cast without a range check, and the path is
                    // kept as text and not opened here.
                    value.ModelType = (BrilemexModelType)reader.ReadInt32();
                    value.Path = reader.ReadString();
                    {
                        // Remapping entries: a UInt64 count, then per entry a name string and two
                        // floats, kept in stored order.
                        var count0 = reader.ReadUInt64();
                        var list0 = new List<RemappingBlendShapeApple>();

                        for (ulong j = 0; j < count0; j++)
                        {
                            RemappingBlendShapeApple ret0;
                            {
                                var value0 = new RemappingBlendShapeApple();
                                // A name string, then the minimum and maximum as floats. The
                                // assignments fix that order, minimum first.
                                value0.AppleName = reader.ReadString();
                                value0.MinRemapping = reader.ReadSingle();
                                value0.MaxRemapping = reader.ReadSingle();
                                ret0 = value0;
                            }

                            list0.Add(ret0);
                        }

                        value.AppleNameToBlendShapeRemapping = list0;
                    }
                    {
                        // Left eye remap values: four floats, vertical minimum and maximum, then
                        // horizontal minimum and maximum, 16 bytes.
                        var value0 = new EyeRemapValues();
                        value0.MinVertical = reader.ReadSingle();
                        value0.MaxVertical = reader.ReadSingle();
                        value0.MinHorizontal = reader.ReadSingle();
                        value0.MaxHorizontal = reader.ReadSingle();
                        value.LeftEyeRemapValues = value0;
                    }
                    {
                        // The right eye values follow the left ones directly. Together the two
                        // blocks always take 32 bytes.
                        var value0 = new EyeRemapValues();
                        value0.MinVertical = reader.ReadSingle();
                        value0.MaxVertical = reader.ReadSingle();
                        value0.MinHorizontal = reader.ReadSingle();
                        value0.MaxHorizontal = reader.ReadSingle();
                        value.RightEyeRemapValues = value0;
                    }
                    {
                        // Pose offsets map a bone to a vector. Each entry is 16 bytes, an Int32
                        // bone value and three floats. Dictionary.Add throws ArgumentException if
                        // the same bone appears twice, so a duplicated bone aborts the whole load.
                        var count0 = reader.ReadUInt64();
                        var dict = new Dictionary<HumanBodyBones, UnityEngine.Vector3>();

                        for (ulong j = 0; j < count0; j++)
                        {
                            (HumanBodyBones key, UnityEngine.Vector3 value0) pair = default((HumanBodyBones, UnityEngine.Vector3));
                            {
                                var key = default(HumanBodyBones);
                                var value0 = default(UnityEngine.Vector3);
                                // The bone is cast without checking that it names a defined
                                // HumanBodyBones member.
                                key = (HumanBodyBones)reader.ReadInt32();
                                // The initializer reads x, y and z in textual order, so the three
                                // stored floats map to the components in that sequence.
                                value0 = new UnityEngine.Vector3
                                {
                                    x = reader.ReadSingle(),
                                    y = reader.ReadSingle(),
                                    z = reader.ReadSingle()
                                };
                                pair = (key, value0);
                            }

                            // Adds the decoded pair. This is the point where a repeated bone key
                            // throws.
                            dict.Add(pair.key, pair.value0);
                        }

                        value.PoseOffsets = dict;
                    }
                    // Two fields close each model entry: a Boolean and the user name string.
                    value.EnforceTPoseOnImport = reader.ReadBoolean();
                    value.UserName = reader.ReadString();

                    ret = value;
                }

                list.Add(ret);
            }

            result.Brilemexs = list;
        }

        {
            // Take section. A take carries several optional Int32 values, each a one-byte flag
            // followed by four bytes only when the flag is true. A take with empty strings, no
            // bones and every option absent is 47 bytes.
            var count = reader.ReadUInt64();
            var list = new List<Take>();

            for (ulong i = 0; i < count; i++)
            {
                Take ret;
                {
                    var value = new Take();
                    value.Id = reader.ReadInt32();
                    value.Name = reader.ReadString();
                    // Flag-guarded model reference: true reads an Int32 id, false stores null and
                    // reads nothing more.
                    if (reader.ReadBoolean())
                    {
                        value.BrilemexId = reader.ReadInt32();
                    }
                    else
                    {
                        value.BrilemexId = null;
                    }
                    {
                        // Recording settings: three Boolean switches, then a per-bone Boolean
                        // array.
                        var value0 = new RecordingSettings();
                        value0.Facial = reader.ReadBoolean();
                        value0.LipSync = reader.ReadBoolean();
                        value0.Audio = reader.ReadBoolean();
                        {
                            // The array length is a UInt64 narrowed to Int32. Each element takes
                            // one byte, so BlockCopy moves the bytes straight into the bool array.
                            // Example: a length of 55 reads 55 bytes.
                            var length = (int)reader.ReadUInt64();
                            var array = new bool[length];
                            Buffer.BlockCopy(reader.ReadBytes(length), 0, array, 0, length);
                            value0.HumanBones = array;
                        }
                        value.RecordingSettings = value0;
                    }
                    {
                        // Animation bundle: five optional Int32 ids in a fixed order, human,
                        // facial, lip-sync, audio clip, world pose, followed by a plain list of
                        // video ids.
                        var value0 = new AnimationBundle();
                        // Each bundle id uses the flag pattern. With all five absent, the ids cost
                        // 5 bytes, plus 8 for an empty video-id list, 13 in all.
                        if (reader.ReadBoolean())
                        {
                            value0.HumanAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            value0.HumanAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            value0.FacialAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            value0.FacialAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            value0.LipSyncAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            value0.LipSyncAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            value0.AudioClipAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            value0.AudioClipAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            value0.WorldPoseAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            value0.WorldPoseAnimationId = null;
                        }
                        {
                            // Video ids form an unguarded list: a UInt64 count, then 4 bytes per
                            // id, with duplicates kept.
                            var count0 = reader.ReadUInt64();
                            var list0 = new List<int>();

                            for (ulong j = 0; j < count0; j++)
                            {
                                int ret0;
                                {
                                    var value1 = default(int);
                                    value1 = reader.ReadInt32();
                                    ret0 = value1;
                                }

                                list0.Add(ret0);
                            }

                            value0.VideoAnimationIds = list0;
                        }
                        value.AnimationBundle = value0;
                    }
                    // In and Out are optional Int32 values read in that order, and either may be
                    // null independently of the other.
                    if (reader.ReadBoolean())
                    {
                        value.In = reader.ReadInt32();
                    }
                    else
                    {
                        value.In = null;
                    }
                    if (reader.ReadBoolean())
                    {
                        value.Out = reader.ReadInt32();
                    }
                    else
                    {
                        value.Out = null;
                    }
                    // CurrentTime is read as a 4-byte float between Out and the calibration
                    // reference.
                    value.CurrentTime = reader.ReadSingle();
                    // The calibration take reference is another flag-guarded Int32; false stores
                    // null.
                    if (reader.ReadBoolean())
                    {
                        value.CalibrationTakeReferenceId = reader.ReadInt32();
                    }
                    else
                    {
                        value.CalibrationTakeReferenceId = null;
                    }
                    // The lens preset is a plain string and always present. An empty one still
                    // costs its one-byte length prefix.
                    value.CurrentLensPreset = reader.ReadString();
                    {
                        // Intervals: per entry two Int32 values, From then To, 8 bytes each. Their
                        // relative order is not checked.
                        var count0 = reader.ReadUInt64();
                        var list0 = new List<Interval>();

                        for (ulong j = 0; j < count0; j++)
                        {
                            Interval ret0;
                            {
                                var value0 = new Interval();
                                value0.From = reader.ReadInt32();
                                value0.To = reader.ReadInt32();
                                ret0 = value0;
                            }

                            list0.Add(ret0);
                        }

                        value.HumanMotionFromMocap = list0;
                    }
                    // IsPose is the last field of a take; the next take's Id follows.
                    value.IsPose = reader.ReadBoolean();

                    ret = value;
                }

                list.Add(ret);
            }

            result.Takes = list;
        }

        {
            // The timeline is always present, with no flag in front of it: a track list, an
            // annotation list, then CurrentTime and the optional In and Out.
            var value = new Timeline();
            {
                // Tracks: a count, then per track a name, its clips, and six Boolean flags read
                // after all of the clips. A track with an empty name and no clips is 15 bytes.
                var count0 = reader.ReadUInt64();
                var list0 = new List<Track>();

                for (ulong j = 0; j < count0; j++)
                {
                    Track ret0;
                    {
                        var value0 = new Track();
                        value0.Name = reader.ReadString();
                        {
                            var count1 = reader.ReadUInt64();
                            var list1 = new List<Clip>();

                            for (ulong k = 0; k < count1; k++)
                            {
                                Clip ret1;
                                {
                                    // Clip header: Id, name, then cropped start and end as Int32
                                    // values. A clip with empty strings and every list empty is
                                    // 131 bytes.
                                    var value1 = new Clip();
                                    value1.Id = reader.ReadInt32();
                                    value1.Name = reader.ReadString();
                                    value1.CroppedStart = reader.ReadInt32();
                                    value1.CroppedEnd = reader.ReadInt32();
                                    {
                                        // Same recording-settings layout as on takes: three
                                        // Booleans, then a length-prefixed array of one byte per
                                        // bool.
                                        var value2 = new RecordingSettings();
                                        value2.Facial = reader.ReadBoolean();
                                        value2.LipSync = reader.ReadBoolean();
                                        value2.Audio = reader.ReadBoolean();
                                        {
                                            var length = (int)reader.ReadUInt64();
                                            var array = new bool[length];
                                            Buffer.BlockCopy(reader.ReadBytes(length), 0, array, 0, length);
                                            value2.HumanBones = array;
                                        }
                                        value1.RecordingSettings = value2;
                                    }
                                    {
                                        // Five filter lists follow in a fixed order: keyframe
                                        // reduction, lip sync, median, one-euro, remove foot
                                        // sliding. Each has its own UInt64 count even when empty,
                                        // so a clip with no filters spends 40 bytes on counts.
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<KeyframeReductionFilter>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            KeyframeReductionFilter ret2;
                                            {
                                                var value2 = new KeyframeReductionFilter();
                                                value2.ReductionAmount = reader.ReadSingle();
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.KeyframeReductionFilters = list2;
                                    }
                                    {
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<LipSyncFilter>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            LipSyncFilter ret2;
                                            {
                                                // Lip-sync filters carry no stored fields. Only
                                                // their count is in the stream, and each iteration
                                                // just creates a new filter.
                                                var value2 = new LipSyncFilter();
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.LipSyncFilters = list2;
                                    }
                                    {
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<MedianFilter>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            MedianFilter ret2;
                                            {
                                                var value2 = new MedianFilter();
                                                // Read as an unsigned 32-bit value, 4 bytes, the
                                                // same width as the Int32 values around it.
                                                value2.WindowSize = reader.ReadUInt32();
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.MedianFilters = list2;
                                    }
                                    {
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<OneEuroFilter>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            OneEuroFilter ret2;
                                            {
                                                var value2 = new OneEuroFilter();
                                                // One-euro filter entry: a body-part Int32, then
                                                // four floats in the order frequency, minimum
                                                // cutoff, beta, derivative cutoff, 20 bytes per
                                                // entry.
                                                value2.BodyPart = (BodyPart)reader.ReadInt32();
                                                value2.Frequency = reader.ReadSingle();
                                                value2.MinimumCutoffFrequency = reader.ReadSingle();
                                                value2.Beta = reader.ReadSingle();
                                                value2.CutoffForDerivative = reader.ReadSingle();
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.OneEuroFilters = list2;
                                    }
                                    {
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<RemoveFootSlidingFilter>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            RemoveFootSlidingFilter ret2;
                                            {
                                                var value2 = new RemoveFootSlidingFilter();
                                                // Foot-sliding entry: threshold, then offset, two
                                                // floats, 8 bytes.
                                                value2.Threshold = reader.ReadSingle();
                                                value2.Offset = reader.ReadSingle();
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.RemoveFootSlidingFilters = list2;
                                    }
                                    // The take reference is a plain Int32 here, not flag-guarded,
                                    // so every clip stores one.
                                    value1.TakeReferenceId = reader.ReadInt32();
                                    // Optional bundle sample: one flag for the whole bundle, and
                                    // inside it the same five flag-guarded ids and video-id list
                                    // as a take's bundle. With the outer flag false, only that one
                                    // byte is read.
                                    if (reader.ReadBoolean())
                                    {
                                        var value2 = new AnimationBundle();
                                        if (reader.ReadBoolean())
                                        {
                                            value2.HumanAnimationId = reader.ReadInt32();
                                        }
                                        else
                                        {
                                            value2.HumanAnimationId = null;
                                        }
                                        if (reader.ReadBoolean())
                                        {
                                            value2.FacialAnimationId = reader.ReadInt32();
                                        }
                                        else
                                        {
                                            value2.FacialAnimationId = null;
                                        }
                                        if (reader.ReadBoolean())
                                        {
                                            value2.LipSyncAnimationId = reader.ReadInt32();
                                        }
                                        else
                                        {
                                            value2.LipSyncAnimationId = null;
                                        }
                                        if (reader.ReadBoolean())
                                        {
                                            value2.AudioClipAnimationId = reader.ReadInt32();
                                        }
                                        else
                                        {
                                            value2.AudioClipAnimationId = null;
                                        }
                                        if (reader.ReadBoolean())
                                        {
                                            value2.WorldPoseAnimationId = reader.ReadInt32();
                                        }
                                        else
                                        {
                                            value2.WorldPoseAnimationId = null;
                                        }
                                        {
                                            // Same unguarded video-id list as in a take's bundle:
                                            // a UInt64 count, then 4 bytes per id.
                                            var count2 = reader.ReadUInt64();
                                            var list2 = new List<int>();

                                            for (ulong l = 0; l < count2; l++)
                                            {
                                                int ret2;
                                                {
                                                    var value3 = default(int);
                                                    value3 = reader.ReadInt32();
                                                    ret2 = value3;
                                                }

                                                list2.Add(ret2);
                                            }

                                            value2.VideoAnimationIds = list2;
                                        }
                                        value1.AnimationBundleSample = value2;
                                    }
                                    else
                                    {
                                        // Outer flag false: the clip keeps no bundle sample, and
                                        // the next value is the model flag.
                                        value1.AnimationBundleSample = null;
                                    }
                                    // The model reference uses the flag pattern again: true reads
                                    // an Int32, false stores null.
                                    if (reader.ReadBoolean())
                                    {
                                        value1.BrilemexId = reader.ReadInt32();
                                    }
                                    else
                                    {
                                        value1.BrilemexId = null;
                                    }
                                    // Begin is an Int32; the group ids follow as a counted Int32
                                    // list.
                                    value1.Begin = reader.ReadInt32();
                                    {
                                        // Group ids: a counted list of Int32 values, with
                                        // duplicates kept in stored order.
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<int>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            int ret2;
                                            {
                                                var value2 = default(int);
                                                value2 = reader.ReadInt32();
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.GroupIds = list2;
                                    }
                                    // Clip-level IsPose flag, separate from the take's field of
                                    // the same name.
                                    value1.IsPose = reader.ReadBoolean();
                                    {
                                        // Resting face values: a UInt64 length narrowed to Int32,
                                        // then length × 4 bytes copied as raw floats. For example,
                                        // 52 values read 208 bytes.
                                        var length = (int)reader.ReadUInt64();
                                        var array = new float[length];
                                        Buffer.BlockCopy(reader.ReadBytes(length * 4), 0, array, 0, length * 4);
                                        value1.RestingFaceBlendShapes = array;
                                    }
                                    {
                                        // Reach animations: a target Int32, then counted intervals
                                        // of four floats each.
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<ReachAnimation>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            ReachAnimation ret2;
                                            {
                                                var value2 = new ReachAnimation();
                                                value2.Target = (ReachTarget)reader.ReadInt32();
                                                {
                                                    var count3 = reader.ReadUInt64();
                                                    var list3 = new List<IntervalWithTransition>();

                                                    for (ulong m = 0; m < count3; m++)
                                                    {
                                                        IntervalWithTransition ret3;
                                                        {
                                                            var value3 = new IntervalWithTransition();
                                                            // Interval floats are read From, To, TransitionFrom,
                                                            // TransitionTo. A reach entry with 3 intervals is 4
                                                            // + 8 + 48 = 60 bytes.
                                                            value3.From = reader.ReadSingle();
                                                            value3.To = reader.ReadSingle();
                                                            value3.TransitionFrom = reader.ReadSingle();
                                                            value3.TransitionTo = reader.ReadSingle();
                                                            ret3 = value3;
                                                        }

                                                        list3.Add(ret3);
                                                    }

                                                    value2.Intervals = list3;
                                                }
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.ReachAnimations = list2;
                                    }
                                    {
                                        // Salient animations: a type Int32, then counted poses of
                                        // two Int32 values each.
                                        var count2 = reader.ReadUInt64();
                                        var list2 = new List<SalientAnimation>();

                                        for (ulong l = 0; l < count2; l++)
                                        {
                                            SalientAnimation ret2;
                                            {
                                                var value2 = new SalientAnimation();
                                                value2.Type = (SalientAnimationType)reader.ReadInt32();
                                                {
                                                    var count3 = reader.ReadUInt64();
                                                    var list3 = new List<SalientPose>();

                                                    for (ulong m = 0; m < count3; m++)
                                                    {
                                                        SalientPose ret3;
                                                        {
                                                            var value3 = new SalientPose();
                                                            // Key type, then frame, both Int32. A salient entry
                                                            // with 5 poses is 4 + 8 + 40 = 52 bytes.
                                                            value3.Type = (KeyType)reader.ReadInt32();
                                                            value3.Frame = reader.ReadInt32();
                                                            ret3 = value3;
                                                        }

                                                        list3.Add(ret3);
                                                    }

                                                    value2.Poses = list3;
                                                }
                                                ret2 = value2;
                                            }

                                            list2.Add(ret2);
                                        }

                                        value1.SalientAnimations = list2;
                                    }
                                    // Two offsets close each clip, rotation before position, each
                                    // three floats x, y, z. The initializer's textual order fixes
                                    // which float lands in which component.
                                    value1.RotationOffset = new UnityEngine.Vector3
                                    {
                                        x = reader.ReadSingle(),
                                        y = reader.ReadSingle(),
                                        z = reader.ReadSingle()
                                    };
                                    value1.PositionOffset = new UnityEngine.Vector3
                                    {
                                        x = reader.ReadSingle(),
                                        y = reader.ReadSingle(),
                                        z = reader.ReadSingle()
                                    };
                                    ret1 = value1;
                                }

                                list1.Add(ret1);
                            }

                            value0.Clips = list1;
                        }
                        // Six track flags come after all of the track's clips, one byte each, in
                        // the order shown.
                        value0.Sampling = reader.ReadBoolean();
                        value0.Locked = reader.ReadBoolean();
                        value0.Visible = reader.ReadBoolean();
                        value0.SamplingAudio = reader.ReadBoolean();
                        value0.ReachTracksExpanded = reader.ReadBoolean();
                        value0.SalientTracksExpanded = reader.ReadBoolean();

                        ret0 = value0;
                    }

                    list0.Add(ret0);
                }

                value.Tracks = list0;
            }
            {
                // Annotations: per entry a frame number, a message string and a set of lines, each
                // line its own counted list of 2D points.
                var count0 = reader.ReadUInt64();
                var list0 = new List<Annotation>();

                for (ulong j = 0; j < count0; j++)
                {
                    Annotation ret0;
                    {
                        var value0 = new Annotation();
                        value0.Frame = reader.ReadInt32();
                        value0.Message = reader.ReadString();
                        {
                            var count1 = reader.ReadUInt64();
                            // Jagged array: the outer count gives the number of lines, and each
                            // line has its own UInt64 point count, so lines can differ in length.
                            // Example: two lines of 3 and 5 points read 8 + 8 + 24 + 8 + 40 = 88
                            // bytes.
                            var array = new UnityEngine.Vector2[count1][];
                            for (ulong k = 0; k < count1; k++)
                            {
                                // Per-line point count. A line with zero points becomes an empty
                                // array, not null.
                                var count2 = reader.ReadUInt64();
                                var list1 = new UnityEngine.Vector2[count2];
                                for (ulong l = 0; l < count2; l++)
                                {
                                    var value1 = new UnityEngine.Vector2();
                                    // Each point is x, then y, two floats.
                                    value1.x = reader.ReadSingle();
                                    value1.y = reader.ReadSingle();
                                    list1[l] = value1;
                                }
                                array[k] = list1;
                            }
                            value0.Lines = array;
                        }

                        ret0 = value0;
                    }

                    list0.Add(ret0);
                }

                value.Annotations = list0;
            }

            // Timeline CurrentTime, then flag-guarded In and Out: the same three fields in the
            // same order as at the end of a take.
            value.CurrentTime = reader.ReadSingle();
            if (reader.ReadBoolean())
            {
                value.In = reader.ReadInt32();
            }
            else
            {
                value.In = null;
            }
            if (reader.ReadBoolean())
            {
                value.Out = reader.ReadInt32();
            }
            else
            {
                value.Out = null;
            }

            result.Timeline = value;
        }

        {
            // Skybox textures: a counted list of textured meshes, each a required texture, an
            // optional depth texture, a transform and a depth factor. An entry with an empty
            // texture and no depth texture is 61 bytes.
            var count = reader.ReadUInt64();
            var list = new List<MeshFromTexture>();

            for (ulong i = 0; i < count; i++)
            {
                MeshFromTexture ret;
                {
                    // Each entry starts with its required texture, so no flag precedes it.
                    var value = new MeshFromTexture();
                    {
                        var value0 = new SerializableTexture2D();
                        // Width and height come before the pixel bytes. Nothing here compares them
                        // with the byte count.
                        value0.Width = reader.ReadInt32();
                        value0.Height = reader.ReadInt32();
                        {
                            // The byte length is a UInt64 narrowed to Int32. The array is
                            // allocated at that size and then passed to ReadFully with the
                            // reader's BaseStream rather than the reader itself.
                            var length = (int)reader.ReadUInt64();
                            value0.Bytes = new byte[length];
                            ReadFully(reader.BaseStream, value0.Bytes, length);
                        }
                        value.Texture2D = value0;
                    }
                    // The depth texture uses the flag pattern. When present it has the same width,
                    // height, length and bytes layout as the main texture.
                    if (reader.ReadBoolean())
                    {
                        var value0 = new SerializableTexture2D();
                        value0.Width = reader.ReadInt32();
                        value0.Height = reader.ReadInt32();
                        {
                            var length = (int)reader.ReadUInt64();
                            value0.Bytes = new byte[length];
                            ReadFully(reader.BaseStream, value0.Bytes, length);
                        }
                        value.Texture2DDepth = value0;
                    }
                    else
                    {
                        // No depth texture: only the flag byte was read, so the transform follows
                        // directly.
                        value.Texture2DDepth = null;
                    }
                    // Transform: position x, y, z, then rotation x, y, z, w, then scale x, y, z,
                    // 40 bytes of floats in all.
                    value.Position = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    // Quaternion components are read x, y, z, w, with w last, and are kept exactly
                    // as stored, without normalization.
                    value.Rotation = new UnityEngine.Quaternion
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    };
                    value.Scale = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    // The depth factor, a float, is the last field of each entry.
                    value.DepthFactor = reader.ReadSingle();

                    ret = value;
                }

                list.Add(ret);
            }

            result.SkyboxTextures = list;
        }

        {
            // Two-dimensional textures reuse the skybox entry layout exactly, as a second counted
            // list read right after the first.
            var count = reader.ReadUInt64();
            var list = new List<MeshFromTexture>();

            for (ulong i = 0; i < count; i++)
            {
                MeshFromTexture ret;
                {
                    var value = new MeshFromTexture();
                    {
                        var value0 = new SerializableTexture2D();
                        value0.Width = reader.ReadInt32();
                        value0.Height = reader.ReadInt32();
                        {
                            var length = (int)reader.ReadUInt64();
                            value0.Bytes = new byte[length];
                            ReadFully(reader.BaseStream, value0.Bytes, length);
                        }
                        value.Texture2D = value0;
                    }
                    if (reader.ReadBoolean())
                    {
                        var value0 = new SerializableTexture2D();
                        value0.Width = reader.ReadInt32();
                        value0.Height = reader.ReadInt32();
                        {
                            var length = (int)reader.ReadUInt64();
                            value0.Bytes = new byte[length];
                            ReadFully(reader.BaseStream, value0.Bytes, length);
                        }
                        value.Texture2DDepth = value0;
                    }
                    else
                    {
                        value.Texture2DDepth = null;
                    }
                    value.Position = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    value.Rotation = new UnityEngine.Quaternion
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    };
                    value.Scale = new UnityEngine.Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    value.DepthFactor = reader.ReadSingle();

                    ret = value;
                }

                list.Add(ret);
            }

            result.TwoDimensionalTexture = list;
        }

        // The directional light is optional: one flag, then the light's Active flag and a 40-byte
        // transform only when true. A present light costs 42 bytes including the flag.
        if (reader.ReadBoolean())
        {
            var value = new SerializableDirectionalLight();
            value.Active = reader.ReadBoolean();
            value.Position = new UnityEngine.Vector3
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle()
            };
            value.Rotation = new UnityEngine.Quaternion
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle(),
                w = reader.ReadSingle()
            };
            value.Scale = new UnityEngine.Vector3
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle()
            };
            result.DirectionalLight = value;
        }
        else
        {
            // No light: only the flag byte was read.
            result.DirectionalLight = null;
        }

        // The whole V32 payload has now been consumed. Any bytes after the light are left unread
        // in the stream for the caller.
        return result;
    }
}
}
