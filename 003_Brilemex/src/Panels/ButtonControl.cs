/*
 * Builds a clickable Unity UI button, with an optional icon and tooltip, under a given parent
 * Transform. Its label, icon, tooltip and enabled state come from delegates rather than fixed
 * values, and each one is read inside its own Reaction. Attach creates the GameObject tree,
 * applies the theme's ColorBlock, and returns a PanelHandle whose callback disposes every Reaction
 * it created.
 */
using System;
using Brilemex.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels;

public sealed class ButtonControl(Func<string> text, Action action = null, Func<string> tooltip = null, ButtonControl.ButtonTheme color = ButtonControl.ButtonTheme.Dark, Func<bool> interactable = null, Func<string> icon = null) : IPanelBuilder, IDisposable
{
    public enum ButtonTheme
    {
        Dark = 0,
        /// <summary>
        /// Default has the same value as Dark, so it is an alias: a Default button takes the Dark
        /// branches in every switch below.
        /// </summary>
        Default = 0,
        Light = 1
    }

    private readonly Func<string> text = text;
    private readonly Func<string> icon = icon;
    private readonly Action action = action;
    private readonly Func<string> tooltip = tooltip;
    private readonly ButtonTheme color = color;
    private readonly Func<bool> interactable = interactable;

    /// <summary>
    /// Wraps fixed values in lambdas, so none of the delegates is null: a tooltip component and an
    /// interactable Reaction are always created, and an Icon child always exists and is hidden when
    /// the icon string is null.
    /// </summary>
    public ButtonControl(string text, Action action = null, string tooltip = "", ButtonTheme color = ButtonTheme.Dark, bool interactable = true, string icon = null)
        : this(() => text, action, () => tooltip, color, () => interactable, () => icon)
    {
    }

    public PanelHandle Attach(Transform parent, int index)
    {
        var go = new GameObject("Button");
        var rect = go.AddComponent<RectTransform>();
        // Passing false keeps the local layout values instead of preserving the world position,
        // which UI children under a layout need.
        rect.SetParent(parent, false);
        rect.SetSiblingIndex(index);

        go.AddComponent<CanvasRenderer>();
        var img = go.AddComponent<Image>();
        // A white sliced sprite is used so the ColorBlock tints set below, applied through
        // targetGraphic, decide the visible color.
        img.sprite = Resources.Load<Sprite>("ButtonBackgroundWhite");
        img.type = Image.Type.Sliced;

        var buttonComponent = go.AddComponent<ButtonComponent>();
        buttonComponent.targetGraphic = img;
        // With no action, pressing the button still plays the tint transition but calls nothing.
        if (action != null)
            buttonComponent.Pressed += action;
        // Turning off navigation means keyboard or gamepad navigation never moves the selection
        // onto this button.
        buttonComponent.navigation = new Navigation { mode = Navigation.Mode.None };

        var layout = go.AddComponent<HorizontalLayoutGroup>();
        layout.padding.left = 20;
        layout.padding.right = 20;
        layout.childForceExpandWidth = false;
        layout.childForceExpandHeight = false;

        Reaction iconEffect = null;
        // The icon is created before the text, so the horizontal layout places it to the left of
        // the label.
        if (this.icon != null)
        {
            var iconGo = new GameObject("Icon");
            var iconRect = iconGo.AddComponent<RectTransform>();
            iconRect.SetParent(rect, false);
            iconGo.AddComponent<CanvasRenderer>();
            var iconImage = iconGo.AddComponent<Image>();
            iconImage.rectTransform.sizeDelta = new Vector2(24, 24);

            iconEffect = new Reaction(() =>
            {
                var current = this.icon();
                if (current != null)
                {
                    iconGo.SetActive(true);
                    // The returned string is used as a Resources path; a name that matches no
                    // sprite leaves the image with a null sprite while the icon stays active.
                    iconImage.sprite = Resources.Load<Sprite>(current);
                }
                else
                {
                    iconGo.SetActive(false);
                }
            });
        }

        var textGo = new GameObject("Text");
        var textRect = textGo.AddComponent<RectTransform>();
        textRect.SetParent(rect, false);
        textGo.AddComponent<CanvasRenderer>();
        var labelText = textGo.AddComponent<TextMeshProUGUI>();
        labelText.fontSize = 12;
        labelText.alignment = TextAlignmentOptions.Capline;
        labelText.textWrappingMode = TextWrappingModes.NoWrap;

        var textEffect = new Reaction(() => labelText.text = text());
        var textLayout = textGo.AddComponent<LayoutElement>();
        textLayout.minWidth = 40;
        textLayout.minHeight = 24;

        // fadeDuration 0 makes tint changes instant. Any value outside Dark/Light, for example a
        // cast integer such as 2, throws here.
        switch (color)
        {
            case ButtonTheme.Dark:
                buttonComponent.colors = new ColorBlock
                {
                    normalColor = new Color32(77, 77, 77, 255),
                    highlightedColor = new Color32(111, 111, 111, 255),
                    pressedColor = new Color32(77, 77, 77, 255),
                    selectedColor = new Color32(77, 77, 77, 255),
                    disabledColor = new Color32(43, 43, 43, 255),
                    colorMultiplier = 1f,
                    fadeDuration = 0f
                };
                break;
            case ButtonTheme.Light:
                buttonComponent.colors = new ColorBlock
                {
                    normalColor = new Color32(255, 255, 255, 255),
                    highlightedColor = new Color32(210, 210, 210, 255),
                    pressedColor = new Color32(190, 190, 190, 255),
                    selectedColor = new Color32(255, 255, 255, 255),
                    disabledColor = new Color32(133, 133, 133, 255),
                    colorMultiplier = 1f,
                    fadeDuration = 0f
                };
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        Reaction interactableEffect = null;
        if (interactable != null)
        {
            interactableEffect = new Reaction(() =>
            {
                var value = interactable();

                buttonComponent.interactable = value;
                // The label color depends on both theme and state: a Dark button is white when
                // enabled and gray (106) when disabled, and a Light button is black or dark gray
                // (58). The label color is only set here, so without an interactable delegate it
                // keeps the TextMeshPro default.
                labelText.color = value ? color switch
                {
                    ButtonTheme.Dark => new Color32(255, 255, 255, 255),
                    ButtonTheme.Light => new Color32(0, 0, 0, 255),
                    _ => throw new ArgumentOutOfRangeException()
                } : color switch
                {
                    ButtonTheme.Dark => new Color32(106, 106, 106, 255),
                    ButtonTheme.Light => new Color32(58, 58, 58, 255),
                    _ => throw new ArgumentOutOfRangeException()
                };
            });
        }

        Reaction tooltipEffect = null;
        // The tooltip component is added only when a tooltip delegate exists, so the primary
        // constructor with no tooltip gives no hover behavior.
        if (this.tooltip != null)
        {
            var tooltipComponent = go.AddComponent<OnHoverPrefabTooltip>();
            tooltipEffect = new Reaction(() => tooltipComponent.tooltipText = this.tooltip());
        }

        // The optional Reactions may be null, hence the null-conditional disposes. The text
        // Reaction always exists.
        return new PanelHandle(rect, () =>
        {
            textEffect.Dispose();
            iconEffect?.Dispose();
            tooltipEffect?.Dispose();
            interactableEffect?.Dispose();
        });
    }
}
