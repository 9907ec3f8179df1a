/*
 * L or R combined with six axis orders gives values 0 to 11, and the three aliases resolve to 0, 6
 * and 7.
 */
namespace Brilemex.Serialization.V34
{
    public enum CoordinateSystem
    {
        Unity = L_XYZ,
        Fbx = R_XYZ,
        Blender = R_XZY,

        L_XYZ = 0,
        L_XZY,
        L_YXZ,
        L_YZX,
        L_ZXY,
        L_ZYX,
        R_XYZ,
        R_XZY,
        R_YXZ,
        R_YZX,
        R_ZXY,
        R_ZYX,
    }
}
