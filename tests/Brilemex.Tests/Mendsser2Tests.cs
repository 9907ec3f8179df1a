using System;
using System.IO;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	public class Mendsser2Tests : IDisposable {
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".brilemex");

		public void Dispose() => File.Delete(path);

		// Writes the audio section of versions 4 and 6: one stereo clip of 4 frames, id 7.
		private static void WriteStereoAudio(BinaryWriter w) {
			w.Write(0UL); w.Write(0UL); w.Write(0UL); // human, facial, lip-sync animations
			w.Write(1UL); w.Write(7); w.Write("voice"); w.Write(2); w.Write(100);
			w.Write(8UL);
			for (int i = 0; i < 8; i++) w.Write(i * 0.1f);
		}

		private AudioClip OpenedClip() {
			var clip = ProjectDeserializer.Deserialize(path).Takes[0].AnimationBundle.Audio.AudioClip;
			Assert.Equal(2, clip.channels);
			return clip;
		}

		[Fact]
		public void StereoAudioOfAVersion4ProjectOpensWithItsLength() {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(4);
				WriteStereoAudio(w);
				w.Write(0UL); w.Write(0UL); // transform, video animations
				w.Write(8); w.Write(2); // next id, next take number
				w.Write(0UL); w.Write(0UL); // brilemexs, props
				w.Write(1UL); w.Write(1); w.Write("Take 1"); w.Write(false); w.Write(new byte[7]);
				w.Write(false); w.Write(false); w.Write(false); w.Write(true); w.Write(7); w.Write(false); w.Write(0UL);
				w.Write(false); w.Write(false); w.Write(0f); w.Write(false); w.Write(false);
				w.Write(0UL); w.Write(0f); w.Write(false); w.Write(false); // timeline
			}

			Assert.Equal(4, OpenedClip().samples);
		}

		[Fact]
		public void StereoAudioOfAVersion6ProjectOpensWithItsLength() {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(6);
				WriteStereoAudio(w);
				w.Write(0UL); w.Write(0UL); w.Write(0UL); // transform, triangulated, video animations
				w.Write(2); // next take number
				w.Write(0UL); w.Write(0UL); // brilemexs, props
				w.Write(1UL); w.Write(1); w.Write("Take 1"); w.Write(false); w.Write(new byte[7]);
				w.Write(false); w.Write(false); w.Write(false); w.Write(true); w.Write(7); w.Write(false); w.Write(false); w.Write(0UL);
				w.Write(false); w.Write(false); w.Write(0f); w.Write(false); w.Write(false); w.Write(""); w.Write(0UL);
				w.Write(0UL); w.Write(0f); w.Write(false); w.Write(false); // timeline
			}

			Assert.Equal(0.04f, OpenedClip().length);
		}
	}
}
