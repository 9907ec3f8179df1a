/*
 * Declares three scale modes with explicit values zero through two.
 */
namespace Brilemex
{
    public enum ScaleMode
    {
        Option0 = 0,
        Option1 = 1,
        Option2 = 2,
    }
}
