/*
 * Picks whether transforms act about the pivot or the center.
 */
namespace RuntimeGizmos
{
    public enum TransformPivot
    {
        Pivot, 
        Center
    }
}
