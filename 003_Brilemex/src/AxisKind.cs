/*
 * Declares three axis kinds whose members carry explicit values zero through two.
 */
namespace Brilemex
{
    public enum AxisKind
    {
        Axis0 = 0,
        Axis1 = 1,
        Axis2 = 2,
    }
}
