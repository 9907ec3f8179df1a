using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Full timeline in video editouput
    /// </summary>
    /// <seealso cref="V33.Timeline"/>
    public sealed class Timeline {
        /// <summary>
        /// Audio or video tracks
        /// </summary>
        /// <seealso cref="Track"/>
        [NotNull]
        public List<Track> Tracks { get; set; }
        /// <summary>
        /// Annotations a.k.a text notes
        /// </summary>
        /// <seealso cref="Annotation"/>
        [NotNull]
        public List<Annotation> Annotations { get; set; }
        /// <summary>
        /// Where the playhead is
        /// </summary>
        public float CurrentTime { get; set; }
        /// <summary>
        /// The frame where In point is
        /// </summary>
        /// <seealso cref="Out"/>
        public int? In { get; set; }
        /// <summary>
        /// The frame where Out point is
        /// </summary>
        /// <seealso cref="In"/>
        public int? Out { get; set; }

        /// <summary>
        /// Upgrade a V33 timeline to V34
        /// </summary>
        /// <param name="old">V33 timeline</param>
        /// <returns>V34 timeline</returns>
        [NotNull]
        public static Timeline Upgrade([NotNull] V33.Timeline old) {
            // Tracks and annotations are upgraded into new lists in their original order, and that
            // order is preserved. In and Out are frame numbers and stay null when unset.
            // CurrentTime is a float copied without being converted to or from frames.
            return new Timeline {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }
}
