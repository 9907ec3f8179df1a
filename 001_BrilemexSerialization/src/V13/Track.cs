/*
 * A named version 13 track holding a list of clips plus sampling, locked and visible flags.
 * Upgrade rebuilds the clip list through Clip.Upgrade and keeps the order, so every clip comes out
 * with IsPose false. The three flags are copied unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V12.Track old) =>
            new()
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible
            };
    }
}
