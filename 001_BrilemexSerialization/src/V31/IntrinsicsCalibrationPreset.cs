/*
 * Describes a camera intrinsics calibration preset in version 31 form, with an image width and
 * height, a name and a built-in flag. Upgrade converts the matrix and the distortion coefficients
 * through their own Upgrade methods and copies the size, name and flag unchanged from version 30.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuiltInPreset { get; set; }

        [NotNull] public static IntrinsicsCalibrationPreset Upgrade([NotNull] V30.IntrinsicsCalibrationPreset old) =>
            new IntrinsicsCalibrationPreset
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
