/*
 * Holds a named track with its clips and display flags. Upgrade converts each clip through
 * Clip.Upgrade, passing on the character list and frame rate received from Timeline.Upgrade. The
 * six boolean flags are copied unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class Track
    {
        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public List<Clip> Clips { get; set; }

        public bool Sampling { get; set; }

        public bool Locked { get; set; }

        public bool Visible { get; set; }

        public bool SamplingAudio { get; set; }

        public bool ReachTracksExpanded { get; set; }

        public bool SalientTracksExpanded { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V27.Track old, [NotNull] List<V27.Brilemex> brilemexs, Rational frameRate)
        {
            // Select maps the clips one by one, so they keep their order and count, and an empty
            // clip list stays empty.
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(c => Clip.Upgrade(c, brilemexs, frameRate)).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded
            };
        }
    }
}
