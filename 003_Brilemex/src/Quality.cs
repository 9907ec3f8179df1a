/*
 * Three quality levels from Low at zero to High at two; default is Low.
 */
namespace Brilemex
{
    public enum Quality
    {
        Low = 0,
        Medium = 1,
        High = 2,
    }
}
