/*
 * Picks whether transforms use global axes or the object's local axes.
 */
namespace RuntimeGizmos
{
    public enum TransformSpace
    {
        Global, 
        Local
    }
}
