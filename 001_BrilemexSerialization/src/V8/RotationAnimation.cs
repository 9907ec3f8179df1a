/*
 * Holds four AnimationCurve references, X, Y, Z and W. Upgrade hands each V7 curve over by
 * reference, so editing a curve's keys through either version changes the other.
 */
using JetBrains.Annotations;
using Brilemex.Serialization.V7;
using UnityEngine;

namespace Brilemex.Serialization.V8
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
        public static RotationAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.RotationAnimation old) => new RotationAnimation()
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W,
        };

    }

}
