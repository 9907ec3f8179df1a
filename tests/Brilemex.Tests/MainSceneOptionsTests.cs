/*
 * Launches MainSceneScreensTests.Player on a temporary folder and drives the Main scene through
 * console commands (click, set, mouse, drag, checking the printed tree with Tree): light angles
 * from its sliders, an Options toggle kept across restarts, and a rig row whose name contains a
 * slash. The PlayerTests instance only writes project files; its folder and the temporary folder
 * are both removed in Dispose.
 */
using System;
using System.IO;
using Xunit;
using Player = Brilemex.Tests.MainSceneScreensTests.Player;

namespace Brilemex.Tests {
	/// <summary>The "Main" scene's light, Options tab and rig rows as the player builds them, used through its console lines.</summary>
	public class MainSceneOptionsTests : IDisposable {
		private readonly PlayerTests files = new PlayerTests(); // its folder holds the projects it writes
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brilemex-options-" + Guid.NewGuid());

		public MainSceneOptionsTests() => Directory.CreateDirectory(dir);

		public void Dispose() {
			files.Dispose();
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		[Fact]
		public void TheLightIsSetToItsElevationAndAzimuth() {
			using var player = new Player(dir, null);
			player.Send("click FlatUI/menuWindow/environmentTabButton/button");
			player.Send("set FlatUI/menuWindow/Environment/lightElevationSlider = 135");
			player.Send("set FlatUI/menuWindow/Environment/lightAzimuthSlider = 270");
			// An elevation of 135 shows as 45 in the light's first angle, and the azimuth of 270
			// passes through unchanged.
			player.Tree("DirectionalLightController", "[light (45.00, 270.00, 0.00)]");
		}

		[Fact]
		public void AnOptionsToggleIsKeptAfterARestart() {
			const string toggle = "FlatUI/menuWindow/Settings/FaceTracking";
			// The first player is disposed before the second one starts on the same folder, so the
			// toggle can only be on again if it was saved there.
			using (var player = new Player(dir, null)) {
				player.Send("click FlatUI/menuWindow/optionsTabButton/button");
				player.Tree(toggle, "[toggle off]");
				player.Send($"set {toggle} = on");
				player.Tree(toggle, "[toggle on]");
			}
			using (var player = new Player(dir, null)) {
				player.Send("click FlatUI/menuWindow/optionsTabButton/button");
				player.Tree(toggle, "[toggle on]");
			}
		}

		[Fact]
		public void ARigRowWhoseNameHoldsASlashIsReachedByItsPath() {
			var project = files.WriteProject("a.brilemex");
			// The player opens the written project directly, so the timeline already holds a clip.
			using var player = new Player(dir, null, "-p", project, "-a", "0");
			player.Tree("FlatUI/timelinePanel/TrackContainer", "ClipPanel");
			player.Send("mouse -10000 10000");
			// After the pointer moves and the timeline is dragged, the context panel shows the
			// clip view, whose rig tab is opened next.
			player.Send("drag FlatUI/timelinePanel/ScrollRect 10000 -10000");
			player.Tree("FlatUI/contextPanel/clipContextView", "tmpClipName");
			player.Send("click FlatUI/contextPanel/clipContextView/menuNavigator/parent/tabRigAdjustment/mainButton");
			// The row's own name contains "Forward/Back", yet the whole path must still reach it.
			const string row = "FlatUI/contextPanel/clipContextView/tabRigAdjustment/Forward/Back row";
			player.Tree(row, "Forward/Back row [slider 0]");
			player.Send($"set {row} = 0.5");
			player.Tree(row, "Forward/Back row [slider 0.5]");
		}
	}
}
