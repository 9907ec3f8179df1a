/*
 * Holds one curve each for W, X, Y and Z; Upgrade passes the same four AnimationCurve objects to
 * the V40 instance, so later edits to a curve affect both.
 */
using System;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class RotationAnimation {
		[NotNull] public AnimationCurve          W { get; set; }
		[NotNull] public AnimationCurve          X { get; set; }
		[NotNull] public AnimationCurve          Y { get; set; }
		[NotNull] public AnimationCurve          Z { get; set; }

		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V39.RotationAnimation old) =>
			new RotationAnimation {X = old.X, Y = old.Y, Z = old.Z, W = old.W};
	}
}
