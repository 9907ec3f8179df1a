/*
 * Deserializes a whole project from a BinaryReader in one forward pass, with no seeking back. The
 * entry method reads the light, header fields, Brilemex entries, textures, takes and timeline, and
 * hands each nested part to a static helper in V46ProjectReader. Each helper consumes exactly its
 * own fields in a fixed order, so the order of the reads is itself the file format. Optional
 * values are preceded by a one-byte presence flag and collections by a 64-bit count, and counts
 * that size an array up front are bounded first by ReadCount. A single flag, decided once from
 * Keyframe's in-memory size, is passed down to every curve reader to choose between bulk-copying
 * keyframes and reading them field by field.
 */
using Brilemex.Serialization.V46;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using SerializedBrilemex = Brilemex.Serialization.V46.Brilemex;
using RotationOrder = Brilemex.Serialization.V46.RotationOrder;

namespace Brilemex
{
    public static partial class Cb153fc7c1394484e4a781085f4ae1f0d557efe69bc2ec0c78d694492269d1198
    {
        /// <summary>
        /// Expects the reader to be positioned at the start of the project data and leaves it just
        /// after the final texture list. A stream that ends early surfaces as an
        /// EndOfStreamException, thrown either by the BinaryReader or by the count checks, and no
        /// project is returned.
        /// </summary>
        internal static SerializedProject Mbed093c7a55c450f9129b14aa90a739d6c3ec2b0a5303606cfecf6851fd57db6(BinaryReader reader)
        {
            // Unsafe.SizeOf gives the managed size of Keyframe. 28 bytes is seven 4-byte fields:
            // six floats and the WeightedMode int, the same layout that the per-field path in
            // ReadKeyframes reads.
            int keyframeSize = Unsafe.SizeOf<Keyframe>();
            // The warning is logged only outside the editor. Inside the editor a size mismatch
            // still falls back to the per-field path, but silently.
            if (!Application.isEditor && keyframeSize != 28)
            {
                Debug.LogWarning($"Keyframe size is {keyframeSize} bytes, expected 28 bytes. This will affect serialization speed.");
            }
            // Computed once and threaded through every take, bundle and curve reader, so all
            // keyframe arrays in the file take the same path. Bulk copying is only valid when the
            // in-memory size equals the 28 bytes each stored keyframe occupies.
            bool copyKeyframes = keyframeSize == 28;
            var result = new SerializedProject();
            // Read DirectionalLight
            if (reader.ReadBoolean())
            {
                // When the flag is true, the light's Active flag, Position, Rotation (x, y, z, w)
                // and Scale follow in that order. A false flag consumes nothing beyond the flag
                // byte itself.
                var directionalLight = new SerializableDirectionalLight();
                directionalLight.Active = reader.ReadBoolean();
                directionalLight.Position = V46ProjectReader.ReadVector3(reader);
                directionalLight.Rotation = V46ProjectReader.ReadQuaternion(reader);
                directionalLight.Scale = V46ProjectReader.ReadVector3(reader);
                result.DirectionalLight = directionalLight;
            }
            else
            {
                result.DirectionalLight = null;
            }
            // The frame rate is stored as a 16-byte decimal rather than a float.
            result.FrameRate = V46ProjectReader.ReadFrameRate(reader);
            // Strings use BinaryReader's length-prefixed format: a 7-bit encoded byte length
            // followed by the bytes in the reader's encoding.
            result.LastSavedByApplicationName = reader.ReadString();
            result.LastSavedTimestamp = reader.ReadString();
            // Read Brilemexs
            ulong brilemexCount = reader.ReadUInt64();
            // This count does not go through ReadCount because the list grows one Add at a time
            // rather than being allocated up front. A count larger than the data simply ends in an
            // EndOfStreamException partway through the loop; the same holds for the other
            // List-based loops below.
            var brilemexs = new List<SerializedBrilemex>();
            for (ulong i = 0; i < brilemexCount; i++)
            {
                brilemexs.Add(V46ProjectReader.ReadBrilemex(reader));
            }
            result.Brilemexs = brilemexs;
            // These two ints sit between the Brilemex list and the skybox textures. Moving any
            // read here shifts the interpretation of every later byte.
            result.NextAvailableTakeNumber = reader.ReadInt32();
            result.NextPrimeColor = reader.ReadInt32();
            // The skybox list and the TwoDimensionalTexture list at the end of the project share
            // the same MeshFromTexture list format.
            result.SkyboxTextures = V46ProjectReader.ReadMeshesFromTexture(reader);
            // Read Takes
            ulong takeCount = reader.ReadUInt64();
            var takes = new List<Take>();
            for (ulong i = 0; i < takeCount; i++)
            {
                // Each take carries its own animation bundle, so the keyframe flag computed above
                // is handed on here.
                takes.Add(V46ProjectReader.ReadTake(reader, copyKeyframes));
            }
            result.Takes = takes;
            // The timeline (annotations, times and tracks of clips) follows all the takes, and the
            // second texture list is the last field read.
            result.Timeline = V46ProjectReader.ReadTimeline(reader);
            result.TwoDimensionalTexture = V46ProjectReader.ReadMeshesFromTexture(reader);
            return result;
        }

