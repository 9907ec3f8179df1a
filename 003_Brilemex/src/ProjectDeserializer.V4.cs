/*
 * Rebuilds a version 4 project from a binary stream into the Serialization.V4 object graph.
 * ReadProjectV4 drives the read, and hands the nested shapes to helpers: poses, muscle arrays and
 * blend-shape lists all come down to ReadV4Curve, and take and clip data use the
 * recording-settings and animation-bundle readers. The keyframe size is measured once and passed
 * to every curve read, where it picks between a raw memory copy and a field-by-field read.
 * Length-prefixed arrays go through ReadV4Length, which rejects counts larger than the remaining
 * seekable data, and byte blobs are filled by ReadV4Exact. Optional values use a one-byte presence
 * flag read by the nullable helpers.
 */
namespace Brilemex {

    public static partial class ProjectDeserializer {
        /// <summary>
        /// Reads a version 4 project strictly in stored order: human, facial, lip-sync, audio,
        /// transform and video tracks, then the id counters, brilemexs, props, takes and
        /// timeline. The stream has no section markers, so reordering or skipping any read shifts
        /// every value after it.
        /// </summary>
        private static global::Brilemex.Serialization.V4.SerializedProject ReadProjectV4(System.IO.BinaryReader reader) {
            // The in-memory size of Keyframe decides how every curve in this read is decoded, so
            // it is measured once here and passed down rather than rechecked per curve.
            int keyframeSize = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();
            // The warning is skipped inside the editor, but the size still selects the slower path
            // there. A size of 28 matches the seven 4-byte fields that ReadV4Curve reads one by
            // one.
            if (!UnityEngine.Application.isEditor && keyframeSize != 28) {
                UnityEngine.Debug.LogWarning((object)string.Format("Keyframe size is {0} bytes, expected 28 bytes. This will affect serialization speed.", (object)keyframeSize));
            }
            global::Brilemex.Serialization.V4.SerializedProject project = new global::Brilemex.Serialization.V4.SerializedProject();

            // Every section starts with a 64-bit count and has no end marker, so the loop must
            // consume exactly that many entries for the next count to line up.
            ulong humanCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.HumanAnimation> humanAnimations = new System.Collections.Generic.List<global::Brilemex.Serialization.V4.HumanAnimation>();
            for (ulong index = 0ul; index < humanCount; index++) {
                global::Brilemex.Serialization.V4.HumanAnimation human = new() {
                    Id = reader.ReadInt32()
                };
                // After the id, a human entry holds the muscle curves followed by five poses in
                // the order body, left foot, right foot, left hand, right hand. Swapping any two
                // calls would assign curves to the wrong limb without raising an error.
                human.Muscles = ReadV4Muscles(reader, keyframeSize);
                human.Body = ReadV4Pose(reader, keyframeSize);
                human.LeftFoot = ReadV4Pose(reader, keyframeSize);
                human.RightFoot = ReadV4Pose(reader, keyframeSize);
                human.LeftHand = ReadV4Pose(reader, keyframeSize);
                human.RightHand = ReadV4Pose(reader, keyframeSize);
                humanAnimations.Add(human);
            }
            project.HumanAnimations = humanAnimations;

            ulong facialCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.FacialAnimation> facialAnimations = new();
            for (ulong index = 0ul; index < facialCount; index++) {
                global::Brilemex.Serialization.V4.FacialAnimation facial = new() {
                    Id = reader.ReadInt32()
                };
                // The duration comes between the head pose and the muscle curves, so it has to be
                // read at exactly this point in the sequence.
                facial.BlendShapes = ReadV4BlendShapes(reader, keyframeSize);
                facial.HeadTransform = ReadV4Pose(reader, keyframeSize);
                facial.Duration = reader.ReadSingle();
                facial.Muscles = ReadV4Muscles(reader, keyframeSize);
                facial.Body = ReadV4Pose(reader, keyframeSize);
                facialAnimations.Add(facial);
            }
            project.FacialAnimations = facialAnimations;

            ulong lipSyncCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.LipSyncAnimation> lipSyncAnimations = new();
            for (ulong index = 0ul; index < lipSyncCount; index++) {
                global::Brilemex.Serialization.V4.LipSyncAnimation lipSync = new() {
                    Id = reader.ReadInt32()
                };
                // A lip-sync entry is a facial entry without the poses or muscles: it has only
                // blend shapes and a duration.
                lipSync.BlendShapes = ReadV4BlendShapes(reader, keyframeSize);
                lipSync.Duration = reader.ReadSingle();
                lipSyncAnimations.Add(lipSync);
            }
            project.LipSyncAnimations = lipSyncAnimations;

            ulong audioCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.AudioClipAnimation> audioClipAnimations = new();
            for (ulong index = 0ul; index < audioCount; index++) {
                global::Brilemex.Serialization.V4.AudioClipAnimation audio = new() {
                    Id = reader.ReadInt32()
                };
                // The clip name, channel count and frequency come before the sample array. The
                // samples are the raw bytes of a float array, and the element size of 4 passed to
                // ReadV4Length caps the count at remaining bytes divided by 4.
                string clipName = reader.ReadString();
                int channels = reader.ReadInt32();
                int frequency = reader.ReadInt32();
                ulong sampleCount = ReadV4Length(reader, sizeof(float));
                float[] samples = new float[sampleCount];
                // Copies the raw little-endian float bytes straight into the sample array, so each
                // sample costs no per-value read. For example, 1000 samples take 4000 bytes.
                System.Buffer.BlockCopy((System.Array)reader.ReadBytes((int)(sampleCount * 4)), 0, (System.Array)samples, 0, (int)(sampleCount * 4));
                // The second argument is the length in frames per channel, so an interleaved
                // buffer of 96000 samples with 2 channels becomes a clip 48000 frames long.
                audio.AudioClip = UnityEngine.AudioClip.Create(clipName, samples.Length / channels, channels, frequency, false);
                // Writes the samples from the start of the clip, so the clip holds exactly the
                // stored data.
                audio.AudioClip.SetData(samples, 0);
                audioClipAnimations.Add(audio);
            }
            project.AudioClipAnimations = audioClipAnimations;

            ulong transformCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.TransformAnimation> transformAnimations = new();
            for (ulong index = 0ul; index < transformCount; index++) {
                global::Brilemex.Serialization.V4.TransformAnimation transform = new() {
                    Id = reader.ReadInt32()
                };
                // A transform entry carries only one pose, which is seven curves: position X, Y, Z
                // and then rotation X, Y, Z, W.
                transform.PoseAnimation = ReadV4Pose(reader, keyframeSize);
                transformAnimations.Add(transform);
            }
            project.TransformAnimations = transformAnimations;

            ulong videoCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.VideoAnimation> videoAnimations = new();
            for (ulong index = 0ul; index < videoCount; index++) {
                global::Brilemex.Serialization.V4.VideoAnimation video = new() {
                    Id = reader.ReadInt32(),
                    Path = reader.ReadString()
                };
                // The video file is embedded as a length-prefixed blob. With an element size of 1,
                // the length can be no larger than the bytes left in the stream when the stream
                // can seek.
                ulong byteCount = ReadV4Length(reader, 1);
                video.Bytes = new byte[byteCount];
                // The blob is read from the base stream in a loop, because one Stream.Read call
                // may return fewer bytes than were asked for.
                ReadV4Exact(reader.BaseStream, video.Bytes, (int)byteCount);
                video.Duration = reader.ReadSingle();
                video.Width = reader.ReadInt32();
                video.Height = reader.ReadInt32();
                video.FrameRate = reader.ReadSingle();
                video.SyncOffset = reader.ReadSingle();
                video.Muted = reader.ReadBoolean();
                video.ResolutionIndex = reader.ReadInt32();
                // The intrinsics are twelve floats stored row by row as three rows of four, M00
                // through M23.
                global::Brilemex.Serialization.V4.IntrinsicsMatrix intrinsics = default;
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
                video.Intrinsics = intrinsics;
                // The distortion terms are stored in the order K1, K2, P1, P2, K3, so K3 comes
                // after the two P terms rather than next to K2.
                global::Brilemex.Serialization.V4.DistortionCoefficients distortion = default;
                distortion.K1 = reader.ReadSingle();
                distortion.K2 = reader.ReadSingle();
                distortion.P1 = reader.ReadSingle();
                distortion.P2 = reader.ReadSingle();
                distortion.K3 = reader.ReadSingle();
                video.DistortionCoefficients = distortion;
                // The extrinsics are a full 4x4 matrix of sixteen floats stored row by row, unlike
                // the 3x4 intrinsics.
                global::Brilemex.Serialization.V4.ExtrinsicsMatrix extrinsics = default;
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
                video.Extrinsics = extrinsics;
                videoAnimations.Add(video);
            }
            project.VideoAnimations = videoAnimations;
            // These two counters sit between the video and brilemex sections, not at the end of
            // the stream.
            project.NextAvailableId = reader.ReadInt32();
            // Both counters are read after all six track sections, so any change to the track
            // layout moves where they are found.
            project.NextAvailableTakeNumber = reader.ReadInt32();

            ulong brilemexCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.Brilemex> brilemexs = new();
            for (ulong index = 0ul; index < brilemexCount; index++) {
                global::Brilemex.Serialization.V4.Brilemex brilemex = new() {
                    Id = reader.ReadInt32(),
                    Path = reader.ReadString()
                };
                // Brilemex and prop entries share one layout: an id, a path string and a
                // length-prefixed byte blob filled by ReadV4Exact.
                ulong byteCount = ReadV4Length(reader, 1);
                brilemex.Bytes = new byte[byteCount];
                ReadV4Exact(reader.BaseStream, brilemex.Bytes, (int)byteCount);
                brilemexs.Add(brilemex);
            }
            project.AnimatableBrilemexs = brilemexs;

            ulong propCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.Prop> props = new();
            for (ulong index = 0ul; index < propCount; index++) {
                global::Brilemex.Serialization.V4.Prop prop = new() {
                    Id = reader.ReadInt32(),
                    Path = reader.ReadString()
                };
                ulong byteCount = ReadV4Length(reader, 1);
                prop.Bytes = new byte[byteCount];
                ReadV4Exact(reader.BaseStream, prop.Bytes, (int)byteCount);
                props.Add(prop);
            }
            project.AnimatableProps = props;

            ulong takeCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.Take> takes = new();
            for (ulong index = 0ul; index < takeCount; index++) {
                global::Brilemex.Serialization.V4.Take take = new() {
                    Id = reader.ReadInt32(),
                    Name = reader.ReadString()
                };
                // The animatable id, the in and out points and the calibration reference are
                // optional. Each one starts with a one-byte flag, and a missing value takes up
                // only that byte.
                take.AnimatableId = ReadV4NullableInt(reader);
                take.RecordingSettings = ReadV4RecordingSettings(reader);
                // The bundle points to animation entries by id and does not embed them, so the ids
                // refer to the track sections read above.
                take.AnimationBundle = ReadV4AnimationBundle(reader);
                take.In = ReadV4NullableFloat(reader);
                take.Out = ReadV4NullableFloat(reader);
                take.CurrentTime = reader.ReadSingle();
                take.CalibrationTakeReferenceId = ReadV4NullableInt(reader);
                take.IsCalibrationTake = reader.ReadBoolean();
                takes.Add(take);
            }
            project.Takes = takes;

            // The timeline is a list of tracks, each holding clips, followed by the timeline's own
            // current time and optional in and out points.
            global::Brilemex.Serialization.V4.Timeline timeline = new();
            ulong trackCount = reader.ReadUInt64();
            System.Collections.Generic.List<global::Brilemex.Serialization.V4.Track> tracks = new();
            for (ulong trackIndex = 0ul; trackIndex < trackCount; trackIndex++) {
                global::Brilemex.Serialization.V4.Track track = new() {
                    Name = reader.ReadString()
                };
                ulong clipCount = reader.ReadUInt64();
                System.Collections.Generic.List<global::Brilemex.Serialization.V4.Clip> clips = new();
                for (ulong clipIndex = 0ul; clipIndex < clipCount; clipIndex++) {
                    // A clip starts with its name and cropped range, then its recording settings,
                    // then five filter lists in a fixed order: reduction, lip-sync, median,
                    // one-euro and foot sliding.
                    global::Brilemex.Serialization.V4.Clip clip = new() {
                        Name = reader.ReadString(),
                        CroppedStart = reader.ReadSingle(),
                        CroppedEnd = reader.ReadSingle()
                    };
                    clip.RecordingSettings = ReadV4RecordingSettings(reader);
                    ulong reductionCount = reader.ReadUInt64();
                    System.Collections.Generic.List<global::Brilemex.Serialization.V4.KeyframeReductionFilter> reductionFilters = new();
                    for (ulong filterIndex = 0ul; filterIndex < reductionCount; filterIndex++) {
                        global::Brilemex.Serialization.V4.KeyframeReductionFilter filter = new() {
                            ReductionAmount = reader.ReadSingle()
                        };
                        reductionFilters.Add(filter);
                    }
                    clip.KeyframeReductionFilters = reductionFilters;
                    // Lip-sync filters store only their count, with no fields per filter. Each
                    // entry is therefore a default-constructed filter, and no bytes are consumed
                    // per item.
                    ulong lipSyncFilterCount = reader.ReadUInt64();
                    System.Collections.Generic.List<global::Brilemex.Serialization.V4.LipSyncFilter> lipSyncFilters = new();
                    for (ulong filterIndex = 0ul; filterIndex < lipSyncFilterCount; filterIndex++) {
                        global::Brilemex.Serialization.V4.LipSyncFilter filter = new();
                        lipSyncFilters.Add(filter);
                    }
                    clip.LipSyncFilters = lipSyncFilters;
                    ulong medianCount = reader.ReadUInt64();
                    System.Collections.Generic.List<global::Brilemex.Serialization.V4.MedianFilter> medianFilters = new();
                    for (ulong filterIndex = 0ul; filterIndex < medianCount; filterIndex++) {
                        global::Brilemex.Serialization.V4.MedianFilter filter = new() {
                            WindowSize = reader.ReadUInt32()
                        };
                        medianFilters.Add(filter);
                    }
                    clip.MedianFilters = medianFilters;
                    ulong oneEuroCount = reader.ReadUInt64();
                    System.Collections.Generic.List<global::Brilemex.Serialization.V4.OneEuroFilter> oneEuroFilters = new();
                    for (ulong filterIndex = 0ul; filterIndex < oneEuroCount; filterIndex++) {
                        global::Brilemex.Serialization.V4.OneEuroFilter filter = new() {
                            BodyPart = (global::Brilemex.Serialization.V4.BodyPart)reader.ReadInt32(),
                            Frequency = reader.ReadSingle(),
                            MinimumCutoffFrequency = reader.ReadSingle(),
                            Beta = reader.ReadSingle(),
                            CutoffForDerivative = reader.ReadSingle()
                        };
                        oneEuroFilters.Add(filter);
                    }
                    clip.OneEuroFilters = oneEuroFilters;
                    ulong footSlidingCount = reader.ReadUInt64();
                    System.Collections.Generic.List<global::Brilemex.Serialization.V4.RemoveFootSlidingFilter> footSlidingFilters = new();
                    for (ulong filterIndex = 0ul; filterIndex < footSlidingCount; filterIndex++) {
                        global::Brilemex.Serialization.V4.RemoveFootSlidingFilter filter = new() {
                            Threshold = reader.ReadSingle(),
                            Offset = reader.ReadSingle()
                        };
                        footSlidingFilters.Add(filter);
                    }
                    clip.RemoveFootSlidingFilters = footSlidingFilters;
                    // The take reference id is a plain int, not an optional value, unlike the
                    // animatable id read just below.
                    clip.TakeReferenceId = reader.ReadInt32();
                    // A presence flag comes before the sampled bundle. When the flag is false,
                    // nothing else is stored, and the field is set to null explicitly.
                    if (reader.ReadBoolean()) {
                        clip.AnimationBundleSample = ReadV4AnimationBundle(reader);
                    } else {
                        clip.AnimationBundleSample = null;
                    }
                    clip.AnimatableId = ReadV4NullableInt(reader);
                    clip.Begin = reader.ReadSingle();
                    clips.Add(clip);
                }
                track.Clips = clips;
                tracks.Add(track);
            }
            timeline.Tracks = tracks;
            // These three values follow the last clip of the last track and are the final reads in
            // a version 4 project.
            timeline.CurrentTime = reader.ReadSingle();
            timeline.In = ReadV4NullableFloat(reader);
            timeline.Out = ReadV4NullableFloat(reader);
            project.Timeline = timeline;
            return project;
        }

