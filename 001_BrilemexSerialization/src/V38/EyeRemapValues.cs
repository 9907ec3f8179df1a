/*
 * Holds the eye look limits for one eye as four float bounds, and copies them from the V37 shape
 * during upgrade.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class EyeRemapValues
	{
		public float MinVertical { get; set; }
		public float MaxVertical { get; set; }
		public float MinHorizontal { get; set; }
		public float MaxHorizontal { get; set; }

		/// <summary>
		/// Each bound is copied as is, and nothing here checks that a minimum stays below its
		/// maximum.
		/// </summary>
		[NotNull]
		public static EyeRemapValues Upgrade([NotNull] V37.EyeRemapValues old) =>
			new EyeRemapValues
			{
				MinVertical = old.MinVertical , MaxVertical = old.MaxVertical , MinHorizontal = old.MinHorizontal ,
				MaxHorizontal = old.MaxHorizontal ,
			};
	}

	#endregion
}
