/*
 * A named list of clips; Upgrade keeps the name and builds a new clip list in the same order by
 * passing each old clip to Clip.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class Track
    {
        [NotNull]
        public string Name { get; set; }
        
        [NotNull]
        public List<Clip> Clips { get; set; }
        
        [NotNull]
        public static Track Upgrade([NotNull] V4.Track old)
        {
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            };
        }
    }
}
