/*
 * Describes a calibration preset made of an intrinsics matrix, distortion coefficients, integer
 * width and height, a name and a built-in flag. Upgrade builds one from the V9 preset by handing
 * the matrix and coefficients to their own Upgrade methods and copying the remaining fields
 * directly.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V10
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

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] global::Brilemex.Serialization.V9.IntrinsicsCalibrationPreset old)
        {
            // If old.DistortionCoefficients is null, DistortionCoefficients.Upgrade throws when it
            // reads K1; the PresetName string reference is assigned as is.
            return new IntrinsicsCalibrationPreset
            {
                IntrinsicsMatrix       = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width          = old.Width,
                Height         = old.Height,
                PresetName     = old.PresetName,
                IsBuildInPreset= old.IsBuildInPreset
            };
        }
    }
}
