/*
 * Holds a camera calibration preset with its matrix, distortion values, image size and name, and
 * converts a V35 preset into it. The matrix and coefficients go through their own upgrades and
 * must be non-null here. VideoAnimation.Upgrade calls this only when its preset is not null, so a
 * missing preset stays null.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuiltInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V35.IntrinsicsCalibrationPreset old)
        {
            return new IntrinsicsCalibrationPreset()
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
