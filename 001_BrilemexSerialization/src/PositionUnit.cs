/*
 * Meter is 0 and Centimeter is 1; the three aliases reuse these.
 */
namespace Brilemex.Serialization
{
    public enum PositionUnit
    {
        Meter,
        Centimeter,

        Unity = Meter,
        Fbx = Centimeter,
        Gltf = Meter,
        
    }
}
