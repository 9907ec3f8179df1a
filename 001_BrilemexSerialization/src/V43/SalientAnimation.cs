/*
 * Holds a V43 salient animation, meaning a region type and its keyed poses. It is upgraded from
 * V42 by casting the type by number and converting each pose in order into a new list.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class SalientAnimation
    {
        [NotNull]
        public List<SalientPose> Poses { get; set; }

        public SalientRegion Type { get; set; }

        public static SalientAnimation Upgrade([NotNull] V42.SalientAnimation old)
        {
            return new SalientAnimation
            {
                Type = (SalientRegion) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
        }
    }
}
