/*
 * Declares three channel kinds with explicit values zero, one and two.
 */
namespace Brilemex
{
    public enum ChannelKind
    {
        Channel0 = 0,
        Channel1 = 1,
        Channel2 = 2,
    }
}
