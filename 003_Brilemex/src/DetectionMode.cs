/*
 * Four detection modes; Disabled is zero, so a default-initialised value means disabled.
 */
namespace Brilemex
{
    public enum DetectionMode
    {
        Disabled = 0,
        Enabled = 1,
        Automatic = 2,
        Manual = 3,
    }
}
