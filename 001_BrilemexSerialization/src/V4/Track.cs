/*
 * Builds a V4 track from a V3 track by upgrading each clip in order with the shared takes list and
 * nextId. Each clip may add one generated take.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] global::Brilemex.Serialization.V3.Track old, List<Take> takes, ref int nextId)
        {
            var clips = new List<Clip>();
            foreach (var clip in old.Clips)
                clips.Add(Clip.Upgrade(clip, takes, ref nextId));
            return new Track { Name = old.Name, Clips = clips };
        }
    }
}
