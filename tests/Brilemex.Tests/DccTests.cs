using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Brilemex;
using Brilemex.AnimationIO;
using Brilemex.Serialization;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>The DCC link: the project's ControlServer on TCP 11183 with the DCC plugin stand-in (stubs/DccPlugin) run as a process.</summary>
	[Collection("CurrentProject")]
	public class DccTests : IDisposable {
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-dcc-").FullName;
		private readonly List<string> notifications = new List<string>();
		private readonly List<string> output = new List<string>();
		private readonly CurrentProject project = MainScene();
		private Process plugin;

		public DccTests() => UI.NotificationRequested += Notified;

		private void Notified(string message) { lock (notifications) notifications.Add(message); }

		public void Dispose() {
			if (plugin is { HasExited: false }) plugin.Kill();
			plugin?.WaitForExit();
			// The program notices the plugin gone at its next keep-alive.
			Frames(() => !project.Filter.Connected);
			UI.NotificationRequested -= Notified;
			Directory.Delete(dir, true);
		}

		private static string Root() {
			var root = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(root.FullName, "Brilemex.sln"))) root = root.Parent;
			return root.FullName;
		}

		private static string Built(string project) {
			var here = new DirectoryInfo(AppContext.BaseDirectory);
			return Path.Combine(Root(), "stubs", project, "bin", here.Parent.Name, here.Name, project + ".dll");
		}

		private static CurrentProject scene;

		/// <summary>The "Main" scene as the player builds it (its Scenes.Load), once: the CurrentProject whose Awake made the ClipFilter.</summary>
		private static CurrentProject MainScene() {
			if (scene == null) {
				// Main first stands for an install whose modules are in place (the player's InstallWorker).
				var python = Path.Combine(Application.persistentDataPath, "Modules", "Installed", "Python", "python");
				Directory.CreateDirectory(Path.GetDirectoryName(python));
				File.Copy(Path.Combine(Path.GetDirectoryName(Built("Player")), "Worker", "python"), python, true);
				File.SetUnixFileMode(python, File.GetUnixFileMode(python) | UnixFileMode.UserExecute);
				Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Application.dataPath), "Force", "modules"));
				var player = System.Reflection.Assembly.LoadFrom(Built("Player"));
				player.GetType("Player.Scenes").GetMethod("Load").Invoke(null, new object[] { "Main" });
				scene = UnityEngine.Object.FindObjectsByType<CurrentProject>(FindObjectsInactive.Include, FindObjectsSortMode.None).First(p => p.Filter != null);
			}
			return scene;
		}

		/// <summary>Starts the plugin stand-in with its command line.</summary>
		private void Plugin(params string[] args) {
			var start = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			start.ArgumentList.Add(Built("DccPlugin"));
			foreach (var a in args) start.ArgumentList.Add(a);
			plugin = new Process { StartInfo = start };
			plugin.OutputDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
			plugin.ErrorDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
			plugin.Start();
			plugin.BeginOutputReadLine();
			plugin.BeginErrorReadLine();
		}

		/// <summary>Runs the program's frames until the condition holds (at most 30 s).</summary>
		private static bool Frames(Func<bool> until) {
			var timer = Stopwatch.StartNew();
			while (!until()) {
				if (timer.Elapsed > TimeSpan.FromSeconds(30)) return false;
				PlayerLoop.RunFrame();
				Thread.Sleep(10);
			}
			return true;
		}

		private bool Shown(string message) { lock (notifications) return notifications.Contains(message); }

		private string Printed(string start) { lock (output) return output.FirstOrDefault(l => l.StartsWith(start)); }

		[Fact]
		public void APluginConnectsWithItsRigAndDisconnects() {
			Plugin();

			Assert.True(Frames(() => Shown("DCC plugin connected.")), string.Join("\n", output));
			Assert.True(project.Filter.Connected);
			Assert.Equal("UNITY", project.Filter.Connection.PluginType);
			Assert.Equal(21, project.Filter.Connection.SourceBones.Count);
			Assert.NotNull(Printed("Connected as UNITY (protocol 6), rig of 21 bones: HANDSHAKE COMPLETED"));

			plugin.Kill();
			Assert.True(Frames(() => Shown("DCC plugin disconnected.")));
			Assert.False(project.Filter.Connected);
		}
	}
}
