/*
 * Four animation kinds, Body through Face, numbered 0 to 3.
 */
namespace Brilemex.Serialization.V33
{
    public enum SalientAnimationType
    {
        Body,
        LeftHand,
        RightHand,
        Face,
    }
}
