/*
 * Pairs a position animation with a rotation animation; Upgrade converts both parts through their
 * own Upgrade methods, so neither V39 part may be null.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class PoseAnimation {
		[NotNull] public PositionAnimation Position { get; set; }
		[NotNull] public RotationAnimation Rotation { get; set; }

		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V39.PoseAnimation old) =>
			new PoseAnimation
				{Position = PositionAnimation.Upgrade(old.Position), Rotation = RotationAnimation.Upgrade(old.Rotation)};
	}
}
