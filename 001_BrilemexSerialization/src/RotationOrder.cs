/*
 * Six rotation orders numbered 0 to 5; aliases reuse ZXY and XYZ.
 */
namespace Brilemex.Serialization
{
    public enum RotationOrder
    {
        ZXY,
        YXZ,
        XYZ,
        YZX,
        ZYX,
        XZY,
        
        Unity = ZXY,
        Fbx = XYZ
    }
}
