using System;
using System.IO;
using System.Linq;
using Brilemex.Serialization;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>Picking in the viewport ("Main" through the player's console): a click where the viewport shows a gizmo.</summary>
	public class ViewportPickingTests : IDisposable {
		private readonly PlayerTests files = new PlayerTests();
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brilemex-picking-" + Guid.NewGuid());

		public ViewportPickingTests() => Directory.CreateDirectory(dir);

		public void Dispose() {
			files.Dispose();
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		/// <summary>The humanoid with a body mesh (one triangle from the feet to the head), so the viewport's presets frame it.</summary>
		private string Character() {
			var path = ExportTests.WriteHumanoidGlb(dir);
			var model = SharpGLTF.Schema2.ModelRoot.Load(path);
			var corners = new[] { -0.5f, 0, 0, 0.5f, 0, 0, 0, 1.8f, 0 };
			var bytes = new byte[corners.Length * 4];
			Buffer.BlockCopy(corners, 0, bytes, 0, bytes.Length);
			var positions = model.CreateAccessor("POSITION");
			positions.SetVertexData(model.UseBufferView(bytes, 0, null, 0, SharpGLTF.Schema2.BufferMode.ARRAY_BUFFER), 0, 3, new SharpGLTF.Memory.AttributeFormat(SharpGLTF.Schema2.DimensionType.VEC3));
			positions.UpdateBounds();
			var mesh = model.CreateMesh("Body");
			mesh.CreatePrimitive().SetVertexAccessor("POSITION", positions);
			model.DefaultScene.CreateNode("Body").Mesh = mesh;
			model.SaveGLB(path);
			return path;
		}

		private const string Viewport = "FlatUI/previewPanelRoot/VStack/HStack (4)/ZStack (0)/CameraImage (0)";

		/// <summary>The player on the project with the character's clip selected (a box over the timeline), terms accepted.</summary>
		private MainSceneScreensTests.Player Open(string project) {
			var player = new MainSceneScreensTests.Player(dir, null, "-p", project, "-a", "0");
			player.Send("click CurrentProject/preface/legalOverlay/agree"); // hotkeys are off while the terms are shown
			player.Tree("FlatUI/timelinePanel/TrackContainer", "ClipPanel");
			player.Send("mouse -10000 10000");
			player.Send("drag FlatUI/timelinePanel/ScrollRect 10000 -10000");
			player.Tree("FlatUI/contextPanel/clipContextView", "tmpClipName");
			return player;
		}

		/// <summary>Clicks the viewport where it shows the gizmo (the tree gives its point on the screen).</summary>
		private static void ClickGizmo(MainSceneScreensTests.Player player, string gizmo) {
			player.Tree(gizmo, "[seen at ");
			var shown = player.Output.Substring(player.Output.LastIndexOf(gizmo + " "));
			shown = shown.Substring(shown.IndexOf("[seen at ") + 9);
			player.Send("mouse " + shown.Substring(0, shown.IndexOf(']')));
			player.Send("click " + Viewport);
		}

		[Fact]
		public void AClickOnARigAdjustmentBoneSelectsItForThePositionSlider() {
			var project = files.WriteProject("a.brilemex", Character());
			using var player = Open(project);
			const string tabs = "FlatUI/contextPanel/clipContextView/menuNavigator/parent";
			player.Send($"click {tabs}/tabRigAdjustment/mainButton");
			player.Tree("FlatUI/contextPanel/clipContextView", "tabRigAdjustment TabRigAdjustment");
			ClickGizmo(player, "RigAdjustmentChestGizmo");
			player.Send("set FlatUI/contextPanel/clipContextView/tabRigAdjustment/positionXSlider = 0.5");
			float Chest(SerializedProject p) => p.Timeline.Tracks[0].Clips[0].AvatarPoseOffsets.Values.Single()[(int)UnityEngine.HumanBodyBones.Chest].X;
			player.Send("key ctrl+s");
			Assert.Equal(0.5f, Chest(player.Saved(project, p => Chest(p) == 0.5f)));
		}

		[Fact]
		public void APoseEditingGizmoClickPicksItsBoneForCopyAndPaste() {
			var project = files.WriteProject("a.brilemex", Character());
			var moving = ProjectDeserializer.Deserialize(project);
			moving.Timeline.Tracks[0].SalientBodyExpanded = true; // keys go on the track's shown body row
			moving.Takes[0].AnimationBundle.Body.Body.Position.X = new UnityEngine.AnimationCurve(new UnityEngine.Keyframe(0, 0), new UnityEngine.Keyframe(1 / 30f, 0.5f));
			ProjectDeserializer.WriteToFile(moving, project, true);
			using var player = Open(project);
			player.Send("key k"); // before the click, which leaves the Takes mode that the key needs
			ClickGizmo(player, "PoseEditingLeftHand");
			player.Send("key ctrl+shift+c");
			player.Send("key ctrl+shift+v");
			player.Send("key rightarrow");
			player.Send("key ctrl+shift+v");
			// The take moves the body 0.5 between frames 0 and 1 (the stand-in humanoid moves its bones by the body alone). With
			// the left hand alone picked, the paste at 1 leaves the spine handle, an unpicked extremity, as frame 1 has it, and the
			// hand's saved goal is frame 0's; with nothing picked it covers all extremity bones, the spine too, and the hand is 0.5 off.
			player.Send("key ctrl+s");
			var keys = player.Saved(project, p => p.Timeline.Tracks[0].Clips[0].SalientBody.Poses.Count(k => k.EditedPose.HasValue) == 2).Timeline.Tracks[0].Clips[0].SalientBody.Poses;
			Assert.Equal(keys[0].EditedPose.Value.leftHand.position.ToString(), keys[1].EditedPose.Value.leftHand.position.ToString());
		}
	}
}
