/*
 * Four key kinds, Key through InBetween, numbered 0 to 3.
 */
namespace Brilemex.Serialization
{
    public enum KeyType
    {
        Key,
        Extreme,
        Breakdown,
        InBetween,
    }
}
