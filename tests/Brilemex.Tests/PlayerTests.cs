/*
 * Runs the real player as a separate dotnet process and checks its exit code, its console text, or
 * the project files it saves. Each test instance gets its own temporary folder, used both as the
 * working directory and as the parent of the player's data folder, and deletes that folder on
 * disposal. WriteProject saves a small project through the serializer for the player to open. Run
 * starts the player with the given arguments, merges standard output and standard error into one
 * text, and returns when the player exits, when a marker appears, or after a timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Brilemex.Serialization;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>The program's start and command line, run through the player as a process on the "Main" scene.</summary>
	public partial class PlayerTests : IDisposable {
		/// <summary>
		/// The GUID keeps each test instance's folder apart from the others and from folders left
		/// over by earlier runs.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "brilemex-player-" + Guid.NewGuid());

		public PlayerTests() => Directory.CreateDirectory(dir);

		public void Dispose() {
			// A file still held open, for example by a player that was just killed, must not make
			// cleanup fail the test.
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}

		/// <summary>The player's environment settings for <see cref="Run"/>; a null value leaves the setting out.</summary>
		internal readonly Dictionary<string, string> Variables = new Dictionary<string, string> { ["BRILEMEX_FIRST_SCENE"] = "Main" };

		/// <summary>
		/// Walks up from the test binaries until it finds the folder holding the solution, then
		/// reuses the tests' configuration and framework folder names; for example, tests in
		/// bin/Debug/&lt;framework&gt;/ look for
		/// stubs/Player/bin/Debug/&lt;framework&gt;/Player.dll.
		/// </summary>
		internal static string PlayerDll() {
			var here = new DirectoryInfo(AppContext.BaseDirectory);
			var root = here;
			while (!System.IO.File.Exists(Path.Combine(root.FullName, "Brilemex.sln"))) root = root.Parent;
			// bin/<Configuration>/<framework>/ of the tests is the same for the player.
			return Path.Combine(root.FullName, "stubs", "Player", "bin", here.Parent.Name, here.Name, "Player.dll");
		}

		/// <summary>Runs the player until it quits, or until its output holds <paramref name="until"/> (then it is stopped).</summary>
		internal (int? exitCode, string output) Run(string until, params string[] args) {
			var start = new ProcessStartInfo("dotnet") {
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = dir
			};
			start.ArgumentList.Add(PlayerDll());
			foreach (var a in args) start.ArgumentList.Add(a);
			// The data folder is set before Variables are copied in, so a test can override
			// BRILEMEX_DATA_DIR through Variables.
			start.Environment["BRILEMEX_DATA_DIR"] = Path.Combine(dir, "data");
			foreach (var v in Variables) start.Environment[v.Key] = v.Value;
			var output = new StringBuilder();
			using var process = new Process { StartInfo = start };
			// Output and error lines arrive on background threads, so both handlers lock the
			// builder, and lines from the two streams are interleaved in the order they arrive.
			process.OutputDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			process.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			// Standard input is closed right away, so any console read by the player sees end of
			// input instead of waiting.
			process.StandardInput.Close();
			var timer = Stopwatch.StartNew();
			// Waits in 100 ms slices for up to 90 seconds; when a marker is given, it also stops
			// as soon as the collected output contains that marker.
			while (!process.WaitForExit(100) && timer.Elapsed < TimeSpan.FromSeconds(90)) {
				lock (output) if (until != null && output.ToString().Contains(until)) break;
			}
			// The code stays null when the player has to be killed, which is how callers tell a
			// stop on the marker or a timeout from a real exit.
			int? code = null;
			if (process.HasExited) code = process.ExitCode;
			else process.Kill(true);
			// This second, unbounded wait lets the killed process end and lets the asynchronous
			// handlers receive the last output before the text is read.
			process.WaitForExit();
			lock (output) return (code, output.ToString());
		}

		internal string File(string name) => System.IO.Path.Combine(dir, name);

		/// <summary>A project with one take (two seconds of motion) and one empty track; with a character when asked.</summary>
		internal string WriteProject(string name, string character = null) {
			// The take runs from frame 0 to frame 60, two seconds at 30 fps, and the track starts
			// with no clips, so tests that need a clip add it with -a.
			var project = new SerializedProject {
				FrameRate = new FrameRate { Rate = 30m }, LastSavedByApplicationName = "Brilemex", LastSavedTimestamp = "2024-01-01",
				Brilemexs = new List<global::Brilemex.Serialization.Brilemex>(), NextAvailableTakeNumber = 2,
				SkyboxTextures = new List<MeshFromTexture>(), TwoDimensionalTexture = new List<MeshFromTexture>(),
				Takes = new List<Take> { new Take { Id = 1, Name = "Take 1", Visible = true, In = 0, Out = 60, AnimationBundle = new AnimationBundle {
					Body = BodyAnimation.Upgrade(null), Face = FaceAnimation.Upgrade(null), FootContacts = FootContactAnimation.Upgrade(null) } } },
				Timeline = new Timeline { Annotations = new List<Annotation>(), Tracks = new List<Track> { new Track { Name = "Track 1", Visible = true, Sampling = true, Clips = new List<Clip>() } } }
			};
			// Only the first muscle moves, along a curve from 0 at time 0 to 0.5 at time 2.
			project.Takes[0].AnimationBundle.Body.Muscles[0] = new UnityEngine.AnimationCurve(new UnityEngine.Keyframe(0, 0), new UnityEngine.Keyframe(2, 0.5f));
			if (character != null)
				project.Brilemexs.Add(new global::Brilemex.Serialization.Brilemex {
					Id = 0, ModelType = BrilemexModelType.Imported, Path = character, UserName = "Hero",
					AppleNameToBlendShapeRemapping = new List<RemappingBlendShapeApple>(), LeftEyeRemapValues = new EyeRemapValues(), RightEyeRemapValues = new EyeRemapValues()
				});
			// Passing true lets the write replace an existing file; ProjectFileTests shows that
			// passing false throws IOException instead.
			ProjectDeserializer.WriteToFile(project, File(name), true);
			return File(name);
		}

		[Fact]
		public void HelpPrintsTheCommandsAndQuits() {
			// With -q the player exits on its own once the commands are done, so the exit code is
			// a real one and not null.
			var (code, output) = Run(null, "-h", "-q");
			Assert.Equal(0, code);
			Assert.Contains("Brilemex CLI", output);
			Assert.Contains("-i, --set-in <Frame>", output);
		}

		[Fact]
		public void InAndOutAreSavedToTheNewProject() {
			var a = WriteProject("a.brilemex");
			// Using the output as the assertion message shows the player's log whenever the exit
			// code is not 0.
			var (code, output) = Run(null, "-p", a, "-i", "5", "-o", "40", "-s", File("b.brilemex"), "-q");
			Assert.True(code == 0, output);
			var saved = ProjectDeserializer.Deserialize(File("b.brilemex"));
			Assert.Equal(5, saved.Timeline.In);
			Assert.Equal(40, saved.Timeline.Out);
		}

		[Fact]
		public void AddClipPutsTheTakeOnTheTimeline() {
			var a = WriteProject("a.brilemex");
			var (code, output) = Run(null, "-p", a, "-a", "0", "-s", File("c.brilemex"), "-q");
			Assert.True(code == 0, output);
			var saved = ProjectDeserializer.Deserialize(File("c.brilemex"));
			var clip = Assert.Single(saved.Timeline.Tracks.SelectMany(t => t.Clips));
			Assert.Equal(Assert.Single(saved.Takes).Id, clip.TakeReferenceId); // saved ids are the takes' indices
		}

		[Fact]
		public void ExportWritesTheCharactersKeysFromInToOut() {
			var a = WriteProject("a.brilemex", ExportTests.WriteHumanoidGlb(dir));
			// The take is first put on the timeline with -a 0, and In and Out are then set to
			// frames 0 and 10 before the export.
			var (code, output) = Run(null, "-p", a, "-a", "0", "-i", "0", "-o", "10", "-e", File("out.glb"), "-q");
			Assert.True(code == 0, output);
			Assert.Contains("[CLI] Export complete", output);
			var animation = Assert.Single(SharpGLTF.Schema2.ModelRoot.Load(File("out.glb")).LogicalAnimations);
			Assert.Equal(42, animation.Channels.Count); // a translation and a rotation for each of the 21 bones
			var hips = animation.Channels.Single(c => c.TargetNode.Name == "Hips" && c.TargetNodePath == SharpGLTF.Schema2.PropertyPath.rotation);
			Assert.Equal(11, hips.GetRotationSampler().GetLinearKeys().Count()); // frames 0 to 10, both ends
		}

		[Fact]
		public void AProjectPathAloneOpensIt() {
			var a = WriteProject("a.brilemex", "gone.fbx");
			// Opening reads the project's character; its missing file is reported by name.
			var (_, output) = Run("Cannot import brilemex from gone.fbx", a);
			Assert.Contains("Cannot import brilemex from gone.fbx", output);
		}

		[Fact]
		public void ACommandShortOfItsArgumentsStopsTheCommands() {
			// A null code means the player was still running when the marker appeared: refusing
			// the command did not make it exit.
			var (code, output) = Run("expects 1 argument", "-i");
			Assert.Null(code);
			Assert.Contains("[CLI] Command '-i' expects 1 argument(s) but only 0 remaining.", output);
		}
	}
}
