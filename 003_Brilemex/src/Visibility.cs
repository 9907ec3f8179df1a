/*
 * Two visibility states; an uninitialised value defaults to Hidden, which is zero.
 */
namespace Brilemex
{
    public enum Visibility
    {
        Hidden = 0,
        Visible = 1,
    }
}
