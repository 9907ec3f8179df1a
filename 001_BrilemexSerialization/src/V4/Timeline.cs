/*
 * Builds the V4 timeline from the V3 one. It carries over the current time and the optional In and
 * Out values and upgrades every track. The takes list and nextId are threaded through each track,
 * so generated takes are shared across the project.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V3.Timeline old, List<Take> takes,
            ref int nextId)
        {
            var trackResult = new List<Track>();
            // Tracks are upgraded in order, so generated take ids grow in track then clip order.
            foreach (var track in old.Tracks)
                trackResult.Add(Track.Upgrade(track, takes, ref nextId));
            return new Timeline
            {
                Tracks = trackResult,
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
        }
    }
}
