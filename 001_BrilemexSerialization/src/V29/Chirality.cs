/*
 * Left is 0 and Right is 1; Unity aliases Left.
 */
namespace Brilemex.Serialization.V29
{
    public enum Chirality
    {
        Left,
        Right,

        Unity = Left,
    }
}
