/*
 * Picks a child builder from a value computed in a DerivedCell and attaches it inside a Reaction
 * whose cleanup disposes the child's panel. The returned handle disposes the Reaction and then the
 * child builder.
 */
using System;
using Brilemex;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels;

public class SwitchBuilder<T> : IPanelBuilder, IDisposable
{
    private readonly DerivedCell<T> predicate;
    private readonly Func<T, IPanelBuilder> childBuilderFunc;

    public SwitchBuilder(Func<T> predicate, Func<T, IPanelBuilder> child)
    {
        this.predicate = new DerivedCell<T>(predicate, null, null, "Computed (Switch.predicate)");
        this.childBuilderFunc = child;
    }

    public PanelHandle Attach(Transform parent, int parentIndex)
    {
        PanelHandle panel = null;
        // The child builder is chosen once, from the cell's value at attach time.
        var childBuilder = childBuilderFunc(predicate.Value);
        var childEffect = new Reaction(() =>
        {
            panel = childBuilder.Attach(parent, parentIndex);
            return () => panel.Dispose();
        }, null, "Effect (Switch.childEffect");
        return new PanelHandle(panel.Root, () =>
        {
            childEffect.Dispose();
            childBuilder.Dispose();
        });
    }

    public void Dispose()
    {
        // Releases only the predicate cell; each attached child is released through its handle.
        predicate.Dispose();
    }
}
