/*
 * Six axis orders numbered 0 to 5; Unity aliases XYZ (0).
 */
namespace Brilemex.Serialization.V29
{
    public enum AxisConvention
    {
        XYZ,
        XZY,
        YXZ,
        YZX,
        ZXY,
        ZYX,

        Unity = XYZ,
    }
}
