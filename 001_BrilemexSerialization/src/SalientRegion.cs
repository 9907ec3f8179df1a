/*
 * Four regions, Body through Face, numbered 0 to 3 by order.
 */
namespace Brilemex.Serialization
{
    public enum SalientRegion
    {
        Body,
        LeftFingers,
        RightFingers,
        Face,
    }
}
