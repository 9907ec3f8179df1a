/*
 * Bundles a camera intrinsics matrix, distortion coefficients, image width and height, a preset
 * name and a built-in flag. Upgrade converts the matrix and coefficients through their own Upgrade
 * methods and copies the size, name and flag as they are.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuildInPreset { get; set; }

        /// <summary>
        /// VideoAnimation.Upgrade calls this only when the old video has a preset, so null never
        /// reaches it from there.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V21.IntrinsicsCalibrationPreset old) =>
            new IntrinsicsCalibrationPreset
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
