/*
 * Tests the program's DCC link end to end. Each test launches the built DccPlugin assembly with
 * dotnet as a child process, pumps the shared CurrentProject's frames with Frames until a
 * condition holds, and then checks both the notifications the program raises and the lines the
 * plugin prints. Notifications arrive through UI.NotificationRequested, and plugin lines arrive
 * through the process's redirected streams; each list is only read or written under a lock on
 * itself. Tests that add a rig or selected clips remove them in finally blocks, because the
 * project comes from the MainScene fixture and outlives each test. Dispose kills the plugin and
 * waits for the program to see the link drop before the next test runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Brilemex;
using Brilemex.Serialization;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>The DCC link: the project's ControlServer on TCP 11183 with the DCC plugin stand-in (stubs/DccPlugin) run as a process.</summary>
	[Collection("CurrentProject")]
	public class DccTests : IClassFixture<MainScene>, IDisposable {
		/// <summary>
		/// xunit builds a new DccTests for each test, so each test gets its own folder. It holds
		/// the GLB written by Character and is deleted recursively in Dispose.
		/// </summary>
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-dcc-").FullName;
		private readonly List<string> notifications = new List<string>();
		/// <summary>
		/// Holds every line the plugin writes to stdout or stderr, in arrival order. The data
		/// handlers run on the process's reader threads, so Printed and Count lock the list too.
		/// </summary>
		private readonly List<string> output = new List<string>();
		private readonly CurrentProject project;
		/// <summary>
		/// Stays null until Plugin is called; the null checks in Dispose allow for a test that
		/// never starts one.
		/// </summary>
		private Process plugin;
		/// <summary>
		/// Holds the GameObjects of the TabPoseExtraction tabs built by CopyToDcc, which Dispose
		/// destroys.
		/// </summary>
		private readonly List<GameObject> tabs = new List<GameObject>();

		public DccTests(MainScene scene) {
			project = scene.Project;
			// Subscribed here and unsubscribed in Dispose, so one test's notifications never land
			// in another test's list.
			UI.NotificationRequested += Notified;
		}

		private void Notified(string message) { lock (notifications) notifications.Add(message); }

		public void Dispose() {
			// The property pattern is false for a null plugin, and a plugin that has already
			// exited, as in the unsupported-version test, is not killed again.
			if (plugin is { HasExited: false }) plugin.Kill();
			// The process is fully gone before the connection is polled. The Frames result is not
			// checked, so a link still up after 30 s does not make Dispose throw.
			plugin?.WaitForExit();
			// The program notices the plugin gone at its next keep-alive.
			Frames(() => !project.Filter.Connected);
			foreach (var tab in tabs) UnityEngine.Object.Destroy(tab);
			UI.NotificationRequested -= Notified;
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Walks up from the test binary's folder to the first ancestor that contains Brilemex.sln.
		/// </summary>
		private static string Root() {
			var root = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(root.FullName, "Brilemex.sln"))) root = root.Parent;
			return root.FullName;
		}

		private static string Built(string project) {
			var here = new DirectoryInfo(AppContext.BaseDirectory);
			// Reuses the last two folder names of the test binary's path. For a test binary in
			// .../bin/Debug/net8.0, Built("Player") gives
			// <root>/stubs/Player/bin/Debug/net8.0/Player.dll.
			return Path.Combine(Root(), "stubs", project, "bin", here.Parent.Name, here.Name, project + ".dll");
		}

		/// <summary>The player's scene builder (stubs/Player).</summary>
		private static Type Scenes => System.Reflection.Assembly.LoadFrom(Built("Player")).GetType("Player.Scenes");

		/// <summary>Starts the plugin stand-in with its command line.</summary>
		private void Plugin(params string[] args) {
			// The dll runs through the dotnet host, and ArgumentList passes each argument as one
			// item without shell quoting.
			var start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			start.ArgumentList.Add(Built("DccPlugin"));
			foreach (var a in args) start.ArgumentList.Add(a);
			plugin = new Process { StartInfo = start };
			plugin.OutputDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
			plugin.ErrorDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
			plugin.Start();
			// Asynchronous line reading can begin only after Start; from then on each completed
			// line reaches output through the handlers above.
			plugin.BeginOutputReadLine();
			plugin.BeginErrorReadLine();
		}

		/// <summary>Runs the program's frames until the condition holds (at most 30 s).</summary>
		private static bool Frames(Func<bool> until) {
			// The condition is checked before each frame, so a condition that already holds
			// returns true without running a frame. Otherwise each pass runs one player-loop frame
			// and sleeps 10 ms to give the plugin process time. A timeout returns false instead of
			// throwing, which is why callers wrap the call in Assert.True.
			var timer = Stopwatch.StartNew();
			while (!until()) {
				if (timer.Elapsed > TimeSpan.FromSeconds(30)) return false;
				PlayerLoop.RunFrame();
				Thread.Sleep(10);
			}
			return true;
		}

		/// <summary>
		/// Matches the whole text of one notification exactly.
		/// </summary>
		private bool Shown(string message) { lock (notifications) return notifications.Contains(message); }

		/// <summary>
		/// Returns the first plugin line that starts with the prefix, or null if none has arrived
		/// yet.
		/// </summary>
		private string Printed(string start) { lock (output) return output.FirstOrDefault(l => l.StartsWith(start)); }

		[Fact]
		public void APluginConnectsWithItsRigAndDisconnects() {
			Plugin();

			// The plugin's output is the failure message, so a failed handshake shows what the
			// plugin printed.
			Assert.True(Frames(() => Shown("DCC plugin connected.")), string.Join("\n", output));
			Assert.True(project.Filter.Connected);
			Assert.Equal("UNITY", project.Filter.Connection.PluginType);
			Assert.Equal(21, project.Filter.Connection.SourceBones.Count);
			Assert.NotNull(Printed("Connected as UNITY (protocol 6), rig of 21 bones: HANDSHAKE COMPLETED"));

			// The plugin is killed without closing the link itself, so the program must notice the
			// loss on its own and notify.
			plugin.Kill();
			Assert.True(Frames(() => Shown("DCC plugin disconnected.")));
			Assert.False(project.Filter.Connected);
		}

		[Fact]
		public void APluginOfAnotherVersionIsToldItIsNotSupported() {
			// The plugin claims protocol 5 while the program speaks 6, as the plugin's own printed
			// line below confirms.
			Plugin("--version", "5");

			// The message panel shows the newest message.
			var message = LoadingOverlay.Logger.GetComponentsInChildren<TMPro.TMP_Text>(true).First(t => t.name == "messageText");
			Assert.True(Frames(() => message.text.StartsWith("DCC Plugin version is not supported.")));
			Assert.True(LoadingOverlay.Logger.isActiveAndEnabled);
			Assert.False(project.Filter.Connected);
			// After the rejection the plugin exits by itself; it is given at most 10 s to do so.
			Assert.True(plugin.WaitForExit(10000));
			Assert.NotNull(Printed("Program speaks protocol 6, this plugin 5: closing."));
			// Pressing the dialog's OK closes the message, so later tests sharing the scene do not
			// start with the overlay open.
			LoadingOverlay.Logger.GetComponentsInChildren<UnityEngine.UI.Button>(true).First(b => b.name == "okButton").onClick.Invoke();
		}

		/// <summary>The imported character; the scene's reaction gives the filter its rig.</summary>
		private global::Brilemex.Brilemex Character() => project.ImportRig(0, BrilemexModelType.Imported, ExportTests.WriteHumanoidGlb(dir), false);

		/// <summary>
		/// Counts the plugin lines that start with the prefix; used where a message repeats.
		/// </summary>
		private int Count(string start) { lock (output) return output.Count(l => l.StartsWith(start)); }

		[Fact]
		public void PreviewInDccStreamsTheCharactersPoseWhileTheBarIsOpenAndOnSeek() {
			var rig = Character();
			Plugin();
			Assert.True(Frames(() => project.Filter.Connected));
			try {
				// The recording bar's "Preview in DCC" checkbox.
				project.Filter.UpdateSettings(true);
				Assert.True(project.Filter.Previewing);
				// Turning previewing on is enough to send a first LiveLink message that carries
				// the rig's 21-bone topology.
				Assert.True(Frames(() => Count("LiveLink: topology True, 21 bones") == 1));

				project.ProjectData.IsRecordingSelected = true;
				// While the recording bar is open, poses keep streaming, so at least five LiveLink
				// lines must arrive.
				Assert.True(Frames(() => Count("LiveLink:") >= 5));
				project.ProjectData.IsRecordingSelected = false;
				var closed = Stopwatch.StartNew();
				// Half a second of frames after the bar closes lets any messages already in flight
				// arrive. The baseline below then includes them, so only the seek can raise the
				// count.
				Frames(() => closed.ElapsedMilliseconds > 500);

				var before = Count("LiveLink:");
				project.ProjectData.Timeline.SetCurrentFrame(10);
				Assert.True(Frames(() => Count("LiveLink:") > before));
			}
			finally {
				project.Filter.UpdateSettings(false);
				project.ProjectData.IsRecordingSelected = false;
				// Restores the shared project even when an assertion fails.
				project.ProjectData.Brilemexs.Remove(rig);
			}
		}

		/// <summary>A selected clip of three frames of motion on the character, its hips moving along x from 0.5.</summary>
		private RuntimeClip SelectedClip(global::Brilemex.Brilemex rig) {
			// Four samples at 30 fps (frames 0 to 3) put the hips at x = 0.5, 0.6, 0.7 and 0.8.
			// The clip spans frames 0 to 3 and is added to the project's selected clips, which the
			// tests undo with ClearSelectedClips.
			var rate = new Timebase(30);
			var body = new HumanMotionClip(rate);
			for (int f = 0; f < 4; f++)
				body.Sample(rate.FramesToSeconds(f), new FullHumanPose { body = new HumanPose { bodyPosition = new Vector3(0.5f + f * 0.1f, 1, 0), bodyRotation = Quaternion.identity, muscles = new float[HumanTrait.MuscleCount] } });
			var take = new PlayableTake(rig, "take", new AnimationSet(rate, body: body));
			var clip = new RuntimeClip("walk", 0, 3, new RecordingFlags(true), take, new float[0], rate) { Avatar = rig };
			project.ProjectData.AddSelectedClip(clip);
			return clip;
		}

		/// <summary>The pose-extraction tab's "Copy to DCC" button.</summary>
		private UnityEngine.UI.Button CopyToDcc() {
			// The player's private static Scenes.Wire wires a bare tab through reflection. One
			// frame is run, then the tab's private BtnCopyClip button is clicked. The tab is
			// recorded so Dispose can destroy it.
			var tab = new GameObject("TabPoseExtraction").AddComponent<TabPoseExtraction>();
			tabs.Add(tab.gameObject);
			Scenes.GetMethod("Wire", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { tab });
			PlayerLoop.RunFrame();
			var button = (UnityEngine.UI.Button)typeof(TabPoseExtraction).GetProperty("BtnCopyClip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tab);
			button.onClick.Invoke();
			return button;
		}

		[Fact]
		public void CopyToAUnityPluginSendsTheClipsCurves() {
			var rig = Character();
			Plugin();
			Assert.True(Frames(() => project.Filter.Connected));
			SelectedClip(rig);
			try {
				var copy = CopyToDcc();

				Assert.True(Frames(() => Shown("Sent to DCC.") && Printed("CurveSet") != null));
				// Root, hands and feet (3 position and 4 rotation curves each), then the muscles; a key a frame.
				Assert.Equal($"CurveSet \"walk\": {35 + HumanTrait.MuscleCount} curves, RootT.x 3 keys, first (time, value) (0, 0.5)", Printed("CurveSet"));
				// A second click copies again.
				copy.onClick.Invoke();
				// The count reaches 2 only if the second click sends a second CurveSet.
				Assert.True(Frames(() => Count("CurveSet") == 2));
			}
			finally {
				project.ProjectData.ClearSelectedClips();
				project.ProjectData.Brilemexs.Remove(rig);
			}
		}

		[Fact]
		public void CopyToAnotherPluginSendsTheFrameRateAndPosesAndSendsTheFittedAnimation() {
			var rig = Character();
			Plugin("--type", "BLENDER");
			Assert.True(Frames(() => project.Filter.Connected));
			var clip = SelectedClip(rig);
			// Adds key poses at frames 0 and 2 on the body region. The last test shows that
			// without key poses a copy to a non-Unity plugin is refused.
			clip.SalientBundle[SalientRegion.Body].AddPose(new PoseKeyframe(0));
			clip.SalientBundle[SalientRegion.Body].AddPose(new PoseKeyframe(2));
			try {
				CopyToDcc();

				Assert.True(Frames(() => Shown("Sent to DCC.") && Printed("Animation") != null));
				// The clip's 30 fps rate reaches the plugin as its Frame line.
				Assert.Equal("Frame: 30", Printed("Frame:"));
				// The plugin answers each of the clip's poses of its rig with the pose in its own space.
				Assert.StartsWith("Command: 3 poses (flag True), 21 bones", Printed("Command:"));
				Assert.NotNull(Printed("Answered 3 poses."));
				Assert.StartsWith("Animation \"walk\": 2 tracks,", Printed("Animation"));
			}
			finally {
				project.ProjectData.ClearSelectedClips();
				project.ProjectData.Brilemexs.Remove(rig);
			}
		}

		[Fact]
		public void CopyToDccNeedsAPluginAndForAnotherPluginKeyPoses() {
			var rig = Character();
			SelectedClip(rig);
			try {
				CopyToDcc();
				// With no plugin running, the copy stops at the connection check.
				Assert.True(Frames(() => Shown("Not connected to a DCC.")));

				Plugin("--type", "BLENDER");
				Assert.True(Frames(() => project.Filter.Connected));
				CopyToDcc();
				Assert.True(Frames(() => Shown("The selected clip does not have any key or breakdown frames.")));
				// The absence of a Frame line shows that nothing reached the plugin once the key
				// check failed.
				Assert.Null(Printed("Frame:"));
			}
			finally {
				project.ProjectData.ClearSelectedClips();
				project.ProjectData.Brilemexs.Remove(rig);
			}
		}
	}
}
