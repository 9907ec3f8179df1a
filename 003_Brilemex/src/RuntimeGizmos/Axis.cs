/*
 * Selects the targeted gizmo axis: none, one of X/Y/Z, or any.
 */
namespace RuntimeGizmos
{
    public enum Axis
    {
        None, 
        X, 
        Y, 
        Z, 
        Any
    }
}
