/*
 * Upgrades the timeline by rebuilding its track list through Track.Upgrade in the same order and
 * copying the current time and the optional In and Out values. A null In or Out stays null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade(
            [NotNull] V16.Timeline old
        ) => new Timeline
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out,
        };
    }
}
