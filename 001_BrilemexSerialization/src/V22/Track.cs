/*
 * Holds a named track's clips and its sampling, locked, visible, sampling-audio and expanded
 * flags, and upgrades from V21 by converting every clip, in order, through Clip.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }
        public bool SamplingAudio { get; set; }
        public bool Expanded { get; set; }

        /// <summary>
        /// Expanded is not read from the old track; every upgraded track starts with Expanded set
        /// to false, while the other flags carry over.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] V21.Track old) => new Track
        {
            Name = old.Name,
            Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            Sampling = old.Sampling,
            Locked = old.Locked,
            Visible = old.Visible,
            SamplingAudio = old.SamplingAudio,
            Expanded = false
        };
    }
}
