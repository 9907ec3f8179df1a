/*
 * Holds X, Y and Z curves with a unit and a coordinate system for V33. Upgrade reuses the three
 * curve objects and converts Unit and System by numeric enum cast. PositionUnit and
 * CoordinateSystem must therefore keep the V32 numbering for old values to keep their meaning.
 */
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class PositionAnimation
	{
		[JetBrains.Annotations.NotNull] public AnimationCurve X { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AnimationCurve Y { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AnimationCurve Z { get; set; } = default;
		public PositionUnit Unit { get; set; } = default;
		public CoordinateSystem System { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static PositionAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.PositionAnimation old)
			=> new PositionAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Unit = (PositionUnit) old.Unit,
				System = (CoordinateSystem) old.System,
			};
	}
}
