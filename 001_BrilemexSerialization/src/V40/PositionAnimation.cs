/*
 * Holds X, Y and Z curves with a unit and a coordinate system; Upgrade shares the three curve
 * objects and casts Unit and System by numeric value into the V40 enums.
 */
using System;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class PositionAnimation {
		public CoordinateSystem System { get; set; }
		public PositionUnit     Unit   { get; set; }
		[NotNull] public AnimationCurve      X      { get; set; }
		[NotNull] public AnimationCurve      Y      { get; set; }
		[NotNull] public AnimationCurve      Z      { get; set; }

		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V39.PositionAnimation old) =>
			new PositionAnimation {
				X = old.X, Y = old.Y, Z = old.Z, Unit = (PositionUnit) old.Unit, System = (CoordinateSystem) old.System
			};
	}
}
