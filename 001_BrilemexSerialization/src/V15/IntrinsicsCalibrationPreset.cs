/*
 * Holds a camera intrinsics preset (matrix, distortion coefficients, image size, name and built-in
 * flag). It converts from V14 by upgrading the matrix and coefficients through their own Upgrade
 * methods and copying the other fields unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V15
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        /// <summary>
        /// Width and Height are copied without validation, so zero or negative sizes pass through
        /// the upgrade.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuildInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V14.IntrinsicsCalibrationPreset old)
        {
            return new IntrinsicsCalibrationPreset
            {
                IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuildInPreset = old.IsBuildInPreset
            };
        }
    }
}
