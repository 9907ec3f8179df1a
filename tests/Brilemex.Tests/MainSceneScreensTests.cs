/*
 * Drives the real player process on the Main scene the way a user would. The nested Player class
 * launches the built Player.dll with dotnet, sends console commands such as click, set, tree, key,
 * mouse and drag on its standard input, and gathers stdout and stderr into one text. Tests then
 * poll that text with Tree or Wait, or poll a saved project file with Saved. Each poll fails the
 * test with the full output if the player exits or time runs out. Inputs come from a fresh
 * temporary folder and from a PlayerTests helper that writes projects and videos, and Dispose
 * cleans up both.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Brilemex.Serialization;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>The "Main" scene's screens as the player builds them, used through its console lines as a user would.</summary>
	public class MainSceneScreensTests : IDisposable {
		private readonly PlayerTests files = new PlayerTests(); // its folder holds the projects it writes
		/// <summary>
		/// A new GUID-named folder for each test. It serves as the player's working directory and
		/// data root, and holds the WAV, PNG and broken project files the tests write.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brilemex-screens-" + Guid.NewGuid());

		public MainSceneScreensTests() => Directory.CreateDirectory(dir);

		public void Dispose() {
			files.Dispose();
			// An IOException from the delete is ignored, so a folder that cannot be removed yet
			// does not fail a test that passed.
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		/// <summary>The player on "Main" as a process; its input is the console's lines.</summary>
		internal sealed class Player : IDisposable {
			private readonly Process process = new Process();
			private readonly StringBuilder output = new StringBuilder();

			/// <summary>
			/// When fileDialog is given, it is the path the player's file dialog answers with. Null
			/// leaves BRILEMEX_FILE_DIALOG unset, which tests use where the dialog should answer
			/// nothing. The constructor returns only after the version line appears; otherwise it
			/// fails the test.
			/// </summary>
			public Player(string dir, string fileDialog, params string[] args) {
				var start = process.StartInfo;
				start.FileName = "dotnet";
				start.UseShellExecute = false;
				// Standard input is redirected so that Send can type commands.
				start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
				start.WorkingDirectory = dir;
				start.ArgumentList.Add(PlayerTests.PlayerDll());
				foreach (var a in args) start.ArgumentList.Add(a);
				start.Environment["BRILEMEX_FIRST_SCENE"] = "Main";
				start.Environment["BRILEMEX_DATA_DIR"] = Path.Combine(dir, "data");
				if (fileDialog != null) start.Environment["BRILEMEX_FILE_DIALOG"] = fileDialog;
				// Both streams write into one buffer under its lock, so Output shows lines in
				// arrival order across the two streams.
				process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
				process.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
				process.Start();
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();
				Wait(() => Output.Contains("Brilemex Version"), "the start");
			}

			public string Output { get { lock (output) return output.ToString(); } }

			public void Send(string line) => process.StandardInput.WriteLine(line);

			/// <summary>
			/// Returns true if the player exits within 60 s.
			/// </summary>
			public bool Quits() => process.WaitForExit(60000);

			/// <summary>Prints the hierarchy at the path until it holds the text (or, if not <paramref name="present"/>, until it
			/// is printed without it).</summary>
			public void Tree(string path, string text, bool present = true) {
				// top is the last path segment; for "FlatUI/menuWindow" it is "menuWindow".
				// Requiring it in the reply proves the tree was actually printed, so an absence
				// check cannot pass on output that has not arrived yet.
				var top = path.Substring(path.LastIndexOf('/') + 1);
				Wait(() => {
					// Only text printed after this send is searched, so an earlier tree that held
					// the text does not count. Each try waits 300 ms for the reply.
					var from = Output.Length;
					Send("tree " + path);
					Thread.Sleep(300);
					var shown = Output.Substring(from);
					return shown.Contains(top) && shown.Contains(text) == present;
				}, text);
			}

			/// <summary>Waits until the project file, read whole, is as <paramref name="done"/> wants it, and returns it.</summary>
			public SerializedProject Saved(string project, Func<SerializedProject, bool> done) {
				// A missing or half-written file throws while deserializing, and that counts as
				// not saved yet.
				bool Read() { try { return done(ProjectDeserializer.Deserialize(project)); } catch (Exception) { return false; } } // not yet saved, or being written
				Wait(Read, "saved project", 30);
				// Reads the file once more after success and returns the project that passed the
				// check.
				return ProjectDeserializer.Deserialize(project);
			}

			public void Wait(Func<bool> done, string what, int seconds = 60) {
				var timer = Stopwatch.StartNew();
				// Fails at once if the player has exited, or after the timeout, with all output in
				// the message; otherwise polls every 100 ms.
				while (!done())
					if (process.HasExited || timer.Elapsed > TimeSpan.FromSeconds(seconds)) Assert.Fail($"No {what}:\n{Output}");
					else Thread.Sleep(100);
			}

			public void Dispose() {
				// Kill(true) also ends the player's child processes. WaitForExit then makes sure
				// the player is gone before the test's folder is deleted.
				if (!process.HasExited) process.Kill(true);
				process.WaitForExit();
				process.Dispose();
			}
		}

		/// <summary>Two seconds of a tone, for the audio import.</summary>
		private string Wav() {
			var path = Path.Combine(dir, "tone.wav");
			// 88200 mono 16-bit samples at 44100 Hz make two seconds. The RIFF size is 36 header
			// bytes plus 176400 data bytes, and the byte rate is 44100 × 2.
			var samples = 88200;
			using var w = new BinaryWriter(File.Create(path));
			w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
			w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2);
			// Writes a 440 Hz sine at amplitude 8000, well inside the 16-bit range.
			for (var i = 0; i < samples; i++) w.Write((short)(Math.Sin(i * 440 * 2 * Math.PI / 44100) * 8000));
			return path;
		}

		[Fact]
		public void TheMenuTabsSwitchAndTheEnvironmentSlidersMoveTheLight() {
			using var player = new Player(dir, null);
			player.Send("click FlatUI/menuWindow/environmentTabButton/button");
			player.Tree("FlatUI/menuWindow", "Environment EnvironmentTab");
			player.Send("set FlatUI/menuWindow/Environment/lightElevationSlider = 0.25");
			player.Tree("DirectionalLightController", "[light (270.25, 0.00, 0.00)]");
			player.Send("click FlatUI/menuWindow/optionsTabButton/button");
			player.Tree("FlatUI/menuWindow", "Settings SettingsTab");
			player.Tree("FlatUI/menuWindow", "EnvironmentTab", false);
			// The start went through without the errors of a scene built otherwise than the program expects.
			foreach (var site in new[] { "MenuNavigator.cs:line", "TabRigAdjustment.cs:line", "SalientTrackPanel.cs:line", "CurrentProject.SaveAndRelink.cs:line", "Exception: Index" })
				Assert.DoesNotContain(site, player.Output);
		}

		[Fact]
		public void AnAudioImportFromTheFileTabIsATakeThatCanBeRenamedAndInserted() {
			// The WAV is the file dialog's answer, so the audio button imports it without a user
			// choosing a file.
			using var player = new Player(dir, Wav());
			player.Send("click FlatUI/menuWindow/Files/TabImportOwnAssets/audioButton");
			player.Send("click FlatUI/leftPanel/cts/m_MenuNavigator/parent/m_DownloadsTab/mainButton");
			player.Tree("FlatUI/leftPanel/cts/m_DownloadsTab/TakesPanel/Content", "NameText \"tone.wav\"");
			player.Send("click FlatUI/leftPanel/cts/m_DownloadsTab/TakesPanel/Content/takePrefab(Clone)");
			player.Tree("FlatUI/contextPanel/TakePreview", "tfLine [text field \"tone.wav\"]");
			player.Send("set FlatUI/contextPanel/TakePreview/tfLine = Walk");
			player.Tree("FlatUI/leftPanel/cts/m_DownloadsTab/TakesPanel/Content", "NameText \"Walk\"");
			player.Send("click FlatUI/contextPanel/TakePreview/VStack/HStack (1)/InsertNormal (13)");
			player.Tree("FlatUI/timelinePanel/TrackContainer", "clipPanel(Clone) ClipPanel");
		}

		[Fact]
		public void CalibrateOnATakeOfOnePersonCalibratesItWithoutAsking() {
			using var player = new Player(dir, null, "-v", files.Video("a.mp4", 320, 240, 30, 20));
			player.Send("click FlatUI/leftPanel/cts/m_MenuNavigator/parent/m_DownloadsTab/mainButton");
			player.Tree("FlatUI/leftPanel/cts/m_DownloadsTab/TakesPanel/Content", "NameText \"a.mp4\"");
			player.Send("click FlatUI/leftPanel/cts/m_DownloadsTab/TakesPanel/Content/takePrefab(Clone)");
			player.Send("click FlatUI/contextPanel/TakePreview/takeInfo/_calibrator/_button");
			// Either outcome ends the wait; the error check afterwards tells the two apart.
			player.Wait(() => player.Output.Contains("Calibration successful.") || player.Output.Contains("[Error]"), "calibration");
			Assert.DoesNotContain("[Error]", player.Output);
			// CalibrateVideo shows the Run Segmentation? prompt only when its person check reports
			// a hit, so a single-person take must calibrate straight away.
			Assert.DoesNotContain("Run Segmentation?", player.Output);
		}

		[Fact]
		public void ASkyboxImageWithoutDepthIsImportedSavedAndReopened() {
			var sky = Path.Combine(dir, "sky.png");
			// An 8×4 PNG with no depth data is the dialog's answer for the skybox import.
			File.WriteAllBytes(sky, UnityEngine.ImageConversion.EncodeToPNG(new UnityEngine.Texture2D(8, 4)));
			var project = files.WriteProject("a.brilemex");
			using (var player = new Player(dir, sky, project)) {
				// Checked first, so the later absence check proves the import is what removed it.
				player.Tree("SkyboxImporter", "underHemisphere");
				player.Send("click FlatUI/menuWindow/Files/ImportSkyboxTexture");
				player.Tree("SkyboxImporter", "underHemisphere", false); // the image replaces the ground
				player.Send("click FlatUI/menuWindow/Files/TabProject/saveButton");
				player.Saved(project, p => p.SkyboxTextures.Count == 1);
			}
			// A second player opens the saved file with no dialog answer, so the ground can stay
			// hidden only because of what was saved.
			using (var player = new Player(dir, null, project)) {
				player.Tree("SkyboxImporter", "underHemisphere", false);
				Assert.DoesNotContain("SkyboxImporter.cs:line", player.Output);
			}
		}

		[Fact]
		public void NewFromTheFileTabForgetsTheOpenedProjectsPath() {
			var project = files.WriteProject("a.brilemex");
			// These bytes are read before the player starts and compared at the end, to prove the
			// file was never rewritten.
			var saved = File.ReadAllBytes(project);
			using var player = new Player(dir, null, project);
			const string takes = "FlatUI/leftPanel/cts/m_DownloadsTab/TakesPanel/Content";
			player.Send("click FlatUI/leftPanel/cts/m_MenuNavigator/parent/m_DownloadsTab/mainButton");
			player.Tree(takes, "NameText \"Take 1\"");
			// New is expected to clear the project path, as ResetProject does, so the save that
			// follows goes to Save As instead of the opened file.
			player.Send("click FlatUI/menuWindow/Files/TabProject/newButton");
			player.Tree(takes, "Take 1", false);
			// Saving the new project asks where (the dialog answers nothing) instead of writing over the opened one.
			player.Send("click FlatUI/menuWindow/Files/TabProject/saveButton");
			player.Tree(takes, "Take 1", false);
			Assert.Equal(saved, File.ReadAllBytes(project));
		}

		[Fact]
		public void TrackHeadersAddLockAndUndoWithCtrlZ() {
			using var player = new Player(dir, null);
			const string headers = "FlatUI/timelinePanel/trackHeadersHolder";
			player.Send("click CurrentProject/preface/legalOverlay/agree"); // hotkeys are off while the terms are shown
			player.Send($"click {headers}/trackHeaderEnd(Clone)/addButton");
			player.Tree(headers, "TrackHeader (3)");
			// Ctrl+Z must remove the header that was just added.
			player.Send("key ctrl+z");
			player.Tree(headers, "TrackHeader (3)", false);
			player.Send($"click {headers}/TrackHeader (0)/lockToggle");
			player.Tree($"{headers}/TrackHeader (0)", "lockToggle [toggle on]");
		}

		[Fact]
		public void AClipOnTheTimelineHasItsBlock() {
			var project = files.WriteProject("a.brilemex");
			using var player = new Player(dir, null, "-p", project, "-a", "0");
			player.Tree("FlatUI/timelinePanel/TrackContainer", "ClipPanel");
		}

		[Fact]
		public void ABoxDragSelectsTheClipAndItsContextTabsOpen() {
			var project = files.WriteProject("a.brilemex");
			using var player = new Player(dir, null, "-p", project, "-a", "0");
			player.Tree("FlatUI/timelinePanel/TrackContainer", "ClipPanel");
			// The drag starts from the mouse position set just before it and sweeps a box over the
			// timeline that selects the clip and opens its context view.
			player.Send("mouse -10000 10000");
			player.Send("drag FlatUI/timelinePanel/ScrollRect 10000 -10000");
			player.Tree("FlatUI/contextPanel/clipContextView", "tmpClipName [text field \"Take 1\"]");
			const string tabs = "FlatUI/contextPanel/clipContextView/menuNavigator/parent";
			player.Send($"click {tabs}/tabRigAdjustment/mainButton");
			player.Tree("FlatUI/contextPanel/clipContextView", "tabRigAdjustment TabRigAdjustment");
			player.Send($"click {tabs}/poseExtractionTab/mainButton");
			// No plugin runs in this test, so the DCC label reads Not Connected.
			player.Tree("FlatUI/contextPanel/clipContextView", "DccIntegrationLabel \"DCC Integration (Not Connected)\"");
		}

		[Fact]
		public void DraggingThePreviewImageTurnsItsCamera() {
			using var player = new Player(dir, null);
			player.Tree("CurrentProject/PreviewCamera", "[camera");
			// Keeps the last printed camera description up to its closing bracket. The test passes
			// once a tree no longer prints that exact text, which means the drag turned the
			// camera.
			var before = player.Output.Substring(player.Output.LastIndexOf("[camera"));
			before = before.Substring(0, before.IndexOf(']') + 1);
			player.Send("mouse 500 500");
			player.Send("drag FlatUI/previewPanelRoot/VStack/HStack (4)/ZStack (0)/CameraImage (0) 2500 900");
			player.Tree("CurrentProject/PreviewCamera", before, false);
		}

		[Fact]
		public void APoseIsCopiedPastedAndResetWithTheHotkeys() {
			// Writes a project whose character is the humanoid GLB, then changes one flag and
			// writes it back before the player opens it.
			var project = files.WriteProject("a.brilemex", ExportTests.WriteHumanoidGlb(dir));
			var expanded = ProjectDeserializer.Deserialize(project);
			expanded.Timeline.Tracks[0].SalientBodyExpanded = true; // keys go on the track's shown body row
			ProjectDeserializer.WriteToFile(expanded, project, true);
			using var player = new Player(dir, null, "-p", project, "-a", "0");
			player.Send("click CurrentProject/preface/legalOverlay/agree"); // hotkeys are off while the terms are shown
			player.Tree("FlatUI/timelinePanel/TrackContainer", "ClipPanel");
			player.Send("mouse -10000 10000");
			player.Send("drag FlatUI/timelinePanel/ScrollRect 10000 -10000");
			player.Tree("FlatUI/previewPanelRoot", "Paste (4)"); // the pose tools show for the selected clip
			// Lists the saved body poses as the frame number, followed by "edited" when an edited
			// pose is stored. For example, "0 1edited" is a plain key at frame 0 and an edited one
			// at frame 1.
			string Keys(SerializedProject saved) =>
				string.Join(" ", saved.Timeline.Tracks[0].Clips.SelectMany(c => c.SalientBody.Poses).Select(p => $"{p.Frame}{(p.EditedPose.HasValue ? "edited" : "")}"));
			void Saved(string keys) {
				// Ctrl+S saves to the opened path; Saved then polls the file until its keys match.
				player.Send("key ctrl+s");
				Assert.Equal(keys, Keys(player.Saved(project, p => Keys(p) == keys)));
			}
			// k, copy, one step right and paste must leave a plain key at frame 0 and an edited
			// one at frame 1; shift+r then removes the edit.
			player.Send("key k");
			player.Send("key ctrl+shift+c");
			player.Send("key rightarrow");
			player.Send("key ctrl+shift+v");
			Saved("0 1edited");
			player.Send("key shift+r");
			Saved("0 1");
		}

		[Fact]
		public void AnAnnotationIsAddedAndThenEdited() {
			using var player = new Player(dir, null);
			const string annotate = "FlatUI/previewPanelRoot/VStack/VStack (6)/HStack (1)/Annotate (0)";
			player.Send($"click {annotate}");
			player.Tree("FlatUI/AddAnnotationPanel", "TextInput");
			player.Send("set FlatUI/AddAnnotationPanel/TextInput = Jump");
			player.Send("click FlatUI/AddAnnotationPanel/ConfirmButton");
			// The confirmed annotation appears as a marker in the in/out markers panel.
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)");
			player.Send($"click {annotate}");
			player.Tree("FlatUI/EditAnnotationPanel", "textInput [text field \"Jump\"]");
		}

		[Fact]
		public void TheHelpMenuOffersDiagnostics() {
			using var player = new Player(dir, null);
			player.Send("click FlatUI/helpPanel/backButton");
			player.Tree("FlatUI/PopupMenu", "Save diagnostics for support [button]");
		}

		[Fact]
		public void UndoingADeleteAfterAnUnsavedEditBringsBackTheSavedText() {
			using var player = new Player(dir, null);
			const string annotate = "FlatUI/previewPanelRoot/VStack/VStack (6)/HStack (1)/Annotate (0)";
			player.Send($"click {annotate}");
			player.Tree("FlatUI/AddAnnotationPanel", "TextInput");
			player.Send("set FlatUI/AddAnnotationPanel/TextInput = Jump");
			player.Send("click FlatUI/AddAnnotationPanel/ConfirmButton");
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)");
			player.Send($"click {annotate}");
			player.Tree("FlatUI/EditAnnotationPanel", "textInput [text field \"Jump\"]");
			player.Send("set FlatUI/EditAnnotationPanel/textInput = Run"); // typed, not saved
			player.Send("click FlatUI/EditAnnotationPanel/deleteButton");
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)", false);
			// Undoing the delete must bring back Jump, the text last saved, not the unsaved Run.
			player.Send("key ctrl+z");
			player.Tree("FlatUI/timelinePanel/inOutMarkersPanel", "inPrefab(Clone)");
			player.Send($"click {annotate}");
			player.Tree("FlatUI/EditAnnotationPanel", "textInput [text field \"Jump\"]");
		}

		[Fact]
		public void SavingAfterAProjectFailedToLoadLeavesItsFile() {
			var broken = Path.Combine(dir, "broken.brilemex");
			File.WriteAllText(broken, "not a project");
			using var player = new Player(dir, null, broken);
			// The broken file is passed as the project to open, so the player reports a load
			// error.
			player.Wait(() => player.Output.Contains("An error occurred while loading the project."), "load error");
			// Saving asks where (the dialog answers nothing) instead of writing the reset project over the file.
			player.Send("click FlatUI/menuWindow/Files/TabProject/saveButton");
			// Polls for up to 10 s so that any write the save started has time to show before the
			// content check.
			var timer = Stopwatch.StartNew();
			while (timer.Elapsed < TimeSpan.FromSeconds(10) && File.ReadAllText(broken) == "not a project") Thread.Sleep(200);
			Assert.Equal("not a project", File.ReadAllText(broken));
		}
	}
}
