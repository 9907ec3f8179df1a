/*
 * Loads and saves project files. Deserialize reads the leading version and sends the rest of the
 * stream to that version's reader. It then walks the Upgrade chain one version at a time until it
 * reaches the current SerializedProject. WriteToFile always writes the newest version through
 * CurrentFormat. CurrentFormat's reader uses the V46 reader for shared parts and upgrades each
 * part. Its writer must emit fields in exactly the order ReadProject consumes them, because the
 * stream names no field. Sequence lengths are UInt64 counts, and optional values follow a Boolean
 * presence flag on both sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Brilemex.Serialization;
using UnityEngine;
using SerializedBrilemex = Brilemex.Serialization.Brilemex;
using V46 = Brilemex.Serialization.V46;
using V46ProjectReader = Brilemex.Cb153fc7c1394484e4a781085f4ae1f0d557efe69bc2ec0c78d694492269d1198.V46ProjectReader;

namespace Brilemex {

	/// <summary>
	/// A project file is an Int32 format version followed by the project of that version, written
	/// back to back as its reader reads it. Files of version <see cref="DefaultCount"/> hold the
	/// current model in the V46 layout (properties in name order, UInt64 counts, a flag before each
	/// optional value), carried forward to the current classes.
	/// </summary>
	public static partial class ProjectDeserializer {
		/// <summary>
		/// Reads the version, hands the rest of the file to that version's reader and upgrades the
		/// result step by step to the current model. Throws for a version with no reader and for a
		/// file that ends early or has bytes left over.
		/// </summary>
		public static SerializedProject Deserialize(string path) {
			// Disposing the BinaryReader at the end of the block also closes the FileStream it
			// wraps.
			using (var reader = new BinaryReader(File.OpenRead(path))) {
				// The Int32 is read little-endian. A file shorter than four bytes throws
				// EndOfStreamException here.
				int version = reader.ReadInt32();
				// Read returns the version's own model type as an object. Upgrade therefore needs
				// the same version number to know which cast to apply first.
				SerializedProject project = Upgrade(version, Read(version, reader));
				// Each reader stops after its last field, so leftover bytes mean the layout did
				// not match the stated version. One trailing byte gives "Project file has 1 unread
				// bytes."
				if (reader.BaseStream.Position != reader.BaseStream.Length) {
					throw new InvalidDataException($"Project file has {reader.BaseStream.Length - reader.BaseStream.Position} unread bytes.");
				}
				return project;
			}
		}

		/// <summary>
		/// Writes the project as version <see cref="DefaultCount"/>. An existing file is replaced
		/// only when overwrite is true; otherwise it is left as it is and this throws.
		/// </summary>
		public static void WriteToFile(SerializedProject project, string path, bool overwrite) {
			// FileMode.Create truncates an existing file. FileMode.CreateNew throws IOException
			// when the path exists, before anything is written.
			using (var writer = new BinaryWriter(new FileStream(path, overwrite ? FileMode.Create : FileMode.CreateNew))) {
				// The version goes first, so Deserialize sends files saved here to
				// CurrentFormat.ReadProject.
				writer.Write(DefaultCount);
				CurrentFormat.Write(writer, project);
			}
		}

		/// <summary>
		/// Only the versions listed here have readers. Others, such as 7, 9, 10 and 13, appear only
		/// as steps of Upgrade, reached from an earlier version.
		/// </summary>
		private static object Read(int version, BinaryReader reader) {
			switch (version) {
				case 1: return ReadProjectV1(reader);
				case 2: return ReadProjectV2(reader);
				case 3: return ReadProjectV3(reader);
				case 4: return ReadProjectV4(reader);
				case 5: return ReadProjectV5(reader);
				case 6: return ReadProjectV6(reader);
				case 8: return ReadProjectV8(reader);
				case 11: return ReadProjectV11(reader);
				case 12: return ReadProjectV12(reader);
				case 14: return ReadProjectV14(reader);
				case 15: return ReadProjectV15(reader);
				case 16: return ReadProjectV16(reader);
				case 17: return ReadProjectV17(reader);
				case 20: return ReadProjectV20(reader);
				case 24: return ReadProjectV24(reader);
				case 27: return ReadProjectV27(reader);
				case 28: return ReadProjectV28(reader);
				case 29: return ReadProjectV29(reader);
				case 30: return ReadProjectV30(reader);
				case 31: return ReadProjectV31(reader);
				case 32: return ReadProjectV32(reader);
				case 36: return ReadProjectV36(reader);
				case 38: return ReadProjectV38(reader);
				// Version 46 files are parsed by the entry point in the namespace that also holds
				// V46ProjectReader. It yields the V46 model that Upgrade's case 46 casts to.
				case 46: return Cb153fc7c1394484e4a781085f4ae1f0d557efe69bc2ec0c78d694492269d1198.Mbed093c7a55c450f9129b14aa90a739d6c3ec2b0a5303606cfecf6851fd57db6(reader);
				// DefaultCount is a constant, which is why it can serve as a case label. Its
				// reader already builds the current model.
				case DefaultCount: return CurrentFormat.ReadProject(reader);
				// An unknown version throws before any upgrade runs, and the rest of the file is
				// left unread.
				default: throw new NotSupportedException($"Project file version {version} has no reader.");
			}
		}

		/// <summary>
		/// Each case converts one version's model into the next and falls through with goto, so a
		/// file of version N passes every later step. Example: version 38 runs the upgrades to V39
		/// through V46, eight steps, and then SerializedProject.Upgrade, nine in all.
		/// </summary>
		private static SerializedProject Upgrade(int version, object project) {
			switch (version) {
				// Each cast needs the object to be exactly the previous version's type. If the
				// version and the object disagree, the cast throws InvalidCastException.
				case 1: project = global::Brilemex.Serialization.V2.SerializedProject.Upgrade((global::Brilemex.Serialization.V1.SerializedProject)project); goto case 2;
				case 2: project = global::Brilemex.Serialization.V3.SerializedProject.Upgrade((global::Brilemex.Serialization.V2.SerializedProject)project); goto case 3;
				case 3: project = global::Brilemex.Serialization.V4.SerializedProject.Upgrade((global::Brilemex.Serialization.V3.SerializedProject)project); goto case 4;
				case 4: project = global::Brilemex.Serialization.V5.SerializedProject.Upgrade((global::Brilemex.Serialization.V4.SerializedProject)project); goto case 5;
				case 5: project = global::Brilemex.Serialization.V6.SerializedProject.Upgrade((global::Brilemex.Serialization.V5.SerializedProject)project); goto case 6;
				case 6: project = global::Brilemex.Serialization.V7.SerializedProject.Upgrade((global::Brilemex.Serialization.V6.SerializedProject)project); goto case 7;
				case 7: project = global::Brilemex.Serialization.V8.SerializedProject.Upgrade((global::Brilemex.Serialization.V7.SerializedProject)project); goto case 8;
				case 8: project = global::Brilemex.Serialization.V9.SerializedProject.Upgrade((global::Brilemex.Serialization.V8.SerializedProject)project); goto case 9;
				case 9: project = global::Brilemex.Serialization.V10.SerializedProject.Upgrade((global::Brilemex.Serialization.V9.SerializedProject)project); goto case 10;
				case 10: project = global::Brilemex.Serialization.V11.SerializedProject.Upgrade((global::Brilemex.Serialization.V10.SerializedProject)project); goto case 11;
				case 11: project = global::Brilemex.Serialization.V12.SerializedProject.Upgrade((global::Brilemex.Serialization.V11.SerializedProject)project); goto case 12;
				case 12: project = global::Brilemex.Serialization.V13.SerializedProject.Upgrade((global::Brilemex.Serialization.V12.SerializedProject)project); goto case 13;
				case 13: project = global::Brilemex.Serialization.V14.SerializedProject.Upgrade((global::Brilemex.Serialization.V13.SerializedProject)project); goto case 14;
				case 14: project = global::Brilemex.Serialization.V15.SerializedProject.Upgrade((global::Brilemex.Serialization.V14.SerializedProject)project); goto case 15;
				case 15: project = global::Brilemex.Serialization.V16.SerializedProject.Upgrade((global::Brilemex.Serialization.V15.SerializedProject)project); goto case 16;
				case 16: project = global::Brilemex.Serialization.V17.SerializedProject.Upgrade((global::Brilemex.Serialization.V16.SerializedProject)project); goto case 17;
				case 17: project = global::Brilemex.Serialization.V18.SerializedProject.Upgrade((global::Brilemex.Serialization.V17.SerializedProject)project); goto case 18;
				case 18: project = global::Brilemex.Serialization.V19.SerializedProject.Upgrade((global::Brilemex.Serialization.V18.SerializedProject)project); goto case 19;
				case 19: project = global::Brilemex.Serialization.V20.SerializedProject.Upgrade((global::Brilemex.Serialization.V19.SerializedProject)project); goto case 20;
				case 20: project = global::Brilemex.Serialization.V21.SerializedProject.Upgrade((global::Brilemex.Serialization.V20.SerializedProject)project); goto case 21;
				case 21: project = global::Brilemex.Serialization.V22.SerializedProject.Upgrade((global::Brilemex.Serialization.V21.SerializedProject)project); goto case 22;
				case 22: project = global::Brilemex.Serialization.V23.SerializedProject.Upgrade((global::Brilemex.Serialization.V22.SerializedProject)project); goto case 23;
				case 23: project = global::Brilemex.Serialization.V24.SerializedProject.Upgrade((global::Brilemex.Serialization.V23.SerializedProject)project); goto case 24;
				case 24: project = global::Brilemex.Serialization.V25.SerializedProject.Upgrade((global::Brilemex.Serialization.V24.SerializedProject)project); goto case 25;
				case 25: project = global::Brilemex.Serialization.V26.SerializedProject.Upgrade((global::Brilemex.Serialization.V25.SerializedProject)project); goto case 26;
				case 26: project = global::Brilemex.Serialization.V27.SerializedProject.Upgrade((global::Brilemex.Serialization.V26.SerializedProject)project); goto case 27;
				case 27: project = global::Brilemex.Serialization.V28.SerializedProject.Upgrade((global::Brilemex.Serialization.V27.SerializedProject)project); goto case 28;
				case 28: project = global::Brilemex.Serialization.V29.SerializedProject.Upgrade((global::Brilemex.Serialization.V28.SerializedProject)project); goto case 29;
				case 29: project = global::Brilemex.Serialization.V30.SerializedProject.Upgrade((global::Brilemex.Serialization.V29.SerializedProject)project); goto case 30;
				case 30: project = global::Brilemex.Serialization.V31.SerializedProject.Upgrade((global::Brilemex.Serialization.V30.SerializedProject)project); goto case 31;
				case 31: project = global::Brilemex.Serialization.V32.SerializedProject.Upgrade((global::Brilemex.Serialization.V31.SerializedProject)project); goto case 32;
				case 32: project = global::Brilemex.Serialization.V33.SerializedProject.Upgrade((global::Brilemex.Serialization.V32.SerializedProject)project); goto case 33;
				case 33: project = global::Brilemex.Serialization.V34.SerializedProject.Upgrade((global::Brilemex.Serialization.V33.SerializedProject)project); goto case 34;
				case 34: project = global::Brilemex.Serialization.V35.SerializedProject.Upgrade((global::Brilemex.Serialization.V34.SerializedProject)project); goto case 35;
				case 35: project = global::Brilemex.Serialization.V36.SerializedProject.Upgrade((global::Brilemex.Serialization.V35.SerializedProject)project); goto case 36;
				case 36: project = global::Brilemex.Serialization.V37.SerializedProject.Upgrade((global::Brilemex.Serialization.V36.SerializedProject)project); goto case 37;
				case 37: project = global::Brilemex.Serialization.V38.SerializedProject.Upgrade((global::Brilemex.Serialization.V37.SerializedProject)project); goto case 38;
				case 38: project = global::Brilemex.Serialization.V39.SerializedProject.Upgrade((global::Brilemex.Serialization.V38.SerializedProject)project); goto case 39;
				case 39: project = global::Brilemex.Serialization.V40.SerializedProject.Upgrade((global::Brilemex.Serialization.V39.SerializedProject)project); goto case 40;
				case 40: project = global::Brilemex.Serialization.V41.SerializedProject.Upgrade((global::Brilemex.Serialization.V40.SerializedProject)project); goto case 41;
				case 41: project = global::Brilemex.Serialization.V42.SerializedProject.Upgrade((global::Brilemex.Serialization.V41.SerializedProject)project); goto case 42;
				case 42: project = global::Brilemex.Serialization.V43.SerializedProject.Upgrade((global::Brilemex.Serialization.V42.SerializedProject)project); goto case 43;
				case 43: project = global::Brilemex.Serialization.V44.SerializedProject.Upgrade((global::Brilemex.Serialization.V43.SerializedProject)project); goto case 44;
				case 44: project = global::Brilemex.Serialization.V45.SerializedProject.Upgrade((global::Brilemex.Serialization.V44.SerializedProject)project); goto case 45;
				case 45: project = global::Brilemex.Serialization.V46.SerializedProject.Upgrade((global::Brilemex.Serialization.V45.SerializedProject)project); goto case 46;
				// The chain ends by converting the V46 model into the current SerializedProject.
				case 46: return SerializedProject.Upgrade((V46.SerializedProject)project);
				// A version with no case here is returned as it is. The cast throws
				// InvalidCastException if Read produced a different type.
				default: return (SerializedProject)project;
			}
		}

		/// <summary>
		/// Reads and writes the current model. Parts laid out as in V46 are read by the V46 reader
		/// and upgraded; the writer writes every part in the order the reader reads it.
		/// </summary>
		private static class CurrentFormat {
			/// <summary>
			/// Compares Keyframe's in-memory size with the 28 bytes the writer emits for each key:
			/// seven 4-byte values (time, value, two tangents, weighted mode, two weights). The
			/// result is passed to the V46 curve readers below.
			/// </summary>
			private static readonly bool CopyKeyframes = Unsafe.SizeOf<Keyframe>() == 28;

			/// <summary>
			/// Fields are read in the order Write(BinaryWriter, SerializedProject) writes them.
			/// Changing one side without the other shifts every later field.
			/// </summary>
			internal static SerializedProject ReadProject(BinaryReader reader) {
				var result = new SerializedProject();
				// A false flag leaves DirectionalLight null. A true flag is followed by Active,
				// position, rotation and scale.
				if (reader.ReadBoolean()) {
					result.DirectionalLight = new SerializableDirectionalLight {
						Active = reader.ReadBoolean(),
						Position = V46ProjectReader.ReadVector3(reader),
						Rotation = V46ProjectReader.ReadQuaternion(reader),
						Scale = V46ProjectReader.ReadVector3(reader)
					};
				}
				result.FrameRate = FrameRate.Upgrade(V46ProjectReader.ReadFrameRate(reader));
				result.LastSavedByApplicationName = reader.ReadString();
				result.LastSavedTimestamp = reader.ReadString();
				// Each Brilemex entry is read in the V46 layout and upgraded to the current
				// serialized type.
				result.Brilemexs = ReadList(reader, r => SerializedBrilemex.Upgrade(V46ProjectReader.ReadBrilemex(r)));
				result.NextAvailableTakeNumber = reader.ReadInt32();
				result.NextPrimeColor = reader.ReadInt32();
				// Skybox and 2D textures are read as a list by the V46 reader, not by ReadList,
				// and each element is upgraded.
				result.SkyboxTextures = V46ProjectReader.ReadMeshesFromTexture(reader).Select(MeshFromTexture.Upgrade).ToList();
				result.Takes = ReadList(reader, ReadTake);
				result.Timeline = ReadTimeline(reader);
				result.TwoDimensionalTexture = V46ProjectReader.ReadMeshesFromTexture(reader).Select(MeshFromTexture.Upgrade).ToList();
				return result;
			}

			/// <summary>
			/// The UInt64 count comes first, and zero gives an empty list. The list is not presized
			/// from the count, so a corrupt huge count fails in the element reads, not in one large
			/// allocation.
			/// </summary>
			private static List<T> ReadList<T>(BinaryReader reader, Func<BinaryReader, T> read) {
				ulong count = reader.ReadUInt64();
				var list = new List<T>();
				for (ulong i = 0; i < count; i++) {
					list.Add(read(reader));
				}
				return list;
			}

			/// <summary>
			/// The animation bundle comes first, then the take's own fields, mirroring
			/// Write(BinaryWriter, Take).
			/// </summary>
			private static Take ReadTake(BinaryReader reader) {
				var take = new Take();
				take.AnimationBundle = ReadAnimationBundle(reader);
				// Nullable ids are written by Write(BinaryWriter, int?) as a flag, plus the value
				// when one is set.
				take.CalibrationTakeReferenceId = V46ProjectReader.ReadNullableInt32(reader);
				take.CurrentTime = reader.ReadSingle();
				take.Id = reader.ReadInt32();
				take.In = V46ProjectReader.ReadNullableInt32(reader);
				take.IsPose = reader.ReadBoolean();
				take.BrilemexId = V46ProjectReader.ReadNullableInt32(reader);
				take.Name = reader.ReadString();
				take.Out = V46ProjectReader.ReadNullableInt32(reader);
				take.Visible = reader.ReadBoolean();
				return take;
			}

			private static AnimationBundle ReadAnimationBundle(BinaryReader reader) {
				var bundle = new AnimationBundle();
				// Audio, LipSync and Video are optional. A false flag leaves the part null, and
				// nothing more is read for it.
				bundle.Audio = reader.ReadBoolean() ? AudioClipAnimation.Upgrade(V46ProjectReader.ReadAudio(reader)) : null;
				bundle.Body = ReadBody(reader);
				// Face and FootContacts have no presence flag and are always read.
				bundle.Face = FaceAnimation.Upgrade(V46ProjectReader.ReadFaceAnimation(reader, CopyKeyframes));
				bundle.FootContacts = FootContactAnimation.Upgrade(V46ProjectReader.ReadFootContacts(reader));
				// Lip sync holds only blend-shape curves, read with the same routine as the blend
				// shapes written by the dictionary overload.
				bundle.LipSync = reader.ReadBoolean() ? new LipSyncAnimation { BlendShapes = ReadBlendShapes(reader) } : null;
				bundle.Video = reader.ReadBoolean() ? ReadVideo(reader) : null;
				return bundle;
			}

			/// <summary>
			/// Used for both a take's body and a video's preview, which share one layout.
			/// </summary>
			private static BodyAnimation ReadBody(BinaryReader reader) {
				return BodyAnimation.Upgrade(V46ProjectReader.ReadHumanAnimation(reader, CopyKeyframes));
			}

			private static Dictionary<FaceBlendShape, AnimationCurve> ReadBlendShapes(BinaryReader reader) {
				// Integer keys are cast to FaceBlendShape without a range check. A repeated key
				// makes ToDictionary throw ArgumentException.
				return V46ProjectReader.ReadBlendShapeCurves(reader, CopyKeyframes).ToDictionary(p => (FaceBlendShape)p.Key, p => p.Value);
			}

			/// <summary>
			/// The order matches Write(BinaryWriter, VideoAnimation): status, duration, 16
			/// extrinsic doubles, frame rate, 12 intrinsic doubles, optional mocap, then the
			/// remaining fields.
			/// </summary>
			private static VideoAnimation ReadVideo(BinaryReader reader) {
				var video = new VideoAnimation();
				video.CalibrationStatus = (VideoCalibrationStatus)reader.ReadInt32();
				video.Duration = reader.ReadInt32();
				// The extrinsic matrix is stored row by row as 16 doubles, M00 through M33, with
				// no count.
				video.ExtrinsicsMatrix = new ExtrinsicsMatrix {
					M00 = reader.ReadDouble(), M01 = reader.ReadDouble(), M02 = reader.ReadDouble(), M03 = reader.ReadDouble(),
					M10 = reader.ReadDouble(), M11 = reader.ReadDouble(), M12 = reader.ReadDouble(), M13 = reader.ReadDouble(),
					M20 = reader.ReadDouble(), M21 = reader.ReadDouble(), M22 = reader.ReadDouble(), M23 = reader.ReadDouble(),
					M30 = reader.ReadDouble(), M31 = reader.ReadDouble(), M32 = reader.ReadDouble(), M33 = reader.ReadDouble()
				};
				video.FrameRate = FrameRate.Upgrade(V46ProjectReader.ReadFrameRate(reader));
				// The intrinsic matrix has three rows of four, so 12 doubles follow the frame
				// rate.
				video.IntrinsicMatrix = new IntrinsicMatrix {
					M00 = reader.ReadDouble(), M01 = reader.ReadDouble(), M02 = reader.ReadDouble(), M03 = reader.ReadDouble(),
					M10 = reader.ReadDouble(), M11 = reader.ReadDouble(), M12 = reader.ReadDouble(), M13 = reader.ReadDouble(),
					M20 = reader.ReadDouble(), M21 = reader.ReadDouble(), M22 = reader.ReadDouble(), M23 = reader.ReadDouble()
				};
				video.Mocap = reader.ReadBoolean() ? BodyPoses.Upgrade(V46ProjectReader.ReadBodyPoses(reader)) : null;
				video.Muted = reader.ReadBoolean();
				video.OriginalHeight = reader.ReadInt32();
				video.OriginalWidth = reader.ReadInt32();
				video.Path = reader.ReadString();
				video.Preview = ReadBody(reader);
				video.SyncOffset = reader.ReadInt32();
				// Enums are stored as their Int32 value and cast back without a check, so an
				// unknown number yields an undefined enum value.
				video.Transformation = (VideoTransformation)reader.ReadInt32();
				return video;
			}

			private static Timeline ReadTimeline(BinaryReader reader) {
				var timeline = new Timeline();
				// Each annotation's Lines is a counted list of polylines, and each polyline is a
				// counted list of Vector2 points. Example: one line of three points is the count
				// 1, the count 3, then three pairs of floats.
				timeline.Annotations = ReadList(reader, r => new Annotation {
					Frame = r.ReadInt32(),
					Lines = ReadList(r, l => ReadList(l, V46ProjectReader.ReadVector2).ToArray()).ToArray(),
					Message = r.ReadString()
				});
				timeline.CurrentTime = reader.ReadSingle();
				timeline.In = V46ProjectReader.ReadNullableInt32(reader);
				timeline.Out = V46ProjectReader.ReadNullableInt32(reader);
				timeline.Tracks = ReadList(reader, ReadTrack);
				return timeline;
			}

			private static Track ReadTrack(BinaryReader reader) {
				var track = new Track();
				// Clips are read in the V46 layout and upgraded one at a time.
				track.Clips = ReadList(reader, r => Clip.Upgrade(V46ProjectReader.ReadClip(r)));
				track.Locked = reader.ReadBoolean();
				track.Name = reader.ReadString();
				// The eight flags after the name come in the fixed order the writer uses. A new
				// flag has to be added at the same place on both sides.
				track.ReachTracksExpanded = reader.ReadBoolean();
				track.SalientBodyExpanded = reader.ReadBoolean();
				track.SalientFaceExpanded = reader.ReadBoolean();
				track.SalientLeftHandExpanded = reader.ReadBoolean();
				track.SalientRightHandExpanded = reader.ReadBoolean();
				track.Sampling = reader.ReadBoolean();
				track.SamplingAudio = reader.ReadBoolean();
				track.Visible = reader.ReadBoolean();
				return track;
			}

			/// <summary>
			/// Writes the project body after the version that WriteToFile wrote, field by field, in
			/// the order ReadProject reads it.
			/// </summary>
			internal static void Write(BinaryWriter w, SerializedProject p) {
				// The presence flag comes before the light, so the reader knows whether its four
				// fields follow.
				w.Write(p.DirectionalLight != null);
				if (p.DirectionalLight != null) {
					w.Write(p.DirectionalLight.Active);
					Write(w, p.DirectionalLight.Position);
					Write(w, p.DirectionalLight.Rotation);
					Write(w, p.DirectionalLight.Scale);
				}
				// Only the frame rate's Rate value is stored.
				w.Write(p.FrameRate.Rate);
				// BinaryWriter writes strings with a length prefix and throws
				// ArgumentNullException for null. These strings must therefore be set before
				// saving.
				w.Write(p.LastSavedByApplicationName);
				w.Write(p.LastSavedTimestamp);
				// Method groups passed to WriteList resolve to the Write overload for the element
				// type.
				WriteList(w, p.Brilemexs, Write);
				w.Write(p.NextAvailableTakeNumber);
				w.Write(p.NextPrimeColor);
				WriteList(w, p.SkyboxTextures, Write);
				WriteList(w, p.Takes, Write);
				Write(w, p.Timeline);
				WriteList(w, p.TwoDimensionalTexture, Write);
			}

			/// <summary>
			/// The count is the collection's Count cast to UInt64, and every enumerated item
			/// follows it. A Dictionary counts as an ICollection of key-value pairs, which is how
			/// blend shapes and pose offsets go through here.
			/// </summary>
			private static void WriteList<T>(BinaryWriter w, ICollection<T> items, Action<BinaryWriter, T> write) {
				w.Write((ulong)items.Count);
				foreach (var item in items) {
					write(w, item);
				}
			}

			/// <summary>
			/// Vectors and quaternions are consecutive floats in x, y, z, w order with no count. A
			/// Pose is its position then its rotation, 28 bytes.
			/// </summary>
			private static void Write(BinaryWriter w, Vector2 v) { w.Write(v.x); w.Write(v.y); }
			private static void Write(BinaryWriter w, Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }
			private static void Write(BinaryWriter w, Vector4 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); w.Write(v.w); }
			private static void Write(BinaryWriter w, Quaternion q) { w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
			private static void Write(BinaryWriter w, Pose pose) { Write(w, pose.position); Write(w, pose.rotation); }
			private static void Write(BinaryWriter w, int value) { w.Write(value); }

			/// <summary>
			/// Null writes one false byte. A value writes true and then four bytes, five in all.
			/// </summary>
			private static void Write(BinaryWriter w, int? value) {
				w.Write(value.HasValue);
				if (value.HasValue) {
					w.Write(value.Value);
				}
			}

			/// <summary>
			/// A float array is its UInt64 length followed by the values; audio samples go through
			/// here.
			/// </summary>
			private static void Write(BinaryWriter w, float[] values) {
				w.Write((ulong)values.Length);
				foreach (float value in values) {
					w.Write(value);
				}
			}

			private static void Write(BinaryWriter w, EyeRemapValues e) {
				w.Write(e.MaxHorizontal); w.Write(e.MaxVertical); w.Write(e.MinHorizontal); w.Write(e.MinVertical);
			}

			/// <summary>
			/// Each remapping entry is the Apple name as Int32, then the max and min values.
			/// </summary>
			private static void Write(BinaryWriter w, SerializedBrilemex b) {
				WriteList(w, b.AppleNameToBlendShapeRemapping, (x, r) => { x.Write((int)r.AppleName); x.Write(r.MaxRemapping); x.Write(r.MinRemapping); });
				w.Write(b.ColorIndex);
				w.Write(b.EnforceTPoseOnImport);
				w.Write(b.Id);
				Write(w, b.LeftEyeRemapValues);
				w.Write((int)b.ModelType);
				w.Write(b.Path);
				Write(w, b.RightEyeRemapValues);
				w.Write(b.UserName);
			}

			/// <summary>
			/// BinaryWriter.Write(byte[]) writes no length. The UInt64 length before the bytes
			/// tells the reader how many bytes to take.
			/// </summary>
			private static void Write(BinaryWriter w, SerializableTexture2D t) {
				w.Write((ulong)t.Bytes.Length);
				w.Write(t.Bytes);
				w.Write(t.Height);
				w.Write(t.Width);
			}

			private static void Write(BinaryWriter w, MeshFromTexture m) {
				w.Write(m.DepthFactor);
				Write(w, m.Position);
				Write(w, m.Rotation);
				Write(w, m.Scale);
				Write(w, m.Texture2D);
				// The depth texture is optional and flagged; the colour texture is always written.
				w.Write(m.Texture2DDepth != null);
				if (m.Texture2DDepth != null) {
					Write(w, m.Texture2DDepth);
				}
			}

			/// <summary>
			/// Each key is seven 4-byte values, 28 bytes, the size CopyKeyframes checks, and the
			/// two wrap modes follow the keys. Example: a curve with 2 keys takes 8 + 56 + 8 = 72
			/// bytes.
			/// </summary>
			private static void Write(BinaryWriter w, AnimationCurve curve) {
				Keyframe[] keys = curve.keys;
				w.Write((ulong)keys.Length);
				foreach (var key in keys) {
					w.Write(key.time);
					w.Write(key.value);
					w.Write(key.inTangent);
					w.Write(key.outTangent);
					w.Write((int)key.weightedMode);
					w.Write(key.inWeight);
					w.Write(key.outWeight);
				}
				w.Write((int)curve.preWrapMode);
				w.Write((int)curve.postWrapMode);
			}

			/// <summary>
			/// Each entry is the blend shape's Int32 value followed by its curve.
			/// </summary>
			private static void Write(BinaryWriter w, Dictionary<FaceBlendShape, AnimationCurve> blendShapes) {
				WriteList(w, blendShapes, (x, p) => { x.Write((int)p.Key); Write(x, p.Value); });
			}

			/// <summary>
			/// Rotation curves are written in W, X, Y, Z order.
			/// </summary>
			private static void Write(BinaryWriter w, RotationAnimation r) {
				Write(w, r.W); Write(w, r.X); Write(w, r.Y); Write(w, r.Z);
			}

			/// <summary>
			/// The position's coordinate system and unit come before its X, Y and Z curves, and the
			/// rotation follows them.
			/// </summary>
			private static void Write(BinaryWriter w, PoseAnimation p) {
				w.Write((int)p.Position.System);
				w.Write((int)p.Position.Unit);
				Write(w, p.Position.X); Write(w, p.Position.Y); Write(w, p.Position.Z);
				Write(w, p.Rotation);
			}

			/// <summary>
			/// Muscles are a counted list. The other parts use their own overloads in a fixed
			/// order.
			/// </summary>
			private static void Write(BinaryWriter w, BodyAnimation b) {
				Write(w, b.Body);
				Write(w, b.LeftFoot);
				Write(w, b.LeftHand);
				WriteList(w, b.Muscles, Write);
				Write(w, b.RightFoot);
				Write(w, b.RightHand);
			}

			private static void Write(BinaryWriter w, List<FootContact> contacts) {
				WriteList(w, contacts, (x, c) => { x.Write(c.Time); x.Write(c.Foot); x.Write(c.Toes); });
			}

			/// <summary>
			/// The bundle is written inline before the take's fields, because ReadTake reads the
			/// AnimationBundle first.
			/// </summary>
			private static void Write(BinaryWriter w, Take t) {
				AnimationBundle b = t.AnimationBundle;
				w.Write(b.Audio != null);
				if (b.Audio != null) {
					AudioClip clip = b.Audio.AudioClip;
					// GetData fills the array with samples interleaved by channel, so it holds
					// samples times channels floats. For example, 48000 stereo samples give 96000
					// floats.
					var samples = new float[clip.samples * clip.channels];
					clip.GetData(samples, 0);
					// The clip is stored as its name, channel count, frequency and sample data,
					// and the reading side takes it through ReadAudio.
					w.Write(clip.name);
					w.Write(clip.channels);
					w.Write(clip.frequency);
					Write(w, samples);
				}
				Write(w, b.Body);
				// Face parts and foot contacts are written without flags, because the reader has
				// none for them.
				Write(w, b.Face.BlendShapes);
				Write(w, b.Face.CameraPose);
				Write(w, b.Face.HeadPose);
				Write(w, b.Face.LeftEye);
				Write(w, b.Face.RightEye);
				Write(w, b.FootContacts.Left);
				Write(w, b.FootContacts.Right);
				w.Write(b.LipSync != null);
				if (b.LipSync != null) {
					Write(w, b.LipSync.BlendShapes);
				}
				w.Write(b.Video != null);
				if (b.Video != null) {
					Write(w, b.Video);
				}
				// The take's own fields follow in the order ReadTake reads them, with nullable ids
				// written as a flag plus the value.
				Write(w, t.CalibrationTakeReferenceId);
				w.Write(t.CurrentTime);
				w.Write(t.Id);
				Write(w, t.In);
				w.Write(t.IsPose);
				Write(w, t.BrilemexId);
				w.Write(t.Name);
				Write(w, t.Out);
				w.Write(t.Visible);
			}

			/// <summary>
			/// Any change to this order has to be made in ReadVideo too, since that method reads
			/// these fields in the same sequence.
			/// </summary>
			private static void Write(BinaryWriter w, VideoAnimation v) {
				ExtrinsicsMatrix e = v.ExtrinsicsMatrix;
				IntrinsicMatrix i = v.IntrinsicMatrix;
				w.Write((int)v.CalibrationStatus);
				w.Write(v.Duration);
				// Matrices are flattened row by row into fixed-size arrays, so no count is
				// written.
				foreach (double m in new[] { e.M00, e.M01, e.M02, e.M03, e.M10, e.M11, e.M12, e.M13, e.M20, e.M21, e.M22, e.M23, e.M30, e.M31, e.M32, e.M33 }) {
					w.Write(m);
				}
				w.Write(v.FrameRate.Rate);
				foreach (double m in new[] { i.M00, i.M01, i.M02, i.M03, i.M10, i.M11, i.M12, i.M13, i.M20, i.M21, i.M22, i.M23 }) {
					w.Write(m);
				}
				// Mocap, when present, is its frame rate, then a counted list of frames. Each
				// frame is its Item1 value followed by a counted list of entries.
				w.Write(v.Mocap != null);
				if (v.Mocap != null) {
					w.Write(v.Mocap.FrameRate.Rate);
					WriteList(w, v.Mocap.Poses, (x, p) => { x.Write(p.Item1); WriteList(x, p.Item2, Write); });
				}
				w.Write(v.Muted);
				w.Write(v.OriginalHeight);
				w.Write(v.OriginalWidth);
				w.Write(v.Path);
				// The preview uses the same layout as a take's body, since ReadBody reads both.
				Write(w, v.Preview);
				w.Write(v.SyncOffset);
				w.Write((int)v.Transformation);
			}

			/// <summary>
			/// Each salient pose carries an optional, flagged edited pose. When present, it is body
			/// position, body rotation, muscles and the four limb parts, written before the frame
			/// and the type.
			/// </summary>
			private static void Write(BinaryWriter w, SalientAnimation s) {
				WriteList(w, s.Poses, (x, p) => {
					x.Write(p.EditedPose.HasValue);
					if (p.EditedPose.HasValue) {
						FullHumanPose pose = p.EditedPose.Value;
						Write(x, pose.body.bodyPosition);
						Write(x, pose.body.bodyRotation);
						Write(x, pose.body.muscles);
						Write(x, pose.leftFoot);
						Write(x, pose.leftHand);
						Write(x, pose.rightFoot);
						Write(x, pose.rightHand);
					}
					x.Write(p.Frame);
					x.Write((int)p.Type);
				});
				w.Write((int)s.Type);
			}

			/// <summary>
			/// V46ProjectReader.ReadClip reads clip fields back, so this order has to match that
			/// reader.
			/// </summary>
			private static void Write(BinaryWriter w, Clip c) {
				w.Write(c.Begin);
				w.Write(c.CroppedEnd);
				w.Write(c.CroppedStart);
				WriteList(w, c.GroupIds, Write);
				w.Write(c.Id);
				w.Write(c.IsPose);
				Write(w, c.BrilemexId);
				w.Write(c.Name);
				Write(w, c.PositionOffset);
				WriteList(w, c.ReachAnimations, (x, r) => {
					WriteList(x, r.Intervals, (y, i) => { y.Write(i.From); y.Write(i.To); y.Write(i.TransitionFrom); y.Write(i.TransitionTo); });
					x.Write((int)r.Target);
				});
				w.Write(c.RecordingSettings.Audio);
				w.Write(c.RecordingSettings.Facial);
				WriteList(w, c.RecordingSettings.HumanBones, (x, b) => x.Write(b));
				Write(w, c.RestingFaceBlendShapes);
				Write(w, c.RotationOffset);
				Write(w, c.SalientBody);
				Write(w, c.SalientFace);
				Write(w, c.SalientLeftFingers);
				Write(w, c.SalientRightFingers);
				// Pose offsets are a dictionary. Each entry is the key, then a counted list of
				// offsets, each three components followed by order, system and unit as Int32.
				WriteList(w, c.AvatarPoseOffsets, (x, p) => {
					x.Write(p.Key);
					WriteList(x, p.Value, (y, r) => { y.Write(r.X); y.Write(r.Y); y.Write(r.Z); y.Write((int)r.Order); y.Write((int)r.System); y.Write((int)r.Unit); });
				});
				w.Write(c.TakeReferenceId);
				w.Write(c.TransitionDuration);
				w.Write(c.ReachDuration);
				w.Write(c.ReleaseDuration);
				w.Write(c.IsCurveFittingEnabled);
			}

			/// <summary>
			/// Annotations, current time, in and out points, then tracks with their clips and
			/// flags, in the order ReadTimeline and ReadTrack read them.
			/// </summary>
			private static void Write(BinaryWriter w, Timeline t) {
				WriteList(w, t.Annotations, (x, a) => {
					x.Write(a.Frame);
					WriteList(x, a.Lines, (y, line) => WriteList(y, line, Write));
					x.Write(a.Message);
				});
				w.Write(t.CurrentTime);
				Write(w, t.In);
				Write(w, t.Out);
				WriteList(w, t.Tracks, (x, track) => {
					WriteList(x, track.Clips, Write);
					x.Write(track.Locked);
					x.Write(track.Name);
					x.Write(track.ReachTracksExpanded);
					x.Write(track.SalientBodyExpanded);
					x.Write(track.SalientFaceExpanded);
					x.Write(track.SalientLeftHandExpanded);
					x.Write(track.SalientRightHandExpanded);
					x.Write(track.Sampling);
					x.Write(track.SamplingAudio);
					x.Write(track.Visible);
				});
			}
		}
	}

}
