/*
 * A named camera intrinsics preset: intrinsics matrix, distortion coefficients, image width and
 * height, and a built-in flag. Upgrade rebuilds both nested objects through their V21 Upgrade
 * methods and copies the rest.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        /// <summary>
        /// Width and Height are copied as ints, with no check against each other or against the
        /// matrix.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuildInPreset { get; set; }

        /// <summary>
        /// A null IntrinsicsMatrix or DistortionCoefficients on old throws inside the nested
        /// Upgrade.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V20.IntrinsicsCalibrationPreset old) =>
            new IntrinsicsCalibrationPreset
            {
                IntrinsicsMatrix = V21.IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
                DistortionCoefficients = V21.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuildInPreset = old.IsBuildInPreset
            };
    }
}
