/*
 * Holds a named intrinsics calibration preset with its matrix, distortion coefficients and image
 * size, and upgrades it from version 24. The matrix and coefficients go through their own V25
 * Upgrade methods, while width, height, name and built-in flag are copied unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V25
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
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V24.IntrinsicsCalibrationPreset old) =>
            new IntrinsicsCalibrationPreset {
                IntrinsicMatrix = V25.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = V25.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset
            };
    }
}
