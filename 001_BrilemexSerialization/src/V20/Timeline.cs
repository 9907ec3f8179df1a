/*
 * Version-20 timeline with its tracks, the current time and optional in and out points. Upgrade
 * converts each track in order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class Timeline {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// Nullable in and out points; null is carried over as null, and no check ties them to
        /// CurrentTime.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V19.Timeline old) {
            return new Timeline {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }
}
