/*
 * Attaches either its content or an empty panel, chosen once when Attach runs: an expanded group
 * attaches its content, and a collapsed one puts an empty panel at the same sibling index.
 */
using System;
using UnityEngine;

namespace Brilemex.Panels
{
    /// <summary>
    /// Shows its content while expanded; a collapsed group keeps its slot with an empty panel.
    /// </summary>
    public sealed class CollapsibleGroup : IPanelBuilder, IDisposable
    {
        private readonly bool expanded;
        private readonly bool collapsible;
        private readonly IPanelBuilder content;
        private readonly TextAnchor alignment;

        public CollapsibleGroup(bool expanded, bool collapsible, IPanelBuilder content, TextAnchor alignment = TextAnchor.UpperLeft)
        {
            this.expanded = expanded;
            this.collapsible = collapsible;
            this.content = content;
            this.alignment = alignment;
        }

        /// <summary>
        /// The expanded flag is readonly, so expanding or collapsing takes a new group and a new
        /// Attach.
        /// </summary>
        public PanelHandle Attach(Transform parent, int siblingIndex) =>
            (expanded ? content : new ConditionalPanel.EmptyPanel()).Attach(parent, siblingIndex);

        /// <summary>
        /// The content builder is disposed even when the group was collapsed and never attached it.
        /// </summary>
        public void Dispose() => content.Dispose();
    }
}
