/*
 * Holds four Unity AnimationCurve values, X, Y, Z and W. Upgrade assigns the curves the old object
 * returns without cloning, so the old and new rotation animations refer to the same four curve
 * objects.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] global::Brilemex.Serialization.V3.RotationAnimation old) =>
            new RotationAnimation { X = old.X, Y = old.Y, Z = old.Z, W = old.W };
    }
}
