/*
 * Two-state toggle where the default value, zero, is Off.
 */
namespace Brilemex
{
    public enum ToggleState
    {
        Off = 0,
        On = 1,
    }
}
