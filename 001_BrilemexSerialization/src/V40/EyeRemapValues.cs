/*
 * Holds minimum and maximum horizontal and vertical eye values; Upgrade copies the four floats
 * unchanged, with no check that each minimum is below its maximum.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class EyeRemapValues {
		public float MaxHorizontal { get; set; }
		public float MaxVertical   { get; set; }
		public float MinHorizontal { get; set; }
		public float MinVertical   { get; set; }

		[NotNull]
		public static EyeRemapValues Upgrade([NotNull] V39.EyeRemapValues old) =>
			new EyeRemapValues {
				MinVertical = old.MinVertical, MaxVertical = old.MaxVertical, MinHorizontal = old.MinHorizontal,
				MaxHorizontal = old.MaxHorizontal
			};
	}
}
