/*
 * Rebuilds a SerializedProject from version 27 of the binary project format by reading every field
 * in one fixed sequence from a BinaryReader. ReadProjectV27 reads in this order: two header
 * strings, the animation lists, the brilemex list, takes, the timeline, texture meshes and an
 * optional light. Local functions capture the reader and the measured keyframe size and decode the
 * shared shapes: counted lists and arrays, flag-prefixed optional and nullable values, curves,
 * poses and textures. Nothing in the stream marks where a field begins or ends, so the read order
 * is the format itself; object initializers evaluate their members top to bottom, which keeps that
 * order.
 */
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


using Brilemex.Serialization.V27;

using V27 = Brilemex.Serialization.V27;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.Rendering;

// ReSharper disable InconsistentNaming

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads from the reader's current position to the end of the V27 body. Running out of data
        /// surfaces as EndOfStreamException, from BinaryReader or from the length checks below. An
        /// implausible count surfaces as InvalidDataException. Either exception propagates, so no
        /// partly built project is returned.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV27(BinaryReader reader)
        {
            // Measured once and captured by ReadCurve, which picks a bulk memory copy when this
            // equals 28, the number of bytes a keyframe takes on the stream (six floats and one
            // int), and a field-by-field read otherwise.
            int keyframeSize = Unsafe.SizeOf<Keyframe>();
            // Only the warning is skipped in the editor; the slower per-field path is still taken
            // there whenever the size differs.
            if (!Application.isEditor && keyframeSize != 28)
            {
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }


            // The header is two length-prefixed strings, read in the order the initializer lists
            // them.
            var result = new SerializedProject
            {
                LastSavedByApplicationName = reader.ReadString(),
                LastSavedTimestamp = reader.ReadString(),
            };


            // Each human animation is an id and a counted array of muscle curves, then five poses
            // in the fixed order body, left foot, right foot, left hand, right hand.
            result.HumanAnimations = ReadList(() => new HumanAnimation
            {
                Id = reader.ReadInt32(),
                Muscles = ReadArray(ReadCurve),
                Body = ReadPose(),
                LeftFoot = ReadPose(),
                RightFoot = ReadPose(),
                LeftHand = ReadPose(),
                RightHand = ReadPose()
            });

            // Here Duration sits between the id and the blend-shape list, and two bare rotations
            // for the eyes end the entry.
            result.FacialAnimations = ReadList(() => new FacialAnimation
            {
                Id = reader.ReadInt32(),
                Duration = reader.ReadSingle(),
                BlendShapes = ReadList(() => (name: reader.ReadString(), curve: ReadCurve())),
                HeadPose = ReadPose(),
                CameraPose = ReadPose(),
                LeftEye = ReadRotation(),
                RightEye = ReadRotation()
            });

            // Lip-sync entries store Duration after their blend shapes, the reverse of facial
            // entries, so the two layouts cannot share a reader.
            result.LipSyncAnimations = ReadList(() => new LipSyncAnimation
            {
                Id = reader.ReadInt32(),
                BlendShapes = ReadList(() => (name: reader.ReadString(), curve: ReadCurve())),
                Duration = reader.ReadSingle()
            });

            result.AudioClipAnimations = ReadList(() =>
            {
                var audioClipAnimation = new AudioClipAnimation { Id = reader.ReadInt32() };

                // The clip parameters precede the sample data: path, then channel count, then
                // frequency.
                var path = reader.ReadString();
                var channels = reader.ReadInt32();
                var frequency = reader.ReadInt32();

                float[] floats = ReadFloats();

                // The length argument is samples per channel. For example, 88200 interleaved
                // floats with 2 channels gives 44100. A channel count of zero makes this integer
                // division throw DivideByZeroException. The final false creates a clip that is not
                // streamed.
                audioClipAnimation.AudioClip = AudioClip.Create(path, floats.Length / channels, channels, frequency, false);
                // Offset 0 fills the clip from its first sample with the interleaved data just
                // read.
                audioClipAnimation.AudioClip.SetData(floats, 0);

                return audioClipAnimation;
            });

            // Each world-pose entry is an id followed by a counted array of three-curve position
            // animations.
            result.WorldPoseAnimations = ReadList(() => new WorldPoseAnimation
            {
                Id = reader.ReadInt32(),
                PositionAnimations = ReadArray(ReadPosition)
            });

            // Video entries mix fixed fields with two flag-prefixed optional blocks: calibration
            // and mocap. When a flag is false, that block is absent from the stream and the
            // property stays null. The intrinsic matrix is twelve doubles row by row, the
            // extrinsic matrix sixteen, and the distortion coefficients five.
            result.VideoAnimations = ReadList(() => new VideoAnimation
            {
                Id = reader.ReadInt32(),
                Path = reader.ReadString(),
                Duration = reader.ReadSingle(),
                Width = reader.ReadInt32(),
                Height = reader.ReadInt32(),
                FrameRate = reader.ReadSingle(),
                SyncOffset = reader.ReadSingle(),
                Muted = reader.ReadBoolean(),
                ResolutionIndex = reader.ReadInt32(),
                IntrinsicsCalibrationPreset = ReadOptional(() => new IntrinsicsCalibrationPreset
                {
                    IntrinsicMatrix = new IntrinsicMatrix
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
                    },
                    DistortionCoefficients = new DistortionCoefficients
                    {
                        K1 = reader.ReadDouble(),
                        K2 = reader.ReadDouble(),
                        P1 = reader.ReadDouble(),
                        P2 = reader.ReadDouble(),
                        K3 = reader.ReadDouble()
                    },
                    Width = reader.ReadInt32(),
                    Height = reader.ReadInt32(),
                    PresetName = reader.ReadString(),
                    IsBuiltInPreset = reader.ReadBoolean()
                }),
                ExtrinsicsMatrix = new ExtrinsicsMatrix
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
                },
                Mocap = ReadOptional(() => new MocapPoseAnimation
                {
                    Type = (MocapPoseAnimation.TypeDiscriminator)reader.ReadInt32(),

                    LandmarksAnimation = ReadArray(() => new LandmarkAnimation
                    {
                        X = ReadCurve(),
                        Y = ReadCurve(),
                        Z = ReadCurve(),
                        Visibility = ReadCurve()
                    })
                }),
                Rotation = reader.ReadInt32(),
                FlippedX = reader.ReadBoolean(),
                FlippedY = reader.ReadBoolean()
            });

            // The next take number sits between the video list and the brilemex list. It must be
            // read at this point.
            result.NextAvailableTakeNumber = reader.ReadInt32();

            // The type is fully qualified because the enclosing namespace is also named
            // Brilemex.
            result.Brilemexs = ReadList(() => new global::Brilemex.Serialization.V27.Brilemex
            {
                // Each entry also holds a counted remapping list and two four-float eye blocks,
                // left before right. Pose offsets follow as a counted bone-to-vector map, and the
                // user name is the last field.
                Id = reader.ReadInt32(),
                ModelType = (BrilemexModelType)reader.ReadInt32(),
                Path = reader.ReadString(),
                FootOffset = ReadVector3(),
                RotationOffset = ReadVector3(),
                PositionOffset = ReadVector3(),
                AppleNameToBlendShapeRemapping = ReadList(() => new RemappingBlendShapeApple
                {
                    AppleName = reader.ReadString(),
                    MinRemapping = reader.ReadSingle(),
                    MaxRemapping = reader.ReadSingle()
                }),
                LeftEyeRemapValues = new EyeRemapValues
                {
                    MinVertical = reader.ReadSingle(),
                    MaxVertical = reader.ReadSingle(),
                    MinHorizontal = reader.ReadSingle(),
                    MaxHorizontal = reader.ReadSingle()
                },
                RightEyeRemapValues = new EyeRemapValues
                {
                    MinVertical = reader.ReadSingle(),
                    MaxVertical = reader.ReadSingle(),
                    MinHorizontal = reader.ReadSingle(),
                    MaxHorizontal = reader.ReadSingle()
                },
                PoseOffsets = ReadPoseOffsets(),
                EnforceTPoseOnImport = reader.ReadBoolean(),
                UserName = reader.ReadString()
            });

            // In, Out and the two id references are flag-prefixed and consume only one byte when
            // absent. CurrentTime and IsPose are always present.
            result.Takes = ReadList(() => new Take
            {
                Id = reader.ReadInt32(),
                Name = reader.ReadString(),
                BrilemexId = ReadNullableInt(),
                RecordingSettings = ReadRecordingSettings(),
                AnimationBundle = ReadAnimationBundle(),
                In = ReadNullableFloat(),
                Out = ReadNullableFloat(),
                CurrentTime = reader.ReadSingle(),
                CalibrationTakeReferenceId = ReadNullableInt(),

                CurrentLensPreset = reader.ReadString(),
                HumanMotionFromMocap = ReadList(() => new Interval
                {
                    From = reader.ReadSingle(),
                    To = reader.ReadSingle()
                }),
                IsPose = reader.ReadBoolean()
            });

            {
                // Tracks nest clips, and each clip carries five filter lists in fixed order.
                // Lip-sync filters store only their count, because each item is constructed
                // without reading anything.
                var take = new Timeline
                {
                    Tracks = ReadList(() => new Track
                    {
                        Name = reader.ReadString(),
                        Clips = ReadList(() => new Clip
                        {
                            Id = reader.ReadInt32(),
                            Name = reader.ReadString(),
                            CroppedStart = reader.ReadSingle(),
                            CroppedEnd = reader.ReadSingle(),
                            RecordingSettings = ReadRecordingSettings(),
                            KeyframeReductionFilters = ReadList(() => new KeyframeReductionFilter
                            {
                                ReductionAmount = reader.ReadSingle()
                            }),
                            LipSyncFilters = ReadList(() => new LipSyncFilter()),
                            MedianFilters = ReadList(() => new MedianFilter
                            {
                                WindowSize = reader.ReadUInt32()
                            }),
                            OneEuroFilters = ReadList(() => new OneEuroFilter
                            {
                                BodyPart = (BodyPart)reader.ReadInt32(),
                                Frequency = reader.ReadSingle(),
                                MinimumCutoffFrequency = reader.ReadSingle(),
                                Beta = reader.ReadSingle(),
                                CutoffForDerivative = reader.ReadSingle()
                            }),
                            RemoveFootSlidingFilters = ReadList(() => new RemoveFootSlidingFilter
                            {
                                Threshold = reader.ReadSingle(),
                                Offset = reader.ReadSingle()
                            }),
                            TakeReferenceId = reader.ReadInt32(),
                            AnimationBundleSample = ReadOptional(ReadAnimationBundle),
                            BrilemexId = ReadNullableInt(),
                            Begin = reader.ReadSingle(),
                            GroupIds = ReadList(() => reader.ReadInt32()),
                            IsPose = reader.ReadBoolean(),
                            RestingFaceBlendShapes = ReadFloats(),
                            ReachAnimations = ReadList(() => new ReachAnimation
                            {
                                Target = (ReachTarget)reader.ReadInt32(),
                                Intervals = ReadList(() => new IntervalWithTransition
                                {
                                    From = reader.ReadSingle(),
                                    To = reader.ReadSingle(),
                                    TransitionFrom = reader.ReadSingle(),
                                    TransitionTo = reader.ReadSingle()
                                })
                            }),
                            SalientAnimations = ReadList(() => new SalientAnimation
                            {
                                Type = (SalientAnimationType)reader.ReadInt32(),
                                Poses = ReadList(() => new SalientPose { Time = reader.ReadSingle() })
                            })
                        }),
                        Sampling = reader.ReadBoolean(),
                        Locked = reader.ReadBoolean(),
                        Visible = reader.ReadBoolean(),
                        SamplingAudio = reader.ReadBoolean(),

                        ReachTracksExpanded = reader.ReadBoolean(),
                        SalientTracksExpanded = reader.ReadBoolean()
                    }),
                    CurrentTime = reader.ReadSingle(),
                    In = ReadNullableFloat(),
                    Out = ReadNullableFloat()
                };
                result.Timeline = take;
            }

            // Both texture lists share the per-item layout read by ReadMeshFromTexture, so only
            // their position in the stream tells them apart.
            result.SkyboxTextures = ReadList(ReadMeshFromTexture);
            result.TwoDimensionalTexture = ReadList(ReadMeshFromTexture);

            // The light is the last block of the body: one flag, then, when true, three vectors
            // and a quaternion.
            result.DirectionalLight = ReadOptional(() => new SerializableDirectionalLight
            {
                Active = reader.ReadBoolean(),
                Position = ReadVector3(),
                Rotation = ReadQuaternion(),
                Scale = ReadVector3()
            });

            return result;


            // Reads a counted keyframe array and then two ints for the pre- and post-wrap modes.
            // Every position, rotation, muscle, blend-shape and landmark curve goes through here.
            AnimationCurve ReadCurve()
            {
                var animationCurve = new AnimationCurve();

                if (keyframeSize == 28)
                {
                    // ReadCount bounds the count against the remaining bytes at the in-memory
                    // keyframe size, which equals 28 on this branch.
                    var keyFrames = new Keyframe[ReadCount(Unsafe.SizeOf<Keyframe>())];
                    if (keyFrames.Length > 0)
                    {
                        // For example, 10 keyframes are read as 280 bytes in a single call.
                        int byteCount = keyFrames.Length * Unsafe.SizeOf<Keyframe>();
                        byte[] res = reader.ReadBytes(byteCount);
                        // BinaryReader.ReadBytes returns fewer bytes at end of stream instead of
                        // throwing, so the short read is turned into an exception here.
                        if (res.Length != byteCount)
                        {
                            throw new EndOfStreamException();
                        }

                        // Pinning stops the garbage collector from moving the array while
                        // Marshal.Copy writes raw bytes into it. The copy takes the stream bytes
                        // as Keyframe's in-memory field order and byte order.
                        fixed (Keyframe* keyframes = keyFrames)
                        {
                            Marshal.Copy(res, 0, (IntPtr)keyframes, byteCount);
                        }
                    }

                    // A zero count skips the byte read and leaves the curve with no keys.
                    animationCurve.keys = keyFrames;
                }
                else
                {
                    // The bound uses 28 because that is the on-stream size of a keyframe, whatever
                    // the runtime struct size is.
                    var numberOfKeyframes = ReadCount(28);
                    var keyFrames = new Keyframe[numberOfKeyframes];
                    for (int i = 0; i < numberOfKeyframes; i++)
                    {
                        // Fields come in stream order: time, value, in and out tangents, weighted
                        // mode, in and out weights. The weighted mode is an int cast to
                        // WeightedMode with no range check.
                        keyFrames[i] = new Keyframe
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

                    animationCurve.keys = keyFrames;
                }

                // Wrap modes follow the keyframes in both branches, so each branch must consume
                // exactly the keyframe bytes for these reads to line up.
                animationCurve.preWrapMode = (WrapMode)reader.ReadInt32();
                animationCurve.postWrapMode = (WrapMode)reader.ReadInt32();

                return animationCurve;
            }

            // Three curves in x, y, z order.
            PositionAnimation ReadPosition() => new PositionAnimation
            {
                X = ReadCurve(),
                Y = ReadCurve(),
                Z = ReadCurve()
            };

            // Four curves in x, y, z, w order.
            RotationAnimation ReadRotation() => new RotationAnimation
            {
                X = ReadCurve(),
                Y = ReadCurve(),
                Z = ReadCurve(),
                W = ReadCurve()
            };

            // A pose is seven curves: position x, y, z, then rotation x, y, z, w.
            PoseAnimation ReadPose() => new PoseAnimation
            {
                Position = ReadPosition(),
                Rotation = ReadRotation()
            };

            // Lists are prefixed by an unsigned 64-bit count and filled by calling readItem that
            // many times in stream order. Unlike ReadCount, this count is not compared with the
            // remaining stream length.
            List<T> ReadList<T>(Func<T> readItem)
            {
                var count = reader.ReadUInt64();
                var list = new List<T>();
                for (ulong i = 0; i < count; i++)
                {
                    list.Add(readItem());
                }

                return list;
            }

            // Validates a count before any allocation. The count must fit in the bytes left in a
            // seekable stream at elementSize bytes each, and the total byte size must fit in an
            // int. For example, count 10, elementSize 4 and 30 bytes left give 30/4 = 7, so it
            // throws. For streams that cannot seek, the remaining length is taken as int.MaxValue,
            // so only the int limit applies.
            int ReadCount(int elementSize)
            {
                var count = reader.ReadUInt64();
                var stream = reader.BaseStream;
                // Math.Max stops a Position beyond Length from producing a negative difference,
                // which would wrap to a huge ulong.
                ulong available = stream.CanSeek
                    ? (ulong)Math.Max(0L, stream.Length - stream.Position)
                    : (ulong)int.MaxValue;
                // Dividing rather than multiplying avoids overflow. Both tests pass only when
                // count times elementSize fits in the remaining bytes and in an int.
                if (count > available / (ulong)elementSize || count > (ulong)int.MaxValue / (ulong)elementSize)
                {
                    throw new InvalidDataException($"Invalid element count {count} in project file.");
                }

                // The cast cannot truncate, because the second test already limited count to
                // int.MaxValue divided by elementSize.
                return (int)count;
            }

            // Element sizes vary, so the bound assumes at least one byte per element. The array is
            // then filled in stream order.
            T[] ReadArray<T>(Func<T> readItem)
            {
                var count = ReadCount(1);
                var array = new T[count];
                for (int i = 0; i < count; i++)
                {
                    array[i] = readItem();
                }

                return array;
            }

            // A boolean flag precedes each optional value. When it is false, nothing else is read
            // and null is returned, which is why T is restricted to reference types.
            T ReadOptional<T>(Func<T> readItem) where T : class
            {
                return reader.ReadBoolean() ? readItem() : null;
            }

            // A flag byte and then, only when it is true, a four-byte int.
            int? ReadNullableInt() => reader.ReadBoolean() ? reader.ReadInt32() : (int?)null;

            // Same layout as ReadNullableInt, with a four-byte float as the value.
            float? ReadNullableFloat() => reader.ReadBoolean() ? reader.ReadSingle() : (float?)null;

            // Reads a counted block of four-byte floats in one call. Buffer.BlockCopy then places
            // the bytes into the float array in the platform's native byte order.
            float[] ReadFloats()
            {
                var numberOfFloats = ReadCount(sizeof(float));
                var floats = new float[numberOfFloats];
                // For example, 3 floats read 12 bytes; a short read at end of stream yields fewer
                // and throws below.
                var bytes = reader.ReadBytes(numberOfFloats * sizeof(float));
                if (bytes.Length != numberOfFloats * sizeof(float))
                {
                    throw new EndOfStreamException();
                }

                Buffer.BlockCopy(bytes, 0, floats, 0, numberOfFloats * sizeof(float));
                return floats;
            }

            // Each bool is one byte on the stream. BlockCopy moves the bytes directly into the
            // array without turning other non-zero values into a canonical true.
            bool[] ReadBools()
            {
                var numberOfBools = ReadCount(1);
                var bools = new bool[numberOfBools];
                var bytes = reader.ReadBytes(numberOfBools);
                if (bytes.Length != numberOfBools)
                {
                    throw new EndOfStreamException();
                }

                Buffer.BlockCopy(bytes, 0, bools, 0, numberOfBools);
                return bools;
            }

            // Three floats in x, y, z order.
            Vector3 ReadVector3() => new Vector3
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle()
            };

            // Four floats in x, y, z, w order, assigned as stored and not normalised.
            Quaternion ReadQuaternion() => new Quaternion
            {
                x = reader.ReadSingle(),
                y = reader.ReadSingle(),
                z = reader.ReadSingle(),
                w = reader.ReadSingle()
            };

            // Three flags, then a counted per-bone boolean array read one byte per bone.
            RecordingSettings ReadRecordingSettings() => new RecordingSettings
            {
                Facial = reader.ReadBoolean(),
                LipSync = reader.ReadBoolean(),
                Audio = reader.ReadBoolean(),
                HumanBones = ReadBools()
            };

            // Five flag-prefixed ids in the order human, facial, lip sync, audio, world pose, then
            // a counted list of video ids.
            AnimationBundle ReadAnimationBundle() => new AnimationBundle
            {
                HumanAnimationId = ReadNullableInt(),
                FacialAnimationId = ReadNullableInt(),
                LipSyncAnimationId = ReadNullableInt(),
                AudioClipAnimationId = ReadNullableInt(),
                WorldPoseAnimationId = ReadNullableInt(),
                VideoAnimationIds = ReadList(() => reader.ReadInt32())
            };

            // Count-prefixed pairs of a bone enum stored as an int and a Vector3. Dictionary.Add
            // throws ArgumentException if a bone repeats, which aborts the whole read.
            Dictionary<HumanBodyBones, Vector3> ReadPoseOffsets()
            {
                var numberOfPoseOffsets = reader.ReadUInt64();
                var poseOffsets = new Dictionary<HumanBodyBones, Vector3>();
                for (ulong i = 0; i < numberOfPoseOffsets; i++)
                {
                    var humanBodyBones = (HumanBodyBones)reader.ReadInt32();
                    var vector3 = ReadVector3();

                    poseOffsets.Add(humanBodyBones, vector3);
                }

                return poseOffsets;
            }

            // Width and height come before a counted byte payload. ReadCount bounds the payload
            // length before the buffer is allocated and passed to ReadFully.
            SerializableTexture2D ReadTexture()
            {
                var texture = new SerializableTexture2D
                {
                    Width = reader.ReadInt32(),
                    Height = reader.ReadInt32()
                };

                var numberOfBytes = ReadCount(1);
                texture.Bytes = new byte[numberOfBytes];
                ReadFully(reader.BaseStream, texture.Bytes, numberOfBytes);

                return texture;
            }

            // The colour texture is always present and the depth texture is flag-prefixed.
            // Position, rotation, scale and the depth factor follow in that order.
            MeshFromTexture ReadMeshFromTexture() => new MeshFromTexture
            {
                Texture2D = ReadTexture(),
                Texture2DDepth = ReadOptional(ReadTexture),
                Position = ReadVector3(),
                Rotation = ReadQuaternion(),
                Scale = ReadVector3(),
                DepthFactor = reader.ReadSingle()
            };
        }
    }
}
