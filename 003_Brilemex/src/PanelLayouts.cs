/*
 * Builds a vertical stack from two panels already in the scene under FlatUI, anchored upper-left
 * with padding 1; the builders come from a delegate, so the GameObject.Find lookups run only when
 * it is invoked.
 */
using System;
using UnityEngine;
using Brilemex.Panels;

namespace Brilemex
{
    public static class PanelLayouts
    {
        public static IPanelBuilder BuildFlatUiPanels()
        {
            Func<IPanelBuilder[]> panels = () => new IPanelBuilder[]
            {
                new ExistingPanelBuilder((RectTransform)GameObject.Find("FlatUI/Top").transform),
                new ExistingPanelBuilder((RectTransform)GameObject.Find("FlatUI/Timeline").transform),
            };

            return new VerticalStackBuilder(panels, TextAnchor.UpperLeft, 1f, null).SetPadding(1);
        }
    }
}
