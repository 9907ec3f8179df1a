using System.Collections.Generic;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests {
	public class ExportTests {
		[Fact]
		public void ExportedAudioIsTheTimelineBetweenInAndOut() {
			var rate = new Timebase(30);
			// Three seconds of 100 Hz mono whose sample i holds i / 1000.
			var audio = AudioClip.Create("take", 300, 1, 100, false);
			var samples = new float[300];
			for (int i = 0; i < samples.Length; i++) samples[i] = i / 1000f;
			audio.SetData(samples, 0);
			var take = new PlayableTake(null, "take", new AnimationSet(rate, audio: new AudioTrack(audio)));
			var clip = new RuntimeClip("clip", 0, take.BundleFrame, new RecordingFlags(true), take, new float[0], rate);
			var timeline = new TimelineController(rate);
			timeline.Tracks.Add(new TimelineTrack("Track 1", rate, new List<RuntimeClip> { clip }));
			// Frames 30 to 60 at 30 fps: seconds 1 to 2 of the take.
			timeline.SetRange(30, 60);

			var (frequency, channels, data) = AudioClipMerger.MergeToSamples(timeline, new List<RuntimeClip> { clip });

			Assert.Equal((100, 1), (frequency, channels));
			Assert.Equal(100, data.Length);
			Assert.Equal(0.1f, data[0], 5);
			Assert.Equal(0.199f, data[99], 5);
		}
	}
}
