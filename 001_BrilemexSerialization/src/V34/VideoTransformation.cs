/*
 * Sixteen names share eight values from 0 to 7, and each rotation name aliases a flip combination.
 * For example, Rotate180 equals FlipXY (2), and Rotate270 equals Rotate90FlipXY (3).
 */
namespace Brilemex.Serialization.V34
{
    public enum VideoTransformation
    {
        Rotate180FlipXY = None,
        None = 0,

        Rotate270FlipXY = Rotate90,
        Rotate90 = 1,

        Rotate180 = FlipXY,
        FlipXY = 2,

        Rotate270 = Rotate90FlipXY,
        Rotate90FlipXY = 3,

        Rotate180FlipY = FlipX,
        FlipX = 4,

        Rotate270FlipY = Rotate90FlipX,
        Rotate90FlipX = 5,

        Rotate180FlipX = FlipY,
        FlipY = 6,

        Rotate270FlipX = Rotate90FlipY,
        Rotate90FlipY = 7,
    }
}
