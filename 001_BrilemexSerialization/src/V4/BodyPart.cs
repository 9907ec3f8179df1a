/*
 * Declares an enum whose three members take 0 to 2 in declaration order.
 */
using UnityEngine;

namespace Brilemex.Serialization.V4
{
    public enum BodyPart
    {
        UpperBody,
        Fingers,
        LowerBody
    }
}
