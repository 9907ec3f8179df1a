/*
 * V33 camera intrinsics preset. Upgrade converts the V32 intrinsic matrix and distortion
 * coefficients through their own V33 Upgrade methods and copies the size, name and built-in flag
 * as they are.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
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

        /// <summary>
        /// The matrix and coefficients are passed straight to their Upgrade methods with no null
        /// check. PresetName is the same string reference as the V32 value.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V32.IntrinsicsCalibrationPreset old) =>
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
