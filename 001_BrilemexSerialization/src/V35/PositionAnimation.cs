using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Position with X, Y and Z axes.
	/// </summary>
	public sealed class PositionAnimation
	{
		/// <summary>
		/// X axis position.
		/// </summary>
		[NotNull] public AnimationCurve X { get; set; }

		/// <summary>
		/// Y axis position.
		/// </summary>
		[NotNull] public AnimationCurve Y { get; set; }

		/// <summary>
		/// Z axis position.
		/// </summary>
		[NotNull] public AnimationCurve Z { get; set; }

		/// <summary>
		/// Unit value for the position axes.
		/// </summary>
		public PositionUnit Unit { get; set; }

		/// <summary>
		/// Coordinate Value.
		/// </summary>
		public CoordinateSystem System { get; set; }

		/// <summary>
		/// Builds a V35 position from V34. The X, Y and Z curves are shared. Unit and System are
		/// cast by their numeric values, so their enum orders must match the old ones.
		/// </summary>
		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V34.PositionAnimation old)
        {
			// The cast does no range check, so an unknown old value carries over as an undefined
			// member.
			return new PositionAnimation
            {
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Unit = (PositionUnit)old.Unit,
				System = (CoordinateSystem)old.System,
			};
        }
	}
}
