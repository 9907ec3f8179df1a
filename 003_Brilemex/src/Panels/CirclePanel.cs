/*
 * Builds a round, solid-colour UI element: each Attach call creates a new GameObject under the
 * given parent at the given sibling position. It adds a UICircle with resolution 15 in the colour
 * fixed at construction, and gives it a 24 by 24 minimum layout size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    public sealed class CirclePanel : IPanelBuilder, IDisposable
    {
        readonly Color color;

        public CirclePanel(Color color) {
            this.color = color;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex) {
            GameObject go = new("Circle");
            RectTransform rt = go.AddComponent<RectTransform>();
            // Passing false keeps the local transform, so the parent's layout places the circle.
            rt.SetParent(parent, false);
            rt.SetSiblingIndex(siblingIndex);
            
            go.AddComponent<CanvasRenderer>();
            UICircle img = go.AddComponent<UICircle>();
            img.resolution = 15;
            img.color = color;

            LayoutElement le = go.AddComponent<LayoutElement>();
            le.minWidth = 24;
            le.minHeight = 24;
            
            return new(rt);
        }
    }
}
