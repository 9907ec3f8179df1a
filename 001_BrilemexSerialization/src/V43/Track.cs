/*
 * Holds a V43 timeline track: its clips, its name and a set of boolean flags, upgraded from V42.
 * Each clip is converted through Clip.Upgrade, and every flag is copied unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class Track
    {
        /// <summary>
        /// Each element is a V43 Clip, so upgrading a track depends on Clip.Upgrade also converting
        /// the nested salient and reach data.
        /// </summary>
        [NotNull]
        public List<Clip> Clips { get; set; }

        public bool Locked { get; set; }

        [NotNull]
        public string Name { get; set; }

        public bool ReachTracksExpanded { get; set; }

        public bool SalientBodyExpanded { get; set; }

        public bool SalientFaceExpanded { get; set; }

        public bool SalientLeftHandExpanded { get; set; }

        public bool SalientRightHandExpanded { get; set; }

        public bool Sampling { get; set; }

        public bool SamplingAudio { get; set; }

        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V42.Track old)
        {
            // Clips are converted in order into a new list, so each clip keeps its position in the
            // track. A null V42 clip list makes Select throw.
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientBodyExpanded = old.SalientBodyExpanded,
                SalientFaceExpanded = old.SalientFaceExpanded,
                SalientLeftHandExpanded = old.SalientLeftHandExpanded,
                SalientRightHandExpanded = old.SalientRightHandExpanded
            };
        }
    }
}