        /// <summary>
        /// Stateless helpers, one per serialized type. Each consumes exactly that type's bytes and
        /// returns a new object, and the nesting of the calls mirrors the nesting of the data.
        /// </summary>
        internal static class V46ProjectReader
        {
            /// <summary>
            /// x then y as 4-byte little-endian floats, 8 bytes in total.
            /// </summary>
            internal static Vector2 ReadVector2(BinaryReader reader)
            {
                var vector = default(Vector2);
                vector.x = reader.ReadSingle();
                vector.y = reader.ReadSingle();
                return vector;
            }

            /// <summary>
            /// x, y, z: 12 bytes.
            /// </summary>
            internal static Vector3 ReadVector3(BinaryReader reader)
            {
                var vector = default(Vector3);
                vector.x = reader.ReadSingle();
                vector.y = reader.ReadSingle();
                vector.z = reader.ReadSingle();
                return vector;
            }

            /// <summary>
            /// x, y, z, w: 16 bytes.
            /// </summary>
            internal static Vector4 ReadVector4(BinaryReader reader)
            {
                var vector = default(Vector4);
                vector.x = reader.ReadSingle();
                vector.y = reader.ReadSingle();
                vector.z = reader.ReadSingle();
                vector.w = reader.ReadSingle();
                return vector;
            }

            /// <summary>
            /// Read in x, y, z, w order (16 bytes) and assigned exactly as stored, without
            /// normalisation.
            /// </summary>
            internal static Quaternion ReadQuaternion(BinaryReader reader)
            {
                var rotation = default(Quaternion);
                rotation.x = reader.ReadSingle();
                rotation.y = reader.ReadSingle();
                rotation.z = reader.ReadSingle();
                rotation.w = reader.ReadSingle();
                return rotation;
            }

            /// <summary>
            /// A one-byte flag precedes the value, and ReadBoolean treats any nonzero byte as true.
            /// A false flag yields null after consuming 1 byte; a true flag yields the int after
            /// consuming 5 bytes.
            /// </summary>
            internal static int? ReadNullableInt32(BinaryReader reader)
            {
                if (reader.ReadBoolean())
                {
                    return reader.ReadInt32();
                }
                return null;
            }

            /// <summary>
            /// Reads a 64-bit element count and rejects it before any array is allocated if it
            /// cannot fit. minElementSize is the fewest bytes one element can take in the stream.
            /// </summary>
            private static ulong ReadCount(BinaryReader reader, int minElementSize)
            {
                ulong count = reader.ReadUInt64();
                // Caps the count so that count * minElementSize fits in an int. For example, with
                // minElementSize 4 the limit is 536,870,911, so the (int)(count * 4) casts in
                // ReadSingles cannot overflow.
                ulong limit = (ulong)(int.MaxValue / minElementSize);
                Stream stream = reader.BaseStream;
                // For seekable streams the count must also fit in the bytes that remain. With 100
                // bytes left and minElementSize 16, at most 6 elements are accepted and a count of
                // 7 throws.
                if (stream.CanSeek)
                {
                    // Math.Max clamps a negative remainder, which occurs when the position is past
                    // the end, to zero before the cast to ulong. Without the clamp the cast would
                    // wrap to a huge value.
                    limit = Math.Min(limit, (ulong)Math.Max(stream.Length - stream.Position, 0L) / (ulong)minElementSize);
                }
                // On non-seekable streams only the int bound applies. A stream that is too short
                // is then caught by the callers' length checks or by the BinaryReader itself.
                if (count > limit)
                {
                    throw new EndOfStreamException($"Element count {count} exceeds the remaining data.");
                }
                return count;
            }

            /// <summary>
            /// Reads a count-prefixed float array as a single byte block instead of one ReadSingle
            /// per element. An empty array consumes only the 8-byte count.
            /// </summary>
            internal static float[] ReadSingles(BinaryReader reader)
            {
                ulong count = ReadCount(reader, 4);
                var values = new float[count];
                // ReadBytes returns fewer bytes than requested only when the stream ends, so a
                // length mismatch means the data was truncated.
                byte[] bytes = reader.ReadBytes((int)(count * 4));
                if (bytes.Length != (int)(count * 4))
                {
                    throw new EndOfStreamException();
                }
                // Buffer.BlockCopy copies raw bytes, so each 4-byte group becomes one float in the
                // machine's byte order. For example, a count of 3 copies 12 bytes into values[0]
                // to values[2].
                Buffer.BlockCopy(bytes, 0, values, 0, (int)(count * 4));
                return values;
            }

            internal static FrameRate ReadFrameRate(BinaryReader reader)
            {
                var frameRate = new FrameRate();
                // ReadDecimal consumes 16 bytes.
                frameRate.Rate = reader.ReadDecimal();
                return frameRate;
            }

            internal static EyeRemapValues ReadEyeRemapValues(BinaryReader reader)
            {
                // The four floats are stored max before min: horizontal max, vertical max,
                // horizontal min, vertical min.
                var values = new EyeRemapValues();
                values.MaxHorizontal = reader.ReadSingle();
                values.MaxVertical = reader.ReadSingle();
                values.MinHorizontal = reader.ReadSingle();
                values.MinVertical = reader.ReadSingle();
                return values;
            }

