/*
 * Holds the V18 groups of animation curves and moves V17 data into them. Each Upgrade builds a new
 * wrapper and hands the AnimationCurve references across without cloning them, so both records
 * point at the curves they were given. PoseAnimation nests one position group and one rotation
 * group and upgrades each in turn.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V18
{
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Throws NullReferenceException when old is null, and a null Position or Rotation inside
        /// it fails in the nested Upgrade as soon as that reads X.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V17.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation)
            };
        }
    }

    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        /// <summary>
        /// Called once per landmark by EstimatedPoseAnimation.Upgrade through Select.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V17.LandmarkAnimation old)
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
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        /// <summary>
        /// Used once per element by TriangulatedPoseAnimation.Upgrade and once inside each
        /// PoseAnimation.Upgrade.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V17.PositionAnimation old)
        {
            return new PositionAnimation
            {
                X = old.X,
                Y = old.Y,
                Z = old.Z
            };
        }
    }

    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V17.RotationAnimation old)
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
