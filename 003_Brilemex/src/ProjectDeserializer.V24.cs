/*
 * Rebuilds a SerializedProject from a binary stream by reading its sections in a fixed order. The
 * sections are human, facial, lip-sync, audio, world-pose and video animations, the next take
 * number, Brilemex models, takes, the timeline, skybox and 2D textures, and an optional
 * directional light. Every section and nested list starts with a UInt64 count, and optional values
 * start with a Boolean presence flag. Every read advances the same BinaryReader, so the order of
 * assignments in each object initializer is the wire layout. The helpers below decode animation
 * curves and length-prefixed arrays, and they check declared counts against the bytes left in the
 * stream before allocating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brilemex.Serialization.V24;
using UnityEngine;
using HumanAnimation = Brilemex.Serialization.V24.HumanAnimation;
using V24Brilemex = Brilemex.Serialization.V24.Brilemex;
using V24BrilemexModelType = Brilemex.Serialization.V24.BrilemexModelType;
using V24RecordingSettings = Brilemex.Serialization.V24.RecordingSettings;
using V24Timeline = Brilemex.Serialization.V24.Timeline;
using V24Track = Brilemex.Serialization.V24.Track;
using V24Clip = Brilemex.Serialization.V24.Clip;
using V24Take = Brilemex.Serialization.V24.Take;
using V24Interval = Brilemex.Serialization.V24.Interval;
using V24DistortionCoefficients = Brilemex.Serialization.V24.DistortionCoefficients;
using V24IntrinsicMatrix = Brilemex.Serialization.V24.IntrinsicMatrix;
using V24IntrinsicsCalibrationPreset = Brilemex.Serialization.V24.IntrinsicsCalibrationPreset;
using V24ExtrinsicsMatrix = Brilemex.Serialization.V24.ExtrinsicsMatrix;
using V24MocapPoseAnimation = Brilemex.Serialization.V24.MocapPoseAnimation;
using V24LandmarkAnimation = Brilemex.Serialization.V24.LandmarkAnimation;

namespace Brilemex
{
    public static partial class ProjectDeserializer
    {
        /// <summary>
        /// Reads a serialized project from a binary stream.
        /// </summary>
        private static unsafe SerializedProject ReadProjectV24(BinaryReader reader)
        {
            // The runtime size of the Keyframe struct is measured once and passed to every curve
            // read, where it picks between a bulk memory copy (exactly 28 bytes) and a
            // field-by-field read.
            var keyFrameSize = System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>();
            // A different size is not an error, because ReadV24Curve falls back to reading each
            // field; the warning is only logged outside the editor.
            if (!Application.isEditor && keyFrameSize != 28) 
                Debug.LogWarning($"Keyframe size is {keyFrameSize} bytes, expected 28 bytes. This will affect serialization speed.");
            
            // Sections are read strictly in the order below, and each one must be consumed
            // completely before the next starts, or every later value is read from the wrong
            // offset.
            var project = new SerializedProject();
            
            // Each human animation is laid out as an Int32 id, a counted list of muscle curves,
            // and then five poses: body, left foot, right foot, left hand and right hand. Each
            // pose holds seven curves (position X, Y, Z, then rotation X, Y, Z, W), so a record
            // with 10 muscles holds 45 curves.
            var numHumanAnimations = reader.ReadUInt64();
            var humanAnimations = new List<HumanAnimation>();
            for (var i = 0UL; i < numHumanAnimations; i++)
            {
                var serializedHumanAnimation = new HumanAnimation()
                {
                    Id = reader.ReadInt32(),
                    Muscles = new UnityEngine.AnimationCurve[ReadV24Count(reader, 1)].Select(_ => ReadV24Curve(reader, keyFrameSize)).ToArray(),
                    Body = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    },
                    LeftFoot = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    },
                    RightFoot = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    },
                    LeftHand = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    },
                    RightHand = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    }
                };
                humanAnimations.Add(serializedHumanAnimation);
            }
            project.HumanAnimations = humanAnimations;

            // Each facial animation reads its Duration before its blend shapes, and the lip-sync
            // records below use the opposite order, so the two layouts cannot be swapped.
            var numFacialAnimations = reader.ReadUInt64();
            var facialAnimations = new List<FacialAnimation>();
            for (var i = 0UL; i < numFacialAnimations; i++)
            {
                var serializedFacialAnimation = new FacialAnimation
                {
                    Id = reader.ReadInt32(),
                    Duration = reader.ReadSingle(),
                    BlendShapes = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(_ => (
                        Name: reader.ReadString(),
                        Curve: ReadV24Curve(reader, keyFrameSize)
                    )).ToList(),
                    HeadPose = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    },
                    CameraPose = new PoseAnimation()
                    {
                        Position = new PositionAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize)
                        },
                        Rotation = new RotationAnimation()
                        {
                            X = ReadV24Curve(reader, keyFrameSize),
                            Y = ReadV24Curve(reader, keyFrameSize),
                            Z = ReadV24Curve(reader, keyFrameSize),
                            W = ReadV24Curve(reader, keyFrameSize)
                        }
                    },
                    LeftEye = new RotationAnimation()
                    {
                        X = ReadV24Curve(reader, keyFrameSize),
                        Y = ReadV24Curve(reader, keyFrameSize),
                        Z = ReadV24Curve(reader, keyFrameSize),
                        W = ReadV24Curve(reader, keyFrameSize)
                    },
                    RightEye = new RotationAnimation()
                    {
                        X = ReadV24Curve(reader, keyFrameSize),
                        Y = ReadV24Curve(reader, keyFrameSize),
                        Z = ReadV24Curve(reader, keyFrameSize),
                        W = ReadV24Curve(reader, keyFrameSize)
                    }
                };
                facialAnimations.Add(serializedFacialAnimation);
            }
            project.FacialAnimations = facialAnimations;
                
            // A lip-sync record is an id, a counted list of named blend-shape curves, and then a
            // Single duration that comes after the list.
            var numLipSyncAnimations = reader.ReadUInt64();
            var lipSyncAnimations = new List<LipSyncAnimation>();
            for (var i = 0UL; i < numLipSyncAnimations; i++)
            {
                var serializedLipSync = new LipSyncAnimation
                {
                    Id = reader.ReadInt32(),
                    BlendShapes = Enumerable.Range(0, (int)reader.ReadUInt64()).Select(_ => (
                        Name: reader.ReadString(),
                        Curve: ReadV24Curve(reader, keyFrameSize)
                    )).ToList(),
                    Duration = reader.ReadSingle()
                };
                lipSyncAnimations.Add(serializedLipSync);
            }
            project.LipSyncAnimations = lipSyncAnimations;

            // An audio clip is read as an id, a name, a channel count, a sample rate and a
            // length-prefixed float array of interleaved samples, and Unity's AudioClip is then
            // rebuilt from these values.
            var numAudioClipAnimations = reader.ReadUInt64();
            var audioClipAnimations = new List<AudioClipAnimation>();
            for (var i = 0UL; i < numAudioClipAnimations; i++)
            {
                var serializedAudioClipAnimation = new AudioClipAnimation
                {
                    Id = reader.ReadInt32()
                };
                var name = reader.ReadString();
                var channels = reader.ReadInt32();
                var frequency = reader.ReadInt32();
                var samples = ReadV24FloatArray(reader);
                // The length passed in is in samples per channel: 96000 floats with 2 channels
                // gives 48000. A channel count of zero would make this division throw.
                serializedAudioClipAnimation.AudioClip = UnityEngine.AudioClip.Create(name, samples.Length / channels, channels, frequency, false);
                // The whole buffer is written starting at sample offset 0, which fills the clip
                // that was just created.
                serializedAudioClipAnimation.AudioClip.SetData(samples, 0);
                audioClipAnimations.Add(serializedAudioClipAnimation);
            }
            project.AudioClipAnimations = audioClipAnimations;
  
            // A world pose animation is an id followed by a counted array of position animations,
            // each made of three curves (X, Y, Z).
            var numWorldPoseAnimations = reader.ReadUInt64();
            var worldPoseAnimations = new List<WorldPoseAnimation>();
            for (var i = 0UL; i < numWorldPoseAnimations; i++)
            {
                var serializedWorldPoseAnimation = new WorldPoseAnimation
                {
                    Id = reader.ReadInt32(),
                    PositionAnimations = new PositionAnimation[ReadV24Count(reader, 1)].Select(_ => new PositionAnimation()
                    {
                        X = ReadV24Curve(reader, keyFrameSize),
                        Y = ReadV24Curve(reader, keyFrameSize),
                        Z = ReadV24Curve(reader, keyFrameSize)
                    }).ToArray()
                };
                worldPoseAnimations.Add(serializedWorldPoseAnimation);
            }
            project.WorldPoseAnimations = worldPoseAnimations;

            // Each video record holds fixed scalar fields first, then an optional intrinsics
            // preset and an always-present extrinsics matrix, then optional mocap landmarks, and
            // finally the Rotation and the two flip flags.
            var numVideoAnimations = reader.ReadUInt64();
            var videoAnimations = new List<VideoAnimation>();
            for (var i = 0UL; i < numVideoAnimations; i++)
            {
                // Intrinsics come after a presence flag and are 12 doubles (3 rows by 4 columns),
                // 5 distortion doubles, a width, a height, a name and a built-in flag. The
                // extrinsics have no flag and are always 16 doubles (4 by 4). Mocap comes after a
                // flag and is an Int32 type cast to the discriminator enum without range checks,
                // then counted landmarks of four curves each (X, Y, Z, Visibility).
                var serializedVideoAnimation = new VideoAnimation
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
                    IntrinsicsCalibrationPreset = reader.ReadBoolean() ? new V24IntrinsicsCalibrationPreset
                    {
                        IntrinsicMatrix = new V24IntrinsicMatrix
                        {
                            M00 = reader.ReadDouble(),   M01 = reader.ReadDouble(),   M02 = reader.ReadDouble(),   M03 = reader.ReadDouble(),
                            M10 = reader.ReadDouble(),   M11 = reader.ReadDouble(),   M12 = reader.ReadDouble(),   M13 = reader.ReadDouble(),
                            M20 = reader.ReadDouble(),   M21 = reader.ReadDouble(),   M22 = reader.ReadDouble(),   M23 = reader.ReadDouble()
                        },
                        DistortionCoefficients = new V24DistortionCoefficients
                        {
                            K1 = reader.ReadDouble(), K2 = reader.ReadDouble(), P1 = reader.ReadDouble(), P2 = reader.ReadDouble(), K3 = reader.ReadDouble()
                        },
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        PresetName = reader.ReadString(),
                        IsBuiltInPreset = reader.ReadBoolean()
                    } : null,
                    ExtrinsicsMatrix = new V24ExtrinsicsMatrix {
                        M00 = reader.ReadDouble(),   M01 = reader.ReadDouble(),   M02 = reader.ReadDouble(),   M03 = reader.ReadDouble(),
                        M10 = reader.ReadDouble(),   M11 = reader.ReadDouble(),   M12 = reader.ReadDouble(),   M13 = reader.ReadDouble(),
                        M20 = reader.ReadDouble(),   M21 = reader.ReadDouble(),   M22 = reader.ReadDouble(),   M23 = reader.ReadDouble(),
                        M30 = reader.ReadDouble(),   M31 = reader.ReadDouble(),   M32 = reader.ReadDouble(),   M33 = reader.ReadDouble()
                    },
                    Mocap = reader.ReadBoolean() ? new V24MocapPoseAnimation
                    {
                        Type = (V24MocapPoseAnimation.TypeDiscriminator)reader.ReadInt32(),
                        LandmarksAnimation = new V24LandmarkAnimation[ReadV24Count(reader, 1)].Select(_ => 
                            new V24LandmarkAnimation()
                            {
                                X = ReadV24Curve(reader, keyFrameSize),
                                Y = ReadV24Curve(reader, keyFrameSize),
                                Z = ReadV24Curve(reader, keyFrameSize),
                                Visibility = ReadV24Curve(reader, keyFrameSize)
                            }).ToArray(),
                    } : null,
                    Rotation = reader.ReadInt32(),
                    FlippedX = reader.ReadBoolean(),
                    FlippedY = reader.ReadBoolean(),
                };
                videoAnimations.Add(serializedVideoAnimation);
            }
            project.VideoAnimations = videoAnimations;
            // This single Int32 sits between the video section and the Brilemex section, so it
            // must be read exactly here.
            project.NextAvailableTakeNumber = reader.ReadInt32();  
            // Each Brilemex record holds an id, a model type, a path, three Vector3 offsets (foot,
            // rotation, position), a counted list of Apple blend-shape remappings, left and right
            // eye remap ranges, counted per-bone pose offsets, a T-pose flag and a user name.
            var numBrilemexs = reader.ReadUInt64();
            var brilemexs = new List<V24Brilemex>();
            for (var i = 0UL; i < numBrilemexs; i++)
            {
                // Vector3 components are read through object initializers in the order x, y, z,
                // and every float uses BinaryReader's little-endian format.
                var serializedBrilemex = new V24Brilemex
                {
                    Id = reader.ReadInt32(),
                    ModelType = (V24BrilemexModelType)reader.ReadInt32(),
                    Path = reader.ReadString(),
                    FootOffset = new Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    RotationOffset = new Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    PositionOffset = new Vector3
                    {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    AppleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>(
                        new RemappingBlendShapeApple[ReadV24Count(reader, 1)].Select(_ => new RemappingBlendShapeApple
                        {
                            AppleName = reader.ReadString(),
                            MinRemapping = reader.ReadSingle(),
                            MaxRemapping = reader.ReadSingle()
                        })
                    ),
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
                    PoseOffsets = new Dictionary<HumanBodyBones, Vector3>(
                        new KeyValuePair<HumanBodyBones, Vector3>[ReadV24Count(reader, 1)].Select(_ =>
                        {
                            // Each pose offset entry is an Int32 bone id cast straight to
                            // HumanBodyBones, followed by three floats. The Dictionary constructor
                            // throws ArgumentException if the same bone appears twice in the list.
                            var bone = (HumanBodyBones)reader.ReadInt32();
                            var vector = new Vector3
                            {
                                x = reader.ReadSingle(),
                                y = reader.ReadSingle(),
                                z = reader.ReadSingle()
                            };
                            return new KeyValuePair<HumanBodyBones, Vector3>(bone, vector);
                        })
                    ),
                    EnforceTPoseOnImport = reader.ReadBoolean(),
                    UserName = reader.ReadString()
                };
                brilemexs.Add(serializedBrilemex);
            }
            project.Brilemexs = brilemexs;             
            
            // Each take holds an id and a name, then an optional Brilemex id, recording settings
            // and an animation bundle. These are followed by optional In and Out times, the
            // current time, an optional calibration take id, a lens preset name, counted mocap
            // intervals and the pose flag.
            var numTakes = reader.ReadUInt64();
            var takes = new List<V24Take>();
            for (var i = 0UL; i < numTakes; i++)
            {
                // Optional numbers use a Boolean prefix, and the value follows only when that flag
                // is true. A false flag is one byte with no payload, and the value becomes null.
                var serializedTake = new V24Take
                {
                    Id = reader.ReadInt32(),
                    Name = reader.ReadString(),
                    BrilemexId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                    RecordingSettings = new V24RecordingSettings
                    {
                        Facial = reader.ReadBoolean(),
                        LipSync = reader.ReadBoolean(),
                        Audio = reader.ReadBoolean(),
                        HumanBones = ReadBoolArray(reader)
                    },
                    AnimationBundle = new AnimationBundle
                    {
                        HumanAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                        FacialAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                        LipSyncAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                        AudioClipAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                        WorldPoseAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                        VideoAnimationIds = new List<int>(Enumerable.Range(0, unchecked((int)reader.ReadUInt64())).Select(_ => reader.ReadInt32()))
                    },
                    In = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null,
                    Out = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null,
                    CurrentTime = reader.ReadSingle(),
                    CalibrationTakeReferenceId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                    CurrentLensPreset = reader.ReadString(),
                    HumanMotionFromMocap = new List<V24Interval>(
                        new V24Interval[ReadV24Count(reader, 1)].Select(_ => new V24Interval
                        {
                            From = reader.ReadSingle(),
                            To = reader.ReadSingle()
                        })
                    ),
                    IsPose = reader.ReadBoolean(),
                };
                takes.Add(serializedTake);
            }
            project.Takes = takes; 
            
            // The timeline is a counted list of tracks. Each track holds a name and a counted list
            // of clips, then five flags that come after all of its clips. Each clip stores
            // settings, filter lists, a take id, an optional bundle sample, an optional Brilemex
            // id, a start time, group ids, a pose flag and resting blend-shape floats.
            // LipSyncFilter entries carry no payload, so only their count is read. The timeline's
            // CurrentTime, In and Out values come last, after every track.
            var timeline = new V24Timeline
            {
                Tracks = new List<V24Track>(
                    new V24Track[ReadV24Count(reader, 1)].Select(track => new V24Track
                    {
                        Name = reader.ReadString(),
                        Clips = new List<V24Clip>(
                            new V24Clip[ReadV24Count(reader, 1)].Select(clip => new V24Clip
                            {
                                Id = reader.ReadInt32(),
                                Name = reader.ReadString(),
                                CroppedStart = reader.ReadSingle(),
                                CroppedEnd = reader.ReadSingle(),
                                RecordingSettings = new V24RecordingSettings
                                {
                                    Facial = reader.ReadBoolean(),
                                    LipSync = reader.ReadBoolean(),
                                    Audio = reader.ReadBoolean(),
                                    HumanBones = ReadBoolArray(reader)
                                },
                                KeyframeReductionFilters = new List<KeyframeReductionFilter>(
                                    new KeyframeReductionFilter[ReadV24Count(reader, 1)].Select(item => new KeyframeReductionFilter
                                    {
                                        ReductionAmount = reader.ReadSingle()
                                    })
                                ),
                                LipSyncFilters = new List<global::Brilemex.Serialization.V24.LipSyncFilter>(
                                    new global::Brilemex.Serialization.V24.LipSyncFilter[reader.ReadUInt64()].Select(item => new global::Brilemex.Serialization.V24.LipSyncFilter())
                                ),
                                MedianFilters = new List<MedianFilter>(
                                    new MedianFilter[ReadV24Count(reader, 1)].Select(item => new MedianFilter
                                    {
                                        WindowSize = reader.ReadUInt32()
                                    })
                                ),
                                OneEuroFilters = new List<OneEuroFilter>(
                                    new OneEuroFilter[ReadV24Count(reader, 1)].Select(item => new OneEuroFilter
                                    {
                                        BodyPart = (BodyPart)reader.ReadInt32(),
                                        Frequency = reader.ReadSingle(),
                                        MinimumCutoffFrequency = reader.ReadSingle(),
                                        Beta = reader.ReadSingle(),
                                        CutoffForDerivative = reader.ReadSingle()
                                    })
                                ),
                                RemoveFootSlidingFilters = new List<RemoveFootSlidingFilter>(
                                    new RemoveFootSlidingFilter[ReadV24Count(reader, 1)].Select(item => new RemoveFootSlidingFilter
                                    {
                                        Threshold = reader.ReadSingle(),
                                        Offset = reader.ReadSingle()
                                    })
                                ),
                                TakeReferenceId = reader.ReadInt32(),
                                AnimationBundleSample = reader.ReadBoolean() ? new AnimationBundle
                                {
                                    HumanAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                                    FacialAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                                    LipSyncAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                                    AudioClipAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                                    WorldPoseAnimationId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                                    VideoAnimationIds = new List<int>(Enumerable.Range(0, unchecked((int)reader.ReadUInt64())).Select(item => reader.ReadInt32()))
                                } : null,
                                BrilemexId = reader.ReadBoolean() ? reader.ReadInt32() : (int?)null,
                                Begin = reader.ReadSingle(),
                                GroupIds = new List<int>(Enumerable.Range(0, unchecked((int)reader.ReadUInt64())).Select(item => reader.ReadInt32())),
                                IsPose = reader.ReadBoolean(),
                                RestingFaceBlendShapes = ReadV24FloatArray(reader)
                            })
                        ),
                        Sampling = reader.ReadBoolean(),
                        Locked = reader.ReadBoolean(),
                        Visible = reader.ReadBoolean(),
                        SamplingAudio = reader.ReadBoolean(),
                        Expanded = reader.ReadBoolean()
                    })
                ),
                CurrentTime = reader.ReadSingle(),
                In = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null,
                Out = reader.ReadBoolean() ? reader.ReadSingle() : (float?)null
            };
            // Once the timeline is assigned, the reader is positioned at the UInt64 count of
            // skybox textures.
            project.Timeline = timeline;
            
            // Each skybox entry holds a width, a height and length-prefixed image bytes, then an
            // optional depth texture in the same form. It is followed by a position, a rotation
            // quaternion (x, y, z, w), a scale and a Single depth factor.
            var numSkyboxTextures = reader.ReadUInt64();
            var skyboxTextures = new List<MeshFromTexture>();
            for (var i = 0UL; i < numSkyboxTextures; i++)
            {
                var serializedSkybox = new MeshFromTexture
                {
                    Texture2D = new SerializableTexture2D {
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        Bytes = reader.ReadBytes(ReadV24Count(reader, 1))
                    },
                    Texture2DDepth = reader.ReadBoolean() ? new SerializableTexture2D {
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        Bytes = reader.ReadBytes(ReadV24Count(reader, 1))
                    } : null,
                    Position = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    Rotation = new Quaternion {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    },
                    Scale = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    DepthFactor = reader.ReadSingle()
                };
                skyboxTextures.Add(serializedSkybox);
            }
            project.SkyboxTextures = skyboxTextures;

            // Two-dimensional textures use the same MeshFromTexture layout as the skybox entries,
            // but they are stored in a separate list with its own count.
            var numTwoDimensionalTexture = reader.ReadUInt64();
            var twoDimensionalTextures = new List<MeshFromTexture>();
            for (var i = 0UL; i < numTwoDimensionalTexture; i++)
            {
                var serializedTwoDimensionalTexture = new MeshFromTexture
                {
                    Texture2D = new SerializableTexture2D {
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        Bytes = reader.ReadBytes(ReadV24Count(reader, 1))
                    },
                    Texture2DDepth = reader.ReadBoolean() ? new SerializableTexture2D {
                        Width = reader.ReadInt32(),
                        Height = reader.ReadInt32(),
                        Bytes = reader.ReadBytes(ReadV24Count(reader, 1))
                    } : null,
                    Position = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    Rotation = new Quaternion {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    },
                    Scale = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    DepthFactor = reader.ReadSingle()
                };
                twoDimensionalTextures.Add(serializedTwoDimensionalTexture);
            }
            project.TwoDimensionalTexture = twoDimensionalTextures;

            // The directional light is optional and, when present, holds an active flag followed
            // by position, rotation and scale. A false flag leaves the property null.
            project.DirectionalLight = reader.ReadBoolean()
                ? new SerializableDirectionalLight
                {
                    Active = reader.ReadBoolean(),
                    Position = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    },
                    Rotation = new Quaternion {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle(),
                        w = reader.ReadSingle()
                    },
                    Scale = new Vector3 {
                        x = reader.ReadSingle(),
                        y = reader.ReadSingle(),
                        z = reader.ReadSingle()
                    }
                }
                : null;
            
            // Any bytes after the light section are left unread in the stream.
            return project;
        }

        /// <summary>
        /// Decodes one AnimationCurve as a key count, 28 bytes per key, and then two Int32 wrap
        /// modes. For example, 3 keys take 8 + 84 + 8 = 100 bytes.
        /// </summary>
        private static unsafe UnityEngine.AnimationCurve ReadV24Curve(BinaryReader reader, int keyFrameSize)
        {
            var curve = new UnityEngine.AnimationCurve();

            // In this path the Keyframe struct has the same size as a wire record, so the bytes
            // are copied straight into the array. Both branches must decode the same stream, so
            // this copy depends on the struct storing its seven 4-byte fields in the order the
            // else branch reads them.
            if (keyFrameSize == 28)
            {
                // Passing the struct size as the element size rejects a key count whose total
                // bytes would exceed both int.MaxValue and the remaining stream.
                var keys = new UnityEngine.Keyframe[ReadV24Count(reader, keyFrameSize)];
                if (keys.Length > 0)
                {
                    // ReadExactBytes throws if the stream ends early, so a short file cannot leave
                    // keys half-filled. The multiplication cannot overflow because ReadV24Count
                    // has already limited the count to int.MaxValue / 28.
                    var buf = ReadExactBytes(reader, keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                    // The fixed statement pins the array so that the garbage collector cannot move
                    // it while Marshal.Copy writes through the raw pointer.
                    fixed (void* p = keys)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(buf, 0, new IntPtr(p), keys.Length * System.Runtime.CompilerServices.Unsafe.SizeOf<UnityEngine.Keyframe>());
                    }
                }
                // Assigning keys gives the curve the whole array at once; an empty array gives a
                // curve with no keys.
                curve.keys = keys;
            }
            else
            {
                // The literal 28 is the wire record size, which differs from the runtime struct
                // size in this branch and is what must be checked against the remaining bytes.
                var numKeys = (ulong)ReadV24Count(reader, 28);
                var keys = new UnityEngine.Keyframe[numKeys];
                for (var i = 0UL; i < numKeys; i++)
                {
                    // The field order (time, value, inTangent, outTangent, weightedMode, inWeight,
                    // outWeight) is the wire layout: six floats and one Int32, 28 bytes in total.
                    keys[i] = new UnityEngine.Keyframe
                    {
                        time = reader.ReadSingle(),
                        value = reader.ReadSingle(),
                        inTangent = reader.ReadSingle(),
                        outTangent = reader.ReadSingle(),
                        weightedMode = (UnityEngine.WeightedMode)reader.ReadInt32(),
                        inWeight = reader.ReadSingle(),
                        outWeight = reader.ReadSingle()
                    };
                }
                curve.keys = keys;
            }

            // The wrap modes follow the keys in both branches, and the raw Int32 values are cast
            // to WrapMode without range checks.
            curve.preWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            curve.postWrapMode = (UnityEngine.WrapMode)reader.ReadInt32();
            return curve;
        }

        /// <summary>
        /// Reads a counted array with one byte per bool and copies the raw bytes into the bool
        /// array without converting them.
        /// </summary>
        private static bool[] ReadBoolArray(BinaryReader reader)
        {
            var count = ReadV24Count(reader, 1);
            var values = new bool[count];
            // The element size of 1 ties the count directly to the remaining bytes, and
            // ReadExactBytes guarantees the copy source holds exactly count bytes.
            Buffer.BlockCopy(ReadExactBytes(reader, count), 0, values, 0, count);
            return values;
        }

        /// <summary>
        /// Reads a UInt64 count followed by that many 4-byte floats, copying the bytes as one block
        /// instead of making one ReadSingle call per element.
        /// </summary>
        private static float[] ReadV24FloatArray(BinaryReader reader)
        {
            var count = ReadV24Count(reader, 4);
            var values = new float[count];
            // count * 4 stays within int range because ReadV24Count limits count to int.MaxValue /
            // 4. Buffer.BlockCopy reinterprets the bytes in the machine's native float layout.
            Buffer.BlockCopy(ReadExactBytes(reader, count * 4), 0, values, 0, count * 4);
            return values;
        }

        /// <summary>
        /// Turns a UInt64 element count into an int that can be allocated, and throws
        /// InvalidDataException when the count cannot fit.
        /// </summary>
        private static int ReadV24Count(BinaryReader reader, int elementSize)
        {
            var count = reader.ReadUInt64();
            // This limit keeps count * elementSize within int range; for 4-byte floats it is
            // 536870911.
            var max = (ulong)(int.MaxValue / elementSize);
            var stream = reader.BaseStream;
            // For seekable streams the limit also shrinks to the number of whole elements left.
            // With 100 bytes remaining and an element size of 4, a count of 25 passes and 26
            // throws. A position past the end is clamped to 0 remaining, so any nonzero count
            // fails, while streams that cannot seek get only the int limit.
            if (stream.CanSeek)
                max = Math.Min(max, (ulong)Math.Max(0L, stream.Length - stream.Position) / (ulong)elementSize);
            // For nested records the element size passed is 1, so this check only proves that at
            // least one byte per element remains, not the full size of each element.
            if (count > max)
                throw new InvalidDataException($"Element count {count} exceeds the remaining data.");
            return (int)count;
        }

        /// <summary>
        /// BinaryReader.ReadBytes returns a shorter array at the end of the stream instead of
        /// throwing, so the length is compared to the request.
        /// </summary>
        private static byte[] ReadExactBytes(BinaryReader reader, int count)
        {
            var bytes = reader.ReadBytes(count);
            // Any shortfall becomes an EndOfStreamException, which stops callers from bulk-copying
            // a buffer shorter than their destination.
            if (bytes.Length != count)
                throw new EndOfStreamException();
            return bytes;
        }
    }
}
