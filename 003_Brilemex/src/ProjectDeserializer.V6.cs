/*
 * Rebuilds a SerializedProject from a binary stream in the V6 layout by reading every field in a
 * fixed order with a BinaryReader. Local functions inside ReadProjectV6 read the recurring shapes:
 * counts, animation curves, poses, landmark sets, optional values, recording settings and
 * animation bundles. The main body calls them section by section, so each read depends on every
 * earlier read having consumed exactly the right number of bytes. Counts are 64-bit, and several
 * are checked against the bytes left in seekable streams before arrays are allocated. Curve
 * keyframes are copied in bulk when the runtime Keyframe struct matches the 28-byte file record,
 * and read field by field otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Brilemex.Serialization.V6;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads the whole project from the reader's current position and leaves the position just
        /// after the timeline's optional Out value. It is unsafe because the bulk keyframe path
        /// pins the keyframe array and writes into it through a pointer. Truncated input surfaces
        /// as EndOfStreamException, and oversized lengths as EndOfStreamException or
        /// OverflowException. Nothing catches these here, so no partially built result is returned.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV6(BinaryReader reader)
        {
            // The file stores each keyframe as seven 4-byte values: time, value, two tangents, the
            // weighted mode as an int32, and two weights. That makes 28 bytes, so a matching
            // in-memory size lets the bytes be copied straight into the array.
            int keyframeSize = Unsafe.SizeOf<Keyframe>();
            // Outside the editor a size mismatch is logged once per call. Inside the editor
            // nothing is logged, but the slower field-by-field path is still chosen below.
            if (!Application.isEditor && keyframeSize != 28) Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            // ReadCurve captures this flag, so the choice is made once per project, not once per
            // curve.
            bool blittable = keyframeSize == 28;

            // Reads a 64-bit element count and, on seekable streams, rejects any count that could
            // not fit in the remaining bytes even if every element had its smallest encoded size.
            // For example, with 100 bytes left and a minimum of 28, 100 / 28 = 3, so a count of 4
            // throws. On non-seekable streams the count is returned without this bound.
            ulong ReadCount(int minimumElementSize)
            {
                ulong count = reader.ReadUInt64();
                var stream = reader.BaseStream;
                if (stream.CanSeek)
                {
                    // A negative remainder means the position is past the end. It is tested first
                    // so that the cast to ulong below cannot wrap into a huge value.
                    long remaining = stream.Length - stream.Position;
                    // Dividing the remaining bytes by the size, instead of multiplying the count
                    // by it, keeps the check from overflowing when the count is near
                    // ulong.MaxValue.
                    if (remaining < 0 || count > (ulong)remaining / (ulong)minimumElementSize)
                    {
                        throw new EndOfStreamException();
                    }
                }
                return count;
            }

            // Reads one curve as a count, the keyframes, then the pre- and post-wrap modes as two
            // int32 values. Its smallest encoding is 16 bytes: 8 for a zero count plus 4 for each
            // wrap mode.
            unsafe AnimationCurve ReadCurve()
            {
                var curve = new AnimationCurve();
                if (blittable)
                {
                    // On this path keyframeSize equals 28, so the count is bounded by 28-byte
                    // records.
                    var keys = new Keyframe[ReadCount(keyframeSize)];
                    if (keys.Length > 0L)
                    {
                        // The checked block makes a byte total above int.MaxValue throw
                        // OverflowException instead of wrapping to a wrong length.
                        int byteCount = checked(keys.Length * Unsafe.SizeOf<Keyframe>());
                        var buffer = reader.ReadBytes(byteCount);
                        // ReadBytes returns fewer bytes at the end of the stream rather than
                        // throwing. This length check is what turns truncation into
                        // EndOfStreamException.
                        if (buffer.Length != byteCount)
                        {
                            throw new EndOfStreamException();
                        }
                        // The array is pinned so the garbage collector cannot move it while
                        // Marshal.Copy writes into its memory.
                        fixed (void* pointer = keys)
                        {
                            Marshal.Copy(buffer, 0, (IntPtr)pointer, byteCount);
                        }
                    }
                    // A zero count assigns an empty array, giving a curve with no keys.
                    curve.keys = keys;
                }
                else
                {
                    // The reads below must follow the same 28-byte record the bulk path copies:
                    // four floats, the weighted mode as an int32, then two more floats.
                    ulong count = ReadCount(28);
                    var keys = new Keyframe[count];
                    for (ulong i = 0; i < count; i++)
                    {
                        var key = default(Keyframe);
                        key.time = reader.ReadSingle();
                        key.value = reader.ReadSingle();
                        key.inTangent = reader.ReadSingle();
                        key.outTangent = reader.ReadSingle();
                        key.weightedMode = (WeightedMode)reader.ReadInt32();
                        key.inWeight = reader.ReadSingle();
                        key.outWeight = reader.ReadSingle();
                        keys[i] = key;
                    }
                    curve.keys = keys;
                }
                // The wrap modes follow the keys in both layouts, so they are read after either
                // branch.
                curve.preWrapMode = (WrapMode)reader.ReadInt32();
                curve.postWrapMode = (WrapMode)reader.ReadInt32();
                return curve;
            }

            // Each curve takes at least 16 bytes, which is the minimum passed to ReadCount.
            AnimationCurve[] ReadCurves()
            {
                ulong count = ReadCount(16);
                var curves = new AnimationCurve[count];
                for (ulong i = 0; i < count; i++)
                {
                    curves[i] = ReadCurve();
                }
                return curves;
            }

            // Reads three curves in X, Y, Z order. That is why ReadPositions passes 48, three
            // times the 16-byte curve minimum.
            PositionAnimation ReadPosition()
            {
                var position = new PositionAnimation();
                position.X = ReadCurve();
                position.Y = ReadCurve();
                position.Z = ReadCurve();
                return position;
            }

            PositionAnimation[] ReadPositions()
            {
                ulong count = ReadCount(48);
                var positions = new PositionAnimation[count];
                for (ulong i = 0; i < count; i++)
                {
                    positions[i] = ReadPosition();
                }
                return positions;
            }

            // Rotation is stored as four curves in X, Y, Z, W order.
            RotationAnimation ReadRotation()
            {
                var rotation = new RotationAnimation();
                rotation.X = ReadCurve();
                rotation.Y = ReadCurve();
                rotation.Z = ReadCurve();
                rotation.W = ReadCurve();
                return rotation;
            }

            // A pose is always seven curves: three for position followed by four for rotation.
            PoseAnimation ReadPose()
            {
                var pose = new PoseAnimation();
                pose.Position = ReadPosition();
                pose.Rotation = ReadRotation();
                return pose;
            }

            // Each landmark is four curves, so its minimum size is 4 × 16 = 64 bytes.
            LandmarkAnimation[] ReadLandmarks()
            {
                ulong count = ReadCount(64);
                var landmarks = new LandmarkAnimation[count];
                for (ulong i = 0; i < count; i++)
                {
                    var landmark = new LandmarkAnimation();
                    landmark.X = ReadCurve();
                    landmark.Y = ReadCurve();
                    landmark.Z = ReadCurve();
                    landmark.Visibility = ReadCurve();
                    landmarks[i] = landmark;
                }
                return landmarks;
            }

            // Each entry is a length-prefixed string followed by a curve. The count is read
            // directly rather than through ReadCount. The list grows as entries are read, so a
            // count larger than the data ends in an exception from the reader once the stream runs
            // out, not in a large up-front allocation.
            List<(string Name, AnimationCurve AnimationCurve)> ReadBlendShapes()
            {
                ulong count = reader.ReadUInt64();
                var blendShapes = new List<(string Name, AnimationCurve AnimationCurve)>();
                for (ulong i = 0; i < count; i++)
                {
                    (string Name, AnimationCurve AnimationCurve) blendShape;
                    blendShape.Name = reader.ReadString();
                    blendShape.AnimationCurve = ReadCurve();
                    blendShapes.Add(blendShape);
                }
                return blendShapes;
            }

            // A one-byte flag precedes the value. When the flag is false, only that byte is
            // consumed and null is returned.
            int? ReadOptionalInt()
            {
                if (reader.ReadBoolean())
                {
                    return reader.ReadInt32();
                }
                return null;
            }

            // Uses the same flag-then-value layout as ReadOptionalInt, with a 4-byte float as the
            // value.
            float? ReadOptionalFloat()
            {
                if (reader.ReadBoolean())
                {
                    return reader.ReadSingle();
                }
                return null;
            }

            // Reads seven one-byte flags in a fixed order. Takes and clips both use this layout.
            RecordingSettings ReadRecordingSettings()
            {
                var settings = new RecordingSettings();
                settings.Facial = reader.ReadBoolean();
                settings.LipSync = reader.ReadBoolean();
                settings.Audio = reader.ReadBoolean();
                settings.UpperBody = reader.ReadBoolean();
                settings.Fingers = reader.ReadBoolean();
                settings.LowerBody = reader.ReadBoolean();
                settings.Video = reader.ReadBoolean();
                return settings;
            }

            // Reads six optional ids, each behind its own presence flag, then a 64-bit count of
            // video ids followed by the ids as int32 values. Takes and clips that carry a bundle
            // sample both use it.
            AnimationBundle ReadAnimationBundle()
            {
                var bundle = new AnimationBundle();
                bundle.HumanAnimationId = ReadOptionalInt();
                bundle.FacialAnimationId = ReadOptionalInt();
                bundle.LipSyncAnimationId = ReadOptionalInt();
                bundle.AudioClipAnimationId = ReadOptionalInt();
                bundle.TransformAnimationId = ReadOptionalInt();
                bundle.TriangulatedPoseAnimationId = ReadOptionalInt();
                // This count is also read directly, so the list grows one id at a time until the
                // count is reached or the stream ends.
                ulong count = reader.ReadUInt64();
                var videoAnimationIds = new List<int>();
                for (ulong i = 0; i < count; i++)
                {
                    videoAnimationIds.Add(reader.ReadInt32());
                }
                bundle.VideoAnimationIds = videoAnimationIds;
                return bundle;
            }

            // The sections below are read in a fixed sequence: human, facial, lip-sync, audio,
            // transform, triangulated, video, take number, brilemexs, props, takes, timeline.
            // Each list section is prefixed with its 64-bit count.
            SerializedProject result = new SerializedProject();

            // Each human animation is an id, a muscle curve array and five poses. Swapping any two
            // reads would shift every later byte in the file.
            ulong humanCount = reader.ReadUInt64();
            var humanAnimations = new List<HumanAnimation>();
            for (ulong i = 0; i < humanCount; i++)
            {
                var humanAnimation = new HumanAnimation();
                humanAnimation.Id = reader.ReadInt32();
                humanAnimation.Muscles = ReadCurves();
                humanAnimation.Body = ReadPose();
                humanAnimation.LeftFoot = ReadPose();
                humanAnimation.RightFoot = ReadPose();
                humanAnimation.LeftHand = ReadPose();
                humanAnimation.RightHand = ReadPose();
                humanAnimations.Add(humanAnimation);
            }
            result.HumanAnimations = humanAnimations;

            // Facial entries put the head pose and the duration between the blend shapes and the
            // muscles, which differs from the human layout.
            ulong facialCount = reader.ReadUInt64();
            var facialAnimations = new List<FacialAnimation>();
            for (ulong i = 0; i < facialCount; i++)
            {
                var facialAnimation = new FacialAnimation();
                facialAnimation.Id = reader.ReadInt32();
                facialAnimation.BlendShapes = ReadBlendShapes();
                facialAnimation.HeadTransform = ReadPose();
                facialAnimation.Duration = reader.ReadSingle();
                facialAnimation.Muscles = ReadCurves();
                facialAnimation.Body = ReadPose();
                facialAnimations.Add(facialAnimation);
            }
            result.FacialAnimations = facialAnimations;

            // Lip-sync entries carry only blend shapes and a duration, with no pose.
            ulong lipSyncCount = reader.ReadUInt64();
            var lipSyncAnimations = new List<LipSyncAnimation>();
            for (ulong i = 0; i < lipSyncCount; i++)
            {
                var lipSyncAnimation = new LipSyncAnimation();
                lipSyncAnimation.Id = reader.ReadInt32();
                lipSyncAnimation.BlendShapes = ReadBlendShapes();
                lipSyncAnimation.Duration = reader.ReadSingle();
                lipSyncAnimations.Add(lipSyncAnimation);
            }
            result.LipSyncAnimations = lipSyncAnimations;

            // Each audio entry stores a clip name, channel count, frequency and a counted block of
            // 32-bit float samples. That block is turned into a Unity AudioClip during loading.
            ulong audioCount = reader.ReadUInt64();
            var audioClipAnimations = new List<AudioClipAnimation>();
            for (ulong i = 0; i < audioCount; i++)
            {
                var audioClipAnimation = new AudioClipAnimation { Id = reader.ReadInt32() };
                string clipName = reader.ReadString();
                int channels = reader.ReadInt32();
                int frequency = reader.ReadInt32();
                // ReadCount(4) bounds the sample count by the remaining bytes at four bytes per
                // float on seekable streams.
                ulong sampleCount = ReadCount(4);
                // The multiplication and the narrowing cast are both inside checked, so counts
                // above int.MaxValue / 4 throw OverflowException. For example, 96000 samples need
                // 384000 bytes.
                int sampleByteCount = checked((int)(sampleCount * 4));
                var sampleBytes = reader.ReadBytes(sampleByteCount);
                if (sampleBytes.Length != sampleByteCount)
                {
                    throw new EndOfStreamException();
                }
                var samples = new float[sampleCount];
                // BlockCopy copies raw bytes, so the floats take the machine's byte order rather
                // than going through BinaryReader.
                Buffer.BlockCopy(sampleBytes, 0, samples, 0, sampleByteCount);
                // The per-channel frame count is passed as the length and the
                // clip is not streamed, so the whole buffer is written in one call.
                audioClipAnimation.AudioClip = AudioClip.Create(clipName, samples.Length / channels, channels, frequency, false);
                // With 96000 samples and 2 channels, the clip was created with 48000 frames.
                // Writing at offset 0 fills it with every sample read above.
                audioClipAnimation.AudioClip.SetData(samples, 0);
                audioClipAnimations.Add(audioClipAnimation);
            }
            result.AudioClipAnimations = audioClipAnimations;

            // Transform entries are an id and a single pose.
            ulong transformCount = reader.ReadUInt64();
            var transformAnimations = new List<TransformAnimation>();
            for (ulong i = 0; i < transformCount; i++)
            {
                var transformAnimation = new TransformAnimation();
                transformAnimation.Id = reader.ReadInt32();
                transformAnimation.PoseAnimation = ReadPose();
                transformAnimations.Add(transformAnimation);
            }
            result.TransformAnimations = transformAnimations;

            // Triangulated entries hold three position arrays, each with its own count read
            // through ReadPositions.
            ulong triangulatedCount = reader.ReadUInt64();
            var triangulatedPoseAnimations = new List<TriangulatedPoseAnimation>();
            for (ulong i = 0; i < triangulatedCount; i++)
            {
                var triangulatedPoseAnimation = new TriangulatedPoseAnimation();
                triangulatedPoseAnimation.Id = reader.ReadInt32();
                triangulatedPoseAnimation.BodyAnimation = ReadPositions();
                triangulatedPoseAnimation.LeftHandAnimation = ReadPositions();
                triangulatedPoseAnimation.RightHandAnimation = ReadPositions();
                triangulatedPoseAnimations.Add(triangulatedPoseAnimation);
            }
            result.TriangulatedPoseAnimations = triangulatedPoseAnimations;

            // Video entries are the longest record. After the scalar fields come a 3×4 intrinsics
            // matrix, five distortion coefficients, a 4×4 extrinsics matrix and a lens preset
            // string. Then come an optional landmark block and the rotation and flip fields.
            ulong videoCount = reader.ReadUInt64();
            var videoAnimations = new List<VideoAnimation>();
            for (ulong i = 0; i < videoCount; i++)
            {
                var videoAnimation = new VideoAnimation();
                videoAnimation.Id = reader.ReadInt32();
                videoAnimation.Path = reader.ReadString();
                videoAnimation.Duration = reader.ReadSingle();
                videoAnimation.Width = reader.ReadInt32();
                videoAnimation.Height = reader.ReadInt32();
                videoAnimation.FrameRate = reader.ReadSingle();
                videoAnimation.SyncOffset = reader.ReadSingle();
                videoAnimation.Muted = reader.ReadBoolean();
                videoAnimation.ResolutionIndex = reader.ReadInt32();
                // Twelve floats are read row by row: rows 0 to 2, each with columns 0 to 3.
                var intrinsics = new IntrinsicsMatrix();
                intrinsics.M00 = reader.ReadSingle();
                intrinsics.M01 = reader.ReadSingle();
                intrinsics.M02 = reader.ReadSingle();
                intrinsics.M03 = reader.ReadSingle();
                intrinsics.M10 = reader.ReadSingle();
                intrinsics.M11 = reader.ReadSingle();
                intrinsics.M12 = reader.ReadSingle();
                intrinsics.M13 = reader.ReadSingle();
                intrinsics.M20 = reader.ReadSingle();
                intrinsics.M21 = reader.ReadSingle();
                intrinsics.M22 = reader.ReadSingle();
                intrinsics.M23 = reader.ReadSingle();
                videoAnimation.IntrinsicsMatrix = intrinsics;
                // The five coefficients are stored in K1, K2, P1, P2, K3 order.
                var distortion = new DistortionCoefficients();
                distortion.K1 = reader.ReadSingle();
                distortion.K2 = reader.ReadSingle();
                distortion.P1 = reader.ReadSingle();
                distortion.P2 = reader.ReadSingle();
                distortion.K3 = reader.ReadSingle();
                videoAnimation.DistortionCoefficients = distortion;
                // Sixteen floats are read row by row like the intrinsics, with a fourth row added.
                var extrinsics = new ExtrinsicsMatrix();
                extrinsics.M00 = reader.ReadSingle();
                extrinsics.M01 = reader.ReadSingle();
                extrinsics.M02 = reader.ReadSingle();
                extrinsics.M03 = reader.ReadSingle();
                extrinsics.M10 = reader.ReadSingle();
                extrinsics.M11 = reader.ReadSingle();
                extrinsics.M12 = reader.ReadSingle();
                extrinsics.M13 = reader.ReadSingle();
                extrinsics.M20 = reader.ReadSingle();
                extrinsics.M21 = reader.ReadSingle();
                extrinsics.M22 = reader.ReadSingle();
                extrinsics.M23 = reader.ReadSingle();
                extrinsics.M30 = reader.ReadSingle();
                extrinsics.M31 = reader.ReadSingle();
                extrinsics.M32 = reader.ReadSingle();
                extrinsics.M33 = reader.ReadSingle();
                videoAnimation.ExtrinsicsMatrix = extrinsics;
                videoAnimation.CurrentLensPreset = reader.ReadString();
                // A presence flag decides whether three landmark arrays follow. When it is false,
                // no landmark bytes are stored and Mocap is set to null.
                if (reader.ReadBoolean())
                {
                    var mocap = new EstimatedPoseAnimation();
                    mocap.BodyAnimation = ReadLandmarks();
                    mocap.LeftHandAnimation = ReadLandmarks();
                    mocap.RightHandAnimation = ReadLandmarks();
                    videoAnimation.Mocap = mocap;
                }
                else
                {
                    videoAnimation.Mocap = null;
                }
                // These three fields come after the optional landmark block, so where they sit in
                // the stream depends on that flag and on the landmark counts.
                videoAnimation.Rotation = reader.ReadInt32();
                videoAnimation.FlippedX = reader.ReadBoolean();
                videoAnimation.FlippedY = reader.ReadBoolean();
                videoAnimations.Add(videoAnimation);
            }
            result.VideoAnimations = videoAnimations;
            // This single int sits between the video section and the brilemex section and must
            // be read at this point.
            result.NextAvailableTakeNumber = reader.ReadInt32();

            // Brilemex and prop entries share the same id-plus-path layout but are kept in
            // separate sections and lists.
            ulong brilemexCount = reader.ReadUInt64();
            // global:: is used because the enclosing namespace is also named Brilemex, which
            // would otherwise shadow the type name.
            var brilemexs = new List<global::Brilemex.Serialization.V6.Brilemex>();
            for (ulong i = 0; i < brilemexCount; i++)
            {
                var brilemex = new global::Brilemex.Serialization.V6.Brilemex();
                brilemex.Id = reader.ReadInt32();
                brilemex.Path = reader.ReadString();
                brilemexs.Add(brilemex);
            }
            result.Brilemexs = brilemexs;

            ulong propCount = reader.ReadUInt64();
            var props = new List<Prop>();
            for (ulong i = 0; i < propCount; i++)
            {
                var prop = new Prop();
                prop.Id = reader.ReadInt32();
                prop.Path = reader.ReadString();
                props.Add(prop);
            }
            result.Props = props;

            // Each take holds optional ids and optional in and out points, each behind a presence
            // flag. It also holds recording settings, a full animation bundle and a counted list
            // of intervals.
            ulong takeCount = reader.ReadUInt64();
            var takes = new List<Take>();
            for (ulong i = 0; i < takeCount; i++)
            {
                var take = new Take();
                take.Id = reader.ReadInt32();
                take.Name = reader.ReadString();
                take.AnimatableId = ReadOptionalInt();
                take.RecordingSettings = ReadRecordingSettings();
                take.AnimationBundle = ReadAnimationBundle();
                take.In = ReadOptionalFloat();
                take.Out = ReadOptionalFloat();
                take.CurrentTime = reader.ReadSingle();
                take.CalibrationTakeReferenceId = ReadOptionalInt();
                take.IsCalibrationTake = reader.ReadBoolean();
                take.CurrentLensPreset = reader.ReadString();
                // This count is read directly. Each interval is two floats, start then end, and
                // the list is stored as HumanMotionFromMocap.
                ulong intervalCount = reader.ReadUInt64();
                var intervals = new List<Interval>();
                for (ulong j = 0; j < intervalCount; j++)
                {
                    var interval = new Interval();
                    interval.Start = reader.ReadSingle();
                    interval.End = reader.ReadSingle();
                    intervals.Add(interval);
                }
                take.HumanMotionFromMocap = intervals;
                takes.Add(take);
            }
            result.Takes = takes;

            // The timeline comes last: a counted list of tracks, each with a counted list of
            // clips, then the timeline's current time and its optional in and out points.
            var timeline = new Timeline();
            ulong trackCount = reader.ReadUInt64();
            var tracks = new List<Track>();
            for (ulong i = 0; i < trackCount; i++)
            {
                var track = new Track();
                track.Name = reader.ReadString();
                ulong clipCount = reader.ReadUInt64();
                var clips = new List<Clip>();
                for (ulong j = 0; j < clipCount; j++)
                {
                    var clip = new Clip();
                    clip.Name = reader.ReadString();
                    clip.CroppedStart = reader.ReadSingle();
                    clip.CroppedEnd = reader.ReadSingle();
                    clip.RecordingSettings = ReadRecordingSettings();

                    // Each clip carries five filter lists, each with its own count, in this fixed
                    // order: keyframe reduction, lip sync, median, one-euro and foot sliding.
                    ulong reductionCount = reader.ReadUInt64();
                    var reductionFilters = new List<KeyframeReductionFilter>();
                    for (ulong k = 0; k < reductionCount; k++)
                    {
                        var filter = new KeyframeReductionFilter();
                        filter.ReductionAmount = reader.ReadSingle();
                        reductionFilters.Add(filter);
                    }
                    clip.KeyframeReductionFilters = reductionFilters;

                    // Lip-sync filters have no stored fields. The loop reads nothing, so the count
                    // alone decides how many default filters are created.
                    ulong lipSyncFilterCount = reader.ReadUInt64();
                    var lipSyncFilters = new List<LipSyncFilter>();
                    for (ulong k = 0; k < lipSyncFilterCount; k++)
                    {
                        lipSyncFilters.Add(new LipSyncFilter());
                    }
                    clip.LipSyncFilters = lipSyncFilters;

                    ulong medianCount = reader.ReadUInt64();
                    var medianFilters = new List<MedianFilter>();
                    for (ulong k = 0; k < medianCount; k++)
                    {
                        var filter = new MedianFilter();
                        filter.WindowSize = reader.ReadUInt32();
                        medianFilters.Add(filter);
                    }
                    clip.MedianFilters = medianFilters;

                    ulong oneEuroCount = reader.ReadUInt64();
                    var oneEuroFilters = new List<OneEuroFilter>();
                    for (ulong k = 0; k < oneEuroCount; k++)
                    {
                        var filter = new OneEuroFilter();
                        // The body part is stored as an int32 and cast directly, so any int32
                        // value is accepted.
                        filter.BodyPart = (BodyPart) reader.ReadInt32();
                        filter.Frequency = reader.ReadSingle();
                        filter.MinimumCutoffFrequency = reader.ReadSingle();
                        filter.Beta = reader.ReadSingle();
                        filter.CutoffForDerivative = reader.ReadSingle();
                        oneEuroFilters.Add(filter);
                    }
                    clip.OneEuroFilters = oneEuroFilters;

                    ulong footSlidingCount = reader.ReadUInt64();
                    var footSlidingFilters = new List<RemoveFootSlidingFilter>();
                    for (ulong k = 0; k < footSlidingCount; k++)
                    {
                        var filter = new RemoveFootSlidingFilter();
                        filter.Threshold = reader.ReadSingle();
                        filter.Offset = reader.ReadSingle();
                        footSlidingFilters.Add(filter);
                    }
                    clip.RemoveFootSlidingFilters = footSlidingFilters;

                    // The take reference id is always present. The bundle sample that follows is
                    // optional, behind its own flag.
                    clip.TakeReferenceId = reader.ReadInt32();
                    if (reader.ReadBoolean())
                    {
                        clip.AnimationBundleSample = ReadAnimationBundle();
                    }
                    else
                    {
                        clip.AnimationBundleSample = null;
                    }
                    // Begin is the last field of each clip record.
                    clip.AnimatableId = ReadOptionalInt();
                    clip.Begin = reader.ReadSingle();
                    clips.Add(clip);
                }
                track.Clips = clips;
                tracks.Add(track);
            }
            timeline.Tracks = tracks;
            // These three values follow all tracks and are the last data this method reads.
            timeline.CurrentTime = reader.ReadSingle();
            timeline.In = ReadOptionalFloat();
            timeline.Out = ReadOptionalFloat();
            result.Timeline = timeline;
            return result;
        }
    }
}
