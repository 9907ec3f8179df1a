/*
 * Holds the version 13 timeline with its tracks, current time and optional in and out points.
 * Upgrade converts each track in order through Track.Upgrade, which in turn converts every clip,
 * and copies the time values.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V12.Timeline old) =>
            new()
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
    }
}
