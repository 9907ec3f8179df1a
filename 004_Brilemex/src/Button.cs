/*
 * Builds a Unity UI button entirely in code: a GameObject with a sliced background Image, a
 * ButtonComponent that handles clicks, a padded horizontal layout, a hover tooltip and a child
 * TextMeshPro label. TextButton is a plain wrapper rather than a component: it holds references to
 * the parts it creates, and its properties forward to them. The look depends on two things, the
 * chosen ColorScheme and the interactable flag. Both setters call UpdateColors, which sets the
 * label colour and the button's ColorBlock from that pair.
 */
using System;
using Brilemex.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
  public sealed class TextButton
  {
    public TextButton(
      string name,
      string text,
      string tooltip = "",
      ColorScheme color = ColorScheme.Default,
      Transform parent = null,
      bool active = true)
    {
      gameObject = new GameObject(name);
      // Activation is set before any components are added, so passing active as false builds the
      // whole button hidden.
      gameObject.SetActive(active);

      var rectTransform = gameObject.AddComponent<RectTransform>();
      // Passing false keeps local position values instead of world ones, and a null parent leaves
      // the button at the scene root.
      rectTransform.SetParent(parent, false);
      gameObject.AddComponent<CanvasRenderer>();

      var image = gameObject.AddComponent<Image>();
      image.sprite = UI.ButtonBackground;
      // Sliced mode lets the background stretch as the layout resizes the button without
      // distorting the sprite's borders.
      image.type = Image.Type.Sliced;

      buttonComponent = gameObject.AddComponent<ButtonComponent>();
      buttonComponent.targetGraphic = image;
      // At this point labelText is still null, so UpdateColors only applies the fallback
      // ColorBlock. The requested scheme is applied again at the end of the constructor, once the
      // label exists.
      Color = ColorScheme.Default;
      // Navigation None stops keyboard or gamepad navigation from moving the selection onto this
      // button.
      buttonComponent.navigation = new Navigation { mode = Navigation.Mode.None };

      // The layout group sizes the button around its label, adding 20 units of padding on each
      // side, and keeps the label at its preferred size instead of stretching it.
      var layoutGroup = gameObject.AddComponent<HorizontalLayoutGroup>();
      layoutGroup.padding.left = 20;
      layoutGroup.padding.right = 20;
      layoutGroup.childForceExpandWidth = false;
      layoutGroup.childForceExpandHeight = false;

      tooltipComponent = gameObject.AddComponent<OnHoverPrefabTooltip>();
      tooltipComponent.tooltipText = tooltip;

      var labelTextRectTransform = new GameObject(name + "Text").AddComponent<RectTransform>();
      labelTextRectTransform.SetParent(rectTransform, false);
      labelTextRectTransform.gameObject.AddComponent<CanvasRenderer>();
      labelText = labelTextRectTransform.gameObject.AddComponent<TextMeshProUGUI>();
      labelText.fontSize = 12.0f;
      labelText.alignment = TextAlignmentOptions.Capline;
      labelText.textWrappingMode = TextWrappingModes.NoWrap;
      labelText.text = text;

      var labelTextLayoutElement = labelTextRectTransform.gameObject.AddComponent<LayoutElement>();
      // These minimums give the layout a floor of 40 by 24 for the label, so a short or empty text
      // still leaves a usable button.
      labelTextLayoutElement.minWidth = 40;
      labelTextLayoutElement.minHeight = 24;

      Color = color;
    }

    /// <summary>
    /// Handlers subscribe straight to ButtonComponent's event, so they run on left clicks and
    /// submit events, but only while the button is active and interactable.
    /// </summary>
    public event Action Pressed
    {
      add => buttonComponent.Pressed += value;
      remove => buttonComponent.Pressed -= value;
    }

    public bool Active
    {
      get => gameObject.activeSelf;
      set => gameObject.SetActive(value);
    }

    public ColorScheme Color
    {
      get => color;
      set
      {
        color = value;
        UpdateColors();
      }
    }

    public bool Interactable
    {
      get => buttonComponent.interactable;
      set
      {
        buttonComponent.interactable = value;
        UpdateColors();
      }
    }

    public string Text
    {
      // Returns an empty string rather than null when there is no label.
      get => labelText?.text ?? "";
      set
      {
        if (labelText != null)
        {
          labelText.text = value;
        }
      }
    }

    public string Tooltip
    {
      get => tooltipComponent.tooltipText;
      set => tooltipComponent.tooltipText = value;
    }

    /// <summary>
    /// Example: the Light scheme while not interactable gives label text of (58,58,58), and the
    /// background uses Light's disabledColor (133,133,133). The Default scheme gives white text
    /// when interactable and (106,106,106) when not. Any other enum value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void UpdateColors()
    {
      if (labelText != null)
      {
        labelText.color = Interactable
          ? color switch
          {
            ColorScheme.Default => new Color32(255, 255, 255, 255),
            ColorScheme.Light => new Color32(0, 0, 0, 255),
            _ => throw new ArgumentOutOfRangeException(),
          }
          : color switch
          {
            ColorScheme.Default => new Color32(106, 106, 106, 255),
            ColorScheme.Light => new Color32(58, 58, 58, 255),
            _ => throw new ArgumentOutOfRangeException(),
          };

        buttonComponent.colors = color switch
        {
          ColorScheme.Default => new ColorBlock
          {
            normalColor = new Color32(77, 77, 77, 255),
            highlightedColor = new Color32(111, 111, 111, 255),
            pressedColor = new Color32(77, 77, 77, 255),
            selectedColor = new Color32(77, 77, 77, 255),
            disabledColor = new Color32(43, 43, 43, 255),
            colorMultiplier = 1.0f,
            fadeDuration = 0.0f,
          },
          ColorScheme.Light => new ColorBlock
          {
            normalColor = new Color32(255, 255, 255, 255),
            highlightedColor = new Color32(210, 210, 210, 255),
            pressedColor = new Color32(190, 190, 190, 255),
            selectedColor = new Color32(255, 255, 255, 255),
            disabledColor = new Color32(133, 133, 133, 255),
            colorMultiplier = 1.0f,
            fadeDuration = 0.0f,
          },
          _ => throw new ArgumentOutOfRangeException(),
        };
      }
      else
      {
        // This branch runs only while labelText is null, which the constructor passes through
        // before it creates the label.
        buttonComponent.colors = new ColorBlock
        {
          normalColor = new Color32(205, 205, 205, 255),
          highlightedColor = new Color32(255, 255, 255, 255),
          pressedColor = new Color32(255, 255, 255, 255),
          selectedColor = new Color32(255, 255, 255, 255),
          disabledColor = new Color32(200, 200, 200, 128),
          colorMultiplier = 1.0f,
          fadeDuration = 0.0f,
        };
      }
    }

    /// <summary>
    /// Dark has the same value as Default, so the switches treat Dark as Default and only two
    /// schemes are distinct.
    /// </summary>
    public enum ColorScheme
    {
      Default,
      Dark = Default,
      Light,
    }

    private readonly ButtonComponent buttonComponent;

    private readonly GameObject gameObject;

    private readonly TextMeshProUGUI labelText;

    private readonly OnHoverPrefabTooltip tooltipComponent;

    private ColorScheme color;
  }
}
