/*
 * Selects the gizmo operation: move, rotate, scale, or all of them together.
 */
namespace RuntimeGizmos
{
    public enum TransformType
    {
        Move, 
        Rotate, 
        Scale, 
        All
    }
}
