/*
 * Rebuilds a version-1 project from a binary stream into a SerializedProject graph, reading every
 * field in one fixed order. ReadProjectV1 reads two header integers, then the animatables, the
 * visible ids, the takes and finally the timeline. Takes and the timeline descend into helpers for
 * animations, curves and poses. Every length prefix passes through ReadCount, which throws
 * EndOfStreamException for counts the stream cannot hold. The keyframe size is measured once here
 * and handed down, so every ReadCurve call picks the same raw-copy or field-by-field path.
 */
namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        private static Serialization.V1.SerializedProject ReadProjectV1(System.IO.BinaryReader reader)
        {
            // 28 bytes is the stored keyframe: seven 4-byte fields, as the fallback branch in
            // ReadCurve reads them. When the runtime struct has that size, ReadCurve copies the
            // bytes straight into the array; otherwise it takes the slower per-field path.
            int keyframeSize = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();
            // Outside the editor a size mismatch is only logged, because the fallback still reads
            // the data correctly.
            if (!UnityEngine.Application.isEditor && keyframeSize != 28)
            {
                UnityEngine.Debug.LogWarning(string.Format("Keyframe size is {0} bytes, expected 28 bytes. This will affect serialization speed.", keyframeSize));
            }

            var project = new Serialization.V1.SerializedProject();
            // The two header counters are stored exactly as read, with no check on their range.
            project.NextAvailableId = reader.ReadInt32();
            project.NextAvailableTakeNumber = reader.ReadInt32();

            // An element size of 1 is only a lower bound per record, so this rejects just counts
            // larger than the bytes left in the stream.
            var animatableCount = ReadCount(reader, 1);
            var animatables = new System.Collections.Generic.List<Serialization.V1.Animatable>();
            for (var index = 0UL; index < animatableCount; index++)
            {
                var animatable = new Serialization.V1.Animatable();
                // The discriminator is cast from the raw integer without checking that it names a
                // defined enum member.
                animatable.Type = (Serialization.V1.Animatable.TypeDiscriminator)reader.ReadInt32();
                animatable.Id = reader.ReadInt32();
                animatable.Path = reader.ReadString();
                // ReadCount with size 1 caps byteCount at int.MaxValue, so the int casts below
                // cannot overflow.
                var byteCount = ReadCount(reader, 1);
                animatable.Bytes = new byte[byteCount];
                ReadFully(reader.BaseStream, animatable.Bytes, (int)byteCount);
                animatables.Add(animatable);
            }
            project.Animatables = animatables;

            // Each visible id is an Int32, so the size is 4; with 10 bytes left, a count of 3 is
            // rejected.
            var visibleCount = ReadCount(reader, 4);
            var visibleIds = new System.Collections.Generic.List<int>();
            for (var index = 0UL; index < visibleCount; index++)
            {
                visibleIds.Add(reader.ReadInt32());
            }
            project.VisibleAnimatableIds = visibleIds;

            var takeCount = ReadCount(reader, 1);
            var takes = new System.Collections.Generic.List<Serialization.V1.Take>();
            for (var index = 0UL; index < takeCount; index++)
            {
                // Passing the same keyframeSize down keeps every curve in the project on one
                // decoding path.
                takes.Add(ReadTake(reader, keyframeSize));
            }
            project.Takes = takes;

            project.Timeline = ReadTimeline(reader);
            return project;
        }

        private static Serialization.V1.Take ReadTake(System.IO.BinaryReader reader, int keyframeSize)
        {
            var take = new Serialization.V1.Take();
            take.Name = reader.ReadString();
            // Each optional section below is preceded by a boolean flag; when it is false the
            // field becomes null and no payload bytes are consumed, so the flag order must match
            // the stream.
            take.AnimatableId = ReadNullableInt(reader);
            take.RecordingSettings = ReadRecordingSettings(reader);
            take.HumanAnimation = reader.ReadBoolean() ? ReadHumanAnimation(reader, keyframeSize) : null;
            take.FacialAnimation = reader.ReadBoolean() ? ReadFacialAnimation(reader, keyframeSize) : null;
            take.AudioClipAnimation = reader.ReadBoolean() ? ReadAudioClipAnimation(reader) : null;
            take.TransformAnimation = reader.ReadBoolean() ? ReadTransformAnimation(reader, keyframeSize) : null;
            // The headset, both controllers and the head-relative track use the same id-plus-pose
            // layout as TransformAnimation.
            take.HeadsetAnimation = reader.ReadBoolean() ? ReadTransformAnimation(reader, keyframeSize) : null;
            take.LeftControllerAnimation = reader.ReadBoolean() ? ReadTransformAnimation(reader, keyframeSize) : null;
            take.RightControllerAnimation = reader.ReadBoolean() ? ReadTransformAnimation(reader, keyframeSize) : null;
            take.HeadRelativeToPhoneAnimation = reader.ReadBoolean() ? ReadTransformAnimation(reader, keyframeSize) : null;
            take.VRPhonePose = reader.ReadBoolean() ? ReadPose(reader) : (UnityEngine.Pose?)null;
            take.ARPhonePose = reader.ReadBoolean() ? ReadPose(reader) : (UnityEngine.Pose?)null;
            // In and Out are optional floats, but CurrentTime is always present and ends the take
            // record.
            take.In = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null;
            take.Out = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null;
            take.CurrentTime = reader.ReadSingle();
            return take;
        }

        private static Serialization.V1.RecordingSettings ReadRecordingSettings(System.IO.BinaryReader reader)
        {
            var settings = new Serialization.V1.RecordingSettings();
            // The five flags are read in a fixed order; swapping any two would silently move
            // values between fields.
            settings.Facial = reader.ReadBoolean();
            settings.Audio = reader.ReadBoolean();
            settings.UpperBody = reader.ReadBoolean();
            settings.Fingers = reader.ReadBoolean();
            settings.LowerBody = reader.ReadBoolean();
            return settings;
        }

        private static Serialization.V1.HumanAnimation ReadHumanAnimation(System.IO.BinaryReader reader, int keyframeSize)
        {
            var animation = new Serialization.V1.HumanAnimation();
            animation.Id = reader.ReadInt32();
            // The muscle curve array comes first, then five pose animations for the body, the feet
            // and the hands, in that order.
            animation.Muscles = ReadCurves(reader, keyframeSize);
            animation.Body = ReadPoseAnimation(reader, keyframeSize);
            animation.LeftFoot = ReadPoseAnimation(reader, keyframeSize);
            animation.RightFoot = ReadPoseAnimation(reader, keyframeSize);
            animation.LeftHand = ReadPoseAnimation(reader, keyframeSize);
            animation.RightHand = ReadPoseAnimation(reader, keyframeSize);
            return animation;
        }

        private static Serialization.V1.FacialAnimation ReadFacialAnimation(System.IO.BinaryReader reader, int keyframeSize)
        {
            var animation = new Serialization.V1.FacialAnimation();
            animation.Id = reader.ReadInt32();
            var blendShapeCount = ReadCount(reader, 1);
            // Blend shapes stay an ordered list of name and curve pairs, so repeated names are
            // kept rather than merged.
            var blendShapes = new System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>>();
            for (var index = 0UL; index < blendShapeCount; index++)
            {
                var name = reader.ReadString();
                var curve = ReadCurve(reader, keyframeSize);
                blendShapes.Add((name, curve));
            }
            animation.BlendShapes = blendShapes;
            animation.HeadTransform = ReadPoseAnimation(reader, keyframeSize);
            // The duration follows the head transform, not the blend shapes.
            animation.Duration = reader.ReadSingle();
            return animation;
        }

        private static Serialization.V1.AudioClipAnimation ReadAudioClipAnimation(System.IO.BinaryReader reader)
        {
            var animation = new Serialization.V1.AudioClipAnimation();
            animation.Id = reader.ReadInt32();
            var name = reader.ReadString();
            var channels = reader.ReadInt32();
            var frequency = reader.ReadInt32();
            // An element size of 4 keeps sampleCount * 4 within int.MaxValue; for example, 1000
            // samples need 4000 bytes.
            var sampleCount = ReadCount(reader, 4);
            var samples = new float[sampleCount];
            var sampleBytes = reader.ReadBytes((int)(sampleCount * 4UL));
            // ReadBytes returns a shorter array at the end of the stream, so a short read is
            // turned into an exception here.
            if (sampleBytes.Length != (int)(sampleCount * 4UL))
            {
                throw new System.IO.EndOfStreamException();
            }
            // BlockCopy reinterprets the raw bytes as floats in the machine's byte order.
            System.Buffer.BlockCopy(sampleBytes, 0, samples, 0, (int)(sampleCount * 4UL));
            // The stored samples are interleaved across all channels, so the per-channel length is
            // passed, and the clip is created non-streaming so SetData can fill it at once.
            animation.AudioClip = UnityEngine.AudioClip.Create(name, samples.Length / channels, channels, frequency, false);
            // Offset 0 writes the samples from the start of the clip.
            animation.AudioClip.SetData(samples, 0);
            return animation;
        }

        private static Serialization.V1.TransformAnimation ReadTransformAnimation(System.IO.BinaryReader reader, int keyframeSize)
        {
            var animation = new Serialization.V1.TransformAnimation();
            animation.Id = reader.ReadInt32();
            // A transform animation is just an id followed by a position and rotation pose
            // animation.
            animation.PoseAnimation = ReadPoseAnimation(reader, keyframeSize);
            return animation;
        }

        private static Serialization.V1.PoseAnimation ReadPoseAnimation(System.IO.BinaryReader reader, int keyframeSize)
        {
            var animation = new Serialization.V1.PoseAnimation();
            // Position curves are read before rotation curves, each as its own counted array.
            animation.Position = ReadCurves(reader, keyframeSize);
            animation.Rotation = ReadCurves(reader, keyframeSize);
            return animation;
        }

        private static UnityEngine.AnimationCurve[] ReadCurves(System.IO.BinaryReader reader, int keyframeSize)
        {
            // The per-curve size of 1 only stops counts that exceed the bytes left.
            var count = ReadCount(reader, 1);
            var curves = new UnityEngine.AnimationCurve[count];
            for (var index = 0UL; index < count; index++)
            {
                curves[index] = ReadCurve(reader, keyframeSize);
            }
            return curves;
        }

        private static unsafe UnityEngine.AnimationCurve ReadCurve(System.IO.BinaryReader reader, int keyframeSize)
        {
            var curve = new UnityEngine.AnimationCurve();
            if (keyframeSize == 28)
            {
                // Checking the count against 28 bytes per key keeps keys.Length * keyframeSize
                // within int.MaxValue; for example, 3 keys need 84 bytes.
                var keys = new UnityEngine.Keyframe[ReadCount(reader, keyframeSize)];
                // An empty curve skips the copy, since fixed on an empty array yields a null
                // pointer.
                if (keys.Length > 0)
                {
                    byte[] bytes = reader.ReadBytes(keys.Length * keyframeSize);
                    if (bytes.Length != keys.Length * keyframeSize)
                    {
                        throw new System.IO.EndOfStreamException();
                    }
                    // Pinning stops the garbage collector from moving the array while Marshal.Copy
                    // writes the stored bytes over the keyframe fields in memory order.
                    fixed (void* pointer = keys)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new System.IntPtr(pointer), keys.Length * keyframeSize);
                    }
                }
                curve.keys = keys;
            }
            else
            {
                // The stored size of 28 is still used for the bounds check, because the stream
                // layout does not depend on the runtime struct size.
                var count = ReadCount(reader, 28);
                var keys = new UnityEngine.Keyframe[count];
                for (var index = 0UL; index < count; index++)
                {
                    // Fields are assigned in stream order, the same order the raw copy relies on.
                    var keyframe = default(UnityEngine.Keyframe);
                    keyframe.time = reader.ReadSingle();
                    keyframe.value = reader.ReadSingle();
                    keyframe.inTangent = reader.ReadSingle();
                    keyframe.outTangent = reader.ReadSingle();
                    keyframe.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                    keyframe.inWeight = reader.ReadSingle();
                    keyframe.outWeight = reader.ReadSingle();
                    keys[index] = keyframe;
                }
                curve.keys = keys;
            }
            // Both wrap modes follow the keys in either branch, so they are read exactly once per
            // curve.
            curve.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            curve.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            return curve;
        }

        private static UnityEngine.Pose ReadPose(System.IO.BinaryReader reader)
        {
            var pose = default(UnityEngine.Pose);
            // Object initializers run from left to right, so x, y and z are consumed in stream
            // order; the rotation then reads x, y, z and w.
            pose.position = new UnityEngine.Vector3 { x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle() };
            pose.rotation = new UnityEngine.Quaternion { x = reader.ReadSingle(), y = reader.ReadSingle(), z = reader.ReadSingle(), w = reader.ReadSingle() };
            return pose;
        }

        private static ulong ReadCount(System.IO.BinaryReader reader, int elementSize)
        {
            // The count is stored as 64 bits, and both checks below bound it before any array is
            // allocated.
            var count = reader.ReadUInt64();
            var stream = reader.BaseStream;
            // The first test keeps count * elementSize within int.MaxValue. For seekable streams
            // the second rejects counts larger than the remaining bytes; for example, with 100
            // bytes left and size 4, 25 passes and 26 throws. Max(0, ...) clamps the remaining
            // length when the position is past the end.
            if (count > (ulong)(int.MaxValue / elementSize) ||
                (stream.CanSeek && count > (ulong)System.Math.Max(0L, stream.Length - stream.Position) / (ulong)elementSize))
            {
                throw new System.IO.EndOfStreamException();
            }
            return count;
        }

        private static int? ReadNullableInt(System.IO.BinaryReader reader)
        {
            // A presence flag precedes the value; no integer is read when it is false.
            return reader.ReadBoolean() ? reader.ReadInt32() : (int?)null;
        }

        private static Serialization.V1.Timeline ReadTimeline(System.IO.BinaryReader reader)
        {
            var timeline = new Serialization.V1.Timeline();
            // The timeline is a list of named tracks, each holding a counted list of clips.
            var trackCount = ReadCount(reader, 1);
            var tracks = new System.Collections.Generic.List<Serialization.V1.Track>();
            for (var trackIndex = 0UL; trackIndex < trackCount; trackIndex++)
            {
                var track = new Serialization.V1.Track();
                track.Name = reader.ReadString();
                var clipCount = ReadCount(reader, 1);
                var clips = new System.Collections.Generic.List<Serialization.V1.Clip>();
                for (var clipIndex = 0UL; clipIndex < clipCount; clipIndex++)
                {
                    var clip = new Serialization.V1.Clip();
                    clip.Name = reader.ReadString();
                    // Clips refer to the animatable and to each animation by nullable id instead
                    // of embedding the animation data.
                    clip.AnimatableId = ReadNullableInt(reader);
                    clip.RecordingSettings = ReadRecordingSettings(reader);
                    clip.HumanAnimationId = ReadNullableInt(reader);
                    clip.FacialAnimationId = ReadNullableInt(reader);
                    clip.AudioClipAnimationId = ReadNullableInt(reader);
                    clip.TransformAnimationId = ReadNullableInt(reader);
                    // Begin, CroppedStart and CroppedEnd are three floats read in that order and
                    // stored unvalidated.
                    clip.Begin = reader.ReadSingle();
                    clip.CroppedStart = reader.ReadSingle();
                    clip.CroppedEnd = reader.ReadSingle();
                    clips.Add(clip);
                }
                track.Clips = clips;
                tracks.Add(track);
            }
            timeline.Tracks = tracks;
            // After all the tracks come the timeline's current time and its optional In and Out
            // markers, which close the version-1 stream.
            timeline.CurrentTime = reader.ReadSingle();
            timeline.In = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null;
            timeline.Out = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null;
            return timeline;
        }
    }
}
