/*
 * Two scaling modes: scale from a point, or from a point offset.
 */
namespace RuntimeGizmos
{
    public enum ScaleType
    {
        FromPoint, 
        FromPointOffset
    }
}
