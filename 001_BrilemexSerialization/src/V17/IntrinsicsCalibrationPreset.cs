/*
 * Upgrades a calibration preset by converting its intrinsics matrix and distortion coefficients
 * through their V17 Upgrade methods and copying the width, height, name and built-in flag as is.
 */
using JetBrains.Annotations;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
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
        /// Neither nested object is null-checked here, so both must be present on the V16 preset.
        /// VideoAnimation.Upgrade calls this only when the preset exists.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade(
            [NotNull] V16.IntrinsicsCalibrationPreset old
        ) => new IntrinsicsCalibrationPreset
        {
            IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
            DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuildInPreset = old.IsBuildInPreset,
        };
    }
}
