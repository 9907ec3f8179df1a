/*
 * Holds X, Y and Z position curves with their unit and coordinate system. Upgrade reuses the V46
 * curves and casts the unit and system enums by number.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class PositionAnimation {
		public CoordinateSystem System { get; set; }
		public PositionUnit     Unit   { get; set; }
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		[NotNull] public AnimationCurve Z { get; set; }

		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V46.PositionAnimation old) {
			return new PositionAnimation {
				X      = old.X,
				Y      = old.Y,
				Z      = old.Z,
				Unit   = (PositionUnit) old.Unit,
				System = (CoordinateSystem) old.System
			};
		}


		/// <summary>
		/// Defaults to meters in the Unity coordinate system with three new empty curves.
		/// </summary>
		public static PositionAnimation Empty() {
			return new PositionAnimation {
				System = CoordinateSystem.Unity,
				Unit   = PositionUnit.Meter,
				X      = new AnimationCurve(),
				Y      = new AnimationCurve(),
				Z      = new AnimationCurve()
			};
		}
	}
}
