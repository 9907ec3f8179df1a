/*
 * Upgrades a pose animation that pairs a position animation with a rotation animation. Each is
 * converted through PositionAnimation.Upgrade and RotationAnimation.Upgrade. Neither is
 * null-checked, so both must exist.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade(
            [NotNull] V16.PoseAnimation old
        ) => new PoseAnimation
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation),
        };
    }
}