            internal static SerializedBrilemex ReadBrilemex(BinaryReader reader)
            {
                var brilemex = new SerializedBrilemex();
                // Each remapping entry is 12 bytes: the FaceBlendShape as an int, then the max,
                // then the min.
                ulong remappingCount = reader.ReadUInt64();
                var remappings = new List<RemappingBlendShapeApple>();
                for (ulong i = 0; i < remappingCount; i++)
                {
                    // Object initializers assign in textual order, so the three reads consume the
                    // stream in the order listed. Reordering these assignments changes which bytes
                    // land in which field.
                    var remapping = new RemappingBlendShapeApple()
                    {
                        AppleName = (FaceBlendShape)reader.ReadInt32(),
                        MaxRemapping = reader.ReadSingle(),
                        MinRemapping = reader.ReadSingle(),
                    };
                    remappings.Add(remapping);
                }
                brilemex.AppleNameToBlendShapeRemapping = remappings;
                brilemex.ColorIndex = reader.ReadInt32();
                brilemex.EnforceTPoseOnImport = reader.ReadBoolean();
                brilemex.Id = reader.ReadInt32();
                brilemex.LeftEyeRemapValues = ReadEyeRemapValues(reader);
                // An enum cast accepts any int, including values that have no named member.
                brilemex.ModelType = (BrilemexModelType)reader.ReadInt32();
                brilemex.Path = reader.ReadString();
                brilemex.RightEyeRemapValues = ReadEyeRemapValues(reader);
                brilemex.UserName = reader.ReadString();
                return brilemex;
            }

            internal static SerializableTexture2D ReadTexture(BinaryReader reader)
            {
                var texture = new SerializableTexture2D();
                // Uses ReadCount with element size 1, so on a seekable stream the pixel byte
                // length cannot exceed the bytes remaining. Height and Width are read only after
                // all the pixel bytes.
                ulong length = ReadCount(reader, 1);
                // ReadBytes keeps reading until the count is filled, so the pixel bytes are read in
                // full. Height then Width follow immediately after them.
                texture.Bytes = reader.ReadBytes((int)length);
                texture.Height = reader.ReadInt32();
                texture.Width = reader.ReadInt32();
                return texture;
            }

            /// <summary>
            /// Each entry is a depth factor, a position, rotation and scale, a colour texture, and
            /// an optional depth texture. Texture2D is always present; only Texture2DDepth carries
            /// a presence flag.
            /// </summary>
            internal static List<MeshFromTexture> ReadMeshesFromTexture(BinaryReader reader)
            {
                ulong count = reader.ReadUInt64();
                var meshes = new List<MeshFromTexture>();
                for (ulong i = 0; i < count; i++)
                {
                    var mesh = new MeshFromTexture();
                    mesh.DepthFactor = reader.ReadSingle();
                    mesh.Position = ReadVector3(reader);
                    mesh.Rotation = ReadQuaternion(reader);
                    mesh.Scale = ReadVector3(reader);
                    mesh.Texture2D = ReadTexture(reader);
                    // Read nullable Texture2DDepth
                    if (reader.ReadBoolean())
                    {
                        mesh.Texture2DDepth = ReadTexture(reader);
                    }
                    else
                    {
                        mesh.Texture2DDepth = null;
                    }
                    meshes.Add(mesh);
                }
                return meshes;
            }

            /// <summary>
            /// Both paths read the same format: a count followed by 28-byte records. The
            /// copyKeyframes flag only decides whether those records are copied as one block or
            /// assembled field by field.
            /// </summary>
            internal static unsafe Keyframe[] ReadKeyframes(BinaryReader reader, bool copyKeyframes)
            {
                if (copyKeyframes)
                {
                    // The flag is true only when SizeOf is 28, so this count check uses the same
                    // per-element size as the per-field path below.
                    var keyframes = new Keyframe[ReadCount(reader, Unsafe.SizeOf<Keyframe>())];
                    // An empty array is skipped here because fixed on a zero-length array yields a
                    // null pointer, and an empty array needs no copy anyway.
                    if (keyframes.Length > 0)
                    {
                        // Copy the whole Keyframe array at once (28 bytes per element)
                        int byteCount = keyframes.Length * Unsafe.SizeOf<Keyframe>();
                        byte[] bytes = reader.ReadBytes(byteCount);
                        if (bytes.Length != byteCount)
                        {
                            throw new EndOfStreamException();
                        }
                        // fixed pins the array so it cannot move during the copy, and Marshal.Copy
                        // writes the raw bytes straight over the keyframes' memory. This matches
                        // the per-field loop only if Keyframe's fields lie in memory in the order
                        // time, value, inTangent, outTangent, weightedMode, inWeight, outWeight.
                        fixed (void* destination = keyframes)
                        {
                            Marshal.Copy(bytes, 0, (IntPtr)destination, byteCount);
                        }
                    }
                    return keyframes;
                }
                // Fallback path: the same 28-byte records are read one field at a time, so the
                // file format is identical whichever path runs.
                ulong count = ReadCount(reader, 28);
                var result = new Keyframe[count];
                for (ulong i = 0; i < count; i++)
                {
                    var keyframe = new Keyframe();
                    keyframe.time = reader.ReadSingle();
                    keyframe.value = reader.ReadSingle();
                    keyframe.inTangent = reader.ReadSingle();
                    keyframe.outTangent = reader.ReadSingle();
                    // WeightedMode is stored as a 4-byte int between the tangents and the weights.
                    keyframe.weightedMode = (WeightedMode)reader.ReadInt32();
                    keyframe.inWeight = reader.ReadSingle();
                    keyframe.outWeight = reader.ReadSingle();
                    result[i] = keyframe;
                }
                return result;
            }

