/*
 * Pairs an animation type with its salient poses; Upgrade casts the type by numeric enum value and
 * passes the frame rate to each pose so its time becomes a frame number.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }

        [NotNull]
        public List<SalientPose> Poses { get; set; }

        public static SalientAnimation Upgrade(V27.SalientAnimation old, Rational frameRate)
        {
            return new SalientAnimation
            {
                Type = (SalientAnimationType) old.Type,
                Poses = old.Poses.Select(p => SalientPose.Upgrade(p, frameRate)).ToList()
            };
        }
    }
}
