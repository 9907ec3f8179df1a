using System;
using System.IO;
using System.Linq;
using Brilemex;
using Brilemex.Serialization;
using Xunit;

namespace Brilemex.Tests {
	public class Mendsser1Tests : IDisposable {
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".brilemex");

		public void Dispose() => File.Delete(path);

		// A version 1 file: one take holding a stereo audio clip of two frames, and one track with
		// one clip that has no character, or with none.
		private void WriteVersion1File(bool withClip) {
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(1);                                   // version
				w.Write(5); w.Write(2);                       // NextAvailableId, NextAvailableTakeNumber
				w.Write(0UL); w.Write(0UL); w.Write(1UL);     // animatables, visible ids, one take
				w.Write("Take 1"); w.Write(false);            // name, no animatable
				for (int i = 0; i < 5; i++) w.Write(false);   // recording settings
				w.Write(false); w.Write(false); w.Write(true); // no human, no face, audio
				w.Write(3); w.Write("Take 1"); w.Write(2); w.Write(48000); // id, name, channels, frequency
				w.Write(4UL); foreach (float f in new[] { 0.1f, 0.2f, 0.3f, 0.4f }) w.Write(f);
				for (int i = 0; i < 7; i++) w.Write(false);   // transforms and poses
				w.Write(false); w.Write(false); w.Write(0f);  // no In, no Out, CurrentTime
				w.Write(1UL); w.Write("Track 1"); w.Write(withClip ? 1UL : 0UL);
				if (withClip) {
					w.Write("Clip 1"); w.Write(false);        // name, no animatable
					for (int i = 0; i < 5; i++) w.Write(false); // recording settings
					w.Write(false); w.Write(false); w.Write(true); w.Write(3); w.Write(false); // animation ids
					w.Write(0f); w.Write(0f); w.Write(1f);    // Begin, CroppedStart, CroppedEnd
				}
				w.Write(0f); w.Write(false); w.Write(false);  // CurrentTime, no In, no Out
			}
		}

		[Fact]
		public void StereoAudioOfAnOldFileKeepsItsLength() {
			WriteVersion1File(false);
			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			var clip = opened.Takes.Single().AnimationBundle.Audio.AudioClip;
			Assert.Equal(2, clip.channels);
			Assert.Equal(2, clip.samples);
		}

		[Fact]
		public void ClipWithoutCharacterUpgrades() {
			WriteVersion1File(true);
			SerializedProject opened = ProjectDeserializer.Deserialize(path);
			Assert.Equal("Clip 1", opened.Timeline.Tracks.Single().Clips.Single().Name);
		}
	}
}
