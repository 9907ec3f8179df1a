/*
 * Four animation kinds, Body through Face, numbered 0 to 3.
 */
namespace Brilemex.Serialization.V34
{
    public enum SalientAnimationType
    {
        Body,
        LeftHand,
        RightHand,
        Face,
    }
}