        /// <summary>
        /// Reads one curve: its keys, then the pre and post wrap modes. The keyframeSize argument
        /// chooses how the keys are decoded.
        /// </summary>
        private static unsafe UnityEngine.AnimationCurve ReadV4Curve(System.IO.BinaryReader reader, int keyframeSize) {
            UnityEngine.AnimationCurve curve = new UnityEngine.AnimationCurve();
            // When the runtime Keyframe is 28 bytes, its memory layout is taken to match the
            // stored layout, so the whole key array is copied as raw bytes. For example, 10 keys
            // are 280 bytes copied in one block.
            if (keyframeSize == 28) {
                UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[ReadV4Length(reader, keyframeSize)];
                if (keys.Length > 0) {
                    byte[] bytes = reader.ReadBytes(keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                    // The array is pinned so the garbage collector cannot move it while
                    // Marshal.Copy writes through the raw pointer.
                    fixed (void* destination = keys) {
                        System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new System.IntPtr(destination), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                    }
                }
                curve.keys = keys;
            } else {
                // This fallback bounds the count with the stored size of 28 bytes per key rather
                // than the runtime size, because the data on disk stays 28 bytes per key either
                // way.
                ulong keyCount = ReadV4Length(reader, 28);
                UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[keyCount];
                for (ulong index = 0ul; index < keyCount; index++) {
                    // The fields are read in stored order: time, value, in and out tangents, the
                    // weighted mode as an int, then the in and out weights.
                    UnityEngine.Keyframe key = default;
                    key.time = reader.ReadSingle();
                    key.value = reader.ReadSingle();
                    key.inTangent = reader.ReadSingle();
                    key.outTangent = reader.ReadSingle();
                    key.weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32();
                    key.inWeight = reader.ReadSingle();
                    key.outWeight = reader.ReadSingle();
                    keys[index] = key;
                }
                curve.keys = keys;
            }
            // In both paths the wrap modes follow the keys, so they must be read last.
            curve.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            curve.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            return curve;
        }

        /// <summary>
        /// Reads a length-prefixed array of curves. The count is checked with an element size of
        /// 16, so a seekable stream allows at most remaining bytes divided by 16 curves.
        /// </summary>
        private static UnityEngine.AnimationCurve[] ReadV4Muscles(System.IO.BinaryReader reader, int keyframeSize) {
            ulong curveCount = ReadV4Length(reader, 16);
            UnityEngine.AnimationCurve[] curves = new UnityEngine.AnimationCurve[curveCount];
            for (ulong index = 0ul; index < curveCount; index++) {
                curves[index] = ReadV4Curve(reader, keyframeSize);
            }
            return curves;
        }

        /// <summary>
        /// Reads a list of named curves. The count is a plain 64-bit value, and each entry is a
        /// string name followed by one curve.
        /// </summary>
        private static System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>> ReadV4BlendShapes(System.IO.BinaryReader reader, int keyframeSize) {
            ulong shapeCount = reader.ReadUInt64();
            System.Collections.Generic.List<System.ValueTuple<string, UnityEngine.AnimationCurve>> shapes = new();
            for (ulong index = 0ul; index < shapeCount; index++) {
                System.ValueTuple<string, UnityEngine.AnimationCurve> shape = default;
                shape.Item1 = reader.ReadString();
                shape.Item2 = ReadV4Curve(reader, keyframeSize);
                shapes.Add(shape);
            }
            return shapes;
        }

        /// <summary>
        /// The position curves X, Y, Z are read before the rotation curves X, Y, Z, W, which makes
        /// seven curve reads per pose.
        /// </summary>
        private static global::Brilemex.Serialization.V4.PoseAnimation ReadV4Pose(System.IO.BinaryReader reader, int keyframeSize) {
            global::Brilemex.Serialization.V4.PoseAnimation pose = new();
            global::Brilemex.Serialization.V4.PositionAnimation position = new();
            position.X = ReadV4Curve(reader, keyframeSize);
            position.Y = ReadV4Curve(reader, keyframeSize);
            position.Z = ReadV4Curve(reader, keyframeSize);
            pose.Position = position;
            global::Brilemex.Serialization.V4.RotationAnimation rotation = new();
            rotation.X = ReadV4Curve(reader, keyframeSize);
            rotation.Y = ReadV4Curve(reader, keyframeSize);
            rotation.Z = ReadV4Curve(reader, keyframeSize);
            rotation.W = ReadV4Curve(reader, keyframeSize);
            pose.Rotation = rotation;
            return pose;
        }

        /// <summary>
        /// Reads seven one-byte flags in a fixed order that both takes and clips share.
        /// </summary>
        private static global::Brilemex.Serialization.V4.RecordingSettings ReadV4RecordingSettings(System.IO.BinaryReader reader) {
            global::Brilemex.Serialization.V4.RecordingSettings settings = new();
            settings.Facial = reader.ReadBoolean();
            settings.LipSync = reader.ReadBoolean();
            settings.Audio = reader.ReadBoolean();
            settings.UpperBody = reader.ReadBoolean();
            settings.Fingers = reader.ReadBoolean();
            settings.LowerBody = reader.ReadBoolean();
            settings.Video = reader.ReadBoolean();
            return settings;
        }

        /// <summary>
        /// Five optional ids come first, each behind its own presence flag, then a counted list of
        /// video ids, because a bundle can refer to several videos.
        /// </summary>
        private static global::Brilemex.Serialization.V4.AnimationBundle ReadV4AnimationBundle(System.IO.BinaryReader reader) {
            global::Brilemex.Serialization.V4.AnimationBundle bundle = new();
            bundle.HumanAnimationId = ReadV4NullableInt(reader);
            bundle.FacialAnimationId = ReadV4NullableInt(reader);
            bundle.LipSyncAnimationId = ReadV4NullableInt(reader);
            bundle.AudioClipAnimationId = ReadV4NullableInt(reader);
            bundle.TransformAnimationId = ReadV4NullableInt(reader);
            ulong videoIdCount = reader.ReadUInt64();
            System.Collections.Generic.List<int> videoIds = new();
            for (ulong index = 0ul; index < videoIdCount; index++) {
                int videoId = reader.ReadInt32();
                videoIds.Add(videoId);
            }
            bundle.VideoAnimationIds = videoIds;
            return bundle;
        }

        /// <summary>
        /// Returns the stored 64-bit count only if it fits both the int range for this element size
        /// and, on a seekable stream, the bytes that remain. Otherwise it throws
        /// EndOfStreamException before anything is allocated.
        /// </summary>
        private static ulong ReadV4Length(System.IO.BinaryReader reader, int elementSize) {
            ulong count = reader.ReadUInt64();
            // For elementSize 4 the ceiling is int.MaxValue / 4 = 536870911, which keeps count *
            // elementSize within int range.
            ulong limit = (ulong)(int.MaxValue / elementSize);
            System.IO.Stream stream = reader.BaseStream;
            if (stream.CanSeek) {
                long remaining = stream.Length - stream.Position;
                // For example, with 100 bytes left and an element size of 4, available is 25, so a
                // count of 26 throws. A stream at or past its end gives 0, so any count other than
                // zero throws.
                ulong available = remaining > 0 ? (ulong)remaining / (ulong)elementSize : 0ul;
                if (available < limit) {
                    limit = available;
                }
            }
            // A stream that cannot seek is bounded only by the int-range ceiling.
            if (count > limit) {
                throw new System.IO.EndOfStreamException(string.Format("Element count {0} exceeds the available data.", count));
            }
            return count;
        }

        private static void ReadV4Exact(System.IO.Stream stream, byte[] buffer, int count) {
            int offset = 0;
            while (offset < count) {
                // Stream.Read may return fewer bytes than requested, so the loop keeps reading
                // until exactly count bytes are filled.
                int read = stream.Read(buffer, offset, count - offset);
                // A return value of zero means the stream has ended before the blob was complete,
                // so the read fails instead of returning a partly filled buffer.
                if (read <= 0) {
                    throw new System.IO.EndOfStreamException();
                }
                offset += read;
            }
        }

        /// <summary>
        /// A false flag returns null and consumes just one byte. A true flag is followed by a
        /// 4-byte int.
        /// </summary>
        private static System.Nullable<int> ReadV4NullableInt(System.IO.BinaryReader reader) {
            if (reader.ReadBoolean()) {
                return new System.Nullable<int>(reader.ReadInt32());
            }
            return default;
        }

        /// <summary>
        /// This helper has the same flag-then-value layout as ReadV4NullableInt, with a 4-byte
        /// float as the value.
        /// </summary>
        private static System.Nullable<float> ReadV4NullableFloat(System.IO.BinaryReader reader) {
            if (reader.ReadBoolean()) {
                return new System.Nullable<float>(reader.ReadSingle());
            }
            return default;
        }
    }
}
