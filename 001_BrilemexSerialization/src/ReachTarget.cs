/*
 * Two reach targets: LeftFoot is 0 and RightFoot is 1.
 */
namespace Brilemex.Serialization
{
    public enum ReachTarget
    {
        LeftFoot,
        RightFoot,
    }
}
