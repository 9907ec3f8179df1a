/*
 * A two-state preview switch: Disabled 0 and Enabled 1.
 */
namespace Brilemex
{
    public enum PreviewMode
    {
        Disabled = 0,
        Enabled = 1,
    }
}
