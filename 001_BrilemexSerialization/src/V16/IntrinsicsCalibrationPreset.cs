/*
 * Converts a V15 lens calibration preset into the V16 form. The intrinsics matrix and distortion
 * coefficients go through their V16 Upgrade methods. Image size, preset name and the built-in flag
 * are copied unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V16
{
    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }

        public bool IsBuildInPreset { get; set; }

        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V15.IntrinsicsCalibrationPreset old)
        {
            // Width and Height are copied without any check that they are positive or agree with
            // the matrix.
            return new IntrinsicsCalibrationPreset
            {
                IntrinsicsMatrix = Serialization.V16.IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
                DistortionCoefficients =
                    Serialization.V16.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width = old.Width,
                Height = old.Height,
                PresetName = old.PresetName,
                IsBuildInPreset = old.IsBuildInPreset
            };
        }
    }
}
