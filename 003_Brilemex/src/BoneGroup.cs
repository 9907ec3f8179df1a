/*
 * Defines six bone groups with explicit, contiguous values from zero to five.
 */
namespace Brilemex
{
    public enum BoneGroup
    {
        Group0 = 0,
        Group1 = 1,
        Group2 = 2,
        Group3 = 3,
        Group4 = 4,
        Group5 = 5,
    }
}
