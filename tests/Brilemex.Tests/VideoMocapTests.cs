using System.Diagnostics;
using System.Linq;
using Brilemex.Serialization;
using Xunit;

namespace Brilemex.Tests {
	/// <summary>Video import, calibration and mocap from the start (-v, -c, -m), on videos made with ffmpeg's test source,
	/// through Debian's ffmpeg as the "video" module and the worker and native engine stand-ins.</summary>
	public partial class PlayerTests {
		/// <summary>A test-pattern video of the size, rate and frame count.</summary>
		internal string Video(string name, int width, int height, int rate, int frames) {
			var start = new ProcessStartInfo("ffmpeg") { UseShellExecute = false, RedirectStandardError = true };
			foreach (var a in new[] { "-v", "error", "-f", "lavfi", "-i", $"testsrc=size={width}x{height}:rate={rate}", "-frames:v", $"{frames}", "-pix_fmt", "yuv420p", File(name) })
				start.ArgumentList.Add(a);
			using var process = Process.Start(start);
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, process.StandardError.ReadToEnd());
			return File(name);
		}

		[Fact]
		public void ImportVideoAddsATakeOfTheVideoAndItsClip() {
			var video = Video("a.mp4", 320, 240, 25, 20);
			var (code, output) = Run(null, "-v", video, "-s", File("p.brilemex"), "-q");
			Assert.True(code == 0, output);
			var saved = ProjectDeserializer.Deserialize(File("p.brilemex"));
			var take = Assert.Single(saved.Takes).AnimationBundle.Video;
			Assert.Equal((320, 240, 20, 25m), (take.OriginalWidth, take.OriginalHeight, take.Duration, take.FrameRate.Rate));
			var clip = Assert.Single(saved.Timeline.Tracks.SelectMany(t => t.Clips));
			Assert.Equal(0, clip.TakeReferenceId);
		}

		[Fact]
		public void ImportOfAMissingVideoAddsNoTake() {
			var (code, output) = Run(null, "-v", File("gone.mp4"), "-s", File("p.brilemex"), "-q");
			Assert.True(code == 0, output);
			Assert.Contains("[CLI] Video file not found: " + File("gone.mp4"), output);
			Assert.Empty(ProjectDeserializer.Deserialize(File("p.brilemex")).Takes);
		}

		[Fact]
		public void CalibrationStoresTheFullBodyCameraAndTheLensOfTheFrame() {
			Run(null, "-v", Video("a.mp4", 320, 240, 30, 20), "-s", File("p.brilemex"), "-q");
			var (code, output) = Run(null, "-p", File("p.brilemex"), "-c", "0", "0", "-s", File("q.brilemex"), "-q");
			Assert.True(code == 0, output);
			var video = Assert.Single(ProjectDeserializer.Deserialize(File("q.brilemex")).Takes).AnimationBundle.Video;
			Assert.Equal(VideoCalibrationStatus.FullBody, video.CalibrationStatus);
			var lens = video.IntrinsicMatrix;
			Assert.Equal((384d, 384d, 160d, 120d), (lens.M00, lens.M11, lens.M02, lens.M12)); // the worker's lens: 1.2 x the width
		}

		[Fact]
		public void MocapBakesBodyKeysAndFootContactsAndSelectsSalientPoses() {
			var a = WriteProject("a.brilemex", ExportTests.WriteHumanoidGlb(dir));
			Run(null, "-p", a, "-v", Video("a.mp4", 320, 240, 30, 20), "-s", File("q.brilemex"), "-q");
			var (code, output) = Run(null, "-p", File("q.brilemex"), "-m", "1", "-s", File("r.brilemex"), "-q");
			Assert.True(code == 0, output);
			var saved = ProjectDeserializer.Deserialize(File("r.brilemex"));
			var take = saved.Takes[1].AnimationBundle;
			Assert.Equal(20, take.FootContacts.Left.Count);
			Assert.Equal(20, take.FootContacts.Right.Count);
			Assert.All(take.FootContacts.Left, c => Assert.Equal(1f, c.Foot)); // standing: planted
			Assert.True(take.Body.Muscles.Count(m => m != null && m.length == 20) > 0, output);
			var clip = Assert.Single(saved.Timeline.Tracks.SelectMany(t => t.Clips));
			Assert.NotEmpty(clip.SalientBody.Poses);
		}

		[Fact]
		public void TheHelpsExamplesRunThrough() {
			var raw = WriteProject("raw.brilemex", ExportTests.WriteHumanoidGlb(dir));
			// 2, on a project with a character (for example 1): import, calibrate the new take (1 here) at frame 0, mocap,
			// save, quit.
			var (code, output) = Run(null, "-p", raw, "-v", Video("input.mp4", 160, 120, 30, 120), "-c", "1", "0", "-m", "1", "-s", File("processed.brilemex"), "-q");
			Assert.True(code == 0, output);
			var take = ProjectDeserializer.Deserialize(File("processed.brilemex")).Takes[1].AnimationBundle;
			Assert.Equal(VideoCalibrationStatus.FullBody, take.Video.CalibrationStatus);
			Assert.Equal(120, take.FootContacts.Left.Count);
			// 1: open, set In and Out, export, quit: 400 frames pass the 3-second limit of a machine without a licence, so
			// nothing is written.
			(code, output) = Run(null, "-p", File("processed.brilemex"), "-i", "100", "-o", "500", "-e", File("dance_out.fbx"), "-q");
			Assert.True(code == 0, output);
			Assert.Contains("[CLI] Export may have failed", output);
			Assert.False(System.IO.File.Exists(File("dance_out.fbx")));
		}

		[Fact]
		public void TheSkeletonOverlayTurnsAndMirrorsAsTheTakesVideo() {
			var p = new UnityEngine.Vector3(0.2f, 0.7f, 0.5f);
			UnityEngine.Vector3 On(VideoTransformation t, UnityEngine.Vector3 v) => ImageAldatiaPoseVisualization.ApplyVideoTransformation(v, t);
			Assert.True(On(VideoTransformation.Rotate180, p) == On(VideoTransformation.Rotate90, On(VideoTransformation.Rotate90, p))); // two quarter turns
			Assert.True(On(VideoTransformation.FlipX, p) == new UnityEngine.Vector3(0.8f, 0.7f, 0.5f)); // mirrored across
			Assert.True(On(VideoTransformation.FlipY, p) == On(VideoTransformation.Rotate180, On(VideoTransformation.FlipX, p))); // Rotate180FlipX
		}

		[Fact]
		public void ALensWithNegativeAndExponentCellsReadsBackFromItsText() {
			var lens = new Matrix3x4(-384d, 0d, 160d, 0d, 0d, 384d, -120d, 0d, 0d, 0d, 1d, 1e-20);
			Assert.True(Matrix3x4.TryParse(lens.ToString(), out var read));
			for (var i = 0; i < 12; i++) Assert.Equal(lens[i / 4, i % 4], read[i / 4, i % 4]);
		}
	}
}
