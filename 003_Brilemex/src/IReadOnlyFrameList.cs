/*
 * Covariant read-only list with a count, indexed by position or by HandBones.HandBone.
 */
namespace Brilemex
{
    public interface IReadOnlyFrameList<out T>
    {
        int Count { get; }

        T this[HandBones.HandBone i] { get; }

        T this[int i] { get; }
    }
}
