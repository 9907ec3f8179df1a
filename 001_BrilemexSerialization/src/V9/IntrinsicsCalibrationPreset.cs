/*
 * Bundles an intrinsics matrix, distortion coefficients, an image width and height, a preset name
 * and a built-in flag. Upgrade converts a V8 preset by handing the two nested objects to their own
 * Upgrade methods and assigning the rest directly.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V9
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull]
        public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        
        [NotNull]
        public DistortionCoefficients DistortionCoefficients { get; set; }

        public int Width { get; set; }
        
        public int Height { get; set; }

        [NotNull]
        public string PresetName { get; set; }
        
        public bool IsBuildInPreset { get; set; }

        /// <summary>
        /// Width and Height are carried over without checks, so zero or negative sizes pass through
        /// as they are.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade(
            [NotNull] V8.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset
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
