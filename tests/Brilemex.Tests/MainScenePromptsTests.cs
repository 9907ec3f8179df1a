/*
 * Launches MainSceneScreensTests.Player on a temporary folder to check three things: the terms
 * overlay shows the text of data/EULA.txt, a notification is both shown in PopUps and printed as
 * an output line, and closing with unsaved changes raises the save prompt. Choosing to exit
 * without saving must quit and leave the project file byte for byte as written. The PlayerTests
 * instance writes the project, and both folders are removed in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Player = Brilemex.Tests.MainSceneScreensTests.Player;

namespace Brilemex.Tests {
	/// <summary>The "Main" scene's notifications, terms and quit prompt, used through the player's console lines.</summary>
	public class MainScenePromptsTests : IDisposable {
		private readonly PlayerTests files = new PlayerTests(); // its folder holds the projects it writes
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brilemex-prompts-" + Guid.NewGuid());

		/// <summary>
		/// The data subfolder must exist before EULA.txt can be written into it.
		/// </summary>
		public MainScenePromptsTests() => Directory.CreateDirectory(Path.Combine(dir, "data"));

		public void Dispose() {
			files.Dispose();
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		[Fact]
		public void TheTermsShowTheirTextAndANotificationIsShownAndPrinted() {
			File.WriteAllText(Path.Combine(dir, "data", "EULA.txt"), "You may test Brilemex."); // beside the application
			using var player = new Player(dir, null);
			player.Tree("CurrentProject/preface/legalOverlay", "Title \"End User License Agreement\"");
			player.Tree("CurrentProject/preface/legalOverlay", "Text \"You may test Brilemex.");
			player.Send("click FlatUI/previewPanelRoot/VStack/VStack (6)/HStack (1)/VideoRecord (25)");
			player.Tree("FlatUI/previewPanelRoot/VStack/HStack (2)", "\"Record\"");
			player.Send("click FlatUI/previewPanelRoot/VStack/HStack (2)/Button (8)"); // no webcam is selected
			player.Tree("FlatUI/PopUps", "Text \"No webcam selected.\"");
			// Splitting on NewLine requires the notification to be printed as a line of its own.
			Assert.Contains("No webcam selected.", player.Output.Split(Environment.NewLine));
		}

		[Fact]
		public void ClosingTheWindowWithUnsavedChangesAsksAndExitWithoutSavingQuits() {
			var project = files.WriteProject("a.brilemex");
			// The file's bytes are kept so the test can show that exiting without saving never
			// touched it.
			var saved = File.ReadAllBytes(project);
			using var player = new Player(dir, null, project);
			// Before any change, the prompt is hidden, so its button must not appear in the tree.
			player.Tree("FlatUI/AskToSaveOnQuit", "exitWithoutSavingButton", false); // the prompt's buttons are hidden with it
			// Adding a track is the unsaved change; the second track header confirms it took
			// effect.
			player.Send("click FlatUI/timelinePanel/trackHeadersHolder/trackHeaderEnd(Clone)/addButton");
			player.Tree("FlatUI/timelinePanel/trackHeadersHolder", "TrackHeader (1)");
			player.Send("close");
			// The expected tree uses the platform's newline, as the player prints it.
			player.Tree("FlatUI/AskToSaveOnQuit", "exitGO\n    exitWithoutSavingButton [button]\n    saveAndQuitButton [button]\n    saveAsAndQuitButton [button]".Replace("\n", Environment.NewLine));
			player.Send("click FlatUI/AskToSaveOnQuit/exitGO/exitWithoutSavingButton");
			Assert.True(player.Quits(), player.Output);
			Assert.Equal(saved, File.ReadAllBytes(project));
		}
	}
}
