/*
 * Stores position over time as three Unity AnimationCurve objects, X, Y and Z. Upgrade puts the
 * curve objects the old form returns into a new holder, and no curve is cloned.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V5
{
    public sealed class PositionAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V4.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }
}