            internal static AnimationCurve ReadCurve(BinaryReader reader, bool copyKeyframes)
            {
                var curve = new AnimationCurve();
                // A curve is its keyframe array followed by the pre- and post-wrap modes as ints.
                // The smallest possible curve is therefore 16 bytes: an 8-byte zero count plus two
                // 4-byte ints.
                curve.keys = ReadKeyframes(reader, copyKeyframes);
                curve.preWrapMode = (WrapMode)reader.ReadInt32();
                curve.postWrapMode = (WrapMode)reader.ReadInt32();
                return curve;
            }

            internal static AnimationCurve[] ReadCurveArray(BinaryReader reader, bool copyKeyframes)
            {
                // 16 is the smallest serialized curve, so a count that passes this check may still
                // describe fewer bytes than the curves actually need; each ReadCurve still checks
                // its own keyframe count.
                ulong count = ReadCount(reader, 16);
                var curves = new AnimationCurve[count];
                for (ulong i = 0; i < count; i++)
                {
                    curves[i] = ReadCurve(reader, copyKeyframes);
                }
                return curves;
            }

            internal static Dictionary<FaceBlendShape, AnimationCurve> ReadBlendShapeCurves(BinaryReader reader, bool copyKeyframes)
            {
                // Each entry is a FaceBlendShape int followed by a curve. Dictionary.Add throws
                // ArgumentException if the same blend shape appears twice in the stream.
                ulong count = reader.ReadUInt64();
                var blendShapes = new Dictionary<FaceBlendShape, AnimationCurve>();
                for (ulong i = 0; i < count; i++)
                {
                    var blendShape = (FaceBlendShape)reader.ReadInt32();
                    var curve = ReadCurve(reader, copyKeyframes);
                    blendShapes.Add(blendShape, curve);
                }
                return blendShapes;
            }

            internal static PositionAnimation ReadPositionAnimation(BinaryReader reader, bool copyKeyframes)
            {
                var position = new PositionAnimation();
                // The coordinate system and unit ints come before the three axis curves.
                position.System = (CoordinateSystem)reader.ReadInt32();
                position.Unit = (PositionUnit)reader.ReadInt32();
                position.X = ReadCurve(reader, copyKeyframes);
                position.Y = ReadCurve(reader, copyKeyframes);
                position.Z = ReadCurve(reader, copyKeyframes);
                return position;
            }

            internal static RotationAnimation ReadRotationAnimation(BinaryReader reader, bool copyKeyframes)
            {
                var rotation = new RotationAnimation();
                // The rotation curves are stored W first, then X, Y, Z, unlike ReadQuaternion,
                // which reads w last.
                rotation.W = ReadCurve(reader, copyKeyframes);
                rotation.X = ReadCurve(reader, copyKeyframes);
                rotation.Y = ReadCurve(reader, copyKeyframes);
                rotation.Z = ReadCurve(reader, copyKeyframes);
                return rotation;
            }

            internal static PoseAnimation ReadPoseAnimation(BinaryReader reader, bool copyKeyframes)
            {
                var pose = new PoseAnimation();
                pose.Position = ReadPositionAnimation(reader, copyKeyframes);
                pose.Rotation = ReadRotationAnimation(reader, copyKeyframes);
                return pose;
            }

            internal static HumanAnimation ReadHumanAnimation(BinaryReader reader, bool copyKeyframes)
            {
                var human = new HumanAnimation();
                // Stored order is Body, LeftFoot, LeftHand, Muscles, RightFoot, RightHand, so the
                // muscle curve array sits between the left and right effectors.
                human.Body = ReadPoseAnimation(reader, copyKeyframes);
                human.LeftFoot = ReadPoseAnimation(reader, copyKeyframes);
                human.LeftHand = ReadPoseAnimation(reader, copyKeyframes);
                human.Muscles = ReadCurveArray(reader, copyKeyframes);
                human.RightFoot = ReadPoseAnimation(reader, copyKeyframes);
                human.RightHand = ReadPoseAnimation(reader, copyKeyframes);
                return human;
            }

