/*
 * Upgrades one track by copying its name and its Sampling, Locked and Visible flags and rebuilding
 * its clip list through Clip.Upgrade. Clip order within the track is preserved, because Select and
 * ToList keep sequence order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade(
            [NotNull] V16.Track old
        ) => new Track
        {
            Name = old.Name,
            Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            Sampling = old.Sampling,
            Locked = old.Locked,
            Visible = old.Visible,
        };
    }
}
