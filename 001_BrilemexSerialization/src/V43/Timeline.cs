/*
 * Upgrades the V42 timeline: tracks and annotations go through their own Upgrade into new lists,
 * and the current time and the optional In/Out range are copied.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43 {
    public sealed class Timeline {
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }
        [NotNull] public List<Track> Tracks { get; set; }

        /// <summary>
        /// A null In or Out stays null; Tracks and Annotations must be non-null, or Select throws.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] Serialization.V42.Timeline old) {
            return new Timeline {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
        }
    }
}
