/*
 * Defines a named track with its clips and its display and sampling flags, and upgrades it from
 * V35.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }
        public bool SamplingAudio { get; set; }
        public bool ReachTracksExpanded { get; set; }
        public bool SalientTracksExpanded { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V35.Track old)
        {
            // Clips are rebuilt through Clip.Upgrade in their old order and must be non-null in
            // old. Every flag is copied unchanged, so locked, hidden or collapsed tracks look the
            // same after the upgrade.
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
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
