/*
 * Rebuilds a version-38 serialized project from a BinaryReader in one forward pass, so the byte
 * layout is set entirely by the order of the reads. The sections come in this order: project
 * header, brilemex entries, takes with their animation bundles, the timeline, skybox and
 * two-dimensional textures, and an optional directional light. ReadProjectV38 drives the pass.
 * ReadV38Count checks each array's element count against the bytes left in a seekable stream
 * before the array is allocated, and ReadKeyframes decodes one curve's keyframes. The Keyframe
 * size is measured once at the start and passed down, and it picks between a bulk memory copy and
 * a field-by-field read for every curve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads and returns a whole project. Nothing is returned until every section has been
        /// read, so the caller never receives a partly built project. Short or malformed input ends
        /// the load with an exception from the reader, or with an EndOfStreamException from the
        /// count and keyframe checks. On success the reader sits just past the optional directional
        /// light. Every collection is driven by an unsigned 64-bit count. A count of zero yields an
        /// empty list or array rather than null.
        /// </summary>
        private static unsafe Serialization.V38.SerializedProject ReadProjectV38(System.IO.BinaryReader reader)
        {
            // Keyframe == 28 bytes layout expected by the fast reader.
            int keyframeSize = System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>();
            // The warning is logged only outside the editor. In the editor a mismatched size still
            // falls back, without a warning, to the slower per-field reads, because the branch
            // choice below depends only on keyframeSize.
            if (!Application.isEditor && keyframeSize != 28)
            {
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            // The project is filled in stream order. If any read throws, the exception leaves the
            // method and the partly filled object is dropped.
            var project = new Serialization.V38.SerializedProject();
            // The frame rate is stored as a .NET decimal, which BinaryReader reads as 16 bytes,
            // and it is wrapped in a FrameRate object rather than kept as a bare number.
            project.FrameRate = new Serialization.V38.FrameRate
            {
                Rate = reader.ReadDecimal()
            };
            // Strings use BinaryReader's length-prefixed encoding, so these fields take a variable
            // number of bytes and nothing after them sits at a fixed offset. The timestamp is kept
            // as text and is not parsed here.
            project.LastSavedByApplicationName = reader.ReadString();
            project.LastSavedTimestamp = reader.ReadString();
            project.NextAvailableTakeNumber = reader.ReadInt32();

            // Brilemex entries are a 64-bit count followed by that many records. List counts like
            // this one are read directly rather than through ReadV38Count. The loop runs until the
            // count is reached, and a count larger than the data ends with an exception from the
            // first read past the end of the stream.
            var brilemexsCount = reader.ReadUInt64();
            var brilemexs = new List<global::Brilemex.Serialization.V38.Brilemex>();
            for (var i = 0UL; i < brilemexsCount; i++)
            {
                var brilemex = new global::Brilemex.Serialization.V38.Brilemex();
                // Each record holds, in order: id, model type, path, blend-shape remapping list,
                // left and right eye ranges, pose offsets, the T-pose flag and the user name.
                brilemex.Id = reader.ReadInt32();
                // Enum values are cast from raw Int32 without range checks, so an unknown number
                // is kept as an out-of-range enum value rather than rejected.
                brilemex.ModelType = (Serialization.V38.BrilemexModelType)reader.ReadInt32();
                brilemex.Path = reader.ReadString();

                // Each remapping entry is 12 bytes: an Int32 blend-shape identifier followed by
                // the min and max floats. Entries go into a list in stream order, so a repeated
                // identifier is kept here, unlike in the dictionaries further down.
                var appleNameToBlendShapeRemappingCount = reader.ReadUInt64();
                var appleNameToBlendShapeRemapping = new List<Serialization.V38.RemappingBlendShapeApple>();
                for (var j = 0UL; j < appleNameToBlendShapeRemappingCount; j++)
                {
                    var appleName = (Serialization.V38.FaceBlendShape)reader.ReadInt32();
                    var minRemapping = reader.ReadSingle();
                    var maxRemapping = reader.ReadSingle();
                    var remapping = new Serialization.V38.RemappingBlendShapeApple {
                        AppleName = appleName,
                        MinRemapping = minRemapping,
                        MaxRemapping = maxRemapping
                    };
                    appleNameToBlendShapeRemapping.Add(remapping);
                }
                brilemex.AppleNameToBlendShapeRemapping = appleNameToBlendShapeRemapping;

                // The eye ranges are two fixed 16-byte blocks with no presence flag. Each holds
                // four floats in the order min vertical, max vertical, min horizontal, max
                // horizontal. Object initializers run in written order, so the order of these
                // member assignments is the order of the bytes on disk.
                brilemex.LeftEyeRemapValues = new Serialization.V38.EyeRemapValues {
                    MinVertical = reader.ReadSingle(),
                    MaxVertical = reader.ReadSingle(),
                    MinHorizontal = reader.ReadSingle(),
                    MaxHorizontal = reader.ReadSingle()
                };
                brilemex.RightEyeRemapValues = new Serialization.V38.EyeRemapValues {
                    MinVertical = reader.ReadSingle(),
                    MaxVertical = reader.ReadSingle(),
                    MinHorizontal = reader.ReadSingle(),
                    MaxHorizontal = reader.ReadSingle()
                };

                // Pose offsets map a bone, stored as an Int32, to a three-float offset, 16 bytes
                // per entry. Dictionary.Add throws ArgumentException if the same bone appears
                // twice, so a stream with a duplicate bone fails the whole load.
                var poseOffsetsCount = reader.ReadUInt64();
                var poseOffsets = new Dictionary<HumanBodyBones, Vector3>();
                for (var j = 0UL; j < poseOffsetsCount; j++)
                {
                    // The placeholder key and value are overwritten at once, so only the reads on
                    // the following lines set the entry.
                    var key = (HumanBodyBones)0;
                    var value = default(Vector3);
                    key = (HumanBodyBones)reader.ReadInt32();
                    value = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    poseOffsets.Add(key, value);
                }
                brilemex.PoseOffsets = poseOffsets;
                brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
                brilemex.UserName = reader.ReadString();

                brilemexs.Add(brilemex);
            }
            project.Brilemexs = brilemexs;

            // Takes come after all brilemex entries. Each take is read in full, including its
            // animation bundle and trailing in/out markers, before the next take starts.
            var takesCount = reader.ReadUInt64();
            var takes = new List<global::Brilemex.Serialization.V38.Take>();
            for (var i = 0UL; i < takesCount; i++)
            {
                var take = new global::Brilemex.Serialization.V38.Take();
                take.Id = reader.ReadInt32();
                take.Name = reader.ReadString();
                // Optional integers are stored as a one-byte Boolean flag, followed by the Int32
                // only when the flag is true. A false flag uses just that byte and stores null.
                // The same pattern recurs for In, Out, CalibrationTakeReferenceId, the clip's
                // BrilemexId and the timeline's in/out points.
                if (reader.ReadBoolean())
                {
                    take.BrilemexId = reader.ReadInt32();
                }
                else
                {
                    take.BrilemexId = null;
                }

                // The animation bundle is a fixed sequence of sections: video, audio, noisy body,
                // noisy fingers, three smoothed-interval lists, smoothed human, smoothed face, lip
                // sync, cleaned-body intervals, clean body and foot contacts. Optional sections
                // start with a presence flag. The interval lists have no flag and are always
                // present, though possibly empty.
                var animationBundle = new Serialization.V38.AnimationBundle();
                // This is the video section. When the flag is false the bundle's Video is null,
                // and none of the camera, calibration or mocap data below is read for this take.
                if (reader.ReadBoolean())
                {
                    var videoAnimation = new Serialization.V38.VideoAnimation();
                    videoAnimation.Path = reader.ReadString();
                    // Duration, width, height, sync offset and resolution index are raw Int32
                    // values taken as stored, and their units are not interpreted here.
                    videoAnimation.Duration = reader.ReadInt32();
                    videoAnimation.Width = reader.ReadInt32();
                    videoAnimation.Height = reader.ReadInt32();
                    videoAnimation.FrameRate = new Serialization.V38.FrameRate {
                        Rate = reader.ReadDecimal()
                    };
                    videoAnimation.SyncOffset = reader.ReadInt32();
                    videoAnimation.Muted = reader.ReadBoolean();
                    videoAnimation.ResolutionIndex = reader.ReadInt32();

                    // The intrinsics preset is optional. It holds a 3x4 matrix of doubles (12 × 8
                    // = 96 bytes, read row by row from M00 to M23), five distortion doubles,
                    // width, height, name and the built-in flag.
                    if (reader.ReadBoolean())
                    {
                        var intrinsicsCalibrationPreset = new Serialization.V38.IntrinsicsCalibrationPreset();
                        var intrinsicMatrix = new Serialization.V38.IntrinsicMatrix {
                            M00 = reader.ReadDouble(),
                            M01 = reader.ReadDouble(),
                            M02 = reader.ReadDouble(),
                            M03 = reader.ReadDouble(),
                            M10 = reader.ReadDouble(),
                            M11 = reader.ReadDouble(),
                            M12 = reader.ReadDouble(),
                            M13 = reader.ReadDouble(),
                            M20 = reader.ReadDouble(),
                            M21 = reader.ReadDouble(),
                            M22 = reader.ReadDouble(),
                            M23 = reader.ReadDouble()
                        };
                        intrinsicsCalibrationPreset.IntrinsicMatrix = intrinsicMatrix;

                        // The distortion coefficients are read in the order K1, K2, P1, P2, K3,
                        // which is not their numeric order. Swapping these initializer lines would
                        // swap the values that land in each field.
                        var distortionCoefficients = new Serialization.V38.DistortionCoefficients {
                            K1 = reader.ReadDouble(),
                            K2 = reader.ReadDouble(),
                            P1 = reader.ReadDouble(),
                            P2 = reader.ReadDouble(),
                            K3 = reader.ReadDouble()
                        };
                        intrinsicsCalibrationPreset.DistortionCoefficients = distortionCoefficients;
                        intrinsicsCalibrationPreset.Width = reader.ReadInt32();
                        intrinsicsCalibrationPreset.Height = reader.ReadInt32();
                        intrinsicsCalibrationPreset.PresetName = reader.ReadString();
                        intrinsicsCalibrationPreset.IsBuiltInPreset = reader.ReadBoolean();
                        videoAnimation.IntrinsicsCalibrationPreset = intrinsicsCalibrationPreset;
                    }
                    else
                    {
                        videoAnimation.IntrinsicsCalibrationPreset = null;
                    }

                    // The extrinsics matrix is always present for a video, unlike the intrinsics
                    // preset. It is 16 doubles (128 bytes) read row by row from M00 to M33.
                    var extrinsicsMatrix = new Serialization.V38.ExtrinsicsMatrix {
                        M00 = reader.ReadDouble(),
                        M01 = reader.ReadDouble(),
                        M02 = reader.ReadDouble(),
                        M03 = reader.ReadDouble(),
                        M10 = reader.ReadDouble(),
                        M11 = reader.ReadDouble(),
                        M12 = reader.ReadDouble(),
                        M13 = reader.ReadDouble(),
                        M20 = reader.ReadDouble(),
                        M21 = reader.ReadDouble(),
                        M22 = reader.ReadDouble(),
                        M23 = reader.ReadDouble(),
                        M30 = reader.ReadDouble(),
                        M31 = reader.ReadDouble(),
                        M32 = reader.ReadDouble(),
                        M33 = reader.ReadDouble()
                    };
                    videoAnimation.ExtrinsicsMatrix = extrinsicsMatrix;
                    // The calibration status comes after the matrix whether or not an intrinsics
                    // preset was stored.
                    videoAnimation.CalibrationStatus = (Serialization.V38.VideoCalibrationStatus)reader.ReadInt32();

                    // Mocap poses are optional. The layout is a decimal frame rate, a 64-bit pose
                    // count, and then for each pose an Int32 followed by a counted array of
                    // 16-byte Vector4 values.
                    if (reader.ReadBoolean())
                    {
                        var mocap = new Serialization.V38.BodyPoses();
                        mocap.FrameRate = new Serialization.V38.FrameRate {
                            Rate = reader.ReadDecimal()
                        };

                        var posesCount = reader.ReadUInt64();
                        var poses = new List<(int, Vector4[])>();
                        for (var j = 0UL; j < posesCount; j++)
                        {
                            // The tuple is filled field by field. Item1 must be read before the
                            // array count because that is their order in the stream.
                            var tuple = default((int, Vector4[]));
                            tuple.Item1 = reader.ReadInt32();
                            // The array count is checked at 16 bytes per element before
                            // allocation. For example, with 160 bytes left in a seekable stream,
                            // 160 / 16 = 10, so a count of 10 passes and a count of 11 throws
                            // EndOfStreamException before the Vector4 array is created.
                            var arrayCount = ReadV38Count(reader, 4 * sizeof(float));
                            var array = new Vector4[arrayCount];
                            for (var k = 0UL; k < arrayCount; k++)
                            {
                                // (Vector4)(Vector3)default is a zero vector, and all four
                                // components are overwritten, so the starting value has no effect.
                                var item = (Vector4)(Vector3)default;
                                item.x = reader.ReadSingle();
                                item.y = reader.ReadSingle();
                                item.z = reader.ReadSingle();
                                item.w = reader.ReadSingle();
                                array[k] = item;
                            }
                            tuple.Item2 = array;
                            poses.Add(tuple);
                        }
                        mocap.Poses = poses;
                        videoAnimation.Mocap = mocap;
                    }
                    else
                    {
                        videoAnimation.Mocap = null;
                    }

                    // The transformation enum is the last field of the video section and is read
                    // whether or not mocap was present.
                    videoAnimation.Transformation = (Serialization.V38.VideoTransformation)reader.ReadInt32();

                    animationBundle.Video = videoAnimation;
                }
                else
                {
                    animationBundle.Video = null;
                }

                // The audio section is optional. It holds a name, a frequency, a channel count,
                // and then a counted block of 32-bit float samples.
                if (reader.ReadBoolean())
                {
                    var audioAnimation = new Serialization.V38.AudioClipAnimation();
                    var name = reader.ReadString();
                    var frequency = reader.ReadInt32();
                    var channels = reader.ReadInt32();
                    // Despite its name, byteCount holds the number of floats. It is checked at 4
                    // bytes per float, and the read below multiplies it by sizeof(float). For
                    // example, a count of 96000 reads 384000 bytes.
                    var byteCount = ReadV38Count(reader, sizeof(float));
                    var floatCount = byteCount;
                    var floatArray = new float[floatCount];
                    // Buffer.BlockCopy copies the raw bytes into the float array, so each
                    // consecutive 4 bytes become one sample without a per-value ReadSingle call.
                    System.Buffer.BlockCopy(reader.ReadBytes((int)byteCount * sizeof(float)), 0, floatArray, 0, (int)byteCount * sizeof(float));
                    var data = floatArray;
                    // The length passed to AudioClip.Create is samples per channel: the
                    // interleaved float count divided by the channel count, rounded down. For
                    // example, 96000 floats with 2 channels give 48000 samples. The clip is
                    // created non-streamed, and SetData at offset 0 writes every sample into it.
                    audioAnimation.AudioClip = AudioClip.Create(name, data.Length / channels, channels, frequency, false);
                    audioAnimation.AudioClip.SetData(data, 0);
                    animationBundle.Audio = audioAnimation;
                }
                else
                {
                    animationBundle.Audio = null;
                }

                // The noisy body section uses the same layout as the mocap poses: a frame rate, a
                // pose count, and for each pose an Int32 plus a counted Vector4 array checked at
                // 16 bytes per element.
                if (reader.ReadBoolean())
                {
                    var noisyBody = new Serialization.V38.BodyPoses();
                    noisyBody.FrameRate = new Serialization.V38.FrameRate {
                        Rate = reader.ReadDecimal()
                    };

                    var posesCount = reader.ReadUInt64();
                    var poses = new List<(int, Vector4[])>();
                    for (var j = 0UL; j < posesCount; j++)
                    {
                        var tuple = default((int, Vector4[]));
                        tuple.Item1 = reader.ReadInt32();
                        var arrayCount = ReadV38Count(reader, 4 * sizeof(float));
                        var array = new Vector4[arrayCount];
                        for (var k = 0UL; k < arrayCount; k++)
                        {
                            var item = (Vector4)(Vector3)default;
                            item.x = reader.ReadSingle();
                            item.y = reader.ReadSingle();
                            item.z = reader.ReadSingle();
                            item.w = reader.ReadSingle();
                            array[k] = item;
                        }
                        tuple.Item2 = array;
                        poses.Add(tuple);
                    }
                    noisyBody.Poses = poses;
                    animationBundle.NoisyBody = noisyBody;
                }
                else
                {
                    animationBundle.NoisyBody = null;
                }

                // The noisy fingers section is optional. Each pose holds an Int32 and two hand
                // poses, and each hand pose is a validity flag followed by a counted Quaternion
                // array read as x, y, z, w. Both hand poses are always stored, so an invalid hand
                // still has its flag and a count, which may be zero.
                if (reader.ReadBoolean())
                {
                    var noisyFingers = new Serialization.V38.FingerPoses();
                    noisyFingers.FrameRate = new Serialization.V38.FrameRate {
                        Rate = reader.ReadDecimal()
                    };

                    var posesCount = reader.ReadUInt64();
                    var poses = new List<(int, Serialization.V38.IsohandPose, Serialization.V38.IsohandPose)>();
                    for (var j = 0UL; j < posesCount; j++)
                    {
                        var tuple = default((int, Serialization.V38.IsohandPose, Serialization.V38.IsohandPose));
                        tuple.Item1 = reader.ReadInt32();
                        var isohandPose1 = new Serialization.V38.IsohandPose();
                        isohandPose1.IsValid = reader.ReadBoolean();
                        // Quaternion counts are checked at 16 bytes each, the size of the four
                        // floats read per element.
                        var rotationsCount = ReadV38Count(reader, 4 * sizeof(float));
                        var rotations = new Quaternion[rotationsCount];
                        for (var k = 0UL; k < rotationsCount; k++)
                        {
                            // default(Quaternion) is all zeros rather than the identity rotation,
                            // and every component is overwritten below anyway.
                            var item = default(Quaternion);
                            item.x = reader.ReadSingle();
                            item.y = reader.ReadSingle();
                            item.z = reader.ReadSingle();
                            item.w = reader.ReadSingle();
                            rotations[k] = item;
                        }
                        isohandPose1.Rotations = rotations;
                        tuple.Item2 = isohandPose1;

                        var isohandPose2 = new Serialization.V38.IsohandPose();
                        isohandPose2.IsValid = reader.ReadBoolean();
                        var rotationsCount2 = ReadV38Count(reader, 4 * sizeof(float));
                        var rotations2 = new Quaternion[rotationsCount2];
                        for (var k = 0UL; k < rotationsCount2; k++)
                        {
                            var item = default(Quaternion);
                            item.x = reader.ReadSingle();
                            item.y = reader.ReadSingle();
                            item.z = reader.ReadSingle();
                            item.w = reader.ReadSingle();
                            rotations2[k] = item;
                        }
                        isohandPose2.Rotations = rotations2;
                        tuple.Item3 = isohandPose2;
                        poses.Add(tuple);
                    }
                    noisyFingers.Poses = poses;
                    animationBundle.NoisyFingers = noisyFingers;
                }
                else
                {
                    animationBundle.NoisyFingers = null;
                }

                // The three smoothed-interval lists (body, then fingers, then face) have no
                // presence flag. Each is a count followed by 8-byte From/To Int32 pairs.
                var hasSmoothedBodyCount = reader.ReadUInt64();
                var hasSmoothedBody = new List<Serialization.V38.Interval>();
                for (var j = 0UL; j < hasSmoothedBodyCount; j++)
                {
                    var interval = new Serialization.V38.Interval {
                        From = reader.ReadInt32(),
                        To = reader.ReadInt32()
                    };
                    hasSmoothedBody.Add(interval);
                }
                animationBundle.HasSmoothedBody = hasSmoothedBody;

                var hasSmoothedFingersCount = reader.ReadUInt64();
                var hasSmoothedFingers = new List<Serialization.V38.Interval>();
                for (var j = 0UL; j < hasSmoothedFingersCount; j++)
                {
                    var interval = new Serialization.V38.Interval {
                        From = reader.ReadInt32(),
                        To = reader.ReadInt32()
                    };
                    hasSmoothedFingers.Add(interval);
                }
                animationBundle.HasSmoothedFingers = hasSmoothedFingers;

                var hasSmoothedFaceCount = reader.ReadUInt64();
                var hasSmoothedFace = new List<Serialization.V38.Interval>();
                for (var j = 0UL; j < hasSmoothedFaceCount; j++)
                {
                    var interval = new Serialization.V38.Interval {
                        From = reader.ReadInt32(),
                        To = reader.ReadInt32()
                    };
                    hasSmoothedFace.Add(interval);
                }
                animationBundle.HasSmoothedFace = hasSmoothedFace;

                // The smoothed human section is optional. It holds a counted array of muscle
                // curves, then five pose animations in the order body, left foot, right foot, left
                // hand, right hand.
                if (reader.ReadBoolean())
                {
                    var smoothedHuman = new Serialization.V38.HumanAnimation();

                    // 16 is the fewest bytes a muscle entry can take: an 8-byte keyframe count
                    // plus two 4-byte wrap modes when there are no keys. For example, 320 bytes
                    // left allow at most 20 muscles.
                    var musclesCount = ReadV38Count(reader, 16);
                    var muscles = new AnimationCurve[musclesCount];
                    for (var j = 0UL; j < musclesCount; j++)
                    {
                        var muscle = new AnimationCurve();
                        // On the fast path, when Keyframe takes 28 bytes in memory, the stored
                        // keyframes are copied into the array as one block. The else branch reads
                        // the same 28 bytes per key one field at a time, so both branches consume
                        // the same input.
                        if (keyframeSize == 28)
                        {
                            var keyArrayLen = ReadV38Count(reader, keyframeSize);
                            var keyArray = new Keyframe[keyArrayLen];
                            if (keyArrayLen > 0)
                            {
                                // checked makes a length that does not fit in an int throw
                                // OverflowException instead of wrapping. BinaryReader.ReadBytes
                                // returns fewer bytes when the stream ends early, and the length
                                // test turns that into an EndOfStreamException before any copy.
                                var byteLength = checked(keyArray.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                var bytes = reader.ReadBytes(byteLength);
                                if (bytes.Length != byteLength)
                                {
                                    throw new System.IO.EndOfStreamException();
                                }
                                // fixed pins the array so the garbage collector cannot move it
                                // while Marshal.Copy writes byteLength bytes through the raw
                                // pointer. The copy relies on the in-memory field order being
                                // time, value, in tangent, out tangent, weighted mode, in weight,
                                // out weight, the same order the slow path reads.
                                fixed (void* ptr = keyArray)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)ptr, byteLength);
                                }
                            }
                            // The curve's keys are set before its wrap modes, matching the stream
                            // order of keys, then pre-wrap, then post-wrap.
                            muscle.keys = keyArray;
                        }
                        else
                        {
                            // On the slow path the count is still checked at 28 bytes per key, the
                            // total size of the seven fields read for each keyframe.
                            var keyCount = ReadV38Count(reader, 28);
                            var keyArray = new Keyframe[keyCount];
                            for (var k = 0UL; k < keyCount; k++)
                            {
                                var key = default(Keyframe);
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keyArray[k] = key;
                            }
                            muscle.keys = keyArray;
                        }
                        // Each curve ends with two Int32 wrap modes, pre and then post, cast to
                        // WrapMode without validation.
                        muscle.preWrapMode = (WrapMode)reader.ReadInt32();
                        muscle.postWrapMode = (WrapMode)reader.ReadInt32();
                        muscles[j] = muscle;
                    }
                    smoothedHuman.Muscles = muscles;

                    // Each pose animation is seven curves plus two enums: position X, Y and Z,
                    // then the unit and coordinate system, then rotation X, Y, Z and W. Each curve
                    // is the keyframes from ReadKeyframes followed by pre and post wrap modes.
                    // Initializers run top to bottom, so this text order is the stream order.
                    smoothedHuman.Body = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    // The left foot repeats the body layout exactly. Every pose block in this
                    // method reads the same shape, so a change to how one is read would shift the
                    // bytes for all the fields after it.
                    smoothedHuman.LeftFoot = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    // The right foot follows the left foot directly, in the same seven-curve
                    // layout.
                    smoothedHuman.RightFoot = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    // The hands come after the feet, left before right, each in the same pose
                    // layout.
                    smoothedHuman.LeftHand = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    smoothedHuman.RightHand = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    animationBundle.SmoothedHuman = smoothedHuman;
                }
                else
                {
                    animationBundle.SmoothedHuman = null;
                }

                // The smoothed face section is optional. It holds a counted map of blend-shape
                // curves, then head pose, camera pose, and the left and right eye rotations.
                if (reader.ReadBoolean())
                {
                    var smoothedFace = new Serialization.V38.FaceAnimation();

                    // Each blend-shape entry is an Int32 identifier followed by one full curve.
                    // The count is read without ReadV38Count, and Dictionary.Add rejects a
                    // repeated identifier with ArgumentException.
                    var blendShapesCount = reader.ReadUInt64();
                    var blendShapes = new Dictionary<Serialization.V38.FaceBlendShape, AnimationCurve>();
                    for (var j = 0UL; j < blendShapesCount; j++)
                    {
                        var key = (Serialization.V38.FaceBlendShape)0;
                        var value = new AnimationCurve();
                        key = (Serialization.V38.FaceBlendShape)reader.ReadInt32();
                        value = new AnimationCurve();
                        // This uses the same fast and slow keyframe paths as the muscle curves.
                        // The fast path runs only when keyframeSize is 28, so ReadV38Count gets
                        // the true per-key size in both branches.
                        if (keyframeSize == 28)
                        {
                            var keyArrayLen = ReadV38Count(reader, keyframeSize);
                            var keyArray = new Keyframe[keyArrayLen];
                            if (keyArrayLen > 0)
                            {
                                var byteLength = checked(keyArray.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                var bytes = reader.ReadBytes(byteLength);
                                if (bytes.Length != byteLength)
                                {
                                    throw new System.IO.EndOfStreamException();
                                }
                                fixed (void* ptr = keyArray)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)ptr, byteLength);
                                }
                            }
                            value.keys = keyArray;
                        }
                        else
                        {
                            var keyCount = ReadV38Count(reader, 28);
                            var keyArray = new Keyframe[keyCount];
                            for (var k = 0UL; k < keyCount; k++)
                            {
                                var keyFrame = default(Keyframe);
                                keyFrame.time = reader.ReadSingle();
                                keyFrame.value = reader.ReadSingle();
                                keyFrame.inTangent = reader.ReadSingle();
                                keyFrame.outTangent = reader.ReadSingle();
                                keyFrame.weightedMode = (WeightedMode)reader.ReadInt32();
                                keyFrame.inWeight = reader.ReadSingle();
                                keyFrame.outWeight = reader.ReadSingle();
                                keyArray[k] = keyFrame;
                            }
                            value.keys = keyArray;
                        }
                        value.preWrapMode = (WrapMode)reader.ReadInt32();
                        value.postWrapMode = (WrapMode)reader.ReadInt32();
                        blendShapes.Add(key, value);
                    }
                    smoothedFace.BlendShapes = blendShapes;

                    // The head pose uses the seven-curve pose layout, with the unit and
                    // coordinate-system enums between position and rotation.
                    smoothedFace.HeadPose = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    // The camera pose is stored right after the head pose, with the same layout.
                    smoothedFace.CameraPose = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    // The eyes store rotation only: four curves X, Y, Z and W, with no position,
                    // unit or coordinate system.
                    smoothedFace.LeftEye = new Serialization.V38.RotationAnimation {
                        X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                        Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                        Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                        W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                    };

                    // The right eye follows the left with the same four rotation curves.
                    smoothedFace.RightEye = new Serialization.V38.RotationAnimation {
                        X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                        Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                        Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                        W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                    };

                    animationBundle.SmoothedFace = smoothedFace;
                }
                else
                {
                    animationBundle.SmoothedFace = null;
                }

                // The lip sync section is optional. It holds only a counted blend-shape-to-curve
                // map, in the same layout as the smoothed face's map, with no poses after it.
                if (reader.ReadBoolean())
                {
                    var lipSync = new Serialization.V38.LipSyncAnimation();

                    var blendShapesCount = reader.ReadUInt64();
                    var blendShapes = new Dictionary<Serialization.V38.FaceBlendShape, AnimationCurve>();
                    for (var j = 0UL; j < blendShapesCount; j++)
                    {
                        var key = (Serialization.V38.FaceBlendShape)0;
                        var value = new AnimationCurve();
                        key = (Serialization.V38.FaceBlendShape)reader.ReadInt32();
                        value = new AnimationCurve();
                        if (keyframeSize == 28)
                        {
                            var keyArrayLen = ReadV38Count(reader, keyframeSize);
                            var keyArray = new Keyframe[keyArrayLen];
                            if (keyArrayLen > 0)
                            {
                                var byteLength = checked(keyArray.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                var bytes = reader.ReadBytes(byteLength);
                                if (bytes.Length != byteLength)
                                {
                                    throw new System.IO.EndOfStreamException();
                                }
                                fixed (void* ptr = keyArray)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)ptr, byteLength);
                                }
                            }
                            value.keys = keyArray;
                        }
                        else
                        {
                            var keyCount = ReadV38Count(reader, 28);
                            var keyArray = new Keyframe[keyCount];
                            for (var k = 0UL; k < keyCount; k++)
                            {
                                var keyFrame = default(Keyframe);
                                keyFrame.time = reader.ReadSingle();
                                keyFrame.value = reader.ReadSingle();
                                keyFrame.inTangent = reader.ReadSingle();
                                keyFrame.outTangent = reader.ReadSingle();
                                keyFrame.weightedMode = (WeightedMode)reader.ReadInt32();
                                keyFrame.inWeight = reader.ReadSingle();
                                keyFrame.outWeight = reader.ReadSingle();
                                keyArray[k] = keyFrame;
                            }
                            value.keys = keyArray;
                        }
                        value.preWrapMode = (WrapMode)reader.ReadInt32();
                        value.postWrapMode = (WrapMode)reader.ReadInt32();
                        blendShapes.Add(key, value);
                    }
                    lipSync.BlendShapes = blendShapes;
                    animationBundle.LipSync = lipSync;
                }
                else
                {
                    animationBundle.LipSync = null;
                }

                // The cleaned-body intervals come before the clean body itself and, like the
                // smoothed lists, are always present.
                var hasCleanedBodyCount = reader.ReadUInt64();
                var hasCleanedBody = new List<Serialization.V38.Interval>();
                for (var j = 0UL; j < hasCleanedBodyCount; j++)
                {
                    var interval = new Serialization.V38.Interval {
                        From = reader.ReadInt32(),
                        To = reader.ReadInt32()
                    };
                    hasCleanedBody.Add(interval);
                }
                animationBundle.HasCleanedBody = hasCleanedBody;

                // The clean body has the same layout as the smoothed human: muscle curves, then
                // body, left foot, right foot, left hand and right hand poses.
                if (reader.ReadBoolean())
                {
                    var cleanBody = new Serialization.V38.HumanAnimation();

                    // The muscle count is checked at the same 16-byte minimum per muscle used for
                    // the smoothed human.
                    var musclesCount = ReadV38Count(reader, 16);
                    var muscles = new AnimationCurve[musclesCount];
                    for (var j = 0UL; j < musclesCount; j++)
                    {
                        var muscle = new AnimationCurve();
                        // The keyframe path is chosen again for each curve by the same
                        // keyframeSize measured at the start of the method.
                        if (keyframeSize == 28)
                        {
                            var keyArrayLen = ReadV38Count(reader, keyframeSize);
                            var keyArray = new Keyframe[keyArrayLen];
                            if (keyArrayLen > 0)
                            {
                                var byteLength = checked(keyArray.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                                var bytes = reader.ReadBytes(byteLength);
                                if (bytes.Length != byteLength)
                                {
                                    throw new System.IO.EndOfStreamException();
                                }
                                fixed (void* ptr = keyArray)
                                {
                                    System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)ptr, byteLength);
                                }
                            }
                            muscle.keys = keyArray;
                        }
                        else
                        {
                            var keyCount = ReadV38Count(reader, 28);
                            var keyArray = new Keyframe[keyCount];
                            for (var k = 0UL; k < keyCount; k++)
                            {
                                var key = default(Keyframe);
                                key.time = reader.ReadSingle();
                                key.value = reader.ReadSingle();
                                key.inTangent = reader.ReadSingle();
                                key.outTangent = reader.ReadSingle();
                                key.weightedMode = (WeightedMode)reader.ReadInt32();
                                key.inWeight = reader.ReadSingle();
                                key.outWeight = reader.ReadSingle();
                                keyArray[k] = key;
                            }
                            muscle.keys = keyArray;
                        }
                        muscle.preWrapMode = (WrapMode)reader.ReadInt32();
                        muscle.postWrapMode = (WrapMode)reader.ReadInt32();
                        muscles[j] = muscle;
                    }
                    cleanBody.Muscles = muscles;

                    // The clean body's pose blocks use the same position, unit, coordinate system
                    // and rotation order as every other pose here.
                    cleanBody.Body = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    cleanBody.LeftFoot = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    cleanBody.RightFoot = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    cleanBody.LeftHand = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    cleanBody.RightHand = new Serialization.V38.PoseAnimation {
                        Position = new Serialization.V38.PositionAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Unit = (Serialization.V38.PositionUnit)reader.ReadInt32(),
                            System = (Serialization.V38.CoordinateSystem)reader.ReadInt32()
                        },
                        Rotation = new Serialization.V38.RotationAnimation {
                            X = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Y = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            Z = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() },
                            W = new AnimationCurve { keys = ReadKeyframes(reader, keyframeSize), preWrapMode = (WrapMode)reader.ReadInt32(), postWrapMode = (WrapMode)reader.ReadInt32() }
                        }
                    };

                    animationBundle.CleanBody = cleanBody;
                }
                else
                {
                    animationBundle.CleanBody = null;
                }

                // Foot contacts are optional: a count followed by 20-byte records of five floats,
                // with time first. A false flag yields null, which is different from a list that
                // is present but empty.
                if (reader.ReadBoolean())
                {
                    var footContactsCount = reader.ReadUInt64();
                    var footContacts = new List<Serialization.V38.FootContact>();
                    for (var j = 0UL; j < footContactsCount; j++)
                    {
                        var contact = new Serialization.V38.FootContact {
                            Time = reader.ReadSingle(),
                            LeftFoot = reader.ReadSingle(),
                            LeftToes = reader.ReadSingle(),
                            RightFoot = reader.ReadSingle(),
                            RightToes = reader.ReadSingle()
                        };
                        footContacts.Add(contact);
                    }
                    animationBundle.FootContacts = footContacts;
                }
                else
                {
                    animationBundle.FootContacts = null;
                }

                // The bundle is attached to the take only after every bundle section has been
                // read.
                take.AnimationBundle = animationBundle;

                // After the bundle come the take's optional in and out frames, its current time as
                // a float, an optional calibration take reference and the pose flag.
                if (reader.ReadBoolean())
                {
                    take.In = reader.ReadInt32();
                }
                else
                {
                    take.In = null;
                }
                if (reader.ReadBoolean())
                {
                    take.Out = reader.ReadInt32();
                }
                else
                {
                    take.Out = null;
                }
                take.CurrentTime = reader.ReadSingle();
                if (reader.ReadBoolean())
                {
                    take.CalibrationTakeReferenceId = reader.ReadInt32();
                }
                else
                {
                    take.CalibrationTakeReferenceId = null;
                }
                take.IsPose = reader.ReadBoolean();

                takes.Add(take);
            }
            project.Takes = takes;

            // The timeline is built from tracks, annotations, the current time and the optional
            // in/out points, and it is attached to the project only after all of them are read.
            var timeline = new Serialization.V38.Timeline();

            var tracksCount = reader.ReadUInt64();
            var tracks = new List<Serialization.V38.Track>();
            for (var i = 0UL; i < tracksCount; i++)
            {
                var track = new Serialization.V38.Track();
                track.Name = reader.ReadString();

                // Each track holds a counted clip list followed by six Boolean flags. The flags
                // come after all the clips, so all of a track's clips must be consumed before its
                // flags can be read.
                var clipsCount = reader.ReadUInt64();
                var clips = new List<Serialization.V38.Clip>();
                for (var j = 0UL; j < clipsCount; j++)
                {
                    var clip = new Serialization.V38.Clip();
                    clip.Id = reader.ReadInt32();
                    clip.Name = reader.ReadString();
                    // The cropping values and Begin are Int32 and not range checked, so they are
                    // accepted exactly as stored.
                    clip.CroppedStart = reader.ReadInt32();
                    clip.CroppedEnd = reader.ReadInt32();

                    // Recording settings are the facial and audio flags, then a counted array of
                    // one-byte bone flags.
                    var recordingSettings = new Serialization.V38.RecordingSettings();
                    recordingSettings.Facial = reader.ReadBoolean();
                    recordingSettings.Audio = reader.ReadBoolean();

                    var humanBonesCount = ReadV38Count(reader, 1);
                    var humanBones = new bool[humanBonesCount];
                    // Each stored byte becomes one bool. The count is checked at one byte per
                    // element before the array is allocated.
                    System.Buffer.BlockCopy(reader.ReadBytes((int)humanBonesCount), 0, humanBones, 0, (int)humanBonesCount);
                    recordingSettings.HumanBones = humanBones;

                    clip.RecordingSettings = recordingSettings;

                    // TakeReferenceId is a required Int32, while BrilemexId is optional and has a
                    // presence flag.
                    clip.TakeReferenceId = reader.ReadInt32();
                    if (reader.ReadBoolean())
                    {
                        clip.BrilemexId = reader.ReadInt32();
                    }
                    else
                    {
                        clip.BrilemexId = null;
                    }
                    clip.Begin = reader.ReadInt32();

                    // Group ids are a count followed by that many Int32 values, kept in order with
                    // duplicates allowed.
                    var groupIdsCount = reader.ReadUInt64();
                    var groupIds = new List<int>();
                    for (var k = 0UL; k < groupIdsCount; k++)
                    {
                        var groupId = reader.ReadInt32();
                        groupIds.Add(groupId);
                    }
                    clip.GroupIds = groupIds;

                    clip.IsPose = reader.ReadBoolean();

                    // The resting face blend shapes are a counted float array, read as one block
                    // of count × 4 bytes like the audio samples.
                    var restingFaceBlendShapesCount = ReadV38Count(reader, sizeof(float));
                    var restingFaceBlendShapes = new float[restingFaceBlendShapesCount];
                    System.Buffer.BlockCopy(reader.ReadBytes((int)restingFaceBlendShapesCount * sizeof(float)), 0, restingFaceBlendShapes, 0, (int)(restingFaceBlendShapesCount * sizeof(float)));
                    clip.RestingFaceBlendShapes = restingFaceBlendShapes;

                    // Each reach animation is an Int32 target and a counted list of 16-byte
                    // intervals of four floats: From, To, TransitionFrom, TransitionTo. These
                    // intervals hold floats, unlike the Int32 From/To intervals in the take's
                    // bundle.
                    var reachAnimationsCount = reader.ReadUInt64();
                    var reachAnimations = new List<Serialization.V38.ReachAnimation>();
                    for (var k = 0UL; k < reachAnimationsCount; k++)
                    {
                        var reachAnimation = new Serialization.V38.ReachAnimation();
                        reachAnimation.Target = (Serialization.V38.ReachTarget)reader.ReadInt32();
                            var intervalsCount = reader.ReadUInt64();
                            var intervals = new List<Serialization.V38.IntervalWithTransition>();
                            for (var l = 0UL; l < intervalsCount; l++)
                            {
                                var interval = new Serialization.V38.IntervalWithTransition {
                                    From = reader.ReadSingle(),
                                    To = reader.ReadSingle(),
                                    TransitionFrom = reader.ReadSingle(),
                                    TransitionTo = reader.ReadSingle()
                                };
                                intervals.Add(interval);
                            }
                            reachAnimation.Intervals = intervals;
                        reachAnimations.Add(reachAnimation);
                    }
                    clip.ReachAnimations = reachAnimations;

                            // Salient animations come after the reach animations. Each is an Int32
                            // type and a counted list of poses, and each pose is an Int32 key type
                            // and an Int32 frame.
                            var salientAnimationsCount = reader.ReadUInt64();
                            var salientAnimations = new List<Serialization.V38.SalientAnimation>();
                            for (var l = 0UL; l < salientAnimationsCount; l++)
                            {
                                var salientAnimation = new Serialization.V38.SalientAnimation();
                                salientAnimation.Type = (Serialization.V38.SalientAnimationType)reader.ReadInt32();
                                    var posesCount = reader.ReadUInt64();
                                    var poses = new List<Serialization.V38.SalientPose>();
                                    for (var m = 0UL; m < posesCount; m++)
                                    {
                                        var pose = new Serialization.V38.SalientPose {
                                            Type = (Serialization.V38.KeyType)reader.ReadInt32(),
                                            Frame = reader.ReadInt32()
                                        };
                                        poses.Add(pose);
                                    }
                                    salientAnimation.Poses = poses;
                                salientAnimations.Add(salientAnimation);
                            }
                            clip.SalientAnimations = salientAnimations;
                            // The rotation offset comes before the position offset. Both are three
                            // floats, and together they close the clip record.
                            clip.RotationOffset = new Vector3 {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle(),
                                z = reader.ReadSingle()
                            };
                            clip.PositionOffset = new Vector3 {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle(),
                                z = reader.ReadSingle()
                            };
                    clips.Add(clip);
                }
                track.Clips = clips;
                // The six track flags are read in a fixed order: sampling, locked, visible,
                // sampling audio, reach tracks expanded, salient tracks expanded.
                track.Sampling = reader.ReadBoolean();
                track.Locked = reader.ReadBoolean();
                track.Visible = reader.ReadBoolean();
                track.SamplingAudio = reader.ReadBoolean();
                track.ReachTracksExpanded = reader.ReadBoolean();
                track.SalientTracksExpanded = reader.ReadBoolean();

                tracks.Add(track);
            }
            timeline.Tracks = tracks;

            // Each annotation is an Int32 frame, a message string, and a jagged array of
            // polylines.
            var annotationsCount = reader.ReadUInt64();
            var annotations = new List<Serialization.V38.Annotation>();
            for (var i = 0UL; i < annotationsCount; i++)
            {
                var annotation = new Serialization.V38.Annotation();
                annotation.Frame = reader.ReadInt32();
                annotation.Message = reader.ReadString();

                // The line count is checked at 8 bytes per line, the size of each line's own point
                // count. Each line then holds its points as float pairs, checked at 8 bytes per
                // point. For example, three lines of 2, 0 and 5 points give arrays of lengths 2, 0
                // and 5.
                var linesCount = ReadV38Count(reader, sizeof(ulong));
                var lines = new Vector2[linesCount][];
                for (var j = 0UL; j < linesCount; j++)
                {
                    var pointsCount = ReadV38Count(reader, 2 * sizeof(float));
                    var points = new Vector2[pointsCount];
                    for (var k = 0UL; k < pointsCount; k++)
                    {
                        var point = new Vector2 {
                            x = reader.ReadSingle(),
                            y = reader.ReadSingle()
                        };
                        points[k] = point;
                    }
                    lines[j] = points;
                }
                annotation.Lines = lines;

                annotations.Add(annotation);
            }
            timeline.Annotations = annotations;

            // The current time and the optional in/out points close the timeline, in the same
            // flag-then-value form used for takes.
            timeline.CurrentTime = reader.ReadSingle();
            if (reader.ReadBoolean())
            {
                timeline.In = reader.ReadInt32();
            }
            else
            {
                timeline.In = null;
            }
            if (reader.ReadBoolean())
            {
                timeline.Out = reader.ReadInt32();
            }
            else
            {
                timeline.Out = null;
            }

            project.Timeline = timeline;

            // Read SkyboxTextures
            var skyboxTexturesCount = reader.ReadUInt64();
            // Each skybox entry holds a width and height, the counted color bytes, an optional
            // depth texture in the same form, then position, rotation, scale and a float depth
            // factor.
            var skyboxTextures = new List<Serialization.V38.MeshFromTexture>();
            for (var i = 0UL; i < skyboxTexturesCount; i++)
            {
                var mesh = new Serialization.V38.MeshFromTexture();

                var texture2D = new Serialization.V38.SerializableTexture2D();
                texture2D.Width = reader.ReadInt32();
                texture2D.Height = reader.ReadInt32();
                // The byte count is checked at one byte per element before allocating, then cast
                // to int for ReadFully.
                var byteCount = ReadV38Count(reader, 1);
                texture2D.Bytes = new byte[byteCount];
                // The bytes are read in full, looping over short reads. Width and height are
                // stored separately from these bytes.
                ReadFully(reader.BaseStream, texture2D.Bytes, (int)byteCount);
                mesh.Texture2D = texture2D;

                // A false flag sets Texture2DDepth to null and moves straight on to the transform.
                if (reader.ReadBoolean())
                {
                    var texture2DDepth = new Serialization.V38.SerializableTexture2D();
                    texture2DDepth.Width = reader.ReadInt32();
                    texture2DDepth.Height = reader.ReadInt32();
                    var byteCountDepth = ReadV38Count(reader, 1);
                    texture2DDepth.Bytes = new byte[byteCountDepth];
                    // The whole buffer is filled, or the load fails at the end of the stream.
                    ReadFully(reader.BaseStream, texture2DDepth.Bytes, (int)byteCountDepth);
                    mesh.Texture2DDepth = texture2DDepth;
                }
                else
                {
                    mesh.Texture2DDepth = null;
                }

                mesh.Position = new Vector3 {
                    x = reader.ReadSingle(),
                    y = reader.ReadSingle(),
                    z = reader.ReadSingle()
                };
                // The rotation is read in x, y, z, w order straight into the Quaternion fields,
                // without normalization.
                mesh.Rotation = new Quaternion {
                    x = reader.ReadSingle(),
                    y = reader.ReadSingle(),
                    z = reader.ReadSingle(),
                    w = reader.ReadSingle()
                };
                mesh.Scale = new Vector3 {
                    x = reader.ReadSingle(),
                    y = reader.ReadSingle(),
                    z = reader.ReadSingle()
                };

                // DepthFactor closes each texture record after the transform and is read even when
                // no depth texture was stored.
                mesh.DepthFactor = reader.ReadSingle();

                skyboxTextures.Add(mesh);
            }
            project.SkyboxTextures = skyboxTextures;

            // Read TwoDimensionalTexture
            var twoDimensionalTexturesCount = reader.ReadUInt64();
            // Two-dimensional textures use exactly the same record layout as the skybox textures,
            // in a separate counted list that follows them.
            var twoDimensionalTextures = new List<Serialization.V38.MeshFromTexture>();
            for (var i = 0UL; i < twoDimensionalTexturesCount; i++)
            {
                var mesh = new Serialization.V38.MeshFromTexture();

                var texture2D = new Serialization.V38.SerializableTexture2D();
                texture2D.Width = reader.ReadInt32();
                texture2D.Height = reader.ReadInt32();
                var byteCount = ReadV38Count(reader, 1);
                texture2D.Bytes = new byte[byteCount];
                // The bytes are read in full, as with the skybox textures.
                ReadFully(reader.BaseStream, texture2D.Bytes, (int)byteCount);
                mesh.Texture2D = texture2D;

                    if (reader.ReadBoolean())
                    {
                        var texture2DDepth = new Serialization.V38.SerializableTexture2D();
                        texture2DDepth.Width = reader.ReadInt32();
                        texture2DDepth.Height = reader.ReadInt32();
                        var byteCountDepth = ReadV38Count(reader, 1);
                        texture2DDepth.Bytes = new byte[byteCountDepth];
                        ReadFully(reader.BaseStream, texture2DDepth.Bytes, (int)byteCountDepth);
                        mesh.Texture2DDepth = texture2DDepth;
                    }
                    else
                    {
                        mesh.Texture2DDepth = null;
                    }

                    mesh.Position = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };
                    mesh.Rotation = new Quaternion {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    };
                    mesh.Scale = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    };

                mesh.DepthFactor = reader.ReadSingle();

                twoDimensionalTextures.Add(mesh);
            }
            // The list is stored on TwoDimensionalTexture, a singular name, though it may hold any
            // number of entries, including none.
            project.TwoDimensionalTexture = twoDimensionalTextures;

            // Read SerializableDirectionalLight
            if (reader.ReadBoolean())
            {
                // The directional light is optional: an active flag and a position, rotation and
                // scale. A false flag stores null and reads nothing more.
                var directionalLight = new Serialization.V38.SerializableDirectionalLight();
                directionalLight.Active = reader.ReadBoolean();
                directionalLight.Position = new Vector3 {
                    x = reader.ReadSingle(),
                    y = reader.ReadSingle(),
                    z = reader.ReadSingle()
                };
                directionalLight.Rotation = new Quaternion {
                    x = reader.ReadSingle(),
                    y = reader.ReadSingle(),
                    z = reader.ReadSingle(),
                    w = reader.ReadSingle()
                };
                directionalLight.Scale = new Vector3 {
                    x = reader.ReadSingle(),
                    y = reader.ReadSingle(),
                    z = reader.ReadSingle()
                };

                project.DirectionalLight = directionalLight;
            }
            else
            {
                project.DirectionalLight = null;
            }

            // At this point the reader sits just past the last light field. No end marker or
            // trailing length is checked.
            return project;
        }

        /// <summary>
        /// Reads a 64-bit element count and rejects it early when a seekable stream cannot hold
        /// that many elements of elementSize bytes each, so a corrupt count fails before a huge
        /// array is allocated. The remaining length is clamped at zero and the division rounds
        /// down. For example, 100 bytes left with elementSize 28 allow 100 / 28 = 3 elements, so a
        /// count of 4 throws EndOfStreamException. For a stream that cannot seek, the count is
        /// returned unchecked.
        /// </summary>
        private static ulong ReadV38Count(System.IO.BinaryReader reader, int elementSize)
        {
            var count = reader.ReadUInt64();
            var stream = reader.BaseStream;
            // elementSize is a lower bound per element, not always an exact size. Callers pass 16
            // for muscles and 8 for annotation lines, the fewest bytes such an element can take,
            // and each call in this file passes a positive value.
            if (stream.CanSeek && count > (ulong)Math.Max(0L, stream.Length - stream.Position) / (ulong)elementSize)
            {
                throw new System.IO.EndOfStreamException($"Element count {count} exceeds the remaining stream length.");
            }
            return count;
        }

        /// <summary>
        /// Reads one curve's counted keyframes and returns an empty array for a count of zero. The
        /// count is always checked at 28 bytes per key, the stored size of the seven fields. When
        /// keyframeSize is 28 the bytes are copied into the pinned array in one block; otherwise
        /// each key is rebuilt field by field. This method stops right after the last key, so
        /// callers read the curve's pre and post wrap modes themselves.
        /// </summary>
        private static unsafe Keyframe[] ReadKeyframes(System.IO.BinaryReader reader, int keyframeSize)
        {
            var keyArrayLen = ReadV38Count(reader, 28);
            var keyArray = new Keyframe[keyArrayLen];
            // A zero count skips both paths. The bulk copy is attempted only with at least one
            // key, since fixed on an empty array gives a null pointer.
            if (keyArrayLen > 0)
            {
                if (keyframeSize == 28)
                {
                    // checked turns an int overflow in count × 28 into an OverflowException. A
                    // short ReadBytes result at the end of the stream becomes an
                    // EndOfStreamException before any bytes are copied.
                    var byteLength = checked(keyArray.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<Keyframe>());
                    var bytes = reader.ReadBytes(byteLength);
                    if (bytes.Length != byteLength)
                    {
                        throw new System.IO.EndOfStreamException();
                    }
                    fixed (void* ptr = keyArray)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, (IntPtr)ptr, byteLength);
                    }
                }
                else
                {
                    // The fallback reads each field separately, so it gives the same values
                    // however Keyframe is laid out in memory. For example, a count of 3 reads 3 ×
                    // 28 = 84 bytes.
                    for (var j = 0UL; j < keyArrayLen; j++)
                    {
                        var key = new Keyframe();
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keyArray[j] = key;
                    }
                }
            }
            return keyArray;
        }
    }
}
