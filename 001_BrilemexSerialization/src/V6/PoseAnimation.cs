/*
 * Defines curve sets for animated poses: a pose is a position plus a rotation, each held as one
 * AnimationCurve per component. The position and rotation upgrades copy their curves from V5
 * unchanged, and PoseAnimation.Upgrade builds a pose by running both of them, which is the path
 * HumanAnimation and TransformAnimation use. LandmarkAnimation has no Upgrade, so it is only ever
 * filled from V6 data.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V6
{
    public sealed class PoseAnimation
    {
        [NotNull]
        public PositionAnimation Position { get; set; }
        
        [NotNull]
        public RotationAnimation Rotation { get; set; }
        
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V5.PoseAnimation old)
        {
            return new PoseAnimation
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
            };
        }
    }

    /// <summary>
    /// Like a position curve set but with an extra Visibility curve; EstimatedPoseAnimation holds
    /// arrays of these.
    /// </summary>
    public class LandmarkAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }
        
        [NotNull]
        public AnimationCurve Visibility { get; set; }
    }

    public sealed class PositionAnimation
    {
        [NotNull]
        public AnimationCurve X { get; set; }
        
        [NotNull]
        public AnimationCurve Y { get; set; }
        
        [NotNull]
        public AnimationCurve Z { get; set; }
        
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V5.PositionAnimation old)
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
    /// Holds the four components X, Y, Z and W as separate curves, each read on its own; nothing in
    /// this type ties the four together.
    /// </summary>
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
        public static RotationAnimation Upgrade([NotNull] V5.RotationAnimation old)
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
