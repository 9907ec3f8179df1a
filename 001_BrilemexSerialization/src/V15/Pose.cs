/*
 * Defines containers of animation curves for poses and landmarks and upgrades them from V14.
 * PoseAnimation.Upgrade delegates to PositionAnimation.Upgrade and RotationAnimation.Upgrade, so a
 * pose is converted by converting its two parts. Every curve property is assigned from the old
 * object without being rebuilt, so keyframes are not touched during the upgrade.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V15
{
    public sealed class PoseAnimation
    {
        [NotNull]
        public PositionAnimation Position { get; set; }
        [NotNull]
        public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// A null old throws NullReferenceException when its Position is read.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V14.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    /// <summary>
    /// Unlike PositionAnimation, carries a fourth Visibility curve next to X, Y and Z, and Upgrade
    /// passes all four through.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull]
        public UnityEngine.AnimationCurve X { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Z { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V14.LandmarkAnimation old)
        {
            return new LandmarkAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                Visibility = old.Visibility
            };
        }
    }

    public sealed class PositionAnimation
    {
        [NotNull]
        public UnityEngine.AnimationCurve X { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V14.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    /// <summary>
    /// Holds four curves, X, Y, Z and W. Upgrade copies them separately without touching keyframe
    /// values, so nothing normalizes the four together.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull]
        public UnityEngine.AnimationCurve X { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Y { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve Z { get; set; }
        [NotNull]
        public UnityEngine.AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V14.RotationAnimation old)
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
