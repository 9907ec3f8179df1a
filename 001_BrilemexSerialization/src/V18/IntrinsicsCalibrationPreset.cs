/*
 * A named V18 camera calibration preset: an intrinsics matrix, distortion coefficients, a width
 * and height, and a built-in flag. Upgrade converts the matrix and the coefficients through their
 * own V18 Upgrade methods and copies the other fields unchanged from V17.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class IntrinsicsCalibrationPreset
{
    [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { set; get; }
    [NotNull] public DistortionCoefficients DistortionCoefficients { set; get; }
    public int Width { set; get; }
    public int Height { set; get; }
    [NotNull] public string PresetName { set; get; }
    public bool IsBuildInPreset { set; get; }

    [NotNull]
    public static IntrinsicsCalibrationPreset Upgrade([NotNull] V17.IntrinsicsCalibrationPreset old) =>
        new()
        {
            IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
            DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuildInPreset = old.IsBuildInPreset
        };
}
