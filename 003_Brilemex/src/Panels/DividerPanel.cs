/*
 * Builds a one-pixel, opaque dark-grey line that stretches along the parent's layout direction,
 * created fresh on each Attach under the given parent and sibling position.
 */
using System;
using Brilemex;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    public sealed class DividerPanel : IPanelBuilder, IDisposable
    {
        public PanelHandle Attach(Transform parent, int siblingIndex) {
            GameObject go = new("Divider");
            RectTransform rt = go.AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.SetSiblingIndex(siblingIndex);

            go.AddComponent<CanvasRenderer>();
            Image img = go.AddComponent<Image>();
            img.color = new Color32(73, 73, 73, 255);
            LayoutElement le = go.AddComponent<LayoutElement>();
            le.minWidth = 1;
            le.minHeight = 1;
            // In a VerticalLayoutGroup the width gets flexible weight 1 and the height keeps its
            // 1-pixel minimum, giving a horizontal rule. The value -1 leaves the setting unused,
            // which is also the result for a null parent.
            le.flexibleWidth = parent?.GetComponent<VerticalLayoutGroup>() == null ? -1 : 1;
            le.flexibleHeight = parent?.GetComponent<HorizontalLayoutGroup>() == null ? -1 : 1;

            return new(rt);
        }
    }
}
