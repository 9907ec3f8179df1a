/*
 * Holds the timeline's tracks, current time and optional In and Out points. Upgrade hands the
 * character list and frame rate to every track, floors In and ceils Out to frames, and copies
 * CurrentTime unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; }

        public float CurrentTime { get; set; }

        public int? In { get; set; }

        public int? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V27.Timeline old, [NotNull] List<V27.Brilemex> brilemexs, Rational frameRate)
        {
            // A null In or Out stays null through the nullable overloads.
            return new Timeline
            {
                Tracks = old.Tracks.Select(t => Track.Upgrade(t, brilemexs, frameRate)).ToList(),
                CurrentTime = old.CurrentTime,
                In = frameRate.FloorToFrames(old.In),
                Out = frameRate.CeilToFrames(old.Out)
            };
        }
    }
}
