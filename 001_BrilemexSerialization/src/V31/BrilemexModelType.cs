/*
 * Four model sources, Imported through Builtin, numbered 0 to 3.
 */
namespace Brilemex.Serialization.V31
{
    public enum BrilemexModelType
    {
        Imported,
        Default,
        DemoAsset,
        Builtin,
    }
}
