/*
 * Holds one named track of clips with its display and sampling flags. The upgrade rebuilds the
 * clip list in order through Clip.Upgrade, so an exception from any single clip aborts the whole
 * track. The six boolean flags are copied unchanged.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;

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
        public static Track Upgrade([NotNull] V36.Track old) =>
            new Track()
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded,
            };
    }
}
