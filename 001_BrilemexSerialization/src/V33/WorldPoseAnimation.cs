/*
 * Holds a set of position tracks with an Id; Upgrade rebuilds each PositionAnimation in array
 * order through PositionAnimation.Upgrade, so indices match the V32 array.
 */
using System.Linq;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class WorldPoseAnimation
	{
		public int Id { get; set; } = default;
		[JetBrains.Annotations.NotNull] public PositionAnimation[] PositionAnimations { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static WorldPoseAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.WorldPoseAnimation old)
			=> new WorldPoseAnimation
			{
				Id = old.Id,
				PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
			};
	}
}
