using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Values that form a pose.
	/// </summary>
	public sealed class PoseAnimation
	{
		/// <summary>
		/// Position animation.
		/// </summary>
		[NotNull] public PositionAnimation Position { get; set; }

		/// <summary>
		/// Rotation animation.
		/// </summary>
		[NotNull] public RotationAnimation Rotation { get; set; }
		
		/// <summary>
		/// Builds a V35 pose by upgrading its position and rotation parts separately.
		/// </summary>
		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V34.PoseAnimation old)
        {
			// Both parts are NotNull and each is rebuilt into a new object.
			return new PoseAnimation
            {
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation),
			};
        }
	}
}
