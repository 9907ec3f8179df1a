/*
 * Stores rotation over time as four AnimationCurve objects, X, Y, Z and W, one more than
 * PositionAnimation. Upgrade places the curve objects the old form returns into a new holder
 * without cloning them.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V5
{
    public sealed class RotationAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }
        
        [NotNull]
        public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V4.RotationAnimation old)
        {
            return new RotationAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W
            };
        }
    }
}