            internal static FaceAnimation ReadFaceAnimation(BinaryReader reader, bool copyKeyframes)
            {
                var face = new FaceAnimation();
                // Stored order is blend shapes, camera pose, head pose, left eye, right eye; the
                // eyes are rotation-only curves without positions.
                face.BlendShapes = ReadBlendShapeCurves(reader, copyKeyframes);
                face.CameraPose = ReadPoseAnimation(reader, copyKeyframes);
                face.HeadPose = ReadPoseAnimation(reader, copyKeyframes);
                face.LeftEye = ReadRotationAnimation(reader, copyKeyframes);
                face.RightEye = ReadRotationAnimation(reader, copyKeyframes);
                return face;
            }

            internal static AudioClipAnimation ReadAudio(BinaryReader reader)
            {
                var audio = new AudioClipAnimation();
                // The name, channel count and frequency precede the interleaved sample floats.
                string name = reader.ReadString();
                int channels = reader.ReadInt32();
                int frequency = reader.ReadInt32();
                float[] samples = ReadSingles(reader);
                // AudioClip.Create takes the length in sample frames per channel, so the
                // interleaved sample count is divided by channels. For example, 96,000 floats with
                // 2 channels give 48,000 frames. The false argument creates a non-streamed clip,
                // which SetData then fills from offset 0.
                audio.AudioClip = AudioClip.Create(name, samples.Length / channels, channels, frequency, false);
                audio.AudioClip.SetData(samples, 0);
                return audio;
            }

            internal static List<FootContact> ReadFootContactList(BinaryReader reader)
            {
                // Each contact is three floats (12 bytes) in Time, Foot, Toes order.
                ulong count = reader.ReadUInt64();
                var contacts = new List<FootContact>();
                for (ulong i = 0; i < count; i++)
                {
                    var contact = new FootContact()
                    {
                        Time = reader.ReadSingle(),
                        Foot = reader.ReadSingle(),
                        Toes = reader.ReadSingle(),
                    };
                    contacts.Add(contact);
                }
                return contacts;
            }

            internal static FootContactAnimation ReadFootContacts(BinaryReader reader)
            {
                var footContacts = new FootContactAnimation();
                // The left list precedes the right; each has its own count.
                footContacts.Left = ReadFootContactList(reader);
                footContacts.Right = ReadFootContactList(reader);
                return footContacts;
            }

            internal static List<Interval> ReadIntervals(BinaryReader reader)
            {
                // Each interval is two ints, From then To, and no ordering between them is
                // enforced.
                ulong count = reader.ReadUInt64();
                var intervals = new List<Interval>();
                for (ulong i = 0; i < count; i++)
                {
                    var interval = new Interval()
                    {
                        From = reader.ReadInt32(),
                        To = reader.ReadInt32(),
                    };
                    intervals.Add(interval);
                }
                return intervals;
            }

            internal static BodyPoses ReadBodyPoses(BinaryReader reader)
            {
                var bodyPoses = new BodyPoses();
                // The frame rate comes first, then a list of entries, each holding a tick and a
                // Vector4 array. The inner length goes through ReadCount with 16 bytes per Vector4
                // because it sizes an array up front.
                bodyPoses.FrameRate = ReadFrameRate(reader);
                ulong count = reader.ReadUInt64();
                var poses = new List<(int Tick, Vector4[] Poses)>();
                for (ulong i = 0; i < count; i++)
                {
                    int tick = reader.ReadInt32();
                    ulong vectorCount = ReadCount(reader, 16);
                    var vectors = new Vector4[vectorCount];
                    for (ulong j = 0; j < vectorCount; j++)
                    {
                        vectors[j] = ReadVector4(reader);
                    }
                    poses.Add((tick, vectors));
                }
                bodyPoses.Poses = poses;
                return bodyPoses;
            }

            internal static IsohandPose ReadIsohandPose(BinaryReader reader)
            {
                var hand = new IsohandPose();
                // IsValid does not decide whether rotations are present; the count-prefixed
                // rotation array follows either way.
                hand.IsValid = reader.ReadBoolean();
                ulong count = ReadCount(reader, 16);
                var rotations = new Quaternion[count];
                for (ulong i = 0; i < count; i++)
                {
                    rotations[i] = ReadQuaternion(reader);
                }
                hand.Rotations = rotations;
                return hand;
            }

            internal static FingerPoses ReadFingerPoses(BinaryReader reader)
            {
                var fingerPoses = new FingerPoses();
                fingerPoses.FrameRate = ReadFrameRate(reader);
                ulong count = reader.ReadUInt64();
                var poses = new List<(int Tick, IsohandPose Left, IsohandPose Right)>();
                for (ulong i = 0; i < count; i++)
                {
                    // Each entry holds a tick and two hand poses, left before right.
                    int tick = reader.ReadInt32();
                    IsohandPose left = ReadIsohandPose(reader);
                    IsohandPose right = ReadIsohandPose(reader);
                    poses.Add((tick, left, right));
                }
                fingerPoses.Poses = poses;
                return fingerPoses;
            }

