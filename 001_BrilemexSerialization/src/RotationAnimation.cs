/*
 * Holds four curves for the W, X, Y and Z parts of a rotation. Upgrade assigns the V46 curves
 * directly; Empty gives four new empty curves, each a separate object so editing one leaves the
 * others alone.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class RotationAnimation {
		[NotNull] public AnimationCurve W { get; set; }
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		[NotNull] public AnimationCurve Z { get; set; }

		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V46.RotationAnimation old) {
			return new RotationAnimation {
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W
			};
		}


		public static RotationAnimation Empty() {
			return new RotationAnimation {
				W = new AnimationCurve(),
				X = new AnimationCurve(),
				Y = new AnimationCurve(),
				Z = new AnimationCurve()
			};
		}
	}
}
