/*
 * Pairs a position animation with a rotation animation. Upgrade converts both parts from the V46
 * pose; Empty gives empty curves for both, as BodyAnimation and FaceAnimation use when their V46
 * source is null.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class PoseAnimation {
		[NotNull] public PositionAnimation Position { get; set; }
		[NotNull] public RotationAnimation Rotation { get; set; }

		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V46.PoseAnimation old) {
			return new PoseAnimation {
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation)
			};
		}

		public static PoseAnimation Empty() {
			return new PoseAnimation {
				Position = PositionAnimation.Empty(),
				Rotation = RotationAnimation.Empty()
			};
		}
	}
}
