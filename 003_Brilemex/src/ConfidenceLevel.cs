/*
 * Four confidence grades, Lowest 0 to Highest 3, ordered by value.
 */
namespace Brilemex
{
    public enum ConfidenceLevel
    {
        Lowest = 0,
        Low = 1,
        High = 2,
        Highest = 3,
    }
}
