/*
 * Upgrades a version 26 salient animation by casting its type enum by number. It upgrades each
 * pose, which holds only a time, into a new list in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V27
{
    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull] public List<SalientPose> Poses { get; set;}
        
        /// <summary>
        /// Type is cast by number, so SalientAnimationType must keep the version 26 numbering.
        /// </summary>
        public static SalientAnimation Upgrade(V26.SalientAnimation old) =>
            new SalientAnimation
            {
                Type = (SalientAnimationType) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
    }

    public sealed class SalientPose
    {
        public float Time { get; set; }
        
        public static SalientPose Upgrade(V26.SalientPose old) =>
            new SalientPose
            {
                Time = old.Time
            };
    }
}
