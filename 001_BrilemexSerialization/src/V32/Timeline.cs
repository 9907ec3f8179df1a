/*
 * Converts the V31 timeline: tracks and annotations each go through their own Upgrade, in order,
 * into new lists. CurrentTime and the nullable In and Out markers are copied, and a null marker
 * stays null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V32
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V31.Timeline old)
        {
            return new Timeline()
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
        }
    }
}
