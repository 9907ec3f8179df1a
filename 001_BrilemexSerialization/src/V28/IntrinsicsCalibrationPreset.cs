/*
 * Stores a camera calibration preset: an intrinsic matrix, distortion coefficients, image Width
 * and Height, a name and a built-in flag. Upgrade rebuilds the matrix and coefficients through
 * their own V28 Upgrade methods and copies the remaining fields unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull]
        public IntrinsicMatrix IntrinsicMatrix { get; set; }

        [NotNull]
        public DistortionCoefficients DistortionCoefficients { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        [NotNull]
        public string PresetName { get; set; }

        public bool IsBuiltInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V27.IntrinsicsCalibrationPreset old)
        {
            // The nested matrix and coefficients are converted, not reused, because their V28
            // types differ from V27.
            return new IntrinsicsCalibrationPreset
            {
                IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset
            };
        }

    }
}
