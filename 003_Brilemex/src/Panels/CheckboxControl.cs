/*
 * Builds a checkbox row, a 20×20 box with a checkmark followed by a text label, inside a
 * horizontal layout under a parent Transform. The control keeps no checked state of its own: a
 * press calls setter with the inverse of getter, and a Reaction shows the checkmark from getter.
 * The label, tooltip and enabled state are also read through Reactions, and the returned
 * PanelHandle disposes all of them.
 */
using System;
using Brilemex.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels;

/// <summary>
/// Checkbox panel that attaches a toggle button with a label to a parent Transform
/// </summary>
public sealed class CheckboxControl(
    Func<string> text,
    Func<bool> getter,
    Action<bool> setter,
    InputHandlers.IHotkeySection hotkey = null,
    Func<string> tooltip = null,
    Func<bool> interactable = null) : IPanelBuilder, IDisposable
{
    private readonly Func<string> text = text;
    private readonly Func<bool> getter = getter;
    private readonly Action<bool> setter = setter;
    private readonly InputHandlers.IHotkeySection hotkey = hotkey;
    private readonly Func<string> tooltip = tooltip;
    private readonly Func<bool> interactable = interactable;

    public PanelHandle Attach(Transform parent, int index)
    {
        var go = new GameObject("Checkbox");
        var rect = go.AddComponent<RectTransform>();
        rect.SetParent(parent, false);
        rect.SetSiblingIndex(index);

        go.AddComponent<CanvasRenderer>();
        // The root holds the ButtonComponent, but targetGraphic is set to the Background image
        // below, so press and hover tints color only the box.
        go.AddComponent<NonDrawingGraphic>();
        var toggleButton = go.AddComponent<ButtonComponent>();
        // The current value is read at press time, so the toggle stays correct even if the value
        // was changed elsewhere.
        toggleButton.Pressed += () => setter(!getter());
        // Behavior receives the hotkey section as given, which is null when no hotkey was
        // supplied.
        toggleButton.Behavior = hotkey;
        // These are the same values as ButtonControl's Dark theme, so checkboxes match dark
        // buttons.
        toggleButton.colors = new ColorBlock
        {
            normalColor = new Color32(77, 77, 77, 255),
            highlightedColor = new Color32(111, 111, 111, 255),
            pressedColor = new Color32(77, 77, 77, 255),
            selectedColor = new Color32(77, 77, 77, 255),
            disabledColor = new Color32(43, 43, 43, 255),
            colorMultiplier = 1f,
            fadeDuration = 0f
        };

        var layout = go.AddComponent<HorizontalLayoutGroup>();
        layout.spacing = 5;
        layout.childForceExpandWidth = false;
        layout.childForceExpandHeight = false;
        // The group sizes children from their LayoutElements: the box takes its fixed 20×20, and
        // the label is vertically centred beside it.
        layout.childControlWidth = true;
        layout.childControlHeight = true;
        layout.childAlignment = TextAnchor.MiddleLeft;

        var graphic = new GameObject("Background");
        var graphicRect = graphic.AddComponent<RectTransform>();
        graphicRect.SetParent(rect, false);
        graphic.AddComponent<CanvasRenderer>();
        var bg = graphic.AddComponent<Image>();
        bg.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
        bg.type = Image.Type.Sliced;
        toggleButton.targetGraphic = bg;

        // Min and preferred sizes are equal, so the layout neither grows nor shrinks the box.
        var bgLayoutElement = graphic.AddComponent<LayoutElement>();
        bgLayoutElement.minWidth = 20;
        bgLayoutElement.minHeight = 20;
        bgLayoutElement.preferredWidth = 20;
        bgLayoutElement.preferredHeight = 20;

        var check = new GameObject("Checkmark");
        var checkRect = check.AddComponent<RectTransform>();
        LayoutUtility2.CopyRectTo(checkRect, graphicRect);
        checkRect.anchoredPosition = new Vector2(0, 0);
        // The 20×20 size matches the box's preferred size, so the checkmark covers it exactly.
        checkRect.sizeDelta = new Vector2(20, 20);

        check.AddComponent<CanvasRenderer>();
        var checkmarkImage = check.AddComponent<Image>();
        checkmarkImage.sprite = Resources.Load<Sprite>("CheckboxCheckmark");

        // The Image is enabled or disabled rather than the GameObject, so the checkmark keeps its
        // place and only stops drawing.
        var valueEffect = new Reaction(() => checkmarkImage.enabled = getter());
        var labelGo = new GameObject("Label");
        var labelRect = labelGo.AddComponent<RectTransform>();
        labelRect.SetParent(rect, false);
        labelGo.AddComponent<CanvasRenderer>();
        var labelText = labelGo.AddComponent<TMPro.TextMeshProUGUI>();
        var textEffect = new Reaction(() => labelText.text = text());
        // White is the starting color; when an interactable delegate exists, its Reaction replaces
        // it with white (255) or gray (106).
        labelText.faceColor = UnityEngine.Color.white;
        labelText.fontSize = 12;
        labelText.verticalAlignment = TMPro.VerticalAlignmentOptions.Middle;
        // Long labels are cut with an ellipsis on one line instead of wrapping. The 24 minimum
        // height keeps rows uniform.
        labelText.overflowMode = TMPro.TextOverflowModes.Ellipsis;
        labelText.textWrappingMode = TMPro.TextWrappingModes.NoWrap;
        var labelLayout = labelGo.AddComponent<LayoutElement>();
        labelLayout.minHeight = 24;

        Reaction interactableEffect = null;
        if (interactable != null)
        {
            interactableEffect = new Reaction(() =>
            {
                var isInteractable = interactable();
                toggleButton.interactable = isInteractable;
                labelText.color = isInteractable ? new Color32(255, 255, 255, 255) : new Color32(106, 106, 106, 255);
            });
        }

        Reaction tooltipEffect = null;
        if (tooltip != null)
        {
            var tooltipComponent = go.AddComponent<OnHoverPrefabTooltip>();
            tooltipEffect = new Reaction(() => tooltipComponent.tooltipText = tooltip());
        }

        // The text and value Reactions always exist, while the tooltip and interactable ones exist
        // only when their delegates were given.
        return new PanelHandle(rect, () =>
        {
            textEffect.Dispose();
            valueEffect.Dispose();
            tooltipEffect?.Dispose();
            interactableEffect?.Dispose();
        });
    }
}
