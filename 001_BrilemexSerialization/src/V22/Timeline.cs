/*
 * Holds a timeline's tracks, current time and optional in and out points. Upgrade starts the
 * chain: each track goes through Track.Upgrade, which converts its clips, while the times carry
 * over and a null In or Out stays null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V21.Timeline old) => new Timeline
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out
        };
    }
}
