/*
 * Rebuilds a SerializedProject from the V30 binary layout by reading a flat, untagged sequence of
 * fields from a BinaryReader in a fixed order. ReadProjectV30 is the entry point. It reads a
 * header and then each section as a UInt64 count followed by its elements, handing the work to
 * small helpers for curves, poses, videos, takes, clips and textures. The helpers share no state
 * except the reader's position, so each one must consume exactly the bytes written, in the same
 * order; one misread shifts every later field. Counts that size arrays go through ReadV30Count,
 * which checks them against a minimum byte size per element and the remaining stream length before
 * allocating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Brilemex.Serialization.V30;
using UnityEngine;
#pragma warning disable CS1591

namespace Brilemex 
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Sections are read in this fixed order: header, human, facial, lip-sync, audio,
        /// world-pose and video animations, next take number, brilemexes, takes, timeline, skybox
        /// and flat textures, then an optional directional light. The method is marked unsafe only
        /// so it can use sizeof(Keyframe).
        /// </summary>
        private static unsafe SerializedProject ReadProjectV30(BinaryReader r)
        {
            // Outside the editor, logs a warning when Keyframe is not 28 bytes, because
            // ReadV30Curve then reads each key field by field instead of copying the whole block.
            if (!Application.isEditor && sizeof(Keyframe) != 28)
                Debug.LogWarning($"Keyframe size is {sizeof( Keyframe )} bytes, expected 28 bytes. This will affect serialization speed.");
            
            var project = new SerializedProject();
            // The header is the frame rate as two int32s, followed by two length-prefixed strings.
            project.FrameRate = ReadRational(r);
            project.LastSavedByApplicationName = r.ReadString();
            project.LastSavedTimestamp = r.ReadString();

            // The human animation count is a raw UInt64 that only drives loop iterations into a
            // growing list, so it does not go through ReadV30Count.
            var humanCount = r.ReadUInt64();
            var humanAnimations = new List<HumanAnimation>();
            for (var i = 0UL; i < humanCount; i++)
            {
                var human = new HumanAnimation();
                human.Id = r.ReadInt32();
                // 16 is the fewest bytes one curve can take in ReadV30Curve: an 8-byte key count
                // plus two 4-byte wrap modes when there are no keys. On a seekable stream this
                // rejects a muscle count the remaining data cannot hold before the array is
                // allocated.
                var muscleCount = ReadV30Count(r, 16);
                var muscles = new AnimationCurve[muscleCount];
                for (var j = 0UL; j < muscleCount; j++)
                    muscles[j] = ReadV30Curve(r);
                human.Muscles = muscles;
                // Five poses follow the muscles in this fixed order. Each is a position (three
                // curves plus unit and system) followed by a rotation (four curves).
                human.Body = ReadV30Pose(r);
                human.LeftFoot = ReadV30Pose(r);
                human.RightFoot = ReadV30Pose(r);
                human.LeftHand = ReadV30Pose(r);
                human.RightHand = ReadV30Pose(r);
                humanAnimations.Add(human);
            }
            project.HumanAnimations = humanAnimations;

            var facialCount = r.ReadUInt64();
            var facialAnimations = new List<FacialAnimation>();
            for (var i = 0UL; i < facialCount; i++)
            {
                var facial = new FacialAnimation();
                facial.Id = r.ReadInt32();
                // Blend shapes are name/curve pairs. The head, camera and eye data after them must
                // be read in exactly this order.
                facial.BlendShapes = ReadNamedCurves(r);
                facial.HeadPose = ReadV30Pose(r);
                facial.CameraPose = ReadV30Pose(r);
                facial.LeftEye = ReadV30Rotation(r);
                facial.RightEye = ReadV30Rotation(r);
                facialAnimations.Add(facial);
            }
            project.FacialAnimations = facialAnimations;

            var lipSyncCount = r.ReadUInt64();
            var lipSyncAnimations = new List<LipSyncAnimation>();
            for (var i = 0UL; i < lipSyncCount; i++)
            {
                var lipSync = new LipSyncAnimation();
                lipSync.Id = r.ReadInt32();
                lipSync.BlendShapes = ReadNamedCurves(r);
                lipSyncAnimations.Add(lipSync);
            }
            project.LipSyncAnimations = lipSyncAnimations;

            var audioCount = r.ReadUInt64();
            var audioClipAnimations = new List<AudioClipAnimation>();
            for (var i = 0UL; i < audioCount; i++)
            {
                // Each audio entry is an id, a clip name, a channel count, a sample rate, and then
                // interleaved float samples.
                var audio = new AudioClipAnimation{Id = r.ReadInt32()};
                var clipName = r.ReadString();
                var channels = r.ReadInt32();
                var frequency = r.ReadInt32();
                var samples = ReadV30FloatArray(r);
                // AudioClip.Create takes the number of samples per channel, so the interleaved
                // total is divided by channels: 4800 floats over 2 channels gives 2400. A zero
                // channel count throws DivideByZeroException here.
                audio.AudioClip = AudioClip.Create(clipName,samples.Length / channels,channels,frequency,false);
                // SetData at offset 0 fills the new clip with every sample that was read.
                audio.AudioClip.SetData(samples,0);
                audioClipAnimations.Add(audio);
            }
            project.AudioClipAnimations = audioClipAnimations;

            var worldPoseCount = r.ReadUInt64();
            var worldPoseAnimations = new List<WorldPoseAnimation>();
            for (var i = 0UL; i < worldPoseCount; i++)
            {
                var worldPose = new WorldPoseAnimation();
                worldPose.Id = r.ReadInt32();
                // 56 bytes is the minimum for one ReadV30Position: three curves at 16 bytes each,
                // plus two int32 enum values.
                var positionCount = ReadV30Count(r, 56);
                var positions = new PositionAnimation[positionCount];
                for (var j = 0UL; j < positionCount; j++)
                    positions[j] = ReadV30Position(r);
                worldPose.PositionAnimations = positions;
                worldPoseAnimations.Add(worldPose);
            }
            project.WorldPoseAnimations = worldPoseAnimations;

            var videoCount = r.ReadUInt64();
            var videoAnimations = new List<VideoAnimation>();
            for (var i = 0UL; i < videoCount; i++)
                videoAnimations.Add(ReadVideo(r));
            project.VideoAnimations = videoAnimations;
            // The next take number sits between the video and brilemex sections, so moving this
            // read would shift every field after it.
            project.NextAvailableTakeNumber = r.ReadInt32();

            var brilemexCount = r.ReadUInt64();
            var brilemexs = new List<global::Brilemex.Serialization.V30.Brilemex>();
            for (var i = 0UL; i < brilemexCount; i++)
                brilemexs.Add(ReadBrilemex(r));
            project.Brilemexs = brilemexs;

            var takeCount = r.ReadUInt64();
            var takes = new List<Take>();
            for (var i = 0UL; i < takeCount; i++)
                takes.Add(ReadV30Take(r));
            project.Takes = takes;

            // Timeline data is a list of tracks, each with a name, its clips and six boolean
            // flags, followed by the current time and optional in/out frames.
            var timeline = new Timeline();
            var trackCount = r.ReadUInt64();
            var tracks = new List<Track>();
            for (var i = 0UL; i < trackCount; i++)
            {
                var track = new Track();
                track.Name = r.ReadString();
                var clipCount = r.ReadUInt64();
                var clips = new List<Clip>();
                for (var j = 0UL; j < clipCount; j++)
                    clips.Add(ReadV30Clip(r));
                track.Clips = clips;
                // The six flags are single bytes read in this fixed order after the clip list.
                track.Sampling = r.ReadBoolean();
                track.Locked = r.ReadBoolean();
                track.Visible = r.ReadBoolean();
                track.SamplingAudio = r.ReadBoolean();
                track.ReachTracksExpanded = r.ReadBoolean();
                track.SalientTracksExpanded = r.ReadBoolean();
                tracks.Add(track);
            }
            timeline.Tracks = tracks;
            timeline.CurrentTime = r.ReadSingle();
            // In and Out each take one presence byte and, when it is set, an int32. An absent
            // value becomes null.
            timeline.In = ReadV30NullableInt(r);
            timeline.Out = ReadV30NullableInt(r);
            project.Timeline = timeline;

            var skyboxCount = r.ReadUInt64();
            var skyboxTextures = new List<MeshFromTexture>();
            for (var i = 0UL; i < skyboxCount; i++)
                skyboxTextures.Add(ReadMeshFromTexture(r));
            project.SkyboxTextures = skyboxTextures;

            var flatCount = r.ReadUInt64();
            var flatTextures = new List<MeshFromTexture>();
            for (var i = 0UL; i < flatCount; i++)
                flatTextures.Add(ReadMeshFromTexture(r));
            project.TwoDimensionalTexture = flatTextures;

            // A presence byte decides whether a directional light record follows. When it is false
            // nothing more is read and the property is set to null.
            if (r.ReadBoolean())
            {
                var serializableDirectionalLight = new SerializableDirectionalLight();
                serializableDirectionalLight.Active = r.ReadBoolean();
                serializableDirectionalLight.Position = ReadVector3(r);
                serializableDirectionalLight.Rotation = ReadQuaternion(r);
                serializableDirectionalLight.Scale = ReadVector3(r);
                project.DirectionalLight = serializableDirectionalLight;
            }
            else
                project.DirectionalLight = null;
            return project;
        }

        /// <summary>
        /// Reads a keyframe count, then the keys, then the pre- and post-wrap modes as int32s. Each
        /// key on disk is 28 bytes: six floats and one int32 weighted mode.
        /// </summary>
        private static unsafe AnimationCurve ReadV30Curve(BinaryReader r)
        {
            var curve = new AnimationCurve();
            // When the in-memory Keyframe matches the 28-byte disk record, the key bytes are
            // copied straight into the array in one block instead of being parsed field by field.
            if (sizeof(Keyframe) == 28)
            {
                // Passing sizeof(Keyframe) bounds the count so that count × 28 stays within int
                // and, on a seekable stream, within the remaining bytes. For example, 280 bytes
                // left allows at most 10 keys.
                var keyframes = new Keyframe[ReadV30Count(r, sizeof(Keyframe))];
                // With zero keys no bytes are read, the array stays empty and pinning is skipped.
                if (keyframes.Length > 0)
                {
                    var data = r.ReadBytes( keyframes.Length * sizeof(Keyframe) );
                    // The array is pinned so the garbage collector cannot move it while
                    // Marshal.Copy writes through the raw pointer.
                    fixed (void* ptr = keyframes)
                        Marshal.Copy(data,0,new IntPtr( ptr ),keyframes.Length * sizeof(Keyframe));
                }
                curve.keys = keyframes;
            }
            else
            {
                // This fallback reads the same 28-byte layout one field at a time, in the order
                // time, value, inTangent, outTangent, weightedMode, inWeight, outWeight.
                var count = ReadV30Count(r, 28);
                var keyframes = new Keyframe[count];
                for (var i = 0UL; i < count; i++)
                {
                    var keyframe = default(Keyframe);
                    keyframe.time = r.ReadSingle();
                    keyframe.value = r.ReadSingle();
                    keyframe.inTangent = r.ReadSingle();
                    keyframe.outTangent = r.ReadSingle();
                    keyframe.weightedMode = (WeightedMode) r.ReadInt32();
                    keyframe.inWeight = r.ReadSingle();
                    keyframe.outWeight = r.ReadSingle();
                    keyframes[i] = keyframe;
                }
                curve.keys = keyframes;
            }
            // The wrap modes come after the keys in both paths, so they are read once here.
            curve.preWrapMode = (WrapMode) r.ReadInt32();
            curve.postWrapMode = (WrapMode) r.ReadInt32();
            return curve;
        }

        /// <summary>
        /// The count is a raw UInt64 that only drives appends, and zero gives an empty list. Each
        /// entry is a length-prefixed name followed by a full curve.
        /// </summary>
        private static List<(string, AnimationCurve)> ReadNamedCurves(BinaryReader r)
        {
            var count = r.ReadUInt64();
            var curves = new List<(string, AnimationCurve)>();
            for (var i = 0UL; i < count; i++)
            {
                var name = r.ReadString();
                var curve = ReadV30Curve(r);
                curves.Add((name, curve));
            }
            return curves;
        }

        /// <summary>
        /// The layout is X, Y and Z curves, then unit and coordinate system as int32 enum values.
        /// It is shared by world-pose animations and every pose.
        /// </summary>
        private static PositionAnimation ReadV30Position(BinaryReader r)
        {
            var position = new PositionAnimation();
            position.X = ReadV30Curve(r);
            position.Y = ReadV30Curve(r);
            position.Z = ReadV30Curve(r);
            position.Unit = (PositionUnit) r.ReadInt32();
            position.System = (CoordinateSystem) r.ReadInt32();
            return position;
        }

        /// <summary>
        /// Four curves in X, Y, Z, W order, one for each quaternion component.
        /// </summary>
        private static RotationAnimation ReadV30Rotation(BinaryReader r)
        {
            var rotation = new RotationAnimation();
            rotation.X = ReadV30Curve(r);
            rotation.Y = ReadV30Curve(r);
            rotation.Z = ReadV30Curve(r);
            rotation.W = ReadV30Curve(r);
            return rotation;
        }

        /// <summary>
        /// A pose is a position block followed directly by a rotation block, with nothing between
        /// them.
        /// </summary>
        private static PoseAnimation ReadV30Pose(BinaryReader r)
        {
            var pose = new PoseAnimation();
            pose.Position = ReadV30Position(r);
            pose.Rotation = ReadV30Rotation(r);
            return pose;
        }

        private static Rational ReadRational(BinaryReader r)
        {
            var rational = default(Rational);
            rational.Numerator = r.ReadInt32();
            rational.Denominator = r.ReadInt32();
            return rational;
        }

        /// <summary>
        /// Reads a presence byte. If it is true an int32 follows; otherwise only that one byte is
        /// consumed and the result is null. Every optional id and the in/out frames use this.
        /// </summary>
        private static int? ReadV30NullableInt(BinaryReader r)
        {
            if (r.ReadBoolean())
                return r.ReadInt32();
            return new int?();
        }

        /// <summary>
        /// A UInt64 count followed by that many int32 values. The count is not bounds-checked; it
        /// only controls appends.
        /// </summary>
        private static List<int> ReadV30IntList(BinaryReader r)
        {
            var count = r.ReadUInt64();
            var values = new List<int>();
            for (var i = 0UL; i < count; i++)
                values.Add(r.ReadInt32());
            return values;
        }

        /// <summary>
        /// Reads a UInt64 element count and throws InvalidDataException if it exceeds the number of
        /// elements of elementSize bytes that could fit. The base limit, int.MaxValue /
        /// elementSize, keeps count × elementSize castable to int for callers; with elementSize 4
        /// the cap is 536870911.
        /// </summary>
        private static ulong ReadV30Count(BinaryReader r, int elementSize)
        {
            var count = r.ReadUInt64();
            var limit = (ulong) (int.MaxValue / elementSize);
            var stream = r.BaseStream;
            // On seekable streams the limit also shrinks to the bytes left after the current
            // position: with 100 bytes remaining and elementSize 16, at most 6 elements pass.
            // Non-seekable streams get only the int bound.
            if (stream.CanSeek)
                limit = Math.Min(limit, (ulong) Math.Max(0L, stream.Length - stream.Position) / (ulong) elementSize);
            if (count > limit)
                throw new InvalidDataException($"Element count {count} exceeds the remaining data.");
            return count;
        }

        /// <summary>
        /// Reads a checked count, then count × 4 raw bytes, which are block-copied into the float
        /// array without parsing each element; a count of 5 consumes 20 bytes. The int casts rely
        /// on the int.MaxValue / 4 bound from ReadV30Count.
        /// </summary>
        private static float[] ReadV30FloatArray(BinaryReader r)
        {
            var count = ReadV30Count(r, 4);
            var values = new float[count];
            Buffer.BlockCopy(r.ReadBytes((int) (count * 4)), 0, values, 0, (int) (count * 4));
            return values;
        }

        /// <summary>
        /// Three floats in x, y, z order.
        /// </summary>
        private static Vector3 ReadVector3(BinaryReader r)
        {
            var vector = new Vector3();
            vector.x = r.ReadSingle();
            vector.y = r.ReadSingle();
            vector.z = r.ReadSingle();
            return vector;
        }

        /// <summary>
        /// Four floats in x, y, z, w order, kept exactly as stored with no normalization.
        /// </summary>
        private static Quaternion ReadQuaternion(BinaryReader r)
        {
            var quaternion = new Quaternion();
            quaternion.x = r.ReadSingle();
            quaternion.y = r.ReadSingle();
            quaternion.z = r.ReadSingle();
            quaternion.w = r.ReadSingle();
            return quaternion;
        }

        /// <summary>
        /// Three flags, then a one-byte-per-bone array. Buffer.BlockCopy turns each byte into one
        /// bool, so 55 bytes give 55 entries.
        /// </summary>
        private static RecordingSettings ReadV30RecordingSettings(BinaryReader r)
        {
            var settings = new RecordingSettings();
            settings.Facial = r.ReadBoolean();
            settings.LipSync = r.ReadBoolean();
            settings.Audio = r.ReadBoolean();
            var count = ReadV30Count(r, 1);
            var humanBones = new bool[count];
            Buffer.BlockCopy(r.ReadBytes((int) count), 0, humanBones, 0, (int) count);
            settings.HumanBones = humanBones;
            return settings;
        }

        /// <summary>
        /// Five optional ids, each with its own presence byte, followed by a list of video ids.
        /// Takes use this, and clips use it when their flag is set.
        /// </summary>
        private static AnimationBundle ReadV30AnimationBundle(BinaryReader r)
        {
            var animationBundle = new AnimationBundle();
            animationBundle.HumanAnimationId = ReadV30NullableInt(r);
            animationBundle.FacialAnimationId = ReadV30NullableInt(r);
            animationBundle.LipSyncAnimationId = ReadV30NullableInt(r);
            animationBundle.AudioClipAnimationId = ReadV30NullableInt(r);
            animationBundle.WorldPoseAnimationId = ReadV30NullableInt(r);
            animationBundle.VideoAnimationIds = ReadV30IntList(r);
            return animationBundle;
        }

        /// <summary>
        /// Fixed fields come first, then an optional calibration preset, an extrinsics matrix that
        /// is always present, an optional mocap block, and finally rotation and flip flags.
        /// </summary>
        private static VideoAnimation ReadVideo(BinaryReader r)
        {
            var video = new VideoAnimation();
            video.Id = r.ReadInt32();
            video.Path = r.ReadString();
            video.Duration = r.ReadInt32();
            video.Width = r.ReadInt32();
            video.Height = r.ReadInt32();
            video.FrameRate = ReadRational(r);
            video.SyncOffset = r.ReadInt32();
            video.Muted = r.ReadBoolean();
            video.ResolutionIndex = r.ReadInt32();
            // Presence byte for the preset. When it is set, 12 doubles fill a 3×4 intrinsic matrix
            // row by row, followed by five distortion coefficients, the size, the name and the
            // built-in flag.
            if (r.ReadBoolean())
            {
                var preset = new IntrinsicsCalibrationPreset();
                var intrinsics = new IntrinsicMatrix();
                intrinsics.M00 = r.ReadDouble();
                intrinsics.M01 = r.ReadDouble();
                intrinsics.M02 = r.ReadDouble();
                intrinsics.M03 = r.ReadDouble();
                intrinsics.M10 = r.ReadDouble();
                intrinsics.M11 = r.ReadDouble();
                intrinsics.M12 = r.ReadDouble();
                intrinsics.M13 = r.ReadDouble();
                intrinsics.M20 = r.ReadDouble();
                intrinsics.M21 = r.ReadDouble();
                intrinsics.M22 = r.ReadDouble();
                intrinsics.M23 = r.ReadDouble();
                preset.IntrinsicMatrix = intrinsics;
                var distortion = new DistortionCoefficients();
                distortion.K1 = r.ReadDouble();
                distortion.K2 = r.ReadDouble();
                distortion.P1 = r.ReadDouble();
                distortion.P2 = r.ReadDouble();
                distortion.K3 = r.ReadDouble();
                preset.DistortionCoefficients = distortion;
                preset.Width = r.ReadInt32();
                preset.Height = r.ReadInt32();
                preset.PresetName = r.ReadString();
                preset.IsBuiltInPreset = r.ReadBoolean();
                video.IntrinsicsCalibrationPreset = preset;
            }
            else
                video.IntrinsicsCalibrationPreset = null;
            // The extrinsics matrix has no presence flag: 16 doubles, 128 bytes, are read row by
            // row for every video.
            var extrinsics = new ExtrinsicsMatrix();
            extrinsics.M00 = r.ReadDouble();
            extrinsics.M01 = r.ReadDouble();
            extrinsics.M02 = r.ReadDouble();
            extrinsics.M03 = r.ReadDouble();
            extrinsics.M10 = r.ReadDouble();
            extrinsics.M11 = r.ReadDouble();
            extrinsics.M12 = r.ReadDouble();
            extrinsics.M13 = r.ReadDouble();
            extrinsics.M20 = r.ReadDouble();
            extrinsics.M21 = r.ReadDouble();
            extrinsics.M22 = r.ReadDouble();
            extrinsics.M23 = r.ReadDouble();
            extrinsics.M30 = r.ReadDouble();
            extrinsics.M31 = r.ReadDouble();
            extrinsics.M32 = r.ReadDouble();
            extrinsics.M33 = r.ReadDouble();
            video.ExtrinsicsMatrix = extrinsics;
            // Presence byte for mocap data. When it is false, reading continues directly with
            // Rotation.
            if (r.ReadBoolean())
            {
                var mocap = new MocapPoseAnimation();
                mocap.Type = (MocapPoseAnimation.TypeDiscriminator) r.ReadInt32();
                // 64 bytes is the minimum for one landmark: four empty curves at 16 bytes each.
                var landmarkCount = ReadV30Count(r, 64);
                var landmarks = new LandmarkAnimation[landmarkCount];
                for (var i = 0UL; i < landmarkCount; i++)
                {
                    var landmark = new LandmarkAnimation();
                    landmark.X = ReadV30Curve(r);
                    landmark.Y = ReadV30Curve(r);
                    landmark.Z = ReadV30Curve(r);
                    landmark.Visibility = ReadV30Curve(r);
                    landmarks[i] = landmark;
                }
                mocap.LandmarksAnimation = landmarks;
                video.Mocap = mocap;
            }
            else
                video.Mocap = null;
            video.Rotation = r.ReadInt32();
            video.FlippedX = r.ReadBoolean();
            video.FlippedY = r.ReadBoolean();
            return video;
        }

        /// <summary>
        /// Reads the id, model type and path, then blend shape remappings, two eye remap records,
        /// per-bone pose offsets, a T-pose flag and a user name, in that order.
        /// </summary>
        private static global::Brilemex.Serialization.V30.Brilemex ReadBrilemex(BinaryReader r)
        {
            var brilemex = new global::Brilemex.Serialization.V30.Brilemex();
            brilemex.Id = r.ReadInt32();
            brilemex.ModelType = (BrilemexModelType) r.ReadInt32();
            brilemex.Path = r.ReadString();
            // Each remapping entry is a name followed by min and max floats.
            var remappingCount = r.ReadUInt64();
            var remappings = new List<RemappingBlendShapeApple>();
            for (var i = 0UL; i < remappingCount; i++)
            {
                var remapping = new RemappingBlendShapeApple
                {
                    AppleName = r.ReadString(),
                    MinRemapping = r.ReadSingle(),
                    MaxRemapping = r.ReadSingle()
                };
                remappings.Add(remapping);
            }
            brilemex.AppleNameToBlendShapeRemapping = remappings;
            brilemex.LeftEyeRemapValues = ReadV30EyeRemapValues(r);
            brilemex.RightEyeRemapValues = ReadV30EyeRemapValues(r);
            // Each offset is a bone id (int32) plus three floats. Dictionary.Add throws
            // ArgumentException if a bone id repeats, which ends the whole read.
            var offsetCount = r.ReadUInt64();
            var poseOffsets = new Dictionary<HumanBodyBones,Vector3>();
            for (var i = 0UL; i < offsetCount; i++)
            {
                var bone = (HumanBodyBones) r.ReadInt32();
                var offset = new Vector3
                {
                    x = r.ReadSingle(),
                    y = r.ReadSingle(),
                    z = r.ReadSingle()
                };
                poseOffsets.Add(bone,offset);
            }
            brilemex.PoseOffsets = poseOffsets;
            brilemex.EnforceTPoseOnImport = r.ReadBoolean();
            brilemex.UserName = r.ReadString();
            return brilemex;
        }

        /// <summary>
        /// Four floats: min and max vertical, then min and max horizontal. It is called twice per
        /// brilemex, left eye first.
        /// </summary>
        private static EyeRemapValues ReadV30EyeRemapValues(BinaryReader r)
        {
            var values = new EyeRemapValues();
            values.MinVertical = r.ReadSingle();
            values.MaxVertical = r.ReadSingle();
            values.MinHorizontal = r.ReadSingle();
            values.MaxHorizontal = r.ReadSingle();
            return values;
        }

        /// <summary>
        /// A take record is the id, name, optional brilemex id, recording settings, animation
        /// bundle, optional in/out, current time, optional calibration reference, lens preset name,
        /// mocap intervals and pose flag.
        /// </summary>
        private static Take ReadV30Take(BinaryReader r)
        {
            var take = new Take();
            take.Id = r.ReadInt32();
            take.Name = r.ReadString();
            take.BrilemexId = ReadV30NullableInt(r);
            take.RecordingSettings = ReadV30RecordingSettings(r);
            take.AnimationBundle = ReadV30AnimationBundle(r);
            take.In = ReadV30NullableInt(r);
            take.Out = ReadV30NullableInt(r);
            take.CurrentTime = r.ReadSingle();
            take.CalibrationTakeReferenceId = ReadV30NullableInt(r);
            take.CurrentLensPreset = r.ReadString();
            // Each interval is a pair of int32s, From then To, kept as stored.
            var intervalCount = r.ReadUInt64();
            var intervals = new List<Interval>();
            for (var i = 0UL; i < intervalCount; i++)
            {
                var interval = new Interval
                {
                    From = r.ReadInt32(),
                    To = r.ReadInt32()
                };
                intervals.Add(interval);
            }
            take.HumanMotionFromMocap = intervals;
            take.IsPose = r.ReadBoolean();
            return take;
        }

        /// <summary>
        /// Reads the clip header, recording settings, five filter lists, references and timing,
        /// then reach and salient data, and finally two offsets. Every list count here is a raw
        /// UInt64.
        /// </summary>
        private static Clip ReadV30Clip(BinaryReader r)
        {
            var clip = new Clip();
            clip.Id = r.ReadInt32();
            clip.Name = r.ReadString();
            clip.CroppedStart = r.ReadInt32();
            clip.CroppedEnd = r.ReadInt32();
            clip.RecordingSettings = ReadV30RecordingSettings(r);

            var reductionCount = r.ReadUInt64();
            var reductionFilters = new List<KeyframeReductionFilter>();
            for (var i = 0UL; i < reductionCount; i++)
            {
                var filter = new KeyframeReductionFilter();
                filter.ReductionAmount = r.ReadSingle();
                reductionFilters.Add(filter);
            }
            clip.KeyframeReductionFilters = reductionFilters;

            // Lip-sync filters carry no payload on disk. Only the count is stored, and that many
            // default instances are created.
            var lipSyncCount = r.ReadUInt64();
            var lipSyncFilters = new List<LipSyncFilter>();
            for (var i = 0UL; i < lipSyncCount; i++)
                lipSyncFilters.Add(new LipSyncFilter());
            clip.LipSyncFilters = lipSyncFilters;

            var medianCount = r.ReadUInt64();
            var medianFilters = new List<MedianFilter>();
            for (var i = 0UL; i < medianCount; i++)
            {
                var filter = new MedianFilter();
                // The window size is an unsigned 32-bit value.
                filter.WindowSize = r.ReadUInt32();
                medianFilters.Add(filter);
            }
            clip.MedianFilters = medianFilters;

            var oneEuroCount = r.ReadUInt64();
            var oneEuroFilters = new List<OneEuroFilter>();
            for (var i = 0UL; i < oneEuroCount; i++)
            {
                var filter = new OneEuroFilter();
                filter.BodyPart = (BodyPart) r.ReadInt32();
                filter.Frequency = r.ReadSingle();
                filter.MinimumCutoffFrequency = r.ReadSingle();
                filter.Beta = r.ReadSingle();
                filter.CutoffForDerivative = r.ReadSingle();
                oneEuroFilters.Add(filter);
            }
            clip.OneEuroFilters = oneEuroFilters;

            var footSlidingCount = r.ReadUInt64();
            var footSlidingFilters = new List<RemoveFootSlidingFilter>();
            for (var i = 0UL; i < footSlidingCount; i++)
            {
                var filter = new RemoveFootSlidingFilter();
                filter.Threshold = r.ReadSingle();
                filter.Offset = r.ReadSingle();
                footSlidingFilters.Add(filter);
            }
            clip.RemoveFootSlidingFilters = footSlidingFilters;

            clip.TakeReferenceId = r.ReadInt32();
            // The sample bundle is optional and flagged by a presence byte. When it is false the
            // next field is BrilemexId.
            if (r.ReadBoolean())
                clip.AnimationBundleSample = ReadV30AnimationBundle(r);
            else
                clip.AnimationBundleSample = null;
            clip.BrilemexId = ReadV30NullableInt(r);
            clip.Begin = r.ReadInt32();
            clip.GroupIds = ReadV30IntList(r);
            clip.IsPose = r.ReadBoolean();
            // Resting face blend shapes use the bounded float array reader, so their count is
            // checked against the remaining bytes.
            clip.RestingFaceBlendShapes = ReadV30FloatArray(r);

            var reachCount = r.ReadUInt64();
            var reachAnimations = new List<ReachAnimation>();
            for (var i = 0UL; i < reachCount; i++)
            {
                var reach = new ReachAnimation();
                // Each reach interval is four floats: From, To, TransitionFrom, TransitionTo.
                reach.Target = (ReachTarget) r.ReadInt32();
                var intervalCount = r.ReadUInt64();
                var intervals = new List<IntervalWithTransition>();
                for (var j = 0UL; j < intervalCount; j++)
                {
                    var interval = new IntervalWithTransition
                    {
                        From = r.ReadSingle(),
                        To = r.ReadSingle(),
                        TransitionFrom = r.ReadSingle(),
                        TransitionTo = r.ReadSingle()
                    };
                    intervals.Add(interval);
                }
                reach.Intervals = intervals;
                reachAnimations.Add(reach);
            }
            clip.ReachAnimations = reachAnimations;

            var salientCount = r.ReadUInt64();
            var salientAnimations = new List<SalientAnimation>();
            for (var i = 0UL; i < salientCount; i++)
            {
                var salient = new SalientAnimation();
                salient.Type = (SalientAnimationType) r.ReadInt32();
                // Each salient pose is a key type and a frame number, both int32.
                var poseCount = r.ReadUInt64();
                var poses = new List<SalientPose>();
                for (var j = 0UL; j < poseCount; j++)
                {
                    var pose = new SalientPose
                    {
                        Type = (KeyType) r.ReadInt32(),
                        Frame = r.ReadInt32()
                    };
                    poses.Add(pose);
                }
                salient.Poses = poses;
                salientAnimations.Add(salient);
            }
            clip.SalientAnimations = salientAnimations;
            // The rotation offset is read before the position offset.
            clip.RotationOffset = ReadVector3(r);
            clip.PositionOffset = ReadVector3(r);
            return clip;
        }

        /// <summary>
        /// Reads the width and height, then a byte length checked at one byte per element before
        /// the buffer is allocated. The buffer is then passed, with that length, to ReadFully on
        /// the reader's base stream.
        /// </summary>
        private static global::Brilemex.Serialization.V30.SerializableTexture2D ReadTexture(BinaryReader r)
        {
            var texture = new global::Brilemex.Serialization.V30.SerializableTexture2D();
            texture.Width = r.ReadInt32();
            texture.Height = r.ReadInt32();
            var length = ReadV30Count(r, 1);
            texture.Bytes = new byte[length];
            ReadFully(r.BaseStream, texture.Bytes, (int) length);
            return texture;
        }

        /// <summary>
        /// The color texture is always present. The depth texture follows only if its presence byte
        /// is true, and then come position, rotation, scale and a float depth factor.
        /// </summary>
        private static MeshFromTexture ReadMeshFromTexture(BinaryReader r)
        {
            var mesh = new MeshFromTexture();
            mesh.Texture2D = ReadTexture(r);
            if (r.ReadBoolean())
                mesh.Texture2DDepth = ReadTexture(r);
            else
                mesh.Texture2DDepth = null;
            mesh.Position = ReadVector3(r);
            mesh.Rotation = ReadQuaternion(r);
            mesh.Scale = ReadVector3(r);
            mesh.DepthFactor = r.ReadSingle();
            return mesh;
        }
    }
}
