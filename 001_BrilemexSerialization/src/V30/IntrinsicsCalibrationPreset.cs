using JetBrains.Annotations;
using V29 = Brilemex.Serialization.V29;

namespace Brilemex.Serialization.V30 {
    /// <summary>
    /// Describes a stored calibration preset to avoid repetitive calibration for the same camera.
    /// </summary>
    public sealed class IntrinsicsCalibrationPreset {
        /// <summary>
        /// The intrinsic matrix representing the focal length (fx, fy), principal point (cx, cy) and deviation (s).
        /// </summary>
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; } = null!;
        /// <summary>
        /// The lens distortion coefficients.
        /// </summary>
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; } = null!;
        /// <summary>
        /// Width of the image used during calibration. Important to scale the result as needed when applying
        /// to an image of a different resolution when undistorting.
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Height of the image used during calibration. Important to scale the result as needed when applying
        /// to an image of a different resolution when undistorting.
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// The unqiue name of the preset when saved to disk.
        /// </summary>
        [NotNull] public string PresetName { get; set; } = null!;
        /// <summary>
        /// Whether this preset is one of the built-in calibration presets.
        /// </summary>
        public bool IsBuiltInPreset { get; set; }
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V29.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset {
            IntrinsicMatrix = V30.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
            DistortionCoefficients = V30.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuiltInPreset = old.IsBuiltInPreset
        };
    }
}
