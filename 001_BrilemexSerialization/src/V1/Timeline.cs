/*
 * Holds an ordered list of tracks with a float current time and optional In and Out times.
 */
using System.Collections.Generic;

namespace Brilemex.Serialization.V1
{
    public class Timeline
    {
        [JetBrains.Annotations.NotNull]
        public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }
    }
}
