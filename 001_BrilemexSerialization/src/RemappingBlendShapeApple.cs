/*
 * Maps one FaceBlendShape to a minimum and maximum remapping value; Upgrade casts the V46 name by
 * its number and copies both bounds unchanged, without checking their order.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class RemappingBlendShapeApple {
		public FaceBlendShape AppleName    { get; set; }
		public float          MaxRemapping { get; set; }
		public float          MinRemapping { get; set; }


		[NotNull]
		public static RemappingBlendShapeApple Upgrade([NotNull] V46.RemappingBlendShapeApple old) {
			return new RemappingBlendShapeApple {
				AppleName    = (FaceBlendShape) old.AppleName,
				MinRemapping = old.MinRemapping,
				MaxRemapping = old.MaxRemapping
			};
		}
	}
}
