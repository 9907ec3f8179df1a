using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Contains the information about the blend shape for which the remapping will be applied.
	/// </summary>
	public sealed class RemappingBlendShapeApple
	{
		/// <summary>
		/// Blend shape name.
		/// </summary>
		[NotNull] public string AppleName { get; set; }

		/// <summary>
		/// The minimum value of the remapping.
		/// </summary>
		public float MinRemapping { get; set; }

		/// <summary>
		/// The maximum value of the remapping.
		/// </summary>
		public float MaxRemapping { get; set; }

		/// <summary>
		/// Builds a V35 copy of a V34 remapping entry. The name is carried over as the same string,
		/// and the min and max are copied without any range check.
		/// </summary>
		[NotNull]
		public static RemappingBlendShapeApple Upgrade([NotNull] V34.RemappingBlendShapeApple old)
        {
			// AppleName is declared NotNull, but this copy only holds if the old name was non-null
			// too.
			return new RemappingBlendShapeApple
            {
				AppleName = old.AppleName,
				MinRemapping = old.MinRemapping,
				MaxRemapping = old.MaxRemapping,
			};
        }
	}
}
