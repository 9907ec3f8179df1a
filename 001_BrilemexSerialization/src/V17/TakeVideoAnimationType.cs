/*
 * Three video take kinds numbered 0 to 2 in declaration order.
 */
namespace Brilemex.Serialization.V17
{
    public enum TakeVideoAnimationType
    {
        NeedsCalibrationReference,
        CalibrationReference,
        SelfCalibrationReference,
    }
}
