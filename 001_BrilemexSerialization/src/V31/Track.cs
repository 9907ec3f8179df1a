/*
 * Holds one timeline track: a name, its clips, and display and sampling flags. It upgrades from
 * V30 by rebuilding the clip list in order through Clip.Upgrade and copying every flag.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        /// <summary>
        /// The List type is fully qualified because this file imports only System.Linq and
        /// JetBrains.Annotations.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }
        public bool SamplingAudio { get; set; }
        
        public bool ReachTracksExpanded { get; set; }
        public bool SalientTracksExpanded { get; set; }
        
        [NotNull]
        public static Track Upgrade([NotNull] V30.Track old)
        {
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
