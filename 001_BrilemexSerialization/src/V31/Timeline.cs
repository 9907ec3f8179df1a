/*
 * Holds the project's tracks, annotations, current time and optional In and Out values. It
 * upgrades from V30, rebuilding each track in order through Track.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V31
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        [NotNull] public List<Annotation> Annotations { get; set; }
        public float CurrentTime { get; set; }
        public int? In { get; set; }
        public int? Out { get; set; }
        
        [NotNull]
        public static Timeline Upgrade([NotNull] V30.Timeline old)
        {
            // Annotations start as an empty list whatever the V30 timeline holds, which keeps the
            // NotNull rule.
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                Annotations = new List<Annotation>(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }
}
