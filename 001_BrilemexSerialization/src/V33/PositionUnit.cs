/*
 * Meter is 0 and Centimeter is 1; both aliases reuse these.
 */
namespace Brilemex.Serialization.V33
{
    public enum PositionUnit
    {
        Meter,
        Centimeter,

        Unity = Meter,
        Fbx = Centimeter,
    }
}
