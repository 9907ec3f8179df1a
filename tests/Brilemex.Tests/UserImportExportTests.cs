/*
 * Runs export, import and relinking the way a user does, on files the tests write into a temporary
 * folder. The files are a GLB humanoid from ExportTests, a binary FBX of the same skeleton written
 * byte by byte, GLB and FBX animations, and ffmpeg test videos. Export tests drive the player
 * through PlayerTests.Run with command-line arguments and count the keys in the written files.
 * Import and relink tests put the file's path in BRILEMEX_FILE_DIALOG, call the CurrentProject
 * method, run frames until the work is done, and then check the project's rigs and takes. Each
 * test removes what it added from the shared project, and Dispose deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Brilemex;
using Brilemex.Serialization;
using VideoAnimation = Brilemex.Serialization.VideoAnimation;
using SharpGLTF.Schema2;
using TMPro;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>Export and import as a user runs them, on files the tests make: a GLB and a binary FBX humanoid, FBX and GLB animations.</summary>
	[Collection("CurrentProject")]
	public class UserImportExportTests : IDisposable {
		/// <summary>
		/// A fresh folder for each test, since xUnit makes a new instance per test; Dispose deletes
		/// it with everything in it.
		/// </summary>
		private readonly string dir = Directory.CreateTempSubdirectory("brilemex-user-").FullName;
		private readonly PlayerTests player = new PlayerTests();

		public void Dispose() {
			Directory.Delete(dir, true);
			player.Dispose();
		}

		/// <summary>A binary FBX 7.4 record: name, typed values (long and float arrays zlib-compressed) and nested records.</summary>
		private sealed record Record(string Name, object[] Values, params Record[] Children);

		/// <summary>
		/// Writes the record with its 12-byte header blank, then its name, values and children,
		/// then goes back to fill the header: the end offset as an absolute stream position, the
		/// value count and the values' byte length. For Record("C", "OO", 1L, 0L) at offset s, the
		/// values take 7 + 9 + 9 = 25 bytes after a 14-byte head, so the header gets s + 39, 3 and
		/// 25.
		/// </summary>
		private static void Write(BinaryWriter w, Record r) {
			var start = w.BaseStream.Position;
			w.Write(new byte[12]);
			w.Write((byte)r.Name.Length);
			w.Write(Encoding.ASCII.GetBytes(r.Name));
			var values = w.BaseStream.Position;
			foreach (var v in r.Values) {
				switch (v) {
					// Each value is a type-code byte followed by its data; a string carries its
					// UTF-8 byte count, not its character count.
					case string s: w.Write((byte)'S'); w.Write(Encoding.UTF8.GetByteCount(s)); w.Write(Encoding.UTF8.GetBytes(s)); break;
					case long l: w.Write((byte)'L'); w.Write(l); break;
					case double d: w.Write((byte)'D'); w.Write(d); break;
					case long[] a: WriteArray(w, 'l', a.Length, a.SelectMany(BitConverter.GetBytes)); break;
					case float[] a: WriteArray(w, 'f', a.Length, a.SelectMany(BitConverter.GetBytes)); break;
				}
			}
			var end = w.BaseStream.Position;
			foreach (var c in r.Children) Write(w, c);
			// A record with children ends them with a 13-byte zero record; a record without
			// children gets none, so its end offset falls right after its values.
			if (r.Children.Length > 0) w.Write(new byte[13]);
			var after = w.BaseStream.Position;
			// Seeking back writes the header once the sizes are known, and seeking to after leaves
			// the stream at the record's end for the next record.
			w.BaseStream.Position = start;
			w.Write((uint)after);
			w.Write((uint)r.Values.Length);
			w.Write((uint)(end - values));
			w.BaseStream.Position = after;
		}

		private static void WriteArray(BinaryWriter w, char type, int length, IEnumerable<byte> data) {
			var packed = new MemoryStream();
			// The zlib stream is left open on packed and disposed before packed is read, so every
			// compressed byte is flushed into packed first.
			using (var zlib = new ZLibStream(packed, CompressionLevel.Fastest, true)) zlib.Write(data.ToArray());
			// Array layout: type code, element count, encoding 1 for compressed, compressed byte
			// length, then the compressed bytes.
			w.Write((byte)type); w.Write(length); w.Write(1); w.Write((int)packed.Length); w.Write(packed.ToArray());
		}

		/// <summary>
		/// A Properties70 entry: the name twice, then "" and "A", then the three values as doubles.
		/// </summary>
		private static Record P(string name, double x, double y, double z) => new("P", new object[] { name, name, "", "A", x, y, z });

		/// <summary>
		/// The GLB humanoid's skeleton as a binary FBX (centimetres), with one take when asked: the hips turn about X
		/// from 0 to 90 degrees over the frames (30 fps).
		/// </summary>
		private string WriteHumanoidFbx(string name, int frames = 0) {
			// Node ids are each GLB node's index plus 1, leaving 0 as the parent id for top-level
			// nodes in the connections.
			var nodes = ModelRoot.Load(ExportTests.WriteHumanoidGlb(dir)).LogicalNodes;
			var objects = nodes.Select(n => new Record("Model", new object[] { (long)n.LogicalIndex + 1, n.Name + "\0\u0001Model", n.VisualParent == null ? "Null" : "LimbNode" },
				new Record("Properties70", new object[0], P("Lcl Translation", n.LocalMatrix.M41 * 100, n.LocalMatrix.M42 * 100, n.LocalMatrix.M43 * 100)))).ToList();
			var connections = nodes.Select(n => new Record("C", new object[] { "OO", (long)n.LogicalIndex + 1, (long)(n.VisualParent?.LogicalIndex + 1 ?? 0) })).ToList();
			if (frames > 0) {
				// The animation objects take ids 100 to 103, which stay clear of the node ids only
				// while the GLB has at most 99 nodes.
				var hips = nodes.Single(n => n.Name == "Hips").LogicalIndex + 1L;
				objects.Add(new Record("AnimationStack", new object[] { 100L, "Wave\0\u0001AnimStack", "" }));
				objects.Add(new Record("AnimationLayer", new object[] { 101L, "Base\0\u0001AnimLayer", "" }));
				objects.Add(new Record("AnimationCurveNode", new object[] { 102L, "R\0\u0001AnimCurveNode", "" }));
				// Key f sits at f * 46186158000 / 30 in the file's time unit, and the values climb
				// evenly from 0 to 90: with 31 frames, that is 3 a frame.
				objects.Add(new Record("AnimationCurve", new object[] { 103L, "\0\u0001AnimCurve", "" },
					new Record("KeyTime", new object[] { Enumerable.Range(0, frames).Select(f => f * 46186158000L / 30).ToArray() }),
					new Record("KeyValueFloat", new object[] { Enumerable.Range(0, frames).Select(f => 90f * f / (frames - 1)).ToArray() })));
				// The connections chain the layer to the stack and the curve node to the layer,
				// tie the curve node to the hips' "Lcl Rotation" property, and tie the curve to
				// the node's "d|X" channel.
				connections.Add(new Record("C", new object[] { "OO", 101L, 100L }));
				connections.Add(new Record("C", new object[] { "OO", 102L, 101L }));
				connections.Add(new Record("C", new object[] { "OP", 102L, hips, "Lcl Rotation" }));
				connections.Add(new Record("C", new object[] { "OP", 103L, 102L, "d|X" }));
			}
			var path = Path.Combine(dir, name);
			// using var closes the file when the method returns, before the caller reads it.
			using var w = new BinaryWriter(File.Create(path));
			// The binary FBX header and version 7400 come first, then the two top-level records;
			// the trailing 13 zero bytes end the top-level list.
			w.Write(Encoding.ASCII.GetBytes("Kaydara FBX Binary  \0\u001a\0"));
			w.Write(7400);
			Write(w, new Record("Objects", new object[0], objects.ToArray()));
			Write(w, new Record("Connections", new object[0], connections.ToArray()));
			w.Write(new byte[13]);
			return path;
		}

		[Fact]
		public void ExportToARelativePathWritesKeysFromInToOut() {
			// The skeleton under a top node named "Rig"; the export goes to the working folder.
			var a = player.WriteProject("a.brilemex", ExportTests.WriteHumanoidGlb(dir, "Rig"));
			// In 0 and out 45 are both included, which is why each rotation channel below must
			// have 46 keys.
			var (code, output) = player.Run(null, "-p", a, "-a", "0", "-i", "0", "-o", "45", "-e", "out.glb", "-q");
			Assert.True(code == 0, output);
			var animation = Assert.Single(ModelRoot.Load(player.File("out.glb")).LogicalAnimations);
			Assert.Equal(42, animation.Channels.Count); // a translation and a rotation for each of the 21 bones
			Assert.All(animation.Channels.Where(c => c.TargetNodePath == PropertyPath.rotation), c => Assert.Equal(46, c.GetRotationSampler().GetLinearKeys().Count()));
		}

		[Fact]
		public void ExportOfAnFbxCharacterToAFolderWritesKeysOnEachBone() {
			var a = player.WriteProject("a.brilemex", WriteHumanoidFbx("hero.fbx"));
			var (code, output) = player.Run(null, "-p", a, "-a", "0", "-i", "0", "-o", "45", "-e", Path.Combine("exports", "out.fbx"), "-q");
			Assert.True(code == 0, output);
			var text = File.ReadAllText(player.File(Path.Combine("exports", "out.fbx")));
			// The written FBX is read as text: one rotation curve node per bone, and six 46-key
			// curves for each of the 21 bones.
			Assert.Equal(21, Regex.Matches(text, "AnimCurveNode::R").Count);
			Assert.Equal(21 * 6, Regex.Matches(text, @"KeyTime: \*46 ").Count);
			// The round trip: the exported (ASCII) FBX as the character exports again.
			var b = player.WriteProject("b.brilemex", player.File(Path.Combine("exports", "out.fbx")));
			(code, output) = player.Run(null, "-p", b, "-a", "0", "-i", "0", "-o", "20", "-e", "again.fbx", "-q");
			Assert.True(code == 0, output);
			var again = File.ReadAllText(player.File("again.fbx"));
			Assert.Equal(21 * 6, Regex.Matches(again, @"KeyTime: \*21 ").Count);
		}

		[Fact]
		public void ImportingAnFbxCharacterMakesAHumanoidRig() {
			var project = ExportTests.Project();
			var path = WriteHumanoidFbx("hero.fbx");
			var before = project.ProjectData.Brilemexs.Count;

			// The file's path goes in through BRILEMEX_FILE_DIALOG and is cleared again at once,
			// since environment variables are shared by the whole test process.
			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", path);
			project.ImportCharacter();
			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", null);
			// The import completes over the following frames, so three frames run before the
			// checks.
			for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();

			// The new rig is appended, so it sits at the count taken before the import.
			var rig = project.ProjectData.Brilemexs[before];
			Assert.Equal(path, rig.ResolveModelPath());
			var animator = rig.PoseVisualizer.Animator;
			Assert.True(animator.isHuman);
			// The same bones in the same places as the GLB's: centimetres become metres.
			Assert.Equal("LeftHand", animator.GetBoneTransform(HumanBodyBones.LeftHand).name);
			// The FBX stores centimetres, so the foot's local offset must come back as 0.45 in
			// metres, to four decimal places.
			Assert.Equal(0.45f, animator.GetBoneTransform(HumanBodyBones.LeftFoot).localPosition.magnitude, 4);
			// Removed so the shared project holds no extra rig for later tests.
			project.ProjectData.Brilemexs.Remove(rig);
		}

		[Fact]
		public void ImportingFbxAndGlbAnimationsMakesTakesWithTheirKeys() {
			var project = ExportTests.Project();
			// The FBX curve's 31 frames turn 90 over 30 frames, 3 a frame. The GLB channel matches
			// it with keys at f / 30 s turning π/2 · f / 30 about X.
			var fbx = WriteHumanoidFbx("wave.fbx", 31);
			var glb = Path.Combine(dir, "wave.glb");
			var model = ModelRoot.Load(ExportTests.WriteHumanoidGlb(dir));
			var hips = model.LogicalNodes.Single(n => n.Name == "Hips");
			model.CreateAnimation("Wave").CreateRotationChannel(hips, Enumerable.Range(0, 31).ToDictionary(f => f / 30f,
				f => System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.UnitX, MathF.PI / 2 * f / 30)));
			model.SaveGLB(glb);

			// Each file is imported in turn and its take checked and removed, so Skip(before)
			// finds only that file's take.
			foreach (var path in new[] { fbx, glb }) {
				var before = project.ProjectData.Takes.Count;
				Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", path);
				project.ImportAnimations();
				Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", null);
				for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();

				// The hips' keys: 3 degrees a frame about X.
				var take = Assert.Single(project.ProjectData.Takes.Skip(before));
				var body = take.AnimationBundle.Body.Body;
				// At 0.5 s, frame 15, the hips have turned 45 degrees; at 29/30 s, frame 29, they
				// have turned 87. Both are checked to one decimal place.
				Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, body.Evaluate(0.5f).rotation), 1);
				Assert.Equal(87f, Quaternion.Angle(Quaternion.identity, body.Evaluate(29 / 30f).rotation), 1);
				project.ProjectData.Takes.Remove(take);
			}
		}

		/// <summary>The scene's message panel, as the player builds it: its parts are named as its fields.</summary>
		private static GameObject MessagePanel() {
			var root = new GameObject("NotificationsAndPrompts");
			// The root stays inactive while the parts are added, so the components' Awake runs
			// only at SetActive(true), once every field is set.
			root.SetActive(false);
			root.AddComponent<NotificationsAndPrompts>();
			var panel = new GameObject("ErrorPanel");
			panel.transform.SetParent(root.transform);
			var error = panel.AddComponent<ErrorPanel>();
			// Every private SerializeField declared on ErrorPanel gets a child named after the
			// field. GameObject fields get the child itself, TMP_Text fields get a TextMeshProUGUI
			// on it because TMP_Text is abstract, and other fields get a component of their own
			// type.
			foreach (var field in typeof(ErrorPanel).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => f.IsDefined(typeof(SerializeField)))) {
				var part = new GameObject(field.Name);
				part.transform.SetParent(panel.transform);
				field.SetValue(error, field.FieldType == typeof(GameObject) ? part : part.AddComponent(field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType));
			}
			root.SetActive(true);
			return root;
		}

		[Fact]
		public void AnUnreadableFileShowsTheErrorAndChangesNothing() {
			var project = ExportTests.Project();
			var messages = MessagePanel();
			var path = Path.Combine(dir, "broken.fbx");
			File.WriteAllText(path, "not a model");
			// Counts taken before both imports and compared at the end, showing that neither
			// failed import added a rig or a take.
			var (rigs, takes) = (project.ProjectData.Brilemexs.Count, project.ProjectData.Takes.Count);

			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", path);
			// Each import runs in the frame after its call, and the panel shows its message until the next frame's.
			var shown = messages.transform.Find("ErrorPanel/messageText").GetComponent<TMP_Text>();
			project.ImportCharacter();
			PlayerLoop.RunFrame();
			Assert.Equal("Failed to import rig.", shown.text);
			project.ImportAnimations();
			PlayerLoop.RunFrame();
			Assert.StartsWith("Loaded file could not generate an avatar.", shown.text);
			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", null);
			UnityEngine.Object.DestroyImmediate(messages);

			Assert.Equal((rigs, takes), (project.ProjectData.Brilemexs.Count, project.ProjectData.Takes.Count));
		}

		/// <summary>A test-pattern video made by Debian's ffmpeg.</summary>
		private string WriteVideo(string name, int frames, string size) {
			// ffmpeg draws its testsrc pattern at 30 fps for the given frame count and size;
			// waiting for it to exit leaves the file complete before use.
			var path = Path.Combine(dir, name);
			using var ffmpeg = System.Diagnostics.Process.Start("/usr/bin/ffmpeg", new[] { "-v", "error", "-f", "lavfi", "-i", $"testsrc=size={size}:rate=30", "-frames:v", frames.ToString(), path });
			ffmpeg.WaitForExit();
			return path;
		}

		[Fact]
		public void RelinkingAMovedVideoPointsTheTakeAtItAndADifferentVideoIsRefused() {
			// Debian's ffprobe where the installed "video" module keeps it, as the player lays it out.
			var ffprobe = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffprobe.exe");
			Directory.CreateDirectory(ModuleInstaller.InstalledModulesPath);
			try { File.CreateSymbolicLink(ffprobe, "/usr/bin/ffprobe"); } catch (IOException) { } // laid out already
			var project = ExportTests.Project();
			var messages = MessagePanel();
			var moved = WriteVideo("moved.mp4", 10, "64x48");
			var other = WriteVideo("other.mp4", 12, "64x48");
			// The asset records 10 frames at 30 fps and 64×48 at a path that does not exist. The
			// 12-frame video must be refused and the 10-frame one accepted.
			var video = VideoAnimationAsset.FromAnimation(new VideoAnimation {
				Path = Path.Combine(dir, "gone.mp4"), Duration = 10, FrameRate = new FrameRate { Rate = 30m }, OriginalWidth = 64, OriginalHeight = 48,
				ExtrinsicsMatrix = new ExtrinsicsMatrix(), IntrinsicMatrix = new IntrinsicMatrix(), Preview = BodyAnimation.Upgrade(null) });

			// The other video goes first: refused, it must show its frame-count message and leave
			// Path unchanged. The moved one then relinks, with two frames run after each pick.
			foreach (var path in new[] { other, moved }) {
				Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", path);
				project.RelinkVideo(video);
				Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", null);
				PlayerLoop.RunFrame();
				PlayerLoop.RunFrame();
				if (path == other) {
					Assert.Equal("This video file differs from the original:\n - Original video had 10 frames, but this video has 12..", messages.transform.Find("ErrorPanel/messageText").GetComponent<TMP_Text>().text);
					Assert.Equal(Path.Combine(dir, "gone.mp4"), video.Path);
				}
			}
			UnityEngine.Object.DestroyImmediate(messages);

			Assert.Equal(moved, video.Path);
		}

		[Fact]
		public void RelinkingAMovedCharacterPointsTheRigAtIt() {
			var project = ExportTests.Project();
			// The exporter that Awake makes once the scene's FlatUI is found; the tests' scene has none.
			var selection = typeof(CurrentProject).GetProperty(nameof(CurrentProject.Selection));
			selection.SetValue(project, new AnimationExporter(project));
			// The rig starts from the GLB and is relinked to an FBX of the same skeleton.
			var rig = project.ImportRig(0, BrilemexModelType.Imported, ExportTests.WriteHumanoidGlb(dir), false);
			var moved = WriteHumanoidFbx("moved.fbx");

			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", moved);
			project.RelinkCharacter(rig);
			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", null);
			for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();

			selection.SetValue(project, null);
			var relinked = project.ProjectData.Brilemexs[0];
			// Relinking replaces the rig object: the old one must be gone, and the new one must
			// sit at index 0 and resolve to the FBX path.
			Assert.DoesNotContain(rig, project.ProjectData.Brilemexs);
			Assert.Equal(moved, relinked.ResolveModelPath());
			Assert.True(relinked.PoseVisualizer.Animator.isHuman);
			project.ProjectData.Brilemexs.Remove(relinked);
		}
	}
}
