/*
 * Holds a minimum and maximum remapping value for one face blend shape; Upgrade copies both floats
 * and casts AppleName to FaceBlendShape by numeric value, not by name.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class RemappingBlendShapeApple {
		public FaceBlendShape AppleName    { get; set; }
		public float MaxRemapping { get; set; }
		public float MinRemapping { get; set; }

		[NotNull]
		public static RemappingBlendShapeApple Upgrade([NotNull] V39.RemappingBlendShapeApple old) =>
			new RemappingBlendShapeApple {
				AppleName = (FaceBlendShape) old.AppleName, MinRemapping = old.MinRemapping,
				MaxRemapping = old.MaxRemapping
			};
	}
}
