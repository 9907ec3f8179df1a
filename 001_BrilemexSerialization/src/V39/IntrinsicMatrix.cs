/*
 * Holds twelve doubles, M00 through M23, in three rows of four, and upgrading from V38 copies each
 * entry into a new object.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V39
{
	#region Data

	[Serializable]
	public sealed class IntrinsicMatrix
	{
		public double M00 { get; set; }
		public double M01 { get; set; }
		public double M02 { get; set; }
		public double M03 { get; set; }
		public double M10 { get; set; }
		public double M11 { get; set; }
		public double M12 { get; set; }
		public double M13 { get; set; }
		public double M20 { get; set; }
		public double M21 { get; set; }
		public double M22 { get; set; }
		public double M23 { get; set; }

		[NotNull]
		public static IntrinsicMatrix Upgrade([NotNull] V38.IntrinsicMatrix old)
		{
			// Unlike ExtrinsicsMatrix there is no fourth row, so only these twelve entries are
			// copied.
			return new IntrinsicMatrix
			{
				M00 = old.M00 , M01 = old.M01 , M02 = old.M02 , M03 = old.M03,
				M10 = old.M10 , M11 = old.M11 , M12 = old.M12 , M13 = old.M13,
				M20 = old.M20 , M21 = old.M21 , M22 = old.M22 , M23 = old.M23,
			};
		}
	}

	#endregion
}
