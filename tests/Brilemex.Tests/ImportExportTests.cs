/*
 * Round-trips audio through WavAudio's writer and parser, checks that the parser skips unknown
 * chunks and returns null data for non-PCM or non-WAVE input, and imports a WAV into the shared
 * project as a new take. The import reads its file dialog's answer from BRILEMEX_FILE_DIALOG, and
 * running three frames lets its coroutine finish. Tests in the "CurrentProject" collection run one
 * at a time because they share one project.
 */
using System;
using System.IO;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	[Collection("CurrentProject")]
	public class ImportExportTests : IDisposable {
		/// <summary>
		/// File.Delete does not throw when the file is missing, so Dispose is harmless if a test
		/// wrote nothing.
		/// </summary>
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wav");

		public void Dispose() => File.Delete(path);

		[Fact]
		public void WavWrittenOnExportReadsBackAsTheSameStereoClip() {
			// Half a second of 8 kHz stereo, interleaved left/right, on the 16-bit grid.
			var samples = new float[8000];
			// Each value is a whole number over 32768, so it lies exactly on the 16-bit grid. For
			// example, i = 30 gives (1110 - 1000) / 32768 = 110/32768.
			for (int i = 0; i < samples.Length; i++) samples[i] = ((i * 37) % 2000 - 1000) / 32768f;

			WavAudio.WriteWavFile(8000, 2, samples, path);
			var clip = WavAudio.LoadClipFromFile(path, "take");

			Assert.Equal(2, clip.channels);
			Assert.Equal(8000, clip.frequency);
			// 8000 interleaved values over 2 channels are 4000 frames, and 4000 frames at 8000 Hz
			// last 0.5 s.
			Assert.Equal(4000, clip.samples);
			Assert.Equal(0.5f, clip.length, 4);
			var read = new float[clip.samples * clip.channels];
			clip.GetData(read, 0);
			Assert.Equal(samples, read);
		}

		[Fact]
		public void WavParserSkipsOtherChunksAndRefusesWhatIsNotPcmWav() {
			WavAudio.WriteWavFile(16000, 1, new[] { 0.25f, -0.5f }, path);
			var bytes = File.ReadAllBytes(path);
			// A LIST chunk between fmt and data is stepped over to find the samples.
			var list = new byte[] { (byte)'L', (byte)'I', (byte)'S', (byte)'T', 4, 0, 0, 0, 1, 2, 3, 4 };
			var withList = new byte[bytes.Length + list.Length];
			// In a PCM WAV, the RIFF header (12 bytes) and the fmt chunk (8 + 16 bytes) end at
			// offset 36. The 12-byte LIST chunk is spliced in there, before the data chunk.
			Array.Copy(bytes, withList, 36);
			Array.Copy(list, 0, withList, 36, list.Length);
			Array.Copy(bytes, 36, withList, 36 + list.Length, bytes.Length - 36);

			var (length, channels, frequency, data) = WavAudio.ParseWavData(withList);
			Assert.Equal((2, 1, 16000), (length, channels, frequency));
			Assert.Equal(new[] { 0.25f, -0.5f }, data);

			// A RIFF file whose form type is "AVI " rather than "WAVE" is refused.
			Assert.Null(WavAudio.ParseWavData(new byte[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F', 0, 0, 0, 0, (byte)'A', (byte)'V', (byte)'I', (byte)' ' }).data);
			// Offset 20 is the fmt chunk's audio format field. In WAV, 1 means PCM and 3 means
			// IEEE float.
			bytes[20] = 3; // IEEE float, not PCM
			Assert.Null(WavAudio.ParseWavData(bytes).data);
		}

		[Fact]
		public void ImportingAWavAddsAnAudioTake() {
			// 4000 mono samples at 8000 Hz make 0.5 s, which the take's clip length must match.
			WavAudio.WriteWavFile(8000, 1, new float[4000], path);
			var project = ExportTests.Project();
			var before = project.ProjectData.Takes.Count;

			// The file dialog's answer, then the frames the import's coroutine runs in.
			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", path);
			project.ImportAudio();
			// The variable is cleared right after the call, so no other dialog picks up this path.
			Environment.SetEnvironmentVariable("BRILEMEX_FILE_DIALOG", null);
			for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();

			var take = project.ProjectData.Takes[before];
			Assert.Equal(Path.GetFileName(path), take.Name);
			Assert.Equal(0.5f, take.AnimationBundle.Audio.Clip.length, 4);
			// The take is removed so that the shared project ends with as many takes as it started
			// with.
			project.ProjectData.Takes.Remove(take);
		}
	}
}
