/*
 * Holds a named version 13 calibration preset with an intrinsics matrix, distortion coefficients,
 * a width, a height and a built-in flag. Upgrade converts the matrix and the coefficients through
 * their own Upgrade methods and copies the remaining values.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V13
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }
        
        [NotNull] public string PresetName { get; set; }
        /// <summary>
        /// Copied as is, so Upgrade never changes which presets count as built in.
        /// </summary>
        public bool IsBuildInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V12.IntrinsicsCalibrationPreset old) =>
            new()
            {
                IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuildInPreset = old.IsBuildInPreset,
            };
    }
}
