/*
 * Stores a position as one AnimationCurve per axis; Upgrade assigns the V27 curves by reference,
 * so old and new objects share the same curve instances.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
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
        public static PositionAnimation Upgrade([NotNull] V27.PositionAnimation old)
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
