using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    /// <summary>
    /// Current-format timeline. Upgrade rebuilds it from a V46 record, converting every track and
    /// annotation, so a single bad nested record fails the whole load.
    /// </summary>
    public sealed class Timeline {
        /// <summary>
        /// Collection of user annotations.
        /// </summary>
        [NotNull]
        public List<Annotation> Annotations {get;set;}

        /// <summary>
        /// Current frame of the Timeline Window.
        /// </summary>
        public float CurrentTime {get;set;}

        /// <summary>
        /// First frame of the Preview Range.
        /// </summary>
        public int? In {get;set;}

        /// <summary>
        /// Last frame of the Preview Range.
        /// </summary>
        public int? Out {get;set;}

        /// <summary>
        /// Collection of <see cref="Track"/> instances.
        /// </summary>
        [NotNull]
        public List<Track> Tracks {get;set;}

        /// <summary>
        /// Convert a V46 timeline to its current form.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V46.Timeline old) {
            // In and Out stay null when the old record had no preview range. No default range is
            // made up here.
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
