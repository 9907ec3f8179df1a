/*
 * Holds minimum and maximum horizontal and vertical eye values; Upgrade copies the four floats one
 * to one, with no check that each minimum stays below its maximum.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class EyeRemapValues {
		public float MaxHorizontal { get; set; }
		public float MaxVertical   { get; set; }
		public float MinHorizontal { get; set; }
		public float MinVertical   { get; set; }

		[NotNull]
		public static EyeRemapValues Upgrade([NotNull] V46.EyeRemapValues old) {
			return new EyeRemapValues {
				MinVertical   = old.MinVertical,
				MaxVertical   = old.MaxVertical,
				MinHorizontal = old.MinHorizontal,
				MaxHorizontal = old.MaxHorizontal
			};
		}
	}
}
