using System;
using System.Collections.Generic;
using System.IO;
using Brilemex;
using Brilemex.Serialization;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	public class ProjectFileTests : IDisposable {
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".brilemex");

		public void Dispose() => File.Delete(path);

		private static SerializedProject Project() {
			var body = BodyAnimation.Upgrade(null);
			body.Body.Position.X.AddKey(new Keyframe(1f, 0.5f));
			var face = FaceAnimation.Upgrade(null);
			face.BlendShapes[(FaceBlendShape)3].AddKey(new Keyframe(2f, 0.25f));
			var video = new VideoAnimation {
				Duration = 120, FrameRate = new FrameRate { Rate = 29.97m }, Path = "take.mp4", OriginalWidth = 1920, OriginalHeight = 1080,
				ExtrinsicsMatrix = new ExtrinsicsMatrix { M00 = 1, M13 = 2.5, M33 = 1 },
				IntrinsicMatrix = new IntrinsicMatrix { M00 = 1400, M02 = 960, M11 = 1400, M12 = 540, M22 = 1 },
				Preview = BodyAnimation.Upgrade(null)
			};
			var salient = new SalientAnimation { Poses = new List<SalientPose> {
				new SalientPose { Frame = 4, EditedPose = new FullHumanPose { body = new HumanPose { muscles = new[] { 0.1f, 0.2f } }, leftHand = new Pose(Vector3.one, Quaternion.identity) } } } };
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
			byte[] saved = File.ReadAllBytes(path);

			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			Assert.Equal(2.5, opened.Takes[0].AnimationBundle.Video.ExtrinsicsMatrix.M13);
			Assert.Equal(960, opened.Takes[0].AnimationBundle.Video.IntrinsicMatrix.M02);
			Assert.Equal(0.5f, opened.Takes[0].AnimationBundle.Body.Body.Position.X.Evaluate(1f));
			Assert.Equal("look", opened.Timeline.Annotations[0].Message);
			Assert.Equal(0.2f, opened.Timeline.Tracks[0].Clips[0].SalientBody.Poses[0].EditedPose.Value.body.muscles[1]);
			// Saving what was opened gives the same bytes, so every field came back.
			ProjectDeserializer.WriteToFile(opened, path, true);
			Assert.Equal(saved, File.ReadAllBytes(path));
			Assert.Throws<IOException>(() => ProjectDeserializer.WriteToFile(opened, path, false));
		}

		[Fact]
		public void Version1FileOpensUpgraded() {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(1);                             // version
				w.Write(5); w.Write(3);                 // NextAvailableId, NextAvailableTakeNumber
				w.Write(0UL); w.Write(0UL); w.Write(0UL); // animatables, visible ids, takes
				w.Write(1UL); w.Write("Track 1"); w.Write(0UL); // one track without clips
				w.Write(0f); w.Write(false); w.Write(false); // CurrentTime, no In, no Out
			}
			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			Assert.Equal(3, opened.NextAvailableTakeNumber);
			Assert.Equal("Track 1", Assert.Single(opened.Timeline.Tracks).Name);
		}

		[Fact]
		public void DamagedFilesThrow() {
			ProjectDeserializer.WriteToFile(Project(), path, true);
			byte[] saved = File.ReadAllBytes(path);
			File.WriteAllBytes(path, saved[..(saved.Length / 2)]);
			Assert.Throws<EndOfStreamException>(() => ProjectDeserializer.Deserialize(path));
			File.WriteAllBytes(path, BitConverter.GetBytes(9));
			Assert.Throws<NotSupportedException>(() => ProjectDeserializer.Deserialize(path));
		}
	}
}