            internal static VideoAnimation ReadVideo(BinaryReader reader)
            {
                var video = new VideoAnimation();
                // The calibration status and duration are ints that come before the two camera
                // matrices.
                video.CalibrationStatus = (VideoCalibrationStatus)reader.ReadInt32();
                video.Duration = reader.ReadInt32();
                // Both matrices are stored row by row as 8-byte doubles: 16 values (128 bytes) for
                // the extrinsics and 12 values (96 bytes) for the intrinsics, with the frame rate
                // between them.
                var extrinsics = new ExtrinsicsMatrix();
                extrinsics.M00 = reader.ReadDouble();
                extrinsics.M01 = reader.ReadDouble();
                extrinsics.M02 = reader.ReadDouble();
                extrinsics.M03 = reader.ReadDouble();
                extrinsics.M10 = reader.ReadDouble();
                extrinsics.M11 = reader.ReadDouble();
                extrinsics.M12 = reader.ReadDouble();
                extrinsics.M13 = reader.ReadDouble();
                extrinsics.M20 = reader.ReadDouble();
                extrinsics.M21 = reader.ReadDouble();
                extrinsics.M22 = reader.ReadDouble();
                extrinsics.M23 = reader.ReadDouble();
                extrinsics.M30 = reader.ReadDouble();
                extrinsics.M31 = reader.ReadDouble();
                extrinsics.M32 = reader.ReadDouble();
                extrinsics.M33 = reader.ReadDouble();
                video.ExtrinsicsMatrix = extrinsics;
                video.FrameRate = ReadFrameRate(reader);
                var intrinsics = new IntrinsicMatrix();
                intrinsics.M00 = reader.ReadDouble();
                intrinsics.M01 = reader.ReadDouble();
                intrinsics.M02 = reader.ReadDouble();
                intrinsics.M03 = reader.ReadDouble();
                intrinsics.M10 = reader.ReadDouble();
                intrinsics.M11 = reader.ReadDouble();
                intrinsics.M12 = reader.ReadDouble();
                intrinsics.M13 = reader.ReadDouble();
                intrinsics.M20 = reader.ReadDouble();
                intrinsics.M21 = reader.ReadDouble();
                intrinsics.M22 = reader.ReadDouble();
                intrinsics.M23 = reader.ReadDouble();
                video.IntrinsicMatrix = intrinsics;
                // Read nullable Mocap
                if (reader.ReadBoolean())
                {
                    // Mocap uses the same BodyPoses format as the bundle's NoisyBody.
                    video.Mocap = ReadBodyPoses(reader);
                }
                else
                {
                    video.Mocap = null;
                }
                // These trailing scalars follow Mocap whether or not it was present.
                video.Muted = reader.ReadBoolean();
                video.OriginalHeight = reader.ReadInt32();
                video.OriginalWidth = reader.ReadInt32();
                video.Path = reader.ReadString();
                video.SyncOffset = reader.ReadInt32();
                video.Transformation = (VideoTransformation)reader.ReadInt32();
                return video;
            }

            internal static AnimationBundle ReadAnimationBundle(BinaryReader reader, bool copyKeyframes)
            {
                var bundle = new AnimationBundle();
                // The conditional expression reads the flag first, so a false flag consumes
                // nothing further for that member. Each optional member below works the same way.
                bundle.Audio = reader.ReadBoolean() ? ReadAudio(reader) : null;
                bundle.CleanBody = reader.ReadBoolean() ? ReadHumanAnimation(reader, copyKeyframes) : null;
                bundle.FootContacts = reader.ReadBoolean() ? ReadFootContacts(reader) : null;
                // The four interval lists have no presence flag; an empty list still occupies its
                // 8-byte zero count.
                bundle.HasCleanedBody = ReadIntervals(reader);
                bundle.HasSmoothedBody = ReadIntervals(reader);
                bundle.HasSmoothedFace = ReadIntervals(reader);
                bundle.HasSmoothedFingers = ReadIntervals(reader);
                bundle.HasWristTracking = reader.ReadBoolean();
                // LipSync wraps only a blend-shape dictionary, so its flag is followed directly by
                // the dictionary's count.
                if (reader.ReadBoolean())
                {
                    var lipSync = new LipSyncAnimation();
                    lipSync.BlendShapes = ReadBlendShapeCurves(reader, copyKeyframes);
                    bundle.LipSync = lipSync;
                }
                else
                {
                    bundle.LipSync = null;
                }
                bundle.NoisyBody = reader.ReadBoolean() ? ReadBodyPoses(reader) : null;
                bundle.NoisyFingers = reader.ReadBoolean() ? ReadFingerPoses(reader) : null;
                bundle.SmoothedFace = reader.ReadBoolean() ? ReadFaceAnimation(reader, copyKeyframes) : null;
                bundle.SmoothedHuman = reader.ReadBoolean() ? ReadHumanAnimation(reader, copyKeyframes) : null;
                bundle.Video = reader.ReadBoolean() ? ReadVideo(reader) : null;
                return bundle;
            }

            internal static Take ReadTake(BinaryReader reader, bool copyKeyframes)
            {
                var take = new Take();
                // The bundle comes first in a take, before any of the take's scalar fields.
                take.AnimationBundle = ReadAnimationBundle(reader, copyKeyframes);
                // CalibrationTakeReferenceId, In, BrilemexId and Out are nullable ints, each with
                // its own presence flag.
                take.CalibrationTakeReferenceId = ReadNullableInt32(reader);
                take.CurrentTime = reader.ReadSingle();
                take.Id = reader.ReadInt32();
                take.In = ReadNullableInt32(reader);
                take.IsPose = reader.ReadBoolean();
                take.BrilemexId = ReadNullableInt32(reader);
                take.Name = reader.ReadString();
                take.Out = ReadNullableInt32(reader);
                take.Visible = reader.ReadBoolean();
                return take;
            }

