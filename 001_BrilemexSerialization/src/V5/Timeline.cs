/*
 * Holds the tracks plus the current time and optional In and Out points. Upgrade converts every
 * track through Track.Upgrade into a new list in the same order and copies the three time values
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; }
        
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V4.Timeline old)
        {
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }
}
