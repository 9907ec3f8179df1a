using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Brilemex;
using Brilemex.Components;
using TMPro;
using UnityEngine;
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
			Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Force", "modules"));
			// The tests' own CurrentProject steps out of the stand-in's object list, so that the scene's lookups find the
			// scene's; it comes back when the scene goes.
			foreach (var other in others) Objects.Remove(other.gameObject);
			var player = Path.Combine(root.FullName, "stubs", "Player", "bin", here.Parent.Name, here.Name, "Player.dll");
			var assembly = Assembly.LoadFrom(player);
			// Main first stands for an install whose modules are in place, laid out as the player does.
			assembly.GetType("Player.Program").GetMethod("InstallWorker", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			assembly.GetType("Player.Scenes").GetMethod("Load").Invoke(null, new object[] { "Main" });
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
			// The takes recorded from the webcam are the scene's files in the temp folder.
			var recorded = Project.ProjectData.Takes.Select(take => take.AnimationBundle.Video.Path).Where(path => path.StartsWith(Path.GetTempPath())).ToArray();
			foreach (var root in Roots().Except(before)) Object.DestroyImmediate(root.gameObject);
			foreach (var path in recorded) File.Delete(path);
			Objects.InsertRange(0, others.Select(other => other.gameObject));
		}
	}
}
