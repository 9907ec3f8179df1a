/*
 * A single CustomAwake hook for types that need an explicit awake call.
 */
namespace Brilemex
{
    public interface IAwakeable
    {
        void CustomAwake();
    }
}
