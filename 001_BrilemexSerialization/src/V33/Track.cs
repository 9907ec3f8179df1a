/*
 * V33 timeline track that owns a list of clips plus its display and sampling flags. Upgrade
 * converts each clip through Clip.Upgrade into a new list and copies the name and all flags
 * unchanged. Clip conversion therefore runs in list order, and any failure in one clip aborts the
 * whole track.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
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

        /// <summary>
        /// Clips must be non-null, because Select throws on a null source. The clip order in the
        /// new list matches the V32 order.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] V32.Track old) =>
            new Track
            {
                Name = old.Name,
                Clips = old
                    .Clips
                    .Select(Clip.Upgrade)
                    .ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded
            };
    }
}
