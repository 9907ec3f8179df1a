/*
 * Two options for how a transform center is taken: All or Solo.
 */
namespace RuntimeGizmos
{
    public enum CenterType
    {
        All, 
        Solo
    }
}
