/*
 * Version-20 timeline track with a name, its clips and sampling, locked and visible flags. Upgrade
 * converts each clip through Clip.Upgrade, which in turn upgrades that clip's filters and
 * settings.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class Track {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V19.Track old) {
            return new Track {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible
            };
        }
    }
}
