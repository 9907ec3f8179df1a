/*
 * Combines a position animation and a rotation animation; Upgrade converts each half through its
 * own Upgrade method, and the facial, human and transform animation upgrades use it for every pose
 * they hold.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class PoseAnimation
    {
        [NotNull]
        public PositionAnimation Position { get; set; }

        [NotNull]
        public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.PoseAnimation old) =>
            new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
    }
}
