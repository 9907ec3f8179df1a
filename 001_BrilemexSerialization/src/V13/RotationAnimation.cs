/*
 * Holds four Unity AnimationCurves, one for each of the X, Y, Z and W components.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V13
{
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        /// <summary>
        /// AnimationCurve is a class, so Upgrade shares the same curve objects with the old record,
        /// and edits through either version show in both.
        /// </summary>
        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V12.RotationAnimation old) =>
            new()
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                W = old.W,
            };
    }
}