            internal static Pose ReadPose(BinaryReader reader)
            {
                // C# evaluates arguments left to right, so the position (12 bytes) is read before
                // the rotation (16 bytes).
                return new Pose(ReadVector3(reader), ReadQuaternion(reader));
            }

            /// <summary>
            /// The body pose (position, rotation, muscles) comes first, then the four effector
            /// poses in name order: left foot, left hand, right foot, right hand.
            /// </summary>
            internal static FullHumanPose ReadFullHumanPose(BinaryReader reader)
            {
                var pose = new FullHumanPose();
                pose.body.bodyPosition = ReadVector3(reader);
                pose.body.bodyRotation = ReadQuaternion(reader);
                // Muscles are a count-prefixed float array, so their number comes from the data
                // rather than from a fixed muscle count.
                pose.body.muscles = ReadSingles(reader);
                pose.leftFoot = ReadPose(reader);
                pose.leftHand = ReadPose(reader);
                pose.rightFoot = ReadPose(reader);
                pose.rightHand = ReadPose(reader);
                return pose;
            }

            internal static SalientAnimation ReadSalientAnimation(BinaryReader reader)
            {
                var salient = new SalientAnimation();
                ulong count = reader.ReadUInt64();
                var poses = new List<SalientPose>();
                for (ulong i = 0; i < count; i++)
                {
                    var pose = new SalientPose();
                    // Read nullable EditedPose
                    if (reader.ReadBoolean())
                    {
                        // An absent EditedPose consumes only the flag byte; Frame and Type follow
                        // either way.
                        pose.EditedPose = ReadFullHumanPose(reader);
                    }
                    else
                    {
                        pose.EditedPose = null;
                    }
                    pose.Frame = reader.ReadInt32();
                    pose.Type = (KeyType)reader.ReadInt32();
                    poses.Add(pose);
                }
                salient.Poses = poses;
                // The region type is stored after the pose list, not before it.
                salient.Type = (SalientRegion)reader.ReadInt32();
                return salient;
            }

            internal static ReachAnimation ReadReachAnimation(BinaryReader reader)
            {
                var reach = new ReachAnimation();
                ulong count = reader.ReadUInt64();
                var intervals = new List<IntervalWithTransition>();
                for (ulong i = 0; i < count; i++)
                {
                    // Each interval is four floats (16 bytes), unlike Interval's int frame bounds.
                    var interval = new IntervalWithTransition()
                    {
                        From = reader.ReadSingle(),
                        To = reader.ReadSingle(),
                        TransitionFrom = reader.ReadSingle(),
                        TransitionTo = reader.ReadSingle(),
                    };
                    intervals.Add(interval);
                }
                reach.Intervals = intervals;
                // The reach target int follows the whole interval list.
                reach.Target = (ReachTarget)reader.ReadInt32();
                return reach;
            }

