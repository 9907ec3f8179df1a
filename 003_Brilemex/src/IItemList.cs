/*
 * An indexed, writable list of Landmark values with a count.
 */
namespace Brilemex
{
    public interface IItemList
    {
        int Count { get; }

        Landmark this[int i] { get; set; }
    }
}
