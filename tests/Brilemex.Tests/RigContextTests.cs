using System;
using System.IO;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>The selected rig's context (its settings with Relink, the avatar mapping), reached through the player's console.</summary>
	public class RigContextTests : IDisposable {
		private readonly PlayerTests files = new PlayerTests(); // its folder holds the projects it writes
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-rig-").FullName;
		private const string Context = "FlatUI/contextPanel/RigContextPanel";
		private const string Generate = Context + "/Mappings/m_BoneMappingGenerateAvatar";

		public void Dispose() {
			files.Dispose();
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		/// <summary>A project with the character at this path (none: the default one, not selected), opened with its take's clip
		/// on the timeline; the track's body row is shown and clicked, which shows the rig's context.</summary>
		private MainSceneScreensTests.Player SelectRow(string character, string fileDialog, out string project) {
			project = files.WriteProject("a.brilemex", character);
			var player = new MainSceneScreensTests.Player(dir, fileDialog, "-p", project, "-a", "0");
			player.Tree("FlatUI/timelinePanel/TrackContainer", "ClipPanel");
			player.Send("set FlatUI/timelinePanel/trackHeadersHolder/TrackHeader (0)/option2Toggle = on");
			player.Tree("FlatUI/timelinePanel/TrackContainer", "SalientTrackPanel");
			player.Send("click FlatUI/timelinePanel/TrackContainer/salientTrackPrefab(Clone)");
			return player;
		}

		/// <summary>The row's rig context (<see cref="SelectRow"/>), then the rig clicked in the Rigs tab.</summary>
		private MainSceneScreensTests.Player SelectRowAndRig(string character, string fileDialog, out string project) {
			var player = SelectRow(character, fileDialog, out project);
			player.Send("click FlatUI/leftPanel/cts/m_HomeTab/RigsPanel/Content/recorderPanelPrefab(Clone)");
			player.Tree("FlatUI/contextPanel", "RigContextPanel");
			return player;
		}

		[Fact]
		public void RelinkInTheRigsSettingsPointsTheSavedProjectAtTheMovedFile() {
			var moved = Path.Combine(dir, "moved.glb");
			File.Move(ExportTests.WriteHumanoidGlb(dir), moved);
			using var player = SelectRowAndRig(Path.Combine(dir, "gone.glb"), moved, out var project);
			// The rig's view alone: the clip's and the take's are for their own modes.
			player.Tree("FlatUI/contextPanel", "clipContextView", false);
			player.Tree("FlatUI/contextPanel", "TakePreview", false);
			player.Tree($"{Context}/Tab1", "gone.glb");
			player.Send($"click {Context}/Tab1/TabRigSettings/relinkButton");
			player.Tree("FlatUI/leftPanel/cts/m_HomeTab/RigsPanel/Content", "\"moved.glb\"");
			player.Send("click FlatUI/menuWindow/Files/TabProject/saveButton");
			player.Saved(project, p => p.Brilemexs[0].Path == moved);
		}

		[Fact]
		public void WithNoRigSelectedTheRigsContextShowsTheMappingAndItsScaleSliderMovesNoRig() {
			using var player = SelectRow(null, null, out _);
			player.Tree(Generate, "valueInputField");
			player.Send($"set {Generate}/progressSlider/valueInputField = 0.5");
			player.Tree(Generate, "[slider 0.5]");
			Assert.DoesNotContain("NullReferenceException", player.Output);
		}

		[Fact]
		public void TheAvatarMappingShowsTheRigsBonesAndGenerateAndApplyActOnIt() {
			using var player = SelectRowAndRig(ExportTests.WriteHumanoidGlb(dir), null, out _);
			const string hips = Context + "/Mappings/Hips/dropdown";
			player.Tree(hips, "|Armature|Hips|Spine|");
			// Hips unmapped: the rig's avatar can't be made.
			player.Send($"set {hips} = 0");
			player.Send($"click {Generate}/applyButton");
			player.Wait(() => player.Output.Contains("[Error] Avatar creation failed:"), "avatar failure", 30);
			player.Send("ok");
			// Generate maps it again from the rig's bones, and the avatar is made.
			player.Send($"click {Generate}/generateButton");
			player.Tree(hips, "|Armature|Hips|Spine|");
			player.Tree(hips, ": 0]", false);
			player.Send($"click {Generate}/applyButton");
			player.Tree(hips, "Hips");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(player.Output, "Avatar creation failed"));
		}
	}
}
