using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brilemex;
using Brilemex.Serialization;
using SharpGLTF.Schema2;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	[Collection("CurrentProject")]
	public class ExportTests : IDisposable {
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-export-").FullName;

		public void Dispose() => Directory.Delete(dir, true);

		/// <summary>A GLB holding only a small humanoid skeleton, its bones named as Unity names them.</summary>
		internal static string WriteHumanoidGlb(string dir, string top = "Armature") {
			var model = ModelRoot.CreateModel();
			var hips = Chain(model.UseScene("Scene").CreateNode(top), ("Hips", 0, 1));
			var chest = Chain(hips, ("Spine", 0, 0.1f), ("Chest", 0, 0.15f));
			Chain(chest, ("Neck", 0, 0.25f), ("Head", 0, 0.1f));
			foreach (var (side, s) in new[] { ("Left", 1f), ("Right", -1f) }) {
				Chain(hips, (side + "UpperLeg", 0.1f * s, -0.05f), (side + "LowerLeg", 0, -0.45f), (side + "Foot", 0, -0.45f), (side + "Toes", 0, -0.05f));
				Chain(chest, (side + "Shoulder", 0.05f * s, 0.2f), (side + "UpperArm", 0.1f * s, 0), (side + "LowerArm", 0.3f * s, 0), (side + "Hand", 0.25f * s, 0));
			}
			var path = Path.Combine(dir, "hero.glb");
			model.SaveGLB(path);
			return path;
		}

		private static Node Chain(Node parent, params (string name, float x, float y)[] bones) {
			foreach (var (name, x, y) in bones) {
				parent = parent.CreateNode(name);
				parent.LocalMatrix = System.Numerics.Matrix4x4.CreateTranslation(x, y, 0);
			}
			return parent;
		}

		/// <summary>The tests' one CurrentProject: UndoHistory keeps the first it finds.</summary>
		internal static CurrentProject Project() =>
			UnityEngine.Object.FindAnyObjectByType<CurrentProject>() ?? new GameObject("CurrentProject").AddComponent<CurrentProject>();

		[Fact]
		public void ImportingAGlbCharacterAddsAHumanoidRig() {
			var project = Project();
			var path = WriteHumanoidGlb(dir);

			// The import command's routine; selecting the rig then refreshes the scene's gizmos, which a test has not.
			var rig = project.ImportRig(0, BrilemexModelType.Imported, path, false);

			Assert.Same(rig, project.ProjectData.Brilemexs[0]);
			Assert.Equal(path, rig.ResolveModelPath());
			Assert.True(rig.PoseVisualizer.Animator.isHuman);
			Assert.Equal("LeftHand", rig.PoseVisualizer.Animator.GetBoneTransform(HumanBodyBones.LeftHand).name);
			// The full body IK's copy starts in the neutral pose: its body upright, not a zero rotation.
			Assert.Equal(Quaternion.identity, rig.PoseVisualizer.FullBodyIk.references.pelvis.rotation);
			project.ProjectData.Brilemexs.Remove(rig);
		}

		[Fact]
		public void ScalingAGenericCharacterScalesItsTopBones() {
			var project = Project();
			var model = ModelRoot.CreateModel();
			Chain(model.UseScene("Scene").CreateNode("Crane"), ("Boom", 0, 1));
			var path = Path.Combine(dir, "crane.glb");
			model.SaveGLB(path);
			var rig = project.ImportRig(0, BrilemexModelType.Imported, path, false);

			// The scale slider's command on a rig with no humanoid avatar.
			UndoHistory.RunCommand(ScaleRigCommand.CreateForRig(rig, 2f));

			Assert.Null(rig.PoseVisualizer.Animator.avatar);
			Assert.Equal(new Vector3(2f, 2f, 2f), rig.PoseVisualizer.Animator.transform.Find("Crane").localScale);
			project.ProjectData.Brilemexs.Remove(rig);
		}

		[Fact]
		public void ExportedAudioIsTheTimelineBetweenInAndOut() {
			var rate = new Timebase(30);
			// Three seconds of 100 Hz mono whose sample i holds i / 1000.
			var audio = AudioClip.Create("take", 300, 1, 100, false);
			var samples = new float[300];
			for (int i = 0; i < samples.Length; i++) samples[i] = i / 1000f;
			audio.SetData(samples, 0);
			var take = new PlayableTake(null, "take", new AnimationSet(rate, audio: new AudioTrack(audio)));
			var clip = new RuntimeClip("clip", 0, take.BundleFrame, new RecordingFlags(true), take, new float[0], rate);
			var timeline = new TimelineController(rate);
			timeline.Tracks.Add(new TimelineTrack("Track 1", rate, new List<RuntimeClip> { clip }));
			// Frames 30 to 60 at 30 fps: seconds 1 to 2 of the take.
			timeline.SetRange(30, 60);

			var (frequency, channels, data) = AudioClipMerger.MergeToSamples(timeline, new List<RuntimeClip> { clip });

			Assert.Equal((100, 1), (frequency, channels));
			Assert.Equal(100, data.Length);
			Assert.Equal(0.1f, data[0], 5);
			Assert.Equal(0.199f, data[99], 5);
		}

		[Fact]
		public void ExportedStereoAudioKeepsItsChannelsWhenTheClipStartsBetweenSamples() {
			var rate = new Timebase(30);
			// One second of 45 Hz stereo, left 1 and right -1: a frame at 30 fps is 1.5 sample frames.
			var audio = AudioClip.Create("take", 45, 2, 45, false);
			audio.SetData(Enumerable.Range(0, 90).Select(i => i % 2 == 0 ? 1f : -1f).ToArray(), 0);
			var take = new PlayableTake(null, "take", new AnimationSet(rate, audio: new AudioTrack(audio)));
			var clip = new RuntimeClip("clip", 1, take.BundleFrame, new RecordingFlags(true), take, new float[0], rate);
			var timeline = new TimelineController(rate);
			timeline.Tracks.Add(new TimelineTrack("Track 1", rate, new List<RuntimeClip> { clip }));

			var (_, _, data) = AudioClipMerger.MergeToSamples(timeline, new List<RuntimeClip> { clip });

			Assert.Equal((1f, -1f), (data[0], data[1]));
			// Written to the WAV, full scale 1 is the loudest positive sample, not wrapped to the negative extreme.
			var wav = Path.Combine(dir, "take.wav");
			AudioClipMerger.ExportMerged(timeline, new List<RuntimeClip> { clip }, wav);
			Assert.Equal(short.MaxValue, BitConverter.ToInt16(File.ReadAllBytes(wav), 44));
		}
	}
}
