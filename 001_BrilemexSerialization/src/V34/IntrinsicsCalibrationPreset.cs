using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Serializable intrinsics calibration settings
    /// </summary>
    /// <seealso cref="V33.IntrinsicsCalibrationPreset"/>
    public sealed class IntrinsicsCalibrationPreset {
        /// <summary>
        /// Um jetzt mal allen Ernstes zu definieren, was eine intrinsische Matrix macht ist hier fehl am Platz
        /// https://en.wikipedia.org/wiki/Camera_resectioning#Intrinsic_parameters
        /// </summary>
        /// <seealso cref="IntrinsicMatrix"/>
        [NotNull]
        public IntrinsicMatrix IntrinsicMatrix { get; set; }
        /// <seealso cref="DistortionCoefficients"/>
        [NotNull]
        public DistortionCoefficients DistortionCoefficients { get; set; }
        /// <summary>
        /// This resolution belongs to the calibration preset and is separate from the video's own
        /// Width and Height.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// This is declared non-null. The V33 string is assigned as is, with no check.
        /// </summary>
        [NotNull]
        public string PresetName { get; set; }
        /// <summary>
        /// This flag is copied as is.
        /// </summary>
        public bool IsBuiltInPreset { get; set; }

        /// <summary>
        /// Upgrades a V33 intrinsics calibration preset to V34
        /// </summary>
        /// <param name="old">V33 intrinsics calibration preset</param>
        /// <returns>V34 intrinsics calibration preset</returns>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V33.IntrinsicsCalibrationPreset old) {
            // The matrix and the distortion coefficients go through their own upgraders. The
            // remaining fields are copied as they were.
            return new IntrinsicsCalibrationPreset {
                IntrinsicMatrix = V34.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = V34.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset
            };
        }
    }
}
