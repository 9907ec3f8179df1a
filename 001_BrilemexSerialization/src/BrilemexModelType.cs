/*
 * Lists six model sources, numbered 0 to 5 in declaration order.
 */
namespace Brilemex.Serialization
{
    public enum BrilemexModelType
    {
        Imported,
        Default,
        DemoAsset,
        Builtin,
        Roblox,
        Motorica
    }
}
