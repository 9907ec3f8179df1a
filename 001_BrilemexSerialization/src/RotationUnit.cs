/*
 * Degrees is 0 and Radians is 1; both aliases equal Degrees.
 */
namespace Brilemex.Serialization
{
    public enum RotationUnit
    {
        Degrees,
        Radians,

        Unity = Degrees,
        Fbx = Degrees,
    }
}
