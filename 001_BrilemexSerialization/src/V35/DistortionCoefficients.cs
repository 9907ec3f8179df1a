using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Distortion coefficients.
	/// </summary>
	public sealed class DistortionCoefficients
	{
		/// <summary>
		/// K1 distortion coefficient.
		/// </summary>
		public double K1 { get; set; }

		/// <summary>
		/// K2 distortion coefficient.
		/// </summary>
		public double K2 { get; set; }

		/// <summary>
		/// P1 distortion coefficient.
		/// </summary>
		public double P1 { get; set; }

		/// <summary>
		/// P2 distortion coefficient.
		/// </summary>
		public double P2 { get; set; }

		/// <summary>
		/// K3 distortion coefficient.
		/// </summary>
		public double K3 { get; set; }
		
		/// <summary>
		/// Builds V35 distortion coefficients from V34. All five doubles are copied unchanged, and
		/// their names match the old ones one to one.
		/// </summary>
		[NotNull]
		public static DistortionCoefficients Upgrade([NotNull] V34.DistortionCoefficients old)
        {
			// Doubles are copied by value, so nothing is shared with the old object.
			return new DistortionCoefficients
            {
				K1 = old.K1,
				K2 = old.K2,
				P1 = old.P1,
				P2 = old.P2,
				K3 = old.K3,
			};
		}
	}
}
