/*
 * Defines a salient animation as a type plus key poses at given frames, and upgrades it from V35.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull] public List<SalientPose> Poses { get; set; }

        /// <summary>
        /// Poses must be non-null in old, or Select throws; the type enum is cast by its integer
        /// value.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] V35.SalientAnimation old)
        {
            return new SalientAnimation
            {
                Type = (SalientAnimationType) old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
        }
    }
    
    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int Frame { get; set; }

        /// <summary>
        /// Type and Frame are both copied by value, and KeyType gets the same integer as in V35.
        /// </summary>
        public static SalientPose Upgrade([NotNull] V35.SalientPose old)
        {
            return new SalientPose
            {
                Type = (KeyType) old.Type,
                Frame = old.Frame
            };
        }
    }
}
