using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using Brilemex.Serialization.V36;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads one project in the V36 layout from the reader's current position and returns it
        /// fully built. Values are read in a fixed sequence, with no field tags and no section
        /// lengths to skip by, so the order of reads here is the file format itself. Moving, adding
        /// or removing one read shifts every value after it, and the code that writes V36 files has
        /// to match. Counts are 8-byte unsigned integers, flags are single bytes, and a truncated
        /// stream makes one of the reads throw, so no partial project is returned.
        /// </summary>
        private unsafe static SerializedProject ReadProjectV36(BinaryReader reader)
        {
            // Unsafe.SizeOf gives the in-memory size of Keyframe on this runtime. Each stored
            // keyframe is 28 bytes: six 4-byte floats plus the 4-byte weighted mode (7 × 4 = 28).
            // A curve's bytes can be copied straight into a Keyframe array only when the struct
            // has exactly that size. Every curve below picks its path from this one value.
            var keyframeSize = Unsafe.SizeOf<Keyframe>();
            // Outside the editor, a size other than 28 is only logged. Loading still works through
            // the slower per-field path, so this is a warning about speed, not a stop. In the
            // editor the check is skipped and nothing is logged.
            if (!Application.isEditor && keyframeSize != 28)
            {
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }

            var serializedProject = new SerializedProject();

            // Object initializer members are evaluated in the order written, so Numerator is read
            // before Denominator. Swapping these two lines swaps them in the file too. Both are
            // taken as stored, a zero denominator included.
            serializedProject.FrameRate = new Serialization.V36.Rational
            {
                Numerator = reader.ReadInt32(),
                Denominator = reader.ReadInt32()
            };

            // BinaryReader.ReadString expects a 7-bit-encoded byte length followed by that many
            // bytes in the reader's encoding, UTF-8 unless the reader was built otherwise. Every
            // string in this format uses that prefix.
            serializedProject.LastSavedByApplicationName = reader.ReadString();
            // Kept as text. No parsing happens here, so any format passes through unchanged.
            serializedProject.LastSavedTimestamp = reader.ReadString();
            // Stored as read; nothing here compares it with the take ids that follow.
            serializedProject.NextAvailableTakeNumber = reader.ReadInt32();

            // Number of model entries. Entries vary in length, so each one can only be reached by
            // reading all the ones before it.
            ulong brilemexModelsCount = reader.ReadUInt64();

            // Entries are kept in stream order, and repeated ids are not merged.
            var brilemexModels = new List<Serialization.V36.Brilemex>();
            for (ulong i = 0; i < brilemexModelsCount; i++)
            {
                Serialization.V36.Brilemex brilemexModel;

                {
                    // Entry layout: id, model type, path, blend-shape remaps, left eye, right eye,
                    // pose offsets, T-pose flag, user name.
                    int id = reader.ReadInt32();
                    // Casting a raw int to an enum accepts any value, including ones the enum does
                    // not define. This holds for every enum read in this method.
                    Serialization.V36.BrilemexModelType modelType = (Serialization.V36.BrilemexModelType)reader.ReadInt32();
                    string path = reader.ReadString();

                    // Each remap entry is a name string followed by two floats, min then max.
                    ulong remappingBlendShapesCount = reader.ReadUInt64();

                    var remappingBlendShapes = new List<RemappingBlendShapeApple>();
                    for (ulong j = 0; j < remappingBlendShapesCount; j++)
                    {
                        var remappingBlendShape = new RemappingBlendShapeApple
                        {
                            AppleName = reader.ReadString(),
                            MinRemapping = reader.ReadSingle(),
                            MaxRemapping = reader.ReadSingle()
                        };
                        remappingBlendShapes.Add(remappingBlendShape);
                    }
                    // The left eye's four floats come before the right eye's, each in the order
                    // min vertical, max vertical, min horizontal, max horizontal (16 bytes per
                    // eye).
                    EyeRemapValues leftEyeRemapValues = new EyeRemapValues
                    {
                        MinVertical = reader.ReadSingle(),
                        MaxVertical = reader.ReadSingle(),
                        MinHorizontal = reader.ReadSingle(),
                        MaxHorizontal = reader.ReadSingle()
                    };

                    EyeRemapValues rightEyeRemapValues = new EyeRemapValues
                    {
                        MinVertical = reader.ReadSingle(),
                        MaxVertical = reader.ReadSingle(),
                        MinHorizontal = reader.ReadSingle(),
                        MaxHorizontal = reader.ReadSingle()
                    };

                    // Each pose offset is a 4-byte bone id plus three floats, 16 bytes per entry.
                    ulong poseOffsetsCount = reader.ReadUInt64();
                    var poseOffsets = new Dictionary<HumanBodyBones, Vector3>();

                    for (ulong k = 0; k < poseOffsetsCount; k++)
                    {
                        var key = (HumanBodyBones)0;
                        var value = new Vector3();
                        // The raw int is cast without checking, so a value outside HumanBodyBones
                        // is kept as a key.
                        key = (HumanBodyBones)reader.ReadInt32();
                        value = new Vector3
                        {
                            x = reader.ReadSingle(),
                            y = reader.ReadSingle(),
                            z = reader.ReadSingle()
                        };
                        // Add throws ArgumentException when a bone appears twice, which ends the
                        // whole load. A later entry never overwrites an earlier one.
                        poseOffsets.Add(key, value);
                    }

                    // BinaryReader.ReadBoolean treats any nonzero byte as true.
                    bool enforceTPoseOnImport = reader.ReadBoolean();
                    // The user name is the last field of a model entry; the next entry's id
                    // follows right after it.
                    string userName = reader.ReadString();

                    brilemexModel = new Serialization.V36.Brilemex
                    {
                        Id = id,
                        ModelType = modelType,
                        Path = path,
                        AppleNameToBlendShapeRemapping = remappingBlendShapes,
                        LeftEyeRemapValues = leftEyeRemapValues,
                        RightEyeRemapValues = rightEyeRemapValues,
                        PoseOffsets = poseOffsets,
                        EnforceTPoseOnImport = enforceTPoseOnImport,
                        UserName = userName
                    };
                    brilemexModels.Add(brilemexModel);
                }
            }

            serializedProject.Brilemexs = brilemexModels;

            ulong takesCount;
            {
                // Number of takes. Each take runs until its final IsPose byte, and the next take
                // starts immediately after.
                takesCount = reader.ReadUInt64();
                {
                    var takes = new List<Take>();
                    for (ulong takeIndex = 0; takeIndex < takesCount; takeIndex++)
                    {
                        Take take = new Take();

                        {
                            // Take header order: id, name, optional model id, facial flag, audio
                            // flag, bone mask. The bundle and trailing fields follow.
                            int id = reader.ReadInt32();
                            string name = reader.ReadString();
                            // Stays null unless the presence byte is true. When it is false, no id
                            // bytes follow in the stream.
                            int? brilemexId = null;
                            {
                                bool exists = reader.ReadBoolean();
                                if (exists)
                                {
                                    brilemexId = reader.ReadInt32();
                                }
                            }

                            bool facial = reader.ReadBoolean();
                            bool audio = reader.ReadBoolean();
                            // Human bone mask: an 8-byte count followed by one byte per bone.
                            var humanBonesLength = reader.ReadUInt64();
                            bool[] humanBones = new bool[humanBonesLength];
                            // Buffer.BlockCopy moves raw bytes, so each stored byte becomes one
                            // bool with no conversion. A count of 3 consumes exactly 3 bytes.
                            Buffer.BlockCopy(reader.ReadBytes((int)humanBonesLength), 0, humanBones, 0, (int)humanBonesLength);

                            // Built now but attached to the take only at the end, after the rest
                            // of the take has been read.
                            var recordingSettings = new RecordingSettings
                            {
                                Facial = facial,
                                Audio = audio,
                                HumanBones = humanBones
                            };

                            // The bundle's sections follow in a fixed order: video, audio, noisy
                            // body, noisy fingers, three smoothed-interval lists, smoothed human,
                            // smoothed face, lip sync, the cleaned-body interval list, clean body,
                            // foot contacts. Each section has a presence byte in front except the
                            // four interval lists, which are always there.
                            AnimationBundle animationBundle = new AnimationBundle();

                            // Video presence byte. When it is false, none of the video,
                            // calibration or mocap fields below are in the stream.
                            if (reader.ReadBoolean())
                            {
                                var video = new VideoAnimation();
                                video.Path = reader.ReadString();
                                // Duration, width and height are 4-byte ints, stored as they are.
                                video.Duration = reader.ReadInt32();
                                video.Width = reader.ReadInt32();
                                video.Height = reader.ReadInt32();
                                // The video keeps its own frame rate, separate from the project's.
                                video.FrameRate = new Serialization.V36.Rational
                                {
                                    Numerator = reader.ReadInt32(),
                                    Denominator = reader.ReadInt32()
                                };
                                // Signed, so negative offsets come through as stored.
                                video.SyncOffset = reader.ReadInt32();
                                video.Muted = reader.ReadBoolean();
                                video.ResolutionIndex = reader.ReadInt32();

                                // Intrinsics preset presence byte. When it is absent, the
                                // extrinsics matrix follows immediately.
                                if (reader.ReadBoolean())
                                {
                                    var intrinsicsPreset = new Serialization.V36.IntrinsicsCalibrationPreset();

                                    // 3 rows × 4 columns, row by row: 12 doubles, 96 bytes.
                                    var intrinsicMatrix = new Serialization.V36.IntrinsicMatrix
                                    {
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

                                    // Five doubles, 40 bytes, in the order K1, K2, P1, P2, K3. K3
                                    // comes last, after the two P terms.
                                    var distortionCoefficients = new Serialization.V36.DistortionCoefficients
                                    {
                                        K1 = reader.ReadDouble(),
                                        K2 = reader.ReadDouble(),
                                        P1 = reader.ReadDouble(),
                                        P2 = reader.ReadDouble(),
                                        K3 = reader.ReadDouble()
                                    };

                                    intrinsicsPreset.IntrinsicMatrix = intrinsicMatrix;
                                    intrinsicsPreset.DistortionCoefficients = distortionCoefficients;
                                    // The preset's own width and height, read after the
                                    // coefficients and separate from the video's dimensions.
                                    intrinsicsPreset.Width = reader.ReadInt32();
                                    intrinsicsPreset.Height = reader.ReadInt32();
                                    // The preset name is followed by the built-in flag, the last
                                    // field of the preset.
                                    intrinsicsPreset.PresetName = reader.ReadString();
                                    intrinsicsPreset.IsBuiltInPreset = reader.ReadBoolean();

                                    video.IntrinsicsCalibrationPreset = intrinsicsPreset;
                                }
                                else
                                {
                                    video.IntrinsicsCalibrationPreset = null;
                                }

                                // Present whenever video is present, unlike the intrinsics: 4 × 4
                                // row by row, 16 doubles, 128 bytes.
                                var extrinsicsMatrix = new Serialization.V36.ExtrinsicsMatrix
                                {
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

                                video.ExtrinsicsMatrix = extrinsicsMatrix;
                                // Calibration status is read after the extrinsics, whether or not
                                // an intrinsics preset was present.
                                video.CalibrationStatus = (Serialization.V36.VideoCalibrationStatus)reader.ReadInt32();

                                // Mocap presence byte for the video. The layout matches the noisy
                                // body section further down.
                                if (reader.ReadBoolean())
                                {
                                    var bodyPoses = new Serialization.V36.BodyPoses();
                                    bodyPoses.FrameRate = new Serialization.V36.Rational
                                    {
                                        Numerator = reader.ReadInt32(),
                                        Denominator = reader.ReadInt32()
                                    };

                                    // Each pose is a 4-byte int, an 8-byte vertex count, and that
                                    // many four-float vectors of 16 bytes each.
                                    ulong posesCount = reader.ReadUInt64();
                                    var poses = new List<(int, Vector4[])>();
                                    for (ulong o = 0; o < posesCount; o++)
                                    {
                                        var pose = default((int, Vector4[]));

                                        pose.Item1 = reader.ReadInt32();
                                        ulong verticesCount = reader.ReadUInt64();
                                        // A zero vertex count gives an empty array, never null.
                                        var vertices = new Vector4[verticesCount];
                                        for (ulong n = 0; n < verticesCount; n++)
                                        {
                                            var value = new Vector4();
                                            // Components are read in x, y, z, w order.
                                            value.x = reader.ReadSingle();
                                            value.y = reader.ReadSingle();
                                            value.z = reader.ReadSingle();
                                            value.w = reader.ReadSingle();
                                            vertices[n] = value;
                                        }
                                        pose.Item2 = vertices;
                                        poses.Add(pose);
                                    }

                                    bodyPoses.Poses = poses;
                                    video.Mocap = bodyPoses;
                                }
                                else
                                {
                                    video.Mocap = null;
                                }

                                // Transformation is always read as the video's final field, after
                                // the mocap section, whether mocap was present or not.
                                video.Transformation = (Serialization.V36.VideoTransformation)reader.ReadInt32();

                                {
                                    // Attached only when the video flag was true; otherwise Video
                                    // is left null below.
                                    animationBundle.Video = video;
                                }
                            }
                            else
                            {
                                {
                                    animationBundle.Video = null;
                                }
                            }

                            // Audio presence byte. When it is false, no name, format or sample
                            // data follows.
                            if (reader.ReadBoolean())
                            {
                                var audioClipAnimation = new AudioClipAnimation();

                                string audioClipName = reader.ReadString();
                                int channels = reader.ReadInt32();
                                // Frequency is passed unchanged to AudioClip.Create as the sample
                                // rate.
                                int frequency = reader.ReadInt32();

                                // Total number of floats across all channels, not the per-channel
                                // length.
                                var audioClipDataLength = reader.ReadUInt64();
                                float[] audioClipData = new float[audioClipDataLength];
                                // The floats are copied as raw bytes, 4 per sample value. For
                                // example, 96000 floats take 384000 bytes.
                                Buffer.BlockCopy(reader.ReadBytes((int)(audioClipDataLength * 4)), 0, audioClipData, 0, (int)(audioClipDataLength * 4));

                                // AudioClip.Create takes the length per channel: 96000 floats over
                                // 2 channels gives 48000 samples. The channel count must be at
                                // least 1, since 0 makes this division throw. Passing false makes
                                // a non-streamed clip whose data is held in memory.
                                audioClipAnimation.AudioClip = AudioClip.Create(audioClipName, audioClipData.Length / channels, channels, frequency, false);
                                // SetData writes from offset 0 and reads the float array as
                                // interleaved channel samples, so the stored floats must already
                                // be interleaved.
                                audioClipAnimation.AudioClip.SetData(audioClipData, 0);

                                animationBundle.Audio = audioClipAnimation;
                            }
                            else
                            {
                                animationBundle.Audio = null;
                            }

                            // Noisy body presence byte. The layout matches the video mocap: frame
                            // rate, pose count, then each pose's int and vertices.
                            if (reader.ReadBoolean())
                            {
                                var bodyPoses = new Serialization.V36.BodyPoses();
                                bodyPoses.FrameRate = new Serialization.V36.Rational
                                {
                                    Numerator = reader.ReadInt32(),
                                    Denominator = reader.ReadInt32()
                                };

                                ulong posesCount = reader.ReadUInt64();
                                var poses = new List<(int, Vector4[])>();
                                for (ulong o = 0; o < posesCount; o++)
                                {
                                    var pose = default((int, Vector4[]));

                                    pose.Item1 = reader.ReadInt32();
                                    ulong verticesCount = reader.ReadUInt64();
                                    // Each vertex is four floats, so a pose with 10 vertices takes
                                    // 160 bytes after its count.
                                    var vertices = new Vector4[verticesCount];
                                    for (ulong n = 0; n < verticesCount; n++)
                                    {
                                        var value = new Vector4();
                                        value.x = reader.ReadSingle();
                                        value.y = reader.ReadSingle();
                                        value.z = reader.ReadSingle();
                                        value.w = reader.ReadSingle();
                                        vertices[n] = value;
                                    }
                                    pose.Item2 = vertices;
                                    poses.Add(pose);
                                }

                                bodyPoses.Poses = poses;

                                {
                                    animationBundle.NoisyBody = bodyPoses;
                                }
                            }
                            else
                            {
                                {
                                    animationBundle.NoisyBody = null;
                                }
                            }

                            // Noisy fingers presence byte.
                            if (reader.ReadBoolean())
                            {
                                var fingerPoses = new Serialization.V36.FingerPoses();
                                fingerPoses.FrameRate = new Serialization.V36.Rational
                                {
                                    Numerator = reader.ReadInt32(),
                                    Denominator = reader.ReadInt32()
                                };

                                // Each pose is a 4-byte int, then the left hand, then the right
                                // hand. Left always comes first.
                                ulong posesCount = reader.ReadUInt64();
                                var poses = new List<(int, Serialization.V36.IsohandPose, Serialization.V36.IsohandPose)>();
                                for (ulong n = 0; n < posesCount; n++)
                                {
                                    var pose = default((int, Serialization.V36.IsohandPose, Serialization.V36.IsohandPose));

                                    pose.Item1 = reader.ReadInt32();

                                    var isohandLeftPose = new Serialization.V36.IsohandPose();
                                    // IsValid comes first, but the rotation count and quaternions
                                    // are read even when it is false. The stream always carries
                                    // them.
                                    isohandLeftPose.IsValid = reader.ReadBoolean();
                                    ulong leftRotationsCount = reader.ReadUInt64();
                                    // Each rotation is four floats, x, y, z, w (16 bytes), taken
                                    // as stored without normalising.
                                    var leftRotations = new Quaternion[leftRotationsCount];
                                    for (ulong j = 0; j < leftRotationsCount; j++)
                                    {
                                        var value = new Quaternion();
                                        value.x = reader.ReadSingle();
                                        value.y = reader.ReadSingle();
                                        value.z = reader.ReadSingle();
                                        value.w = reader.ReadSingle();
                                        leftRotations[j] = value;
                                    }
                                    isohandLeftPose.Rotations = leftRotations;

                                    pose.Item2 = isohandLeftPose;

                                    var isohandRightPose = new Serialization.V36.IsohandPose();
                                    // The right hand uses the same layout as the left: validity
                                    // byte, count, quaternions.
                                    isohandRightPose.IsValid = reader.ReadBoolean();
                                    ulong rightRotationsCount = reader.ReadUInt64();
                                    var rightRotations = new Quaternion[rightRotationsCount];
                                    for (ulong j = 0; j < rightRotationsCount; j++)
                                    {
                                        var value = new Quaternion();
                                        value.x = reader.ReadSingle();
                                        value.y = reader.ReadSingle();
                                        value.z = reader.ReadSingle();
                                        value.w = reader.ReadSingle();
                                        rightRotations[j] = value;
                                    }
                                    isohandRightPose.Rotations = rightRotations;

                                    pose.Item3 = isohandRightPose;

                                    poses.Add(pose);
                                }
                                fingerPoses.Poses = poses;

                                {
                                    animationBundle.NoisyFingers = fingerPoses;
                                }
                            }
                            else
                            {
                                {
                                    animationBundle.NoisyFingers = null;
                                }
                            }

                            {
                                // HasSmoothedBody intervals have no presence byte. An empty list
                                // is just a zero count, still 8 bytes.
                                var intervalsLength = reader.ReadUInt64();

                                var intervals = new List<Serialization.V36.Interval>();
                                for (ulong i = 0; i < intervalsLength; i++)
                                {
                                    // From is read before To, each a 4-byte int, 8 bytes per
                                    // interval. No ordering between the two is enforced.
                                    var interval = new Serialization.V36.Interval
                                    {
                                        From = reader.ReadInt32(),
                                        To = reader.ReadInt32()
                                    };
                                    intervals.Add(interval);
                                }

                                {
                                    animationBundle.HasSmoothedBody = intervals;
                                }
                            }

                            {
                                // HasSmoothedFingers intervals, same layout, always present.
                                var intervalsLength = reader.ReadUInt64();

                                var intervals = new List<Serialization.V36.Interval>();
                                for (ulong i = 0; i < intervalsLength; i++)
                                {
                                    var interval = new Serialization.V36.Interval
                                    {
                                        From = reader.ReadInt32(),
                                        To = reader.ReadInt32()
                                    };
                                    intervals.Add(interval);
                                }

                                {
                                    animationBundle.HasSmoothedFingers = intervals;
                                }
                            }

                            {
                                // HasSmoothedFace intervals, same layout, always present; the
                                // smoothed human section comes after.
                                var intervalsLength = reader.ReadUInt64();

                                var intervals = new List<Serialization.V36.Interval>();
                                for (ulong i = 0; i < intervalsLength; i++)
                                {
                                    var interval = new Serialization.V36.Interval
                                    {
                                        From = reader.ReadInt32(),
                                        To = reader.ReadInt32()
                                    };
                                    intervals.Add(interval);
                                }

                                {
                                    animationBundle.HasSmoothedFace = intervals;
                                }
                            }

                            // Smoothed human presence byte. It holds the muscle curves, then five
                            // poses in fixed order: Body, LeftFoot, RightFoot, LeftHand,
                            // RightHand.
                            if (reader.ReadBoolean())
                            {
                                var humanAnimation = new Serialization.V36.HumanAnimation();
                                // Count of muscle curves. The array length comes straight from the
                                // stream.
                                ulong musclesCount = reader.ReadUInt64();
                                var muscles = new AnimationCurve[musclesCount];
                                for (ulong i = 0; i < musclesCount; i++)
                                {
                                    // No name is stored per muscle curve; its index in the array
                                    // is all that identifies it.
                                    muscles[i] = new AnimationCurve();
                                    // Bulk path: a keyframe count, then count × 28 raw bytes
                                    // copied over the array in one step. This yields correct
                                    // keyframes only if the struct's fields lie in memory in the
                                    // order the per-field branch reads them: time, value,
                                    // inTangent, outTangent, weightedMode, inWeight, outWeight.
                                    // Both branches consume the same bytes, so a file reads the
                                    // same either way.
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        // An empty curve skips the read and the copy. Pinning a
                                        // zero-length array yields a null pointer, so there is
                                        // nothing to copy into; the curve simply gets an empty key
                                        // array.
                                        if (keyframes.Length > 0)
                                        {
                                            // Byte count is keyframes × 28. For example, 4
                                            // keyframes take 4 × 28 = 112 bytes.
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            // The array is pinned only for the copy, so the
                                            // collector cannot move it while Marshal.Copy writes
                                            // through the raw pointer.
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                // The copied length equals the length just read, so
                                                // the whole array is filled and the stream ends up
                                                // on this curve's wrap modes.
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        muscles[i].keys = keyframes;
                                    }
                                    else
                                    {
                                        // Per-field path: the same 28 bytes per keyframe, read one
                                        // value at a time. It is used when Keyframe's managed size
                                        // differs from the stored size.
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            // The weighted mode is the only integer in a keyframe
                                            // and sits fifth, between the two tangents and the two
                                            // weights.
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        muscles[i].keys = keyframes;
                                    }
                                    // Every curve ends with its pre-wrap and post-wrap modes as
                                    // two 4-byte ints, read after the keys on both paths. Values
                                    // that WrapMode does not define are kept as they are.
                                    muscles[i].preWrapMode = (WrapMode)reader.ReadInt32();
                                    muscles[i].postWrapMode = (WrapMode)reader.ReadInt32();
                                }
                                humanAnimation.Muscles = muscles;

                                {
                                    // Body pose. Every pose holds position curves X, Y, Z, then
                                    // Unit and System, then rotation curves X, Y, Z, W. Each curve
                                    // carries its own keys and wrap modes.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        // Y is read only after X's two wrap modes.
                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Unit and System follow the three position curves and
                                        // come before any rotation curve.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        // Rotation is stored as four separate curves, X, Y, Z, W,
                                        // with no normalisation when read.
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        // W is the last rotation curve; its wrap modes end this
                                        // pose.
                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    humanAnimation.Body = pose;
                                }

                                {
                                    // Left foot pose, same layout as the body pose.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Unit and coordinate system for the left foot, read after
                                        // its Z curve.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }

                                    humanAnimation.LeftFoot = pose;
                                }

                                {
                                    // Right foot pose, same layout.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Right foot unit and system, between its position and
                                        // rotation curves.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    humanAnimation.RightFoot = pose;
                                }

                                {
                                    // Left hand pose, same layout.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Left hand unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    humanAnimation.LeftHand = pose;
                                }

                                {
                                    // Right hand pose, the last of the five. The smoothed face
                                    // flag follows its final wrap mode.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Right hand unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    humanAnimation.RightHand = pose;
                                }

                                {
                                    animationBundle.SmoothedHuman = humanAnimation;
                                }
                            }
                            else
                            {
                                {
                                    // Null when the flag byte was false. No muscle or pose data
                                    // was read in that case.
                                    animationBundle.SmoothedHuman = null;
                                }
                            }

                            // Smoothed face presence byte: blend-shape curves, head pose, camera
                            // pose, left eye rotation, right eye rotation.
                            if (reader.ReadBoolean())
                            {
                                var face = new Serialization.V36.FaceAnimation();
                                // Each entry is a name string followed by one full curve (keys
                                // plus wrap modes).
                                ulong faceFloatsCount = reader.ReadUInt64();
                                // A list of pairs, not a dictionary: repeated names are all kept
                                // and stream order is preserved.
                                var blendShapes = new List<(string, AnimationCurve)>();
                                for (ulong j = 0; j < faceFloatsCount; j++)
                                {
                                    var keyValue = default((string, AnimationCurve));

                                    keyValue.Item1 = reader.ReadString();
                                    keyValue.Item2 = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        keyValue.Item2.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong k = 0; k < length; k++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[k] = keyframe;
                                        }
                                        keyValue.Item2.keys = keyframes;
                                    }
                                    // Wrap modes close each blend-shape entry; the next entry's
                                    // name follows.
                                    keyValue.Item2.preWrapMode = (WrapMode)reader.ReadInt32();
                                    keyValue.Item2.postWrapMode = (WrapMode)reader.ReadInt32();

                                    blendShapes.Add(keyValue);
                                }
                                face.BlendShapes = blendShapes;

                                {
                                    // Head pose, in the full pose layout: position curves, Unit,
                                    // System, rotation curves.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Head pose unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }

                                    face.HeadPose = pose;
                                }

                                {
                                    // Camera pose, same layout, right after the head pose.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Camera pose unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();
                                        pose.Rotation = rotation;
                                    }

                                    face.CameraPose = pose;
                                }

                                {
                                    // Left eye: rotation curves only, X, Y, Z, W, with no position
                                    // curves and no Unit or System fields.
                                    var rotation = new Serialization.V36.RotationAnimation();
                                    rotation.X = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.X.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.X.keys = keyframes;
                                    }
                                    rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                    rotation.Y = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.Y.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.Y.keys = keyframes;
                                    }
                                    rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                    rotation.Z = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.Z.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.Z.keys = keyframes;
                                    }
                                    rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                    rotation.W = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.W.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.W.keys = keyframes;
                                    }
                                    rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                    face.LeftEye = rotation;
                                }

                                {
                                    // Right eye, same rotation-only layout. It ends the smoothed
                                    // face section.
                                    var rotation = new Serialization.V36.RotationAnimation();
                                    rotation.X = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.X.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.X.keys = keyframes;
                                    }
                                    rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                    rotation.Y = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.Y.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.Y.keys = keyframes;
                                    }
                                    rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                    rotation.Z = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.Z.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.Z.keys = keyframes;
                                    }
                                    rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                    rotation.W = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        rotation.W.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        rotation.W.keys = keyframes;
                                    }
                                    rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                    rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                    face.RightEye = rotation;
                                }

                                {
                                    animationBundle.SmoothedFace = face;
                                }
                            }
                            else
                            {
                                {
                                    animationBundle.SmoothedFace = null;
                                }
                            }

                            // Lip sync presence byte. It holds only a blend-shape list, with
                            // entries laid out like the face's.
                            if (reader.ReadBoolean())
                            {
                                var lipSync = new Serialization.V36.LipSyncAnimation();
                                ulong faceFloatsCount = reader.ReadUInt64();
                                var blendShapes = new List<(string, AnimationCurve)>();
                                for (ulong j = 0; j < faceFloatsCount; j++)
                                {
                                    var keyValue = default((string, AnimationCurve));

                                    // The name comes before its curve, as in the face section.
                                    keyValue.Item1 = reader.ReadString();
                                    keyValue.Item2 = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        keyValue.Item2.keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong k = 0; k < length; k++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[k] = keyframe;
                                        }
                                        keyValue.Item2.keys = keyframes;
                                    }
                                    keyValue.Item2.preWrapMode = (WrapMode)reader.ReadInt32();
                                    keyValue.Item2.postWrapMode = (WrapMode)reader.ReadInt32();

                                    blendShapes.Add(keyValue);
                                }
                                lipSync.BlendShapes = blendShapes;

                                {
                                    animationBundle.LipSync = lipSync;
                                }
                            }
                            else
                            {
                                {
                                    animationBundle.LipSync = null;
                                }
                            }

                            {
                                // HasCleanedBody intervals: no presence byte, read between lip
                                // sync and the clean body.
                                var intervalsLength = reader.ReadUInt64();

                                var intervals = new List<Serialization.V36.Interval>();
                                for (ulong i = 0; i < intervalsLength; i++)
                                {
                                    var interval = new Serialization.V36.Interval
                                    {
                                        From = reader.ReadInt32(),
                                        To = reader.ReadInt32()
                                    };
                                    intervals.Add(interval);
                                }

                                {
                                    animationBundle.HasCleanedBody = intervals;
                                }
                            }

                            // Clean body presence byte. Same layout as the smoothed human:
                            // muscles, then Body, LeftFoot, RightFoot, LeftHand, RightHand.
                            if (reader.ReadBoolean())
                            {
                                var cleanBody = new Serialization.V36.HumanAnimation();
                                ulong musclesCount = reader.ReadUInt64();
                                var muscles = new AnimationCurve[musclesCount];
                                // Muscle curves again carry no names; only their index orders
                                // them.
                                for (ulong i = 0; i < musclesCount; i++)
                                {
                                    muscles[i] = new AnimationCurve();
                                    if (keyframeSize == 28)
                                    {
                                        var keyframes = new Keyframe[reader.ReadUInt64()];
                                        if (keyframes.Length > 0)
                                        {
                                            var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            fixed (void* pKeyframes = keyframes)
                                            {
                                                Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                            }
                                        }
                                        muscles[i].keys = keyframes;
                                    }
                                    else
                                    {
                                        ulong length = reader.ReadUInt64();
                                        var keyframes = new Keyframe[length];
                                        for (ulong j = 0; j < length; j++)
                                        {
                                            var keyframe = new Keyframe();
                                            keyframe.time = reader.ReadSingle();
                                            keyframe.value = reader.ReadSingle();
                                            keyframe.inTangent = reader.ReadSingle();
                                            keyframe.outTangent = reader.ReadSingle();
                                            keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                            keyframe.inWeight = reader.ReadSingle();
                                            keyframe.outWeight = reader.ReadSingle();
                                            keyframes[j] = keyframe;
                                        }
                                        muscles[i].keys = keyframes;
                                    }
                                    muscles[i].preWrapMode = (WrapMode)reader.ReadInt32();
                                    muscles[i].postWrapMode = (WrapMode)reader.ReadInt32();
                                }

                                cleanBody.Muscles = muscles;

                                {
                                    // Clean body's Body pose.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Clean body's Body unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    cleanBody.Body = pose;
                                }

                                {
                                    // Clean body's left foot pose.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Clean body's left foot unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }

                                    cleanBody.LeftFoot = pose;
                                }

                                {
                                    // Clean body's right foot pose.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Clean body's right foot unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    cleanBody.RightFoot = pose;
                                }

                                {
                                    // Clean body's left hand pose.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Clean body's left hand unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }

                                    cleanBody.LeftHand = pose;
                                }

                                {
                                    // Clean body's right hand pose, the last block before the foot
                                    // contact flag.
                                    var pose = new Serialization.V36.PoseAnimation();
                                    {
                                        var position = new Serialization.V36.PositionAnimation();
                                        position.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.X.keys = keyframes;
                                        }
                                        position.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Y.keys = keyframes;
                                        }
                                        position.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        position.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            position.Z.keys = keyframes;
                                        }
                                        position.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        position.Z.postWrapMode = (WrapMode)reader.ReadInt32();
                                        // Clean body's right hand unit and system.
                                        position.Unit = (PositionUnit)reader.ReadInt32();
                                        position.System = (CoordinateSystem)reader.ReadInt32();
                                        pose.Position = position;
                                    }
                                    {
                                        var rotation = new Serialization.V36.RotationAnimation();
                                        rotation.X = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.X.keys = keyframes;
                                        }
                                        rotation.X.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.X.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Y = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Y.keys = keyframes;
                                        }
                                        rotation.Y.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Y.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.Z = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.Z.keys = keyframes;
                                        }
                                        rotation.Z.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.Z.postWrapMode = (WrapMode)reader.ReadInt32();

                                        rotation.W = new AnimationCurve();
                                        if (keyframeSize == 28)
                                        {
                                            var keyframes = new Keyframe[reader.ReadUInt64()];
                                            if (keyframes.Length > 0)
                                            {
                                                var bytes = reader.ReadBytes(keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                fixed (void* pKeyframes = keyframes)
                                                {
                                                    Marshal.Copy(bytes, 0, (IntPtr)pKeyframes, keyframes.Length * Unsafe.SizeOf<Keyframe>());
                                                }
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        else
                                        {
                                            ulong length = reader.ReadUInt64();
                                            var keyframes = new Keyframe[length];
                                            for (ulong j = 0; j < length; j++)
                                            {
                                                var keyframe = new Keyframe();
                                                keyframe.time = reader.ReadSingle();
                                                keyframe.value = reader.ReadSingle();
                                                keyframe.inTangent = reader.ReadSingle();
                                                keyframe.outTangent = reader.ReadSingle();
                                                keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                                                keyframe.inWeight = reader.ReadSingle();
                                                keyframe.outWeight = reader.ReadSingle();
                                                keyframes[j] = keyframe;
                                            }
                                            rotation.W.keys = keyframes;
                                        }
                                        rotation.W.preWrapMode = (WrapMode)reader.ReadInt32();
                                        rotation.W.postWrapMode = (WrapMode)reader.ReadInt32();

                                        pose.Rotation = rotation;
                                    }
                                    cleanBody.RightHand = pose;
                                }

                                {
                                    animationBundle.CleanBody = cleanBody;
                                }
                            }
                            else
                            {
                                {
                                    animationBundle.CleanBody = null;
                                }
                            }

                            // Foot contacts presence byte.
                            if (reader.ReadBoolean())
                            {
                                ulong footContactsCount = reader.ReadUInt64();
                                var footContacts = new List<FootContact>();
                                for (ulong j = 0; j < footContactsCount; j++)
                                {
                                    // Five floats per contact, 20 bytes, with time first.
                                    // Initializer order fixes the order on disk.
                                    var footContact = new FootContact
                                    {
                                        Time = reader.ReadSingle(),
                                        LeftFoot = reader.ReadSingle(),
                                        LeftToes = reader.ReadSingle(),
                                        RightFoot = reader.ReadSingle(),
                                        RightToes = reader.ReadSingle(),
                                    };

                                    footContacts.Add(footContact);
                                }

                                animationBundle.FootContacts = footContacts;
                            }
                            else
                            {
                                // Null, not an empty list, when the flag is false. That keeps
                                // "absent" separate from "present with zero entries".
                                animationBundle.FootContacts = null;
                            }

                            {
                                // The bundle is complete here. The take's trailing fields follow.
                                take.AnimationBundle = animationBundle;
                            }

                            // Optional In point: a presence byte, then a 4-byte int only when
                            // true.
                            if (reader.ReadBoolean())
                            {
                                take.In = reader.ReadInt32();
                            }
                            else
                            {
                                take.In = null;
                            }

                            // Optional Out point, same layout as In.
                            if (reader.ReadBoolean())
                            {
                                take.Out = reader.ReadInt32();
                            }
                            else
                            {
                                take.Out = null;
                            }

                            // The take's current time is a float, read between Out and the
                            // calibration reference.
                            take.CurrentTime = reader.ReadSingle();
                            // Set to null first so it stays null when the presence byte below is
                            // false.
                            take.CalibrationTakeReferenceId = null;
                            if (reader.ReadBoolean())
                            {
                                take.CalibrationTakeReferenceId = reader.ReadInt32();
                            }
                            // IsPose is the last field of a take; the next take or the timeline
                            // starts right after.
                            take.IsPose = reader.ReadBoolean();

                            // Header values read at the top of the take are attached only now.
                            // These assignments do not touch the stream.
                            take.RecordingSettings = recordingSettings;
                            take.Id = id;
                            take.Name = name;
                            take.BrilemexId = brilemexId;
                        }
                        takes.Add(take);
                    }
                    // Every take has been read. The timeline starts at the next byte.
                    serializedProject.Takes = takes;
                }
                {
                    // Timeline layout: tracks, annotations, current time, optional In, optional
                    // Out.
                    var timeline = new Timeline();

                    // Number of tracks. Each track is its name, its clips, then six flag bytes.
                    ulong tracksCount = reader.ReadUInt64();
                    {
                        var tracks = new List<Track>();
                        for (ulong j = 0; j < tracksCount; j++)
                        {
                            Track track;

                            {
                                // The track name comes before the clip count; the flags come after
                                // the clips.
                                string name = reader.ReadString();
                                ulong clipsCount = reader.ReadUInt64();
                                var clips = new List<Clip>();
                                for (ulong k = 0; k < clipsCount; k++)
                                {
                                    Clip clip;

                                    {
                                        // Clip order: id, name, cropped start and end, facial and
                                        // audio flags, bone mask, take reference, optional model
                                        // id, begin, group ids, IsPose, resting face values, reach
                                        // animations, salient animations, rotation offset,
                                        // position offset.
                                        int id = reader.ReadInt32();
                                        string clipName = reader.ReadString();
                                        int croppedStart = reader.ReadInt32();
                                        int croppedEnd = reader.ReadInt32();
                                        bool facial = reader.ReadBoolean();
                                        bool audio = reader.ReadBoolean();
                                        var humanBonesCount = reader.ReadUInt64();
                                        bool[] humanBones = new bool[humanBonesCount];
                                        // Same bone mask layout as in a take: one byte per entry
                                        // after the count.
                                        Buffer.BlockCopy(reader.ReadBytes((int)humanBonesCount), 0, humanBones, 0, (int)humanBonesCount);
                                        var recordingSettings = new RecordingSettings
                                        {
                                            Facial = facial,
                                            Audio = audio,
                                            HumanBones = humanBones
                                        };
                                        // The take reference is always present here, unlike the
                                        // model id just after it. No lookup against the takes is
                                        // made at this point.
                                        int takeReferenceId = reader.ReadInt32();

                                        // Optional model id, same presence-byte layout as in a
                                        // take.
                                        int? brilemexId = null;
                                        {
                                            bool exists = reader.ReadBoolean();
                                            if (exists)
                                            {
                                                brilemexId = reader.ReadInt32();
                                            }
                                        }

                                        int begin = reader.ReadInt32();

                                        var groupIds = new List<int>();
                                        {
                                            // Group ids are kept in stream order, repeats
                                            // included.
                                            ulong length = reader.ReadUInt64();
                                            for (ulong l = 0; l < length; l++)
                                            {
                                                int groupId = reader.ReadInt32();
                                                groupIds.Add(groupId);
                                            }
                                        }

                                        bool isPose = reader.ReadBoolean();

                                        // Resting face values: a count, then count × 4 raw bytes.
                                        // For example, 10 values take 40 bytes.
                                        var restingFaceBlendShapesLength = reader.ReadUInt64();
                                        float[] restingFaceBlendShapes = new float[restingFaceBlendShapesLength];
                                        Buffer.BlockCopy(reader.ReadBytes((int)(restingFaceBlendShapesLength * 4)), 0, restingFaceBlendShapes, 0, (int)(restingFaceBlendShapesLength * 4));

                                        // Reach animations: each is a 4-byte target, then a list
                                        // of intervals.
                                        ulong reachAnimationsCount = reader.ReadUInt64();
                                        var reachAnimations = new List<ReachAnimation>();
                                        for (ulong l = 0; l < reachAnimationsCount; l++)
                                        {
                                            ReachAnimation reachAnimation;

                                            {
                                                var reachAnimationValue = new ReachAnimation();

                                                reachAnimationValue.Target = (ReachTarget)reader.ReadInt32();

                                                // These intervals are four floats each, 16 bytes, in
                                                // the order From, To, TransitionFrom, TransitionTo.
                                                // Take intervals are ints instead.
                                                ulong intervalsCount = reader.ReadUInt64();
                                                var intervals = new List<IntervalWithTransition>();
                                                for (ulong n = 0; n < intervalsCount; n++)
                                                {
                                                    var interval = new IntervalWithTransition();
                                                    interval.From = reader.ReadSingle();
                                                    interval.To = reader.ReadSingle();
                                                    interval.TransitionFrom = reader.ReadSingle();
                                                    interval.TransitionTo = reader.ReadSingle();
                                                    intervals.Add(interval);
                                                }
                                                reachAnimationValue.Intervals = intervals;

                                                reachAnimation = reachAnimationValue;
                                            }

                                            reachAnimations.Add(reachAnimation);
                                        }

                                        ulong salientAnimationsCount = reader.ReadUInt64();
                                        var salientAnimations = new List<SalientAnimation>();
                                        for (ulong l = 0; l < salientAnimationsCount; l++)
                                        {
                                            SalientAnimation salientAnimation;
                                            {
                                                var salientAnimationValue = new SalientAnimation();
                                                // The salient type comes before its pose count.
                                                salientAnimationValue.Type = (SalientAnimationType)reader.ReadInt32();

                                                ulong posesCount = reader.ReadUInt64();
                                                var poses = new List<SalientPose>();
                                                for (ulong n = 0; n < posesCount; n++)
                                                {
                                                    // Type is read before Frame, following initializer
                                                    // order, 8 bytes per pose.
                                                    var pose = new SalientPose
                                                    {
                                                        Type = (KeyType)reader.ReadInt32(),
                                                        Frame = reader.ReadInt32()
                                                    };
                                                    poses.Add(pose);
                                                }

                                                salientAnimationValue.Poses = poses;
                                                salientAnimation = salientAnimationValue;
                                            }
                                            salientAnimations.Add(salientAnimation);
                                        }
                                        // The rotation offset is read before the position offset,
                                        // three floats each, x, y, z.
                                        var rotationOffset = new Vector3();

                                        rotationOffset.x = reader.ReadSingle();
                                        rotationOffset.y = reader.ReadSingle();
                                        rotationOffset.z = reader.ReadSingle();

                                        var positionOffset = new Vector3();

                                        positionOffset.x = reader.ReadSingle();
                                        positionOffset.y = reader.ReadSingle();
                                        positionOffset.z = reader.ReadSingle();

                                        // The clip's fields are all read by now. The next clip, or
                                        // the track's flags, follow.
                                        clip = new Clip
                                        {
                                            Id = id,
                                            Name = clipName,
                                            CroppedStart = croppedStart,
                                            CroppedEnd = croppedEnd,
                                            RecordingSettings = recordingSettings,
                                            TakeReferenceId = takeReferenceId,
                                            BrilemexId = brilemexId,
                                            Begin = begin,
                                            GroupIds = groupIds,
                                            IsPose = isPose,
                                            RestingFaceBlendShapes = restingFaceBlendShapes,
                                            ReachAnimations = reachAnimations,
                                            SalientAnimations = salientAnimations,
                                            RotationOffset = rotationOffset,
                                            PositionOffset = positionOffset,
                                        };
                                        clips.Add(clip);

                                    }
                                }

                                {
                                    // A track's six flags come after all of its clips in the
                                    // stream. This initializer runs only once the clip loop above
                                    // has finished, and its members are read top to bottom.
                                    // Reordering the properties here reorders the file.
                                    track = new Track
                                    {
                                        Name = name,
                                        Clips = clips,
                                        Sampling = reader.ReadBoolean(),
                                        Locked = reader.ReadBoolean(),
                                        Visible = reader.ReadBoolean(),
                                        SamplingAudio = reader.ReadBoolean(),
                                        ReachTracksExpanded = reader.ReadBoolean(),
                                        SalientTracksExpanded = reader.ReadBoolean()
                                    };
                                }
                            }
                            tracks.Add(track);
                        }

                        timeline.Tracks = tracks;
                    }

                    {
                        // Annotations come after all tracks.
                        ulong annotationsCount = reader.ReadUInt64();
                        var annotations = new List<Annotation>();
                        for (ulong j = 0; j < annotationsCount; j++)
                        {
                            Annotation annotation;

                            {
                                var annotationValue = new Annotation();

                                annotationValue.Frame = reader.ReadInt32();
                                // The message string follows the frame.
                                annotationValue.Message = reader.ReadString();

                                ulong linesCount = reader.ReadUInt64();
                                // A jagged array: every line has its own point count. A zero count
                                // gives an empty inner array.
                                Vector2[][] lines = new Vector2[linesCount][];
                                for (ulong k = 0; k < linesCount; k++)
                                {
                                    ulong linesCountInternal = reader.ReadUInt64();
                                    var linesInternal = new Vector2[linesCountInternal];
                                    for (ulong l = 0; l < linesCountInternal; l++)
                                    {
                                        // x is read before y through initializer order, 8 bytes
                                        // per point.
                                        var value = new Vector2
                                        { x = reader.ReadSingle(), y = reader.ReadSingle() };
                                        linesInternal[l] = value;
                                    }
                                    lines[k] = linesInternal;
                                }
                                annotationValue.Lines = lines;

                                annotation = annotationValue;
                            }

                            annotations.Add(annotation);
                        }

                        timeline.Annotations = annotations;
                    }

                    {
                        // The timeline's current time follows the annotations.
                        timeline.CurrentTime = reader.ReadSingle();
                    }

                    // Optional timeline In, same presence-byte layout as a take's.
                    if (reader.ReadBoolean())
                    {
                        timeline.In = reader.ReadInt32();
                    }
                    else
                    {
                        timeline.In = null;
                    }

                    // Optional timeline Out.
                    if (reader.ReadBoolean())
                    {
                        timeline.Out = reader.ReadInt32();
                    }
                    else
                    {
                        timeline.Out = null;
                    }

                    {
                        serializedProject.Timeline = timeline;
                    }
                }

                {
                    // Skybox textures. Entries are laid out exactly like the list after this one,
                    // so only the order of the two loops decides which property each list fills.
                    ulong meshFromTexture_Count = reader.ReadUInt64();
                    {
                        var meshesFromTexture = new List<MeshFromTexture>();
                        for (ulong i = 0; i < meshFromTexture_Count; i++)
                        {
                            MeshFromTexture meshFromTexture;
                            {
                                var meshFromTextureValue = new MeshFromTexture();

                                {
                                    var texture2d = new SerializableTexture2D();

                                    // Width and height come before the byte count. The count is
                                    // not compared with width × height here.
                                    texture2d.Width = reader.ReadInt32();
                                    texture2d.Height = reader.ReadInt32();
                                    ulong texture2dBytesCount = reader.ReadUInt64();
                                    texture2d.Bytes = new byte[texture2dBytesCount];
                                    // The pixel bytes are read through reader.BaseStream rather
                                    // than the reader. This depends on the stream sitting exactly
                                    // at the first byte after the count, with nothing held ahead
                                    // by the reader.
                                    ReadFully(reader.BaseStream, texture2d.Bytes, (int)texture2dBytesCount);

                                    meshFromTextureValue.Texture2D = texture2d;
                                }

                                // Depth texture presence byte. When it is false, the position
                                // follows right after the colour bytes.
                                if (reader.ReadBoolean())
                                {
                                    var texture2dDepth = new SerializableTexture2D();

                                    texture2dDepth.Width = reader.ReadInt32();
                                    texture2dDepth.Height = reader.ReadInt32();
                                    ulong texture2dDepthBytesCount = reader.ReadUInt64();
                                    texture2dDepth.Bytes = new byte[texture2dDepthBytesCount];
                                    // Same direct stream read as the colour texture, starting
                                    // right after this count.
                                    ReadFully(reader.BaseStream, texture2dDepth.Bytes, (int)texture2dDepthBytesCount);

                                    meshFromTextureValue.Texture2DDepth = texture2dDepth;
                                }
                                else
                                {
                                    meshFromTextureValue.Texture2DDepth = null;
                                }

                                {
                                    var position = new Vector3();

                                    // Position, three floats, x, y, z.
                                    position.x = reader.ReadSingle();
                                    position.y = reader.ReadSingle();
                                    position.z = reader.ReadSingle();

                                    meshFromTextureValue.Position = position;
                                }

                                {
                                    // Rotation, four floats, x, y, z, w, taken as stored without
                                    // normalising.
                                    var rotation = new Quaternion();

                                    rotation.x = reader.ReadSingle();
                                    rotation.y = reader.ReadSingle();
                                    rotation.z = reader.ReadSingle();
                                    rotation.w = reader.ReadSingle();

                                    meshFromTextureValue.Rotation = rotation;
                                }

                                {
                                    var scale = new Vector3();

                                    // Scale, three floats.
                                    scale.x = reader.ReadSingle();
                                    scale.y = reader.ReadSingle();
                                    scale.z = reader.ReadSingle();

                                    meshFromTextureValue.Scale = scale;
                                }

                                {
                                    // DepthFactor is the last field of an entry.
                                    meshFromTextureValue.DepthFactor = reader.ReadSingle();
                                }

                                meshFromTexture = meshFromTextureValue;
                            }

                            meshesFromTexture.Add(meshFromTexture);
                        }

                        {
                            serializedProject.SkyboxTextures = meshesFromTexture;
                        }
                    }
                }

                {
                    // Second texture list, same entry layout. It fills TwoDimensionalTexture.
                    ulong meshFromTexture_Count = reader.ReadUInt64();
                    {
                        var meshesFromTexture = new List<MeshFromTexture>();
                        for (ulong i = 0; i < meshFromTexture_Count; i++)
                        {
                            MeshFromTexture meshFromTexture;
                            {
                                var meshFromTextureValue = new MeshFromTexture();

                                {
                                    var texture2d = new SerializableTexture2D();

                                    texture2d.Width = reader.ReadInt32();
                                    texture2d.Height = reader.ReadInt32();
                                    ulong texture2dBytesCount = reader.ReadUInt64();
                                    texture2d.Bytes = new byte[texture2dBytesCount];
                                    // Bytes are read straight from the base stream, as in the
                                    // skybox list.
                                    ReadFully(reader.BaseStream, texture2d.Bytes, (int)texture2dBytesCount);

                                    meshFromTextureValue.Texture2D = texture2d;
                                }

                                if (reader.ReadBoolean())
                                {
                                    var texture2dDepth = new SerializableTexture2D();

                                    texture2dDepth.Width = reader.ReadInt32();
                                    texture2dDepth.Height = reader.ReadInt32();
                                    ulong texture2dDepthBytesCount = reader.ReadUInt64();
                                    texture2dDepth.Bytes = new byte[texture2dDepthBytesCount];
                                    ReadFully(reader.BaseStream, texture2dDepth.Bytes, (int)texture2dDepthBytesCount);

                                    meshFromTextureValue.Texture2DDepth = texture2dDepth;
                                }
                                else
                                {
                                    meshFromTextureValue.Texture2DDepth = null;
                                }

                                {
                                    var position = new Vector3();

                                    position.x = reader.ReadSingle();
                                    position.y = reader.ReadSingle();
                                    position.z = reader.ReadSingle();

                                    meshFromTextureValue.Position = position;
                                }

                                {
                                    var rotation = new Quaternion();

                                    rotation.x = reader.ReadSingle();
                                    rotation.y = reader.ReadSingle();
                                    rotation.z = reader.ReadSingle();
                                    rotation.w = reader.ReadSingle();

                                    meshFromTextureValue.Rotation = rotation;
                                }

                                {
                                    var scale = new Vector3();

                                    scale.x = reader.ReadSingle();
                                    scale.y = reader.ReadSingle();
                                    scale.z = reader.ReadSingle();

                                    meshFromTextureValue.Scale = scale;
                                }

                                {
                                    meshFromTextureValue.DepthFactor = reader.ReadSingle();
                                }

                                meshFromTexture = meshFromTextureValue;
                            }

                            meshesFromTexture.Add(meshFromTexture);
                        }

                        {
                            serializedProject.TwoDimensionalTexture = meshesFromTexture;
                        }
                    }
                }

                // Directional light presence byte. This is the last section of the project.
                if (reader.ReadBoolean())
                {
                    var directionalLight = new SerializableDirectionalLight();

                    // Active comes before the transform: position, then rotation (x, y, z, w),
                    // then scale.
                    directionalLight.Active = reader.ReadBoolean();

                    var position = new Vector3();

                    position.x = reader.ReadSingle();
                    position.y = reader.ReadSingle();
                    position.z = reader.ReadSingle();

                    directionalLight.Position = position;

                    var rotation = new Quaternion();

                    rotation.x = reader.ReadSingle();
                    rotation.y = reader.ReadSingle();
                    rotation.z = reader.ReadSingle();
                    rotation.w = reader.ReadSingle();

                    directionalLight.Rotation = rotation;

                    var scale = new Vector3();

                    scale.x = reader.ReadSingle();
                    scale.y = reader.ReadSingle();
                    scale.z = reader.ReadSingle();

                    directionalLight.Scale = scale;

                    {
                        serializedProject.DirectionalLight = directionalLight;
                    }
                }
                else
                {
                    serializedProject.DirectionalLight = null;
                }
                // The reader stops right after the light section. Any bytes past this point stay
                // unread and are ignored here.
                return serializedProject;
            }
        }
    }
}
