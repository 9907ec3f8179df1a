/*
 * Holds one Unity AnimationCurve per axis. Upgrade assigns the X, Y and Z curves the old object
 * returns without cloning them. AnimationCurve is a class, so both versions refer to the same
 * curve objects.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] global::Brilemex.Serialization.V3.PositionAnimation old) =>
            new PositionAnimation { X = old.X, Y = old.Y, Z = old.Z };
    }
}
