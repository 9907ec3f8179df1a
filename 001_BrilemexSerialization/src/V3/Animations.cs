/*
 * Rebuilds V2 pose data, held as arrays of AnimationCurve, into objects with named components:
 * three curves for position and four for rotation. The curves themselves are reused, not copied.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V3
{
	public sealed class PoseAnimation
	{
		[NotNull] public PositionAnimation Position { get; set; }
		[NotNull] public RotationAnimation Rotation { get; set; }
		
		[NotNull] public static PoseAnimation Upgrade([NotNull] V2.PoseAnimation old)
		{
			return new PoseAnimation
			{
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation),
			};
		}
	}
	
	public sealed class PositionAnimation
	{
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		[NotNull] public AnimationCurve Z { get; set; }
		
		/// <summary>
		/// Reads indices 0, 1 and 2 as X, Y and Z; an array shorter than three throws
		/// IndexOutOfRangeException, and elements past index 2 are ignored.
		/// </summary>
		[NotNull] public static PositionAnimation Upgrade([ItemNotNull] AnimationCurve[] old)
		{
			return new PositionAnimation
			{
				X = old[0],
				Y = old[1],
				Z = old[2],
			};
		}
	}
	
	public sealed class RotationAnimation
	{
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		[NotNull] public AnimationCurve Z { get; set; }
		[NotNull] public AnimationCurve W { get; set; }
		
		/// <summary>
		/// Same pattern with a fourth curve at index 3 for W, so the array needs at least four
		/// elements.
		/// </summary>
		[NotNull] public static RotationAnimation Upgrade([ItemNotNull] AnimationCurve[] old)
		{
			return new RotationAnimation
			{
				X = old[0],
				Y = old[1],
				Z = old[2],
				W = old[3],
			};
		}
	}
}
