/*
 * Pairs a position track with a rotation track for one pose; Upgrade builds each part through
 * PositionAnimation.Upgrade and RotationAnimation.Upgrade, so neither V33 part is the V32 object
 * itself.
 */
#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class PoseAnimation
	{
		[JetBrains.Annotations.NotNull] public PositionAnimation Position { get; set; } = default;
		[JetBrains.Annotations.NotNull] public RotationAnimation Rotation { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static PoseAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.PoseAnimation old)
			=> new PoseAnimation
			{
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation),
			};
	}
}
