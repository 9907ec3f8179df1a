/*
 * Upgrades a V17 timeline to V18 by rebuilding its track list, with each track rebuilding its clip
 * list through Clip.Upgrade. The current time, in and out points, names and flags are copied as
 * they are.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization.V17;

namespace Brilemex.Serialization.V18
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }

        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V17.Timeline old)
        {
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out
            };
        }
    }

    public sealed class Track
    {
        [NotNull] public string Name { get; set; }

        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V17.Track old)
        {
            // Clips are mapped one by one in order, so an empty track stays empty and a null clip
            // list makes Select throw ArgumentNullException.
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
            };
        }
    }
}