            internal static Clip ReadClip(BinaryReader reader)
            {
                var clip = new Clip();
                // Begin, CroppedEnd and CroppedStart are ints stored before the group id list.
                clip.Begin = reader.ReadInt32();
                clip.CroppedEnd = reader.ReadInt32();
                clip.CroppedStart = reader.ReadInt32();
                // Read GroupIds
                ulong groupCount = reader.ReadUInt64();
                // Group ids are plain 4-byte ints after an 8-byte count.
                var groupIds = new List<int>();
                for (ulong i = 0; i < groupCount; i++)
                {
                    groupIds.Add(reader.ReadInt32());
                }
                clip.GroupIds = groupIds;
                clip.Id = reader.ReadInt32();
                clip.IsPose = reader.ReadBoolean();
                clip.BrilemexId = ReadNullableInt32(reader);
                clip.Name = reader.ReadString();
                clip.PositionOffset = ReadVector3(reader);
                // Read ReachAnimations
                ulong reachCount = reader.ReadUInt64();
                var reachAnimations = new List<ReachAnimation>();
                for (ulong i = 0; i < reachCount; i++)
                {
                    reachAnimations.Add(ReadReachAnimation(reader));
                }
                clip.ReachAnimations = reachAnimations;
                // Read RecordingSettings
                var settings = new RecordingSettings();
                settings.Audio = reader.ReadBoolean();
                settings.Facial = reader.ReadBoolean();
                // HumanBones is stored as one byte per bone. BlockCopy moves the bytes into the
                // bool array byte for byte, because each bool there occupies one byte.
                ulong boneCount = ReadCount(reader, 1);
                var humanBones = new bool[boneCount];
                byte[] boneBytes = reader.ReadBytes((int)boneCount);
                // A short read means the bone bytes were truncated, as in ReadSingles.
                if (boneBytes.Length != (int)boneCount)
                {
                    throw new EndOfStreamException();
                }
                Buffer.BlockCopy(boneBytes, 0, humanBones, 0, (int)boneCount);
                settings.HumanBones = humanBones;
                clip.RecordingSettings = settings;
                // RestingFaceBlendShapes is a count-prefixed float array read in one block.
                clip.RestingFaceBlendShapes = ReadSingles(reader);
                clip.RotationOffset = ReadVector3(reader);
                // The four salient tracks follow in body, face, left fingers, right fingers order.
                clip.SalientBody = ReadSalientAnimation(reader);
                clip.SalientFace = ReadSalientAnimation(reader);
                clip.SalientLeftFingers = ReadSalientAnimation(reader);
                clip.SalientRightFingers = ReadSalientAnimation(reader);
                // Read AvatarPoseOffsets
                ulong offsetCount = reader.ReadUInt64();
                var offsets = new Dictionary<int, List<EulerRotation>>();
                for (ulong i = 0; i < offsetCount; i++)
                {
                    // Each key maps to a list of 24-byte Euler rotations: three floats followed by
                    // the order, system and unit ints. A repeated key makes Dictionary.Add throw
                    // ArgumentException.
                    int key = reader.ReadInt32();
                    ulong rotationCount = reader.ReadUInt64();
                    var rotations = new List<EulerRotation>();
                    for (ulong j = 0; j < rotationCount; j++)
                    {
                        var rotation = new EulerRotation()
                        {
                            X = reader.ReadSingle(),
                            Y = reader.ReadSingle(),
                            Z = reader.ReadSingle(),
                            Order = (RotationOrder)reader.ReadInt32(),
                            System = (CoordinateSystem)reader.ReadInt32(),
                            Unit = (RotationUnit)reader.ReadInt32(),
                        };
                        rotations.Add(rotation);
                    }
                    offsets.Add(key, rotations);
                }
                clip.AvatarPoseOffsets = offsets;
                // These five trailing fields are always present and close the clip record.
                clip.TakeReferenceId = reader.ReadInt32();
                clip.TransitionDuration = reader.ReadSingle();
                clip.ReachDuration = reader.ReadSingle();
                clip.ReleaseDuration = reader.ReadSingle();
                clip.IsCurveFittingEnabled = reader.ReadBoolean();
                return clip;
            }

            internal static Track ReadTrack(BinaryReader reader)
            {
                var track = new Track();
                ulong clipCount = reader.ReadUInt64();
                var clips = new List<Clip>();
                for (ulong i = 0; i < clipCount; i++)
                {
                    // Clips are read in full one after another, so a single misread field in a
                    // clip shifts every following clip.
                    clips.Add(ReadClip(reader));
                }
                track.Clips = clips;
                // Ten one-byte boolean flags follow the clip list, in the order assigned below.
                track.Locked = reader.ReadBoolean();
                track.Name = reader.ReadString();
                track.ReachTracksExpanded = reader.ReadBoolean();
                track.SalientBodyExpanded = reader.ReadBoolean();
                track.SalientFaceExpanded = reader.ReadBoolean();
                track.SalientLeftHandExpanded = reader.ReadBoolean();
                track.SalientRightHandExpanded = reader.ReadBoolean();
                track.Sampling = reader.ReadBoolean();
                track.SamplingClean = reader.ReadBoolean();
                track.SamplingAudio = reader.ReadBoolean();
                track.Visible = reader.ReadBoolean();
                return track;
            }

            internal static Timeline ReadTimeline(BinaryReader reader)
            {
                var timeline = new Timeline();
                // Read Annotations
                ulong annotationCount = reader.ReadUInt64();
                var annotations = new List<Annotation>();
                for (ulong i = 0; i < annotationCount; i++)
                {
                    // An annotation is a frame int, a list of polylines and a message string.
                    var annotation = new Annotation();
                    annotation.Frame = reader.ReadInt32();
                    // The minimum of 8 bytes per line is used because each line is itself an
                    // 8-byte point count, even when it is empty.
                    ulong lineCount = ReadCount(reader, 8);
                    var lines = new Vector2[lineCount][];
                    for (ulong j = 0; j < lineCount; j++)
                    {
                        // Points are Vector2 values of 8 bytes each.
                        ulong pointCount = ReadCount(reader, 8);
                        var points = new Vector2[pointCount];
                        for (ulong k = 0; k < pointCount; k++)
                        {
                            points[k] = ReadVector2(reader);
                        }
                        lines[j] = points;
                    }
                    annotation.Lines = lines;
                    annotation.Message = reader.ReadString();
                    annotations.Add(annotation);
                }
                timeline.Annotations = annotations;
                // CurrentTime, In and Out sit between the annotations and the tracks.
                timeline.CurrentTime = reader.ReadSingle();
                timeline.In = ReadNullableInt32(reader);
                timeline.Out = ReadNullableInt32(reader);
                // Read Tracks
                ulong trackCount = reader.ReadUInt64();
                var tracks = new List<Track>();
                for (ulong i = 0; i < trackCount; i++)
                {
                    // Tracks are the last part of the timeline; the project's final texture list
                    // follows them in the stream.
                    tracks.Add(ReadTrack(reader));
                }
                timeline.Tracks = tracks;
                return timeline;
            }
        }
    }
}
