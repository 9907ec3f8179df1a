/*
 * Three calibration states: NotCalibrated 0, FullBody 1, UpperBody 2.
 */
namespace Brilemex.Serialization
{
    public enum VideoCalibrationStatus
    {
        NotCalibrated,
        FullBody,
        UpperBody,
    }
}
