/*
 * Three calibration states: NotCalibrated 0, FullBody 1, PartialBody 2.
 */
namespace Brilemex.Serialization.V34
{
    public enum VideoCalibrationStatus
    {
        NotCalibrated,
        FullBody,
        PartialBody,
    }
}
