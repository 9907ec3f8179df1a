/*
 * Three body parts, UpperBody through LowerBody, numbered 0 to 2.
 */
namespace Brilemex.Serialization.V31
{
    public enum BodyPart
    {
        UpperBody,
        Fingers,
        LowerBody,
    }
}
