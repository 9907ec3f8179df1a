/*
 * Checks that the project serializer writes and reads back a detailed project byte for byte, opens
 * older format versions written by hand, and refuses truncated files or unknown versions. Project
 * builds one take with body, face and video animation, plus one track holding a clip with salient
 * poses and an annotation, so many kinds of field pass through the writer. The older files are
 * written field by field with BinaryWriter in the order the reader expects, so the order of writes
 * in those helpers is the format and must not be rearranged. Each test instance works on its own
 * temporary path and deletes it on disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brilemex;
using Brilemex.Serialization;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	public class ProjectFileTests : IDisposable {
		/// <summary>
		/// The GUID name keeps each test's file apart from every other test's file.
		/// </summary>
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".brilemex");

		/// <summary>
		/// File.Delete does nothing when the file does not exist, so disposal also works for a test
		/// that never wrote the file.
		/// </summary>
		public void Dispose() => File.Delete(path);

		private static SerializedProject Project() {
			var body = BodyAnimation.Upgrade(null);
			// One key on the body's X position and one on the blend shape cast from 3 give the
			// round trip known values to check.
			body.Body.Position.X.AddKey(new Keyframe(1f, 0.5f));
			var face = FaceAnimation.Upgrade(null);
			face.BlendShapes[(FaceBlendShape)3].AddKey(new Keyframe(2f, 0.25f));
			// The video has a fractional frame rate and sparse matrices; its M13 and M02 entries
			// are checked after the project is opened.
			var video = new VideoAnimation {
				Duration = 120, FrameRate = new FrameRate { Rate = 29.97m }, Path = "take.mp4", OriginalWidth = 1920, OriginalHeight = 1080,
				ExtrinsicsMatrix = new ExtrinsicsMatrix { M00 = 1, M13 = 2.5, M33 = 1 },
				IntrinsicMatrix = new IntrinsicMatrix { M00 = 1400, M02 = 960, M11 = 1400, M12 = 540, M22 = 1 },
				Preview = BodyAnimation.Upgrade(null)
			};
			var salient = new SalientAnimation { Poses = new List<SalientPose> {
				new SalientPose { Frame = 4, EditedPose = new FullHumanPose { body = new HumanPose { muscles = new[] { 0.1f, 0.2f } }, leftHand = new Pose(Vector3.one, Quaternion.identity) } } } };
			// One empty salient animation object is shared by the clip's face and both finger
			// slots.
			var empty = new SalientAnimation { Poses = new List<SalientPose>() };
			var clip = new Clip {
				Begin = 10, CroppedEnd = 50, Id = 2, Name = "Clip", GroupIds = new List<int> { 1 }, ReachAnimations = new List<ReachAnimation>(),
				RecordingSettings = new RecordingSettings { Facial = true, HumanBones = new[] { true, false } }, RestingFaceBlendShapes = new[] { 0.5f },
				SalientBody = salient, SalientFace = empty, SalientLeftFingers = empty, SalientRightFingers = empty,
				AvatarPoseOffsets = new Dictionary<int, List<EulerRotation>>(), TakeReferenceId = 1
			};
			return new SerializedProject {
				FrameRate = new FrameRate { Rate = 30m }, LastSavedByApplicationName = "Brilemex", LastSavedTimestamp = "2024-01-01",
				Brilemexs = new List<global::Brilemex.Serialization.Brilemex>(), NextAvailableTakeNumber = 2,
				SkyboxTextures = new List<MeshFromTexture>(), TwoDimensionalTexture = new List<MeshFromTexture>(),
				Takes = new List<Take> { new Take { Id = 1, Name = "Take 1", BrilemexId = 0, Visible = true, AnimationBundle = new AnimationBundle {
					Body = body, Face = face, FootContacts = FootContactAnimation.Upgrade(null), Video = video } } },
				Timeline = new Timeline {
					Annotations = new List<Annotation> { new Annotation { Frame = 12, Message = "look", Lines = new[] { new[] { Vector2.zero, Vector2.one } } } },
					Tracks = new List<Track> { new Track { Name = "Track 1", Visible = true, Clips = new List<Clip> { clip } } }
				}
			};
		}

		[Fact]
		public void SavedProjectOpensWithTheSameData() {
			ProjectDeserializer.WriteToFile(Project(), path, true);
			// The bytes of the first save are kept so they can be compared with a second save of
			// the opened project.
			byte[] saved = File.ReadAllBytes(path);

			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			Assert.Equal(2.5, opened.Takes[0].AnimationBundle.Video.ExtrinsicsMatrix.M13);
			Assert.Equal(960, opened.Takes[0].AnimationBundle.Video.IntrinsicMatrix.M02);
			Assert.Equal(0.5f, opened.Takes[0].AnimationBundle.Body.Body.Position.X.Evaluate(1f));
			Assert.Equal("look", opened.Timeline.Annotations[0].Message);
			// EditedPose is read through Value, and muscle index 1 should come back as the 0.2
			// written in Project.
			Assert.Equal(0.2f, opened.Timeline.Tracks[0].Clips[0].SalientBody.Poses[0].EditedPose.Value.body.muscles[1]);
			// Saving what was opened gives the same bytes, so every field came back.
			ProjectDeserializer.WriteToFile(opened, path, true);
			Assert.Equal(saved, File.ReadAllBytes(path));
			// With overwrite set to false, writing to a path that already exists throws
			// IOException instead of replacing the file.
			Assert.Throws<IOException>(() => ProjectDeserializer.WriteToFile(opened, path, false));
		}

		[Fact]
		public void Version1FileOpensUpgraded() {
			// BinaryWriter writes each string with a length prefix and each empty collection as a
			// 0UL count, which is the version 1 layout the reader has to accept.
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(1);                             // version
				w.Write(5); w.Write(3);                 // NextAvailableId, NextAvailableTakeNumber
				w.Write(0UL); w.Write(0UL); w.Write(0UL); // animatables, visible ids, takes
				w.Write(1UL); w.Write("Track 1"); w.Write(0UL); // one track without clips
				w.Write(0f); w.Write(false); w.Write(false); // CurrentTime, no In, no Out
			}
			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			// The stored take number 3 survives the upgrade to the current model.
			Assert.Equal(3, opened.NextAvailableTakeNumber);
			Assert.Equal("Track 1", Assert.Single(opened.Timeline.Tracks).Name);
		}

		[Fact]
		public void DamagedFilesThrow() {
			ProjectDeserializer.WriteToFile(Project(), path, true);
			byte[] saved = File.ReadAllBytes(path);
			// Keeping only the first half cuts the data partway through, for example a 2000-byte
			// file down to its first 1000 bytes, so reading past the end throws
			// EndOfStreamException.
			File.WriteAllBytes(path, saved[..(saved.Length / 2)]);
			Assert.Throws<EndOfStreamException>(() => ProjectDeserializer.Deserialize(path));
			// A four-byte file holding only version 9 throws NotSupportedException and not
			// EndOfStreamException, so the version is checked before anything else is read.
			File.WriteAllBytes(path, BitConverter.GetBytes(9));
			Assert.Throws<NotSupportedException>(() => ProjectDeserializer.Deserialize(path));
		}

		[Fact]
		public void StereoAudioOfATakeOpensWithItsLength() {
			var project = Project();
			// AudioClip.Create takes the number of samples per channel, so 4 samples on 2 channels
			// are filled exactly by the 8 interleaved values.
			var clip = AudioClip.Create("tone", 4, 2, 44100, false);
			clip.SetData(new[] { 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f }, 0);
			project.Takes[0].AnimationBundle.Audio = new AudioClipAnimation { AudioClip = clip };
			ProjectDeserializer.WriteToFile(project, path, true);
			var opened = ProjectDeserializer.Deserialize(path).Takes[0].AnimationBundle.Audio.AudioClip;
			// samples counts frames per channel, so 4 shows the stereo data was not read back as 8
			// single-channel frames.
			Assert.Equal(4, opened.samples);
			Assert.Equal(2, opened.channels);
		}

		// A version 1 file: one take holding a stereo audio clip of two frames, and one track with
		// one clip that has no character, or with none.
		private void WriteVersion1File(bool withClip) {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(1);                                   // version
				w.Write(5); w.Write(2);                       // NextAvailableId, NextAvailableTakeNumber
				w.Write(0UL); w.Write(0UL); w.Write(1UL);     // animatables, visible ids, one take
				w.Write("Take 1"); w.Write(false);            // name, no animatable
				for (int i = 0; i < 5; i++) w.Write(false);   // recording settings
				w.Write(false); w.Write(false); w.Write(true); // no human, no face, audio
				w.Write(3); w.Write("Take 1"); w.Write(2); w.Write(48000); // id, name, channels, frequency
				// Four interleaved floats on two channels make two frames, which
				// StereoAudioOfAnOldFileKeepsItsLength expects as the clip's samples.
				w.Write(4UL); foreach (float f in new[] { 0.1f, 0.2f, 0.3f, 0.4f }) w.Write(f);
				for (int i = 0; i < 7; i++) w.Write(false);   // transforms and poses
				w.Write(false); w.Write(false); w.Write(0f);  // no In, no Out, CurrentTime
				w.Write(1UL); w.Write("Track 1"); w.Write(withClip ? 1UL : 0UL);
				if (withClip) {
					w.Write("Clip 1"); w.Write(false);        // name, no animatable
					for (int i = 0; i < 5; i++) w.Write(false); // recording settings
					// The clip refers to the audio through id 3, the same id given to the take's
					// audio above.
					w.Write(false); w.Write(false); w.Write(true); w.Write(3); w.Write(false); // animation ids
					w.Write(0f); w.Write(0f); w.Write(1f);    // Begin, CroppedStart, CroppedEnd
				}
				// This closing group holds the timeline's time and its In and Out flags, and comes
				// after the track list.
				w.Write(0f); w.Write(false); w.Write(false);  // CurrentTime, no In, no Out
			}
		}

		[Fact]
		public void StereoAudioOfAnOldFileKeepsItsLength() {
			WriteVersion1File(false);
			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			var clip = opened.Takes.Single().AnimationBundle.Audio.AudioClip;
			Assert.Equal(2, clip.channels);
			// Two frames, not four, shows that the reader divides the four stored floats by the
			// two channels.
			Assert.Equal(2, clip.samples);
		}

		[Fact]
		public void ClipWithoutCharacterUpgrades() {
			WriteVersion1File(true);
			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			Assert.Equal("Clip 1", opened.Timeline.Tracks.Single().Clips.Single().Name);
		}

		// Writes the audio section of versions 4 and 6: one stereo clip of 4 frames, id 7.
		private static void WriteStereoAudio(BinaryWriter w) {
			// The audio entry has id 7, the name "voice", 2 channels at 100 Hz, and 8 floats,
			// which makes 4 frames.
			w.Write(0UL); w.Write(0UL); w.Write(0UL); // human, facial, lip-sync animations
			w.Write(1UL); w.Write(7); w.Write("voice"); w.Write(2); w.Write(100);
			w.Write(8UL);
			for (int i = 0; i < 8; i++) w.Write(i * 0.1f);
		}

		/// <summary>
		/// This shared check also asserts that the first take's audio opens as stereo before the
		/// clip is returned.
		/// </summary>
		private AudioClip OpenedClip() {
			var clip = ProjectDeserializer.Deserialize(path).Takes[0].AnimationBundle.Audio.AudioClip;
			Assert.Equal(2, clip.channels);
			return clip;
		}

		[Fact]
		public void StereoAudioOfAVersion4ProjectOpensWithItsLength() {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(4);
				WriteStereoAudio(w);
				w.Write(0UL); w.Write(0UL); // transform, video animations
				w.Write(8); w.Write(2); // next id, next take number
				w.Write(0UL); w.Write(0UL); // brilemexs, props
				// new byte[7] writes seven zero bytes in a row, which a reader of booleans takes
				// as seven false flags.
				w.Write(1UL); w.Write(1); w.Write("Take 1"); w.Write(false); w.Write(new byte[7]);
				// The take refers to its audio through id 7, the id WriteStereoAudio gives the
				// clip.
				w.Write(false); w.Write(false); w.Write(false); w.Write(true); w.Write(7); w.Write(false); w.Write(0UL);
				w.Write(false); w.Write(false); w.Write(0f); w.Write(false); w.Write(false);
				w.Write(0UL); w.Write(0f); w.Write(false); w.Write(false); // timeline
			}

			Assert.Equal(4, OpenedClip().samples);
		}

		[Fact]
		public void StereoAudioOfAVersion6ProjectOpensWithItsLength() {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(6);
				WriteStereoAudio(w);
				// Unlike version 4, version 6 has an extra animation list before the video one and
				// stores only the take number, with no next id.
				w.Write(0UL); w.Write(0UL); w.Write(0UL); // transform, triangulated, video animations
				w.Write(2); // next take number
				w.Write(0UL); w.Write(0UL); // brilemexs, props
				w.Write(1UL); w.Write(1); w.Write("Take 1"); w.Write(false); w.Write(new byte[7]);
				w.Write(false); w.Write(false); w.Write(false); w.Write(true); w.Write(7); w.Write(false); w.Write(false); w.Write(0UL);
				// The extra false before the count, and the empty string and zero count at the
				// end, are fields that a version 4 take does not have.
				w.Write(false); w.Write(false); w.Write(0f); w.Write(false); w.Write(false); w.Write(""); w.Write(0UL);
				w.Write(0UL); w.Write(0f); w.Write(false); w.Write(false); // timeline
			}

			// The length is frames divided by frequency: 8 floats over 2 channels give 4 frames,
			// and 4 frames at 100 Hz last 0.04 seconds.
			Assert.Equal(0.04f, OpenedClip().length);
		}
	}
}
