/*
 * Upgrades one landmark's animation, which is made of four Unity AnimationCurve values: X, Y, Z
 * and Visibility. Each curve is assigned from the V16 object directly, with no per-key conversion.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade(
            [NotNull] V16.LandmarkAnimation old
        ) => new LandmarkAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Visibility = old.Visibility,
        };
    }
}
