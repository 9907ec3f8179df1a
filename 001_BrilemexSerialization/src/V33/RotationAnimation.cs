/*
 * Stores four curves named X, Y, Z and W. Upgrade wraps the same four V32 curve objects in a new
 * V33 instance, so editing a curve through either version changes it for both.
 */
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591

namespace Brilemex.Serialization.V33
{
	public sealed class RotationAnimation
	{
		[JetBrains.Annotations.NotNull] public AnimationCurve X { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AnimationCurve Y { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AnimationCurve Z { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AnimationCurve W { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static RotationAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.RotationAnimation old)
			=> new RotationAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W,
			};
	}
}
