/*
 * Version-20 camera calibration preset with an intrinsics matrix, distortion coefficients, image
 * size, a display name and a built-in flag. Upgrade converts the matrix and coefficients through
 * their own V20 Upgrade methods and copies the rest.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class IntrinsicsCalibrationPreset {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        /// <summary>
        /// Width and height are copied from the old preset without any check on their range.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        ///     Calibration preset name that shown to user.
        /// </summary>
        [NotNull] public string PresetName { get; set; }

        /// <summary>
        ///     This indicates this preset is built-in or user custom.
        /// </summary>
        public bool IsBuildInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V19.IntrinsicsCalibrationPreset old) {
            return new IntrinsicsCalibrationPreset {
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
