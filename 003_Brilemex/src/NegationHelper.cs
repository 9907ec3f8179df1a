/*
 * Flips the sign of every coordinate of landmark positions, either for one landmark or across a
 * whole item list, while keeping each landmark's visibility unchanged.
 */
namespace Brilemex
{
    public static class NegationHelper
    {

        /// <summary>
        /// Writes each negated landmark back through the list's indexer and returns the list.
        /// Because T is a value type, callers get the result from the return value.
        /// </summary>
        public static T NegateAll<T>(T a)
            where T : struct, IItemList
        {
            for (int i = 0; i < a.Count; i++)
            {
                a[i] = NegatePose(a[i]);
            }
            return a;
        }

        public static Landmark NegatePose(Landmark a)
            => new(
                NegateVector(a.Position),
                a.Visibility
            );

        public static UnityEngine.Vector3 NegateVector(UnityEngine.Vector3 a)
            => new(-a.x, -a.y, -a.z);

        /// <summary>
        /// Uses the same traversal as NegateAll, but applies InvertPose to each item.
        /// </summary>
        public static T InvertAll<T>(T a)
            where T : struct, IItemList
        {
            for (int i = 0; i < a.Count; i++)
            {
                a[i] = InvertPose(a[i]);
            }
            return a;
        }

        public static Landmark InvertPose(Landmark a)
            => new(
                InvertVector(a.Position),
                a.Visibility
            );

        public static UnityEngine.Vector3 InvertVector(UnityEngine.Vector3 vector)
            => new(-vector.x, -vector.y, -vector.z);

    }

}
