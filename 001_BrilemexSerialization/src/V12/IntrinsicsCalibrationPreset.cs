/*
 * Converts a version 11 camera intrinsics preset to version 12, rebuilding the matrix and
 * distortion coefficients through their own Upgrade methods and copying the size, name and
 * built-in flag as they are.
 */
using JetBrains.Annotations;


namespace Brilemex.Serialization.V12 {
    public sealed class IntrinsicsCalibrationPreset {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        /// <summary>
        /// Width and Height are copied without checks, so zero or negative values from version 11
        /// pass through.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuildInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V11.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset {
            IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
            DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuildInPreset = old.IsBuildInPreset,
        };
    }
}
