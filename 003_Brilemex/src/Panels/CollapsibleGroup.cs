using System;
using UnityEngine;

namespace Brilemex.Panels
{
    /// <summary>
    /// Shows its content while expanded; a collapsed group keeps its slot with an empty panel.
    /// </summary>
    public sealed class CollapsibleGroup(bool expanded, bool collapsible, IPanelBuilder content, TextAnchor alignment = TextAnchor.UpperLeft) : IPanelBuilder, IDisposable
    {
        public PanelHandle Attach(Transform parent, int siblingIndex) =>
            (expanded ? content : new ConditionalPanel.EmptyPanel()).Attach(parent, siblingIndex);

        public void Dispose() => content.Dispose();
    }
}
