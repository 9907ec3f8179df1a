using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Intrinsics calibration preset.
	/// </summary>
	public sealed class IntrinsicsCalibrationPreset
	{
		/// <summary>
		/// Intrinsics calibration matrix.
		/// </summary>
		[NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }

		/// <summary>
		/// Distortion coefficients.
		/// </summary>
		[NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }

		/// <summary>
		/// Calibration width in pixels.
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// Calibration height in pixels.
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// Name of the preset.
		/// </summary>
		[NotNull] public string PresetName { get; set; }

		/// <summary>
		/// Indicates if the preset is built-in.
		/// </summary>
		public bool IsBuiltInPreset { get; set; }

		/// <summary>
		/// Builds a V35 preset from V34. The matrix and the distortion coefficients are upgraded
		/// separately. The size, the name and the built-in flag are copied as they are.
		/// </summary>
		[NotNull]
		public static IntrinsicsCalibrationPreset Upgrade([NotNull] V34.IntrinsicsCalibrationPreset old)
        {
			// Called only when the old preset is not null, as VideoAnimation.Upgrade checks that
			// first.
			return new IntrinsicsCalibrationPreset
			{
				IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
				DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
				Width = old.Width,
				Height = old.Height,
				PresetName = old.PresetName,
				IsBuiltInPreset = old.IsBuiltInPreset,
			};
		}
	}
}
