/*
 * Two reach targets: LeftFoot is 0 and RightFoot is 1.
 */
namespace Brilemex.Serialization.V33
{
    public enum ReachTarget
    {
        LeftFoot,
        RightFoot,
    }
}
