/*
 * Three body parts, UpperBody through LowerBody, numbered 0 to 2.
 */
namespace Brilemex.Serialization.V12
{
    public enum BodyPart
    {
        UpperBody,
        Fingers,
        LowerBody,
    }
}
