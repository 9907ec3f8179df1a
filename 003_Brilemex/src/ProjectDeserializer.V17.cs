/*
 * Rebuilds a saved project from a binary stream, reading fields strictly in sequence because the
 * stream has no tags, offsets or per-field lengths. ReadProjectV17 fills the top-level parts in a
 * fixed order: human, facial, lip-sync, audio clip, triangulated pose and video animations, then
 * the next take number, the Brilemex entries, the takes and a single timeline. It hands nested
 * animation records to the Deserialize*V17 helpers, and every animation curve goes through
 * DeserializeAnimationCurveV17. The Keyframe size is measured once and passed down, and the curve
 * reader uses it to choose between a bulk memory copy and per-field reads. Collections carry a
 * UInt64 count prefix, and optional values carry a Boolean presence flag. All methods share one
 * reader, so each must consume exactly its own bytes or every later read is misaligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Unity.Mathematics;
using UnityEngine;
using Brilemex.Serialization.V17;
using Brilemex;
using UnityEngine.Video;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Fills one SerializedProject and returns it only after the last timeline field is read.
        /// When the stream ends early, the reader's EndOfStreamException propagates and no partial
        /// project is returned.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV17(BinaryReader reader)
        {
            // Unsafe.SizeOf gives the in-memory size of the Keyframe struct on the running
            // runtime. It is measured once here and passed to every helper, so curves do not
            // measure it again.
            int sizeOfKeyframe = Unsafe.SizeOf<Keyframe>();
            // The warning is only logged outside the editor. In either case a size other than 28
            // only switches curves to the field-by-field path. Both paths consume 28 bytes per
            // keyframe, so the data that is read stays the same.
            if (!Application.isEditor && sizeOfKeyframe != 28)
            {
                Debug.LogWarning($"Keyframe size is {sizeOfKeyframe} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            // The regions below must stay in this order. It is the order the bytes appear in the
            // stream, and swapping two regions would read one region's bytes as another's.
            var result = new SerializedProject();

            {
                // HumanAnimation region
                var collectionCount = reader.ReadUInt64();
                // Each top-level region begins with a UInt64 item count. A count of zero gives an
                // empty list rather than null.
                var collection = new List<HumanAnimation>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // The helper consumes the whole record, including all of its curves, so the
                    // next iteration starts exactly at the next record's first byte.
                    var item = DeserializeHumanAnimationV17(reader, sizeOfKeyframe);
                    collection.Add(item);
                }
                result.HumanAnimations = collection;
            }

            {
                // FacialAnimation region
                var collectionCount = reader.ReadUInt64();
                var collection = new List<FacialAnimation>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // Facial records are read in full by their helper, in the same way as the
                    // human records above.
                    var item = DeserializeFacialAnimationV17(reader, sizeOfKeyframe);
                    collection.Add(item);
                }
                result.FacialAnimations = collection;
            }

            {
                // LipSyncAnimation region
                var collectionCount = reader.ReadUInt64();
                var collection = new List<LipSyncAnimation>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // Lip-sync records follow the facial region directly. Their helper reads the
                    // blend shapes before the duration.
                    var item = DeserializeLipSyncAnimationV17(reader, sizeOfKeyframe);
                    collection.Add(item);
                }
                result.LipSyncAnimations = collection;
            }

            {
                // AudioClipAnimation region
                var collectionCount = reader.ReadUInt64();
                var collection = new List<AudioClipAnimation>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // Audio clip records are read inline in this order: id, clip name, channel
                    // count, sample rate, then a count-prefixed float sample array.
                    var item = new AudioClipAnimation();
                    item.Id = reader.ReadInt32();
                    var audioClipName = reader.ReadString();
                    var audioClipChannels = reader.ReadInt32();
                    var audioClipFrequency = reader.ReadInt32();
                    float[] audioClipData;
                    {
                        // This count is a number of float samples, not of bytes, and it covers all
                        // channels together.
                        var audioClipDataCount = reader.ReadUInt64();
                        float[] deserializedVariable = new float[audioClipDataCount];
                        // ReadBytes takes four bytes per sample, and BlockCopy reinterprets them
                        // as floats in the platform's byte order. For example, 96000 samples read
                        // 384000 bytes into a 96000-element array.
                        Buffer.BlockCopy(reader.ReadBytes((int)(audioClipDataCount * 4)), 0, deserializedVariable, 0, (int)(audioClipDataCount * 4));
                        audioClipData = deserializedVariable;
                    }
                    // The sample array length divided by the channel count is passed as the clip
                    // length. The data is written into the clip directly afterwards, so the
                    // clip does not stream.
                    item.AudioClip = AudioClip.Create(audioClipName, audioClipData.Length / audioClipChannels, audioClipChannels, audioClipFrequency, false);
                    // Create only allocates the clip. SetData then fills it from sample offset 0
                    // with the whole array read above.
                    item.AudioClip.SetData(audioClipData, 0);
                    collection.Add(item);
                }
                result.AudioClipAnimations = collection;
            }

            {
                // TriangulatedPoseAnimation region
                var collectionCount = reader.ReadUInt64();
                var collection = new List<TriangulatedPoseAnimation>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    var item = new TriangulatedPoseAnimation();
                    item.Id = reader.ReadInt32();
                    {
                        var collectionCount1 = reader.ReadUInt64();
                        // A fixed-size array is used here, not a list, so its length always equals
                        // the count read just before it.
                        var collection1 = new PositionAnimation[collectionCount1];
                        for (ulong j = 0; j < collectionCount1; j++)
                        {
                            PositionAnimation item1;
                            // Each entry is three curves, X, Y and Z, read by
                            // DeserializePositionAnimationV17.
                            item1 = DeserializePositionAnimationV17(reader, sizeOfKeyframe);
                            collection1[j] = item1;
                        }
                        item.PositionAnimations = collection1;
                    }
                    collection.Add(item);
                }
                result.TriangulatedPoseAnimations = collection;
            }

            {
                // VideoAnimation region
                var collectionCount = reader.ReadUInt64();
                var collection = new List<VideoAnimation>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // Video records start with fixed fields in this order: id, path string,
                    // duration, width, height, frame rate, sync offset, muted flag and resolution
                    // index.
                    var item = new VideoAnimation();
                    item.Id = reader.ReadInt32();
                    item.Path = reader.ReadString();
                    item.Duration = reader.ReadSingle();
                    item.Width = reader.ReadInt32();
                    item.Height = reader.ReadInt32();
                    item.FrameRate = reader.ReadSingle();
                    item.SyncOffset = reader.ReadSingle();
                    item.Muted = reader.ReadBoolean();
                    item.ResolutionIndex = reader.ReadInt32();
                    // When the presence flag is true, a full calibration preset follows. When it
                    // is false, no bytes follow for the preset and the property is set to null.
                    if (reader.ReadBoolean())
                    {
                        var IntrinsicsCalibrationPreset = new IntrinsicsCalibrationPreset();
                        {
                            // The intrinsics are 12 doubles, read row by row from M00 to M23
                            // across three rows of four, 96 bytes in all.
                            var IntrinsicsMatrix = new IntrinsicsMatrix();
                            IntrinsicsMatrix.M00 = reader.ReadDouble();
                            IntrinsicsMatrix.M01 = reader.ReadDouble();
                            IntrinsicsMatrix.M02 = reader.ReadDouble();
                            IntrinsicsMatrix.M03 = reader.ReadDouble();
                            IntrinsicsMatrix.M10 = reader.ReadDouble();
                            IntrinsicsMatrix.M11 = reader.ReadDouble();
                            IntrinsicsMatrix.M12 = reader.ReadDouble();
                            IntrinsicsMatrix.M13 = reader.ReadDouble();
                            IntrinsicsMatrix.M20 = reader.ReadDouble();
                            IntrinsicsMatrix.M21 = reader.ReadDouble();
                            IntrinsicsMatrix.M22 = reader.ReadDouble();
                            IntrinsicsMatrix.M23 = reader.ReadDouble();
                            IntrinsicsCalibrationPreset.IntrinsicsMatrix = IntrinsicsMatrix;
                        }
                        {
                            // The five distortion doubles are read in the order K1, K2, P1, P2,
                            // K3, so K3 comes last even though its number is lower than the P
                            // terms.
                            var DistortionCoefficients = new DistortionCoefficients();
                            DistortionCoefficients.K1 = reader.ReadDouble();
                            DistortionCoefficients.K2 = reader.ReadDouble();
                            DistortionCoefficients.P1 = reader.ReadDouble();
                            DistortionCoefficients.P2 = reader.ReadDouble();
                            DistortionCoefficients.K3 = reader.ReadDouble();
                            IntrinsicsCalibrationPreset.DistortionCoefficients = DistortionCoefficients;
                        }
                        // The preset's own width, height, name and built-in flag come after the
                        // coefficients and close the optional block.
                        IntrinsicsCalibrationPreset.Width = reader.ReadInt32();
                        IntrinsicsCalibrationPreset.Height = reader.ReadInt32();
                        IntrinsicsCalibrationPreset.PresetName = reader.ReadString();
                        IntrinsicsCalibrationPreset.IsBuildInPreset = reader.ReadBoolean();
                        item.IntrinsicsCalibrationPreset = IntrinsicsCalibrationPreset;
                    }
                    else
                    {
                        // An absent preset is stored as null. The null-forgiving operator only
                        // silences the nullable warning, so readers of IntrinsicsCalibrationPreset
                        // must still check for null.
                        item.IntrinsicsCalibrationPreset = null!;
                    }
                    {
                        // The extrinsics have no presence flag and are always read: 16 doubles
                        // across four rows of four, 128 bytes, whether or not a preset was
                        // present.
                        var ExtrinsicsMatrix = new ExtrinsicsMatrix();
                        ExtrinsicsMatrix.M00 = reader.ReadDouble();
                        ExtrinsicsMatrix.M01 = reader.ReadDouble();
                        ExtrinsicsMatrix.M02 = reader.ReadDouble();
                        ExtrinsicsMatrix.M03 = reader.ReadDouble();
                        ExtrinsicsMatrix.M10 = reader.ReadDouble();
                        ExtrinsicsMatrix.M11 = reader.ReadDouble();
                        ExtrinsicsMatrix.M12 = reader.ReadDouble();
                        ExtrinsicsMatrix.M13 = reader.ReadDouble();
                        ExtrinsicsMatrix.M20 = reader.ReadDouble();
                        ExtrinsicsMatrix.M21 = reader.ReadDouble();
                        ExtrinsicsMatrix.M22 = reader.ReadDouble();
                        ExtrinsicsMatrix.M23 = reader.ReadDouble();
                        ExtrinsicsMatrix.M30 = reader.ReadDouble();
                        ExtrinsicsMatrix.M31 = reader.ReadDouble();
                        ExtrinsicsMatrix.M32 = reader.ReadDouble();
                        ExtrinsicsMatrix.M33 = reader.ReadDouble();
                        item.ExtrinsicsMatrix = ExtrinsicsMatrix;
                    }
                    // The mocap block is optional and gated by its own flag, in the same way as
                    // the calibration preset.
                    if (reader.ReadBoolean())
                    {
                        var Mocap = new EstimatedPoseAnimation();
                        {
                            // A landmark count is followed by that many landmarks. Each landmark
                            // is four curves read by DeserializeLandmarkAnimationV17.
                            var LandmarksAnimationCount = reader.ReadUInt64();
                            var LandmarksAnimation = new LandmarkAnimation[LandmarksAnimationCount];
                            for (ulong j = 0; j < LandmarksAnimationCount; j++)
                            {
                                LandmarkAnimation item1;
                                item1 = DeserializeLandmarkAnimationV17(reader, sizeOfKeyframe);
                                LandmarksAnimation[j] = item1;
                            }
                            Mocap.LandmarksAnimation = LandmarksAnimation;
                        }
                        item.Mocap = Mocap;
                    }
                    else
                    {
                        // When the flag is false, Mocap is set to null and nothing is consumed for
                        // it.
                        item.Mocap = null!;
                    }
                    // Rotation and the two flip flags come after the optional mocap block, so
                    // where they sit in the stream depends on whether mocap was present.
                    item.Rotation = reader.ReadInt32();
                    item.FlippedX = reader.ReadBoolean();
                    item.FlippedY = reader.ReadBoolean();
                    collection.Add(item);
                }
                result.VideoAnimations = collection;
            }

            // NextAvailableTakeNumber is a single Int32 between the video and Brilemex regions,
            // with no count or flag of its own.
            result.NextAvailableTakeNumber = reader.ReadInt32();
            {
                // Brilemex region
                var collectionCount = reader.ReadUInt64();
                // Brilemex here is both the namespace and a type inside it, so the type is
                // written with its full name.
                var collection = new List<global::Brilemex.Serialization.V17.Brilemex>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // Brilemex entries are read in this order: id, path, foot offset, rotation
                    // offset, blend-shape remappings, left and right eye remap values, pose
                    // offsets, T-pose flag and user name.
                    var item = new global::Brilemex.Serialization.V17.Brilemex();
                    item.Id = reader.ReadInt32();
                    item.Path = reader.ReadString();
                    {
                        // The zero starting value is fully overwritten by the three reads, which
                        // arrive in x, y, z order.
                        var FootOffset = Vector3.zero;
                        FootOffset.x = reader.ReadSingle();
                        FootOffset.y = reader.ReadSingle();
                        FootOffset.z = reader.ReadSingle();
                        item.FootOffset = FootOffset;
                    }
                    {
                        // The identity starting value is fully overwritten. The components arrive
                        // as x, y, z, w and are stored unnormalized, exactly as read.
                        var RotationOffset = Quaternion.identity;
                        RotationOffset.x = reader.ReadSingle();
                        RotationOffset.y = reader.ReadSingle();
                        RotationOffset.z = reader.ReadSingle();
                        RotationOffset.w = reader.ReadSingle();
                        item.RotationOffset = RotationOffset;
                    }
                    {
                        var AppleNameToBlendShapeRemappingCount = reader.ReadUInt64();
                        var AppleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>();
                        for (ulong j = 0; j < AppleNameToBlendShapeRemappingCount; j++)
                        {
                            // Each remapping entry is a name string followed by its min and max
                            // floats. Entries keep their stream order in the list.
                            var AppleName = reader.ReadString();
                            var MinRemapping = reader.ReadSingle();
                            var MaxRemapping = reader.ReadSingle();
                            var item1 = new RemappingBlendShapeApple()
                            {
                                AppleName = AppleName,
                                MinRemapping = MinRemapping,
                                MaxRemapping = MaxRemapping,
                            };
                            AppleNameToBlendShapeRemapping.Add(item1);
                        }
                        item.AppleNameToBlendShapeRemapping = AppleNameToBlendShapeRemapping;
                    }
                    {
                        // Each eye block is four floats: vertical min and max, then horizontal min
                        // and max. The left eye is read before the right.
                        var LeftEyeRemapValues = new EyeRemapValues();
                        LeftEyeRemapValues.MinVertical = reader.ReadSingle();
                        LeftEyeRemapValues.MaxVertical = reader.ReadSingle();
                        LeftEyeRemapValues.MinHorizontal = reader.ReadSingle();
                        LeftEyeRemapValues.MaxHorizontal = reader.ReadSingle();
                        item.LeftEyeRemapValues = LeftEyeRemapValues;
                    }
                    {
                        var RightEyeRemapValues = new EyeRemapValues();
                        RightEyeRemapValues.MinVertical = reader.ReadSingle();
                        RightEyeRemapValues.MaxVertical = reader.ReadSingle();
                        RightEyeRemapValues.MinHorizontal = reader.ReadSingle();
                        RightEyeRemapValues.MaxHorizontal = reader.ReadSingle();
                        item.RightEyeRemapValues = RightEyeRemapValues;
                    }
                    {
                        var PoseOffsetsCount = reader.ReadUInt64();
                        // Pose offsets arrive as pairs of an Int32 bone key and three floats, 16
                        // bytes per pair.
                        var PoseOffsets = new Dictionary<HumanBodyBones, Vector3>();
                        for (ulong j = 0; j < PoseOffsetsCount; j++)
                        {
                            // The Int32 is cast straight to HumanBodyBones with no range check, so
                            // a value outside the enum is kept as a plain number.
                            var HumanBodyBonesKey = (HumanBodyBones) reader.ReadInt32();
                            var Vector3KeyUntyped = new Vector3()
                            {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle(),
                                z = reader.ReadSingle(),
                            };
                            // Dictionary.Add throws ArgumentException on a duplicate key, so a
                            // stream listing the same bone twice stops the whole read at this
                            // point.
                            PoseOffsets.Add(HumanBodyBonesKey, Vector3KeyUntyped);
                        }
                        item.PoseOffsets = PoseOffsets;
                    }
                    // The flag and the user name are the last two fields of a Brilemex entry.
                    item.EnforceTPoseOnImport = reader.ReadBoolean();
                    item.UserName = reader.ReadString();

                    collection.Add(item);
                }
                result.Brilemexs = collection;
            }

            {
                // Take region
                var collectionCount = reader.ReadUInt64();
                var collection = new List<Take>();
                for (ulong i = 0; i < collectionCount; i++)
                {
                    // Take fields come in this order: id, name, optional Brilemex id, recording
                    // settings, animation bundle, optional In and Out, current time, optional
                    // video type, optional calibration reference, lens preset, mocap intervals and
                    // the pose flag.
                    var item = new Take();
                    item.Id = reader.ReadInt32();
                    item.Name = reader.ReadString();
                    // Each optional Int32 uses a flag followed by the value only when the flag is
                    // true. A false flag consumes one byte and leaves the id null.
                    if (reader.ReadBoolean())
                    {
                        item.BrilemexId = reader.ReadInt32();
                    }
                    else
                    {
                        item.BrilemexId = null;
                    }
                    {
                        // Recording settings are three flags, Facial, LipSync and Audio, followed
                        // by a count-prefixed bone mask.
                        var RecordingSettings = new RecordingSettings();
                        RecordingSettings.Facial = reader.ReadBoolean();
                        RecordingSettings.LipSync = reader.ReadBoolean();
                        RecordingSettings.Audio = reader.ReadBoolean();
                        {
                            var HumanBonesCount = reader.ReadUInt64();
                            var HumanBones = new bool[HumanBonesCount];
                            // Each bool takes one byte in the stream, and BlockCopy copies those
                            // bytes straight into the bool array. A count of 55 reads 55 bytes and
                            // gives 55 entries.
                            Buffer.BlockCopy(reader.ReadBytes((int)HumanBonesCount), 0, HumanBones, 0, (int)HumanBonesCount);
                            RecordingSettings.HumanBones = HumanBones;
                        }
                        item.RecordingSettings = RecordingSettings;
                    }
                    {
                        // The bundle holds five optional ids in a fixed order, human, facial,
                        // lip-sync, audio clip and triangulated pose, followed by a list of video
                        // ids.
                        var AnimationBundle = new AnimationBundle();
                        if (reader.ReadBoolean())
                        {
                            AnimationBundle.HumanAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            AnimationBundle.HumanAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            AnimationBundle.FacialAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            AnimationBundle.FacialAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            AnimationBundle.LipSyncAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            AnimationBundle.LipSyncAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            AnimationBundle.AudioClipAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            AnimationBundle.AudioClipAnimationId = null;
                        }
                        if (reader.ReadBoolean())
                        {
                            AnimationBundle.TriangulatedPoseAnimationId = reader.ReadInt32();
                        }
                        else
                        {
                            AnimationBundle.TriangulatedPoseAnimationId = null;
                        }
                        {
                            // Video ids are plain Int32 values with no per-item flags. A count of
                            // zero gives an empty list.
                            var VideoAnimationIdsCount = reader.ReadUInt64();
                            var VideoAnimationIds = new List<int>();
                            for (ulong j = 0; j < VideoAnimationIdsCount; j++)
                            {
                                var item1 = reader.ReadInt32();
                                VideoAnimationIds.Add(item1);
                            }
                            AnimationBundle.VideoAnimationIds = VideoAnimationIds;
                        }
                        item.AnimationBundle = AnimationBundle;
                    }
                    // In and Out are independent optional floats, so either one can be null while
                    // the other holds a value.
                    if (reader.ReadBoolean())
                    {
                        item.In = reader.ReadSingle();
                    }
                    else
                    {
                        item.In = null;
                    }
                    if (reader.ReadBoolean())
                    {
                        item.Out = reader.ReadSingle();
                    }
                    else
                    {
                        item.Out = null;
                    }
                    // CurrentTime has no flag and is always read.
                    item.CurrentTime = reader.ReadSingle();
                    if (reader.ReadBoolean())
                    {
                        // The video animation type is stored as an Int32 and cast to the enum with
                        // no range check.
                        item.TakeVideoAnimationType = (TakeVideoAnimationType) reader.ReadInt32();
                    }
                    else
                    {
                        item.TakeVideoAnimationType = null;
                    }
                    if (reader.ReadBoolean())
                    {
                        item.CalibrationTakeReferenceId = reader.ReadInt32();
                    }
                    else
                    {
                        item.CalibrationTakeReferenceId = null;
                    }
                    // The lens preset string has no presence flag and is always read, even when it
                    // is empty.
                    item.CurrentLensPreset = reader.ReadString();
                    {
                        var HumanMotionFromMocapCount = reader.ReadUInt64();
                        var HumanMotionFromMocap = new List<Interval>();
                        for (ulong j = 0; j < HumanMotionFromMocapCount; j++)
                        {
                            // Each interval is a Start float followed by an End float. No ordering
                            // between them is checked here.
                            var Start = reader.ReadSingle();
                            var End = reader.ReadSingle();
                            var item1 = new Interval()
                            {
                                Start = Start,
                                End = End,
                            };
                            HumanMotionFromMocap.Add(item1);
                        }
                        item.HumanMotionFromMocap = HumanMotionFromMocap;
                    }
                    // IsPose is the last field of a take, so the next take or the timeline starts
                    // after this byte.
                    item.IsPose = reader.ReadBoolean();
                    collection.Add(item);
                }
                result.Takes = collection;
            }

            {
                // Timeline region
                var item = new Timeline();
                {
                    // No count comes before the timeline: exactly one timeline follows the takes,
                    // and it opens with its track count.
                    var TracksCount = reader.ReadUInt64();
                    var Tracks = new List<Track>();
                    for (ulong i = 0; i < TracksCount; i++)
                    {
                        // A track's name is read before its clips, and its three flags after them.
                        // The Track object is only built once all of these have been read.
                        var Name = reader.ReadString();
                        var ClipsCount = reader.ReadUInt64();
                        var Clips = new List<Clip>();
                        for (ulong j = 0; j < ClipsCount; j++)
                        {
                            var item1 = new Clip();
                            // Clip fields start with id, name and the cropped start and end,
                            // followed by recording settings and the filter lists.
                            item1.Id = reader.ReadInt32();
                            item1.Name = reader.ReadString();
                            item1.CroppedStart = reader.ReadSingle();
                            item1.CroppedEnd = reader.ReadSingle();
                            {
                                // Clip recording settings use the same layout as a take's: three
                                // flags and a one-byte-per-bone mask.
                                var RecordingSettings = new RecordingSettings();
                                RecordingSettings.Facial = reader.ReadBoolean();
                                RecordingSettings.LipSync = reader.ReadBoolean();
                                RecordingSettings.Audio = reader.ReadBoolean();
                                {
                                    var HumanBonesCount = reader.ReadUInt64();
                                    var HumanBones = new bool[HumanBonesCount];
                                    Buffer.BlockCopy(reader.ReadBytes((int)HumanBonesCount), 0, HumanBones, 0, (int)HumanBonesCount);
                                    RecordingSettings.HumanBones = HumanBones;
                                }
                                item1.RecordingSettings = RecordingSettings;
                            }
                            {
                                // Five filter lists follow, each with its own count prefix, in
                                // this order: keyframe reduction, lip sync, median, one-euro and
                                // foot sliding.
                                var KeyframeReductionFiltersCount = reader.ReadUInt64();
                                var KeyframeReductionFilters = new List<KeyframeReductionFilter>();
                                for (ulong k = 0; k < KeyframeReductionFiltersCount; k++)
                                {
                                    var ReductionAmount = reader.ReadSingle();
                                    var item2 = new KeyframeReductionFilter()
                                    {
                                        ReductionAmount = ReductionAmount,
                                    };
                                    KeyframeReductionFilters.Add(item2);
                                }
                                item1.KeyframeReductionFilters = KeyframeReductionFilters;
                            }
                            {
                                var LipSyncFiltersCount = reader.ReadUInt64();
                                var LipSyncFilters = new List<LipSyncFilter>();
                                for (ulong k = 0; k < LipSyncFiltersCount; k++)
                                {
                                    // Lip-sync filter entries carry no data in the stream. Only
                                    // their count is read, and that many default instances are
                                    // created.
                                    var item2 = new LipSyncFilter();
                                    LipSyncFilters.Add(item2);
                                }
                                item1.LipSyncFilters = LipSyncFilters;
                            }
                            {
                                var MedianFiltersCount = reader.ReadUInt64();
                                var MedianFilters = new List<MedianFilter>();
                                for (ulong k = 0; k < MedianFiltersCount; k++)
                                {
                                    // The median window size is an unsigned 32-bit value, four
                                    // bytes per entry.
                                    var WindowSize = reader.ReadUInt32();
                                    var item2 = new MedianFilter()
                                    {
                                        WindowSize = WindowSize,
                                    };
                                    MedianFilters.Add(item2);
                                }
                                item1.MedianFilters = MedianFilters;
                            }
                            {
                                var OneEuroFiltersCount = reader.ReadUInt64();
                                var OneEuroFilters = new List<OneEuroFilter>();
                                for (ulong k = 0; k < OneEuroFiltersCount; k++)
                                {
                                    // Each one-euro entry is a body part enum stored as an Int32
                                    // followed by four floats, 20 bytes per entry.
                                    var BodyPart = (BodyPart) reader.ReadInt32();
                                    var Frequency = reader.ReadSingle();
                                    var MinimumCutoffFrequency = reader.ReadSingle();
                                    var Beta = reader.ReadSingle();
                                    var CutoffForDerivative = reader.ReadSingle();
                                    var item2 = new OneEuroFilter()
                                    {
                                        BodyPart = BodyPart,
                                        Frequency = Frequency,
                                        MinimumCutoffFrequency = MinimumCutoffFrequency,
                                        Beta = Beta,
                                        CutoffForDerivative = CutoffForDerivative,
                                    };
                                    OneEuroFilters.Add(item2);
                                }
                                item1.OneEuroFilters = OneEuroFilters;
                            }
                            {
                                var RemoveFootSlidingFiltersCount = reader.ReadUInt64();
                                var RemoveFootSlidingFilters = new List<RemoveFootSlidingFilter>();
                                for (ulong k = 0; k < RemoveFootSlidingFiltersCount; k++)
                                {
                                    // Each foot-sliding entry is a threshold followed by an
                                    // offset, both floats.
                                    var Threshold = reader.ReadSingle();
                                    var Offset = reader.ReadSingle();
                                    var item2 = new RemoveFootSlidingFilter()
                                    {
                                        Threshold = Threshold,
                                        Offset = Offset,
                                    };
                                    RemoveFootSlidingFilters.Add(item2);
                                }
                                item1.RemoveFootSlidingFilters = RemoveFootSlidingFilters;
                            }
                            // TakeReferenceId has no presence flag and is always read, unlike the
                            // clip's nullable Brilemex id below.
                            item1.TakeReferenceId = reader.ReadInt32();
                            // The optional bundle sample uses the same layout as a take's
                            // AnimationBundle: an outer flag, then five flagged ids and a list of
                            // video ids.
                            if (reader.ReadBoolean())
                            {
                                var AnimationBundleSample = new AnimationBundle();
                                if (reader.ReadBoolean())
                                {
                                    AnimationBundleSample.HumanAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    AnimationBundleSample.HumanAnimationId = null;
                                }
                                if (reader.ReadBoolean())
                                {
                                    AnimationBundleSample.FacialAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    AnimationBundleSample.FacialAnimationId = null;
                                }
                                if (reader.ReadBoolean())
                                {
                                    AnimationBundleSample.LipSyncAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    AnimationBundleSample.LipSyncAnimationId = null;
                                }
                                if (reader.ReadBoolean())
                                {
                                    AnimationBundleSample.AudioClipAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    AnimationBundleSample.AudioClipAnimationId = null;
                                }
                                if (reader.ReadBoolean())
                                {
                                    AnimationBundleSample.TriangulatedPoseAnimationId = reader.ReadInt32();
                                }
                                else
                                {
                                    AnimationBundleSample.TriangulatedPoseAnimationId = null;
                                }
                                {
                                    var VideoAnimationIdsCount = reader.ReadUInt64();
                                    var VideoAnimationIds = new List<int>();
                                    for (ulong k = 0; k < VideoAnimationIdsCount; k++)
                                    {
                                        var item2 = reader.ReadInt32();
                                        VideoAnimationIds.Add(item2);
                                    }
                                    AnimationBundleSample.VideoAnimationIds = VideoAnimationIds;
                                }
                                item1.AnimationBundleSample = AnimationBundleSample;
                            }
                            else
                            {
                                // A missing sample is stored as null and only consumes its one
                                // flag byte, so callers must check AnimationBundleSample before
                                // using it.
                                item1.AnimationBundleSample = null!;
                            }
                            if (reader.ReadBoolean())
                            {
                                // The clip's Brilemex id follows the bundle sample and uses the
                                // same flag-then-value pattern.
                                item1.BrilemexId = reader.ReadInt32();
                            }
                            else
                            {
                                item1.BrilemexId = null;
                            }
                            // Begin is a required float that comes just before the group id list.
                            item1.Begin = reader.ReadSingle();
                            {
                                // Group ids are a count-prefixed list of plain Int32 values.
                                var GroupIdsCount = reader.ReadUInt64();
                                var GroupIds = new List<int>();
                                for (ulong k = 0; k < GroupIdsCount; k++)
                                {
                                    var item2 = reader.ReadInt32();
                                    GroupIds.Add(item2);
                                }
                                item1.GroupIds = GroupIds;
                            }
                            // IsPose closes the clip. The loop then moves on to the next clip, or
                            // to the track flags once the count is reached.
                            item1.IsPose = reader.ReadBoolean();
                            Clips.Add(item1);
                        }
                        // Sampling, Locked and Visible are read after every clip in the track, in
                        // that order.
                        var Sampling = reader.ReadBoolean();
                        var Locked = reader.ReadBoolean();
                        var Visible = reader.ReadBoolean();
                        var track = new Track()
                        {
                            Name = Name,
                            Clips = Clips,
                            Sampling = Sampling,
                            Locked = Locked,
                            Visible = Visible,
                        };
                        // Tracks keep their stream order in the list.
                        Tracks.Add(track);
                    }
                    item.Tracks = Tracks;
                }
                // After the last track comes the timeline's current time, then its optional In and
                // Out.
                item.CurrentTime = reader.ReadSingle();
                if (reader.ReadBoolean())
                {
                    item.In = reader.ReadSingle();
                }
                else
                {
                    item.In = null;
                }
                if (reader.ReadBoolean())
                {
                    item.Out = reader.ReadSingle();
                }
                else
                {
                    item.Out = null;
                }
                // The timeline is stored as a single object, not a collection.
                result.Timeline = item;
            }

            // Reading stops after the timeline's Out field. Any bytes left in the stream after it
            // are not consumed here.
            return result;
        }

    /// <summary>
    /// Reads one curve as a UInt64 keyframe count, the keyframes, and then the pre and post wrap
    /// modes as Int32 values. Each keyframe takes 28 bytes in the stream on both code paths.
    /// </summary>
    private static unsafe AnimationCurve DeserializeAnimationCurveV17(BinaryReader reader, int sizeOfKeyframe)
    {
        var item = new AnimationCurve();
        // The bulk copy is only used when the runtime's Keyframe has the same size as the stream's
        // per-key record.
        if (sizeOfKeyframe == 28)
        {
            Keyframe[] deserializedVariable;
            {
                // The UInt64 count is used directly as the array length.
                var buffer = new Keyframe[reader.ReadUInt64()];
                // With zero keys no bytes are read and the copy is skipped, but the empty array is
                // still assigned to the curve.
                if (buffer.Length > 0)
                {
                    // The byte count is the key count times the struct size. For example, 3
                    // keyframes read 3 × 28 = 84 bytes.
                    var bufferBytes = reader.ReadBytes(buffer.Length * Unsafe.SizeOf<Keyframe>());
                    // The fixed statement pins the array so the garbage collector cannot move it
                    // while Marshal.Copy writes through the raw pointer.
                    fixed (void* ptr = buffer)
                    {
                        // The bytes are laid into the structs in memory order, so this path
                        // depends on the stream's field order matching the in-memory layout of
                        // Keyframe.
                        Marshal.Copy(bufferBytes, 0, (IntPtr)ptr, buffer.Length * Unsafe.SizeOf<Keyframe>());
                    }
                }
                deserializedVariable = buffer;
            }
            item.keys = deserializedVariable;
        }
        else
        {
            // This path is used when the struct size differs. It builds each Keyframe field by
            // field, so the stream layout no longer has to match the memory layout.
            Keyframe[] deserializedVariable;
            {
                var arrayCount = reader.ReadUInt64();
                var buffer = new Keyframe[arrayCount];
                for (ulong i = 0; i < arrayCount; i++)
                {
                    var item1 = new Keyframe();
                    // The fields are read in the order time, value, inTangent, outTangent,
                    // weightedMode, inWeight, outWeight. Six floats plus one Int32 make 28 bytes,
                    // the same as one bulk-copied key.
                    item1.time = reader.ReadSingle();
                    item1.value = reader.ReadSingle();
                    item1.inTangent = reader.ReadSingle();
                    item1.outTangent = reader.ReadSingle();
                    // The weighted mode is read as an Int32 and cast to the enum without checking
                    // its range.
                    item1.weightedMode = (WeightedMode)reader.ReadInt32();
                    item1.inWeight = reader.ReadSingle();
                    item1.outWeight = reader.ReadSingle();
                    buffer[i] = item1;
                }
                deserializedVariable = buffer;
            }
            item.keys = deserializedVariable;
        }
        // The two wrap modes come after the keys on both paths, so they must be read only after
        // the whole key block.
        item.preWrapMode = (WrapMode)reader.ReadInt32();
        item.postWrapMode = (WrapMode)reader.ReadInt32();
        return item;
    }

    /// <summary>
    /// Reads an id, a count-prefixed array of muscle curves, and then five poses in the order Body,
    /// LeftFoot, RightFoot, LeftHand, RightHand. A record with 95 muscles therefore reads 95 + 5 ×
    /// 7 = 130 curves.
    /// </summary>
    private static unsafe HumanAnimation DeserializeHumanAnimationV17(BinaryReader reader, int sizeOfKeyframe)
    {
        var item = new HumanAnimation();
        item.Id = reader.ReadInt32();
        {
            var MusclesCount = reader.ReadUInt64();
            // The length of the muscle array comes only from the count in the stream.
            var Muscles = new AnimationCurve[MusclesCount];
            for (ulong j = 0; j < MusclesCount; j++)
            {
                AnimationCurve item1;
                item1 = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Muscles[j] = item1;
            }
            item.Muscles = Muscles;
        }
        {
            // Each pose is seven curves: position X, Y, Z, then rotation X, Y, Z, W.
            var Body = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Body.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Body.Rotation = Rotation;
            }
            item.Body = Body;
        }
        {
            // The feet and hands repeat the same seven-curve pose layout, in the fixed order
            // shown.
            var LeftFoot = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                LeftFoot.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                LeftFoot.Rotation = Rotation;
            }
            item.LeftFoot = LeftFoot;
        }
        {
            var RightFoot = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                RightFoot.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                RightFoot.Rotation = Rotation;
            }
            item.RightFoot = RightFoot;
        }
        {
            var LeftHand = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                LeftHand.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                LeftHand.Rotation = Rotation;
            }
            item.LeftHand = LeftHand;
        }
        {
            var RightHand = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                RightHand.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                RightHand.Rotation = Rotation;
            }
            item.RightHand = RightHand;
        }
        // The record is returned only after the RightHand pose. A short stream fails inside a
        // curve read instead.
        return item;
    }

    /// <summary>
    /// Reads an id, a duration and named blend-shape curves, then the head and camera poses of
    /// seven curves each, then the left and right eyes. The eyes are rotation only, four curves
    /// each.
    /// </summary>
    private static unsafe FacialAnimation DeserializeFacialAnimationV17(BinaryReader reader, int sizeOfKeyframe)
    {
        var item = new FacialAnimation();
        item.Id = reader.ReadInt32();
        item.Duration = reader.ReadSingle();
        {
            var BlendShapesCount = reader.ReadUInt64();
            // Each entry is a name string followed by its curve. A list keeps the stream order and
            // also keeps duplicate names.
            var BlendShapes = new List<(string Name, AnimationCurve Curve)>();
            for (ulong j = 0; j < BlendShapesCount; j++)
            {
                (string Name, AnimationCurve Curve) item1;
                {
                    var Name = reader.ReadString();
                    var Curve = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                    item1 = (Name, Curve);
                }

                BlendShapes.Add(item1);
            }
            item.BlendShapes = BlendShapes;
        }
        {
            // The head pose comes before the camera pose, and each uses the same
            // position-then-rotation layout as the human poses.
            var HeadPose = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                HeadPose.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                HeadPose.Rotation = Rotation;
            }
            item.HeadPose = HeadPose;
        }
        {
            var CameraPose = new PoseAnimation();
            {
                var Position = new PositionAnimation();
                Position.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Position.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                CameraPose.Position = Position;
            }
            {
                var Rotation = new RotationAnimation();
                Rotation.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                Rotation.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                CameraPose.Rotation = Rotation;
            }
            item.CameraPose = CameraPose;
        }
        {
            // The eyes have no position block, only four rotation curves, X, Y, Z, W.
            var LeftEye = new RotationAnimation();
            LeftEye.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            LeftEye.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            LeftEye.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            LeftEye.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            item.LeftEye = LeftEye;
        }
        {
            var RightEye = new RotationAnimation();
            RightEye.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            RightEye.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            RightEye.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            RightEye.W = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
            item.RightEye = RightEye;
        }
        return item;
    }

    /// <summary>
    /// Reads an id and named blend-shape curves, then a duration. The duration comes after the
    /// blend shapes here but before them in the facial record.
    /// </summary>
    private static unsafe LipSyncAnimation DeserializeLipSyncAnimationV17(BinaryReader reader, int sizeOfKeyframe)
    {
        var item = new LipSyncAnimation();
        item.Id = reader.ReadInt32();
        {
            var BlendShapesCount = reader.ReadUInt64();
            var BlendShapes = new List<(string Name, AnimationCurve Curve)>();
            for (ulong j = 0; j < BlendShapesCount; j++)
            {
                (string Name, AnimationCurve Curve) item1;
                {
                    var Name = reader.ReadString();
                    var Curve = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
                    item1 = (Name, Curve);
                }

                BlendShapes.Add(item1);
            }
            item.BlendShapes = BlendShapes;
        }
        // The duration is read last, so it sits after every blend-shape curve in the stream.
        item.Duration = reader.ReadSingle();
        return item;
    }

    /// <summary>
    /// Reads three curves, in X, Y, Z order, with no count or flag before them.
    /// </summary>
    private static unsafe PositionAnimation DeserializePositionAnimationV17(BinaryReader reader, int sizeOfKeyframe)
    {
        var item = new PositionAnimation();
        item.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        item.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        item.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        return item;
    }

    /// <summary>
    /// Reads four curves: X, Y, Z and, last of all, Visibility.
    /// </summary>
    private static unsafe LandmarkAnimation DeserializeLandmarkAnimationV17(BinaryReader reader, int sizeOfKeyframe)
    {
        var item = new LandmarkAnimation();
        item.X = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        item.Y = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        item.Z = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        item.Visibility = DeserializeAnimationCurveV17(reader, sizeOfKeyframe);
        return item;
    }
    }
}
