/*
 * Page transition direction, where None 0 means no direction.
 */
namespace Brilemex
{
    public enum PageTransitionDirection
    {
        None = 0,
        Forward = 1,
        Backward = 2,
    }
}
