/*
 * Adds an empty, flexible LayoutElement that absorbs spare space along the parent's layout axis,
 * with a minimum length taken from the constructor.
 */
using Brilemex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels;

public sealed class SpacerBuilder : IPanelBuilder, IDisposable
{
    private readonly float minLength;

    public SpacerBuilder(float minLength = 10)
    {
        this.minLength = minLength;
    }

    public PanelHandle Attach(UnityEngine.Transform parent, int parentIndex)
    {
        var go = new GameObject("Spacer");
        var goRT = go.AddComponent<RectTransform>();
        goRT.SetParent(parent, false);
        goRT.SetSiblingIndex(parentIndex);

        go.AddComponent<CanvasRenderer>();
        var le = go.AddComponent<LayoutElement>();

        // A parent without a HorizontalLayoutGroup, or a null parent, is treated as vertical. In
        // that case minLength 10 gives minHeight 10 and flexibleHeight 1, and width stays at 0.
        var isHorizontalLayout = parent?.GetComponent<HorizontalLayoutGroup>() != null;
        le.flexibleWidth = isHorizontalLayout ? 1 : 0;
        le.flexibleHeight = isHorizontalLayout ? 0 : 1;

        le.minWidth = isHorizontalLayout ? minLength : 0;
        le.minHeight = isHorizontalLayout ? 0 : minLength;

        return new PanelHandle(goRT, null);
    }
}
