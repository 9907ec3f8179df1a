/*
 * Pairs a position animation with a rotation animation; the V36 upgrade hands each half to
 * PositionAnimation.Upgrade and RotationAnimation.Upgrade.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using JetBrains.Annotations;

    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V36.PoseAnimation old) =>
            new PoseAnimation()
            {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
            };
    }
}
