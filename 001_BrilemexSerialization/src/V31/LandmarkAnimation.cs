/*
 * Holds X, Y, Z and visibility curves for one landmark, and upgrades from V30 by assigning the
 * four curves directly. MocapPoseAnimation.Upgrade calls it once per landmark, keeping landmark
 * order.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V31
{
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }
        
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V30.LandmarkAnimation old)
        {
            return new LandmarkAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }
}
