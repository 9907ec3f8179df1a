/*
 * Holds the timeline state: its tracks, annotations, current time and optional in and out frames.
 * The upgrade rebuilds tracks and annotations through their own Upgrade methods, which cascade
 * down through clips, and copies the rest.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using JetBrains.Annotations;
    using System.Linq;

    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// In and Out are nullable and copied as is, so an unset range stays unset.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V36.Timeline old) =>
            new Timeline()
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
    }
}
