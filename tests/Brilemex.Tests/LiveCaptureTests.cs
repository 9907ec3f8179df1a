using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Brilemex;
using Brilemex.Components;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Brilemex.Tests {
	/// <summary>The "Main" scene as the player builds it, in this process: the installed modules hold the worker stand-in,
	/// and Debian's ffmpeg/ffprobe under the "video" module's names, as the player lays them out.</summary>
	public sealed class MainScene : IDisposable {
		/// <summary>Each test run has its own data folder (the program keeps the first it reads), so that runs side by
		/// side don't share the installed modules.</summary>
		[ModuleInitializer]
		internal static void OwnDataFolder() {
			var data = Directory.CreateTempSubdirectory("brilemex-tests-").FullName;
			Environment.SetEnvironmentVariable("BRILEMEX_DATA_DIR", data);
			AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(data, true);
		}

		private readonly Transform[] before = Roots();
		private readonly CurrentProject[] others = Object.FindObjectsByType<CurrentProject>(FindObjectsInactive.Include, FindObjectsSortMode.None);
		public readonly CurrentProject Project;

		public MainScene() {
			var here = new DirectoryInfo(AppContext.BaseDirectory);
			var root = here;
			while (!File.Exists(Path.Combine(root.FullName, "Brilemex.sln"))) root = root.Parent;
			var installed = ModuleInstaller.InstalledModulesPath;
			Directory.CreateDirectory(Path.Combine(installed, "Python"));
			File.Copy(Path.Combine(root.FullName, "stubs", "Worker", "python"), Path.Combine(installed, "Python", "python"), true);
			Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Force", "modules"));
			foreach (var tool in new[] { "ffmpeg", "ffprobe" }) {
				File.Delete(Path.Combine(installed, tool + ".exe"));
				File.CreateSymbolicLink(Path.Combine(installed, tool + ".exe"), "/usr/bin/" + tool);
			}
			// The tests' own CurrentProject steps out of the stand-in's object list, so that the scene's lookups find the
			// scene's; it comes back when the scene goes.
			foreach (var other in others) Objects.Remove(other.gameObject);
			var player = Path.Combine(root.FullName, "stubs", "Player", "bin", here.Parent.Name, here.Name, "Player.dll");
			Assembly.LoadFrom(player).GetType("Player.Scenes").GetMethod("Load").Invoke(null, new object[] { "Main" });
			Project = Object.FindAnyObjectByType<CurrentProject>();
			Frames(0.1);
		}

		private static readonly System.Collections.Generic.List<GameObject> Objects =
			(System.Collections.Generic.List<GameObject>)typeof(GameObject).GetField("s_All", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

		private static Transform[] Roots() => Object.FindObjectsByType<Transform>(FindObjectsInactive.Include, FindObjectsSortMode.None).Where(t => t.parent == null).ToArray();

		public static void Frames(double seconds) {
			var timer = Stopwatch.StartNew();
			do { PlayerLoop.RunFrame(); System.Threading.Thread.Sleep(5); } while (timer.Elapsed.TotalSeconds < seconds);
		}

		/// <summary>Presses the shown button named so, or labelled so.</summary>
		public static void Press(string label) =>
			Object.FindObjectsByType<ButtonComponent>(FindObjectsSortMode.None)
				.Single(b => b.name.Split(" (")[0] == label || b.GetComponentInChildren<TMP_Text>()?.text == label).OnSubmit(null);

		public void Dispose() {
			// Put away, not destroyed: the worker stand-in reads no frame, so a tracker's shutdown would wait on it.
			foreach (var root in Roots().Except(before)) root.gameObject.SetActive(false);
			Objects.InsertRange(0, others.Select(other => other.gameObject));
		}
	}

	[Collection("CurrentProject")]
	public class LiveCaptureTests : IClassFixture<MainScene> {
		private readonly CurrentProject project;

		public LiveCaptureTests(MainScene scene) => project = scene.Project;

		private TMP_Dropdown WebcamDropdown() =>
			Object.FindObjectsByType<TMP_Dropdown>(FindObjectsSortMode.None).Single(d => d.options.FirstOrDefault()?.text == "<None>" && d.options.Count > 1);

		[Fact]
		public void RecordVideoWithTheStandInWebcamAddsATakeOfTheRecordedLengthAndTheProfilesSize() {
			MainScene.Frames(0);
			MainScene.Press("VideoRecord");
			MainScene.Frames(0.1);
			Assert.StartsWith("Stand-in webcam", WebcamDropdown().options[1].text);
			WebcamDropdown().value = 1;
			MainScene.Frames(0.2);
			Assert.Equal((640, 360), (project.Overlay.GetWidth(), project.Overlay.GetHeight()));
			var takes = project.ProjectData.Takes.Count;

			var outer = Stopwatch.StartNew();
			MainScene.Press("Record");
			var inner = Stopwatch.StartNew();
			MainScene.Frames(1);
			inner.Stop();
			MainScene.Press("Stop");
			outer.Stop();
			var timer = Stopwatch.StartNew();
			while (project.ProjectData.Takes.Count == takes && timer.Elapsed.TotalSeconds < 60) MainScene.Frames(0);

			var take = project.ProjectData.Takes.Last();
			var video = take.AnimationBundle.Video;
			Assert.Equal((640, 360, 25m), (video.OriginalWidth, video.OriginalHeight, video.FrameRate.Rate));
			// The webcam delivers 25 frames a second; the take holds those from Record to Stop.
			Assert.InRange(video.Duration, (int)(inner.Elapsed.TotalSeconds * 25), (int)(outer.Elapsed.TotalSeconds * 25) + 2);
			Assert.True(File.Exists(video.Path));
			// The take's live preview would write its frames to the worker stand-in, which reads none.
			project.ProjectData.Takes.Remove(take);
			File.Delete(video.Path);
		}

		[Fact]
		public void AWebcamThatCannotBeAttachedIsDeselectedAndItsErrorShown() {
			project.ProjectData.IsRecordingSelected = false;
			MainScene.Frames(0);
			var unplugged = project.Overlay.GetWebcamProfiles()[0];
			unplugged.keyBytes = new byte[1024];
			Encoding.UTF8.GetBytes("unplugged").CopyTo(unplugged.keyBytes, 0);

			project.ProjectData.IsRecordingSelected = true;
			project.ProjectData.SelectedWebcam = unplugged;
			MainScene.Frames(0.1);

			Assert.Null(project.ProjectData.SelectedWebcam);
			Assert.False(project.Overlay.IsRecordingActive);
			var panel = Object.FindAnyObjectByType<ErrorPanel>();
			Assert.Contains("No such webcam", panel.GetComponentsInChildren<TMP_Text>().Single(t => t.name == "messageText").text);
			panel.GetComponentsInChildren<UnityEngine.UI.Button>().Single(b => b.name == "okButton").onClick.Invoke();
			project.ProjectData.IsRecordingSelected = false;
		}
	}
}
