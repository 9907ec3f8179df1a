/*
 * Bundles a camera's intrinsic matrix and distortion coefficients with the image width and height,
 * a preset name and a built-in flag. The V36 upgrade converts the matrix and the coefficients
 * through their own Upgrade methods and copies the remaining fields.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649
    using JetBrains.Annotations;

    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicMatrix IntrinsicMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuiltInPreset { get; set; }

        /// <summary>
        /// DistortionCoefficients.Upgrade reads its argument's fields without a null check, so a
        /// V36 preset with null coefficients throws here.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V36.IntrinsicsCalibrationPreset old) =>
            new IntrinsicsCalibrationPreset()
            {
                IntrinsicMatrix = V37.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = V37.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuiltInPreset = old.IsBuiltInPreset,
            };
    }
}
