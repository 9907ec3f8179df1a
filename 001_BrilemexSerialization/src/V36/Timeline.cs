/*
 * Holds the track list, annotations, playhead time and optional In and Out frames. It upgrades a
 * V35 timeline by upgrading each track and annotation in their old order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// In and Out are nullable and are copied as they are, so an unset bound stays null.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V35.Timeline old)
        {
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }
}
