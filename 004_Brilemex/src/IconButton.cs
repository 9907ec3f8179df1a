/*
 * Builds an icon button in code and wraps its parts. The constructor creates a GameObject with a
 * ButtonComponent, a LayoutElement, a hover tooltip and a centred child Image, and the properties
 * forward to those components. Pressed subscriptions go straight to the ButtonComponent's event,
 * and Active shows or hides the whole button.
 */
using System;
using Brilemex.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class IconButton
	{
		public event Action Pressed
		{
			add => buttonComponent.Pressed += value;
			remove => buttonComponent.Pressed -= value;
		}

		public LayoutElement LayoutElement { get; }

		public bool Active
		{
			get => gameObject.activeSelf;
			set => gameObject.SetActive(value);
		}

		public bool Interactable
		{
			get => buttonComponent.interactable;
			set => buttonComponent.interactable = value;
		}

		public string Text
		{
			// With no label object, Text reads as an empty string and writes are ignored.
			get => labelText?.text ?? "";
			set
			{
				if (labelText != null)
					labelText.text = value;
			}
		}

		public string Tooltip
		{
			get => tooltipComponent.tooltipText;
			set => tooltipComponent.tooltipText = value;
		}

		private readonly ButtonComponent buttonComponent;
		private readonly GameObject gameObject;
		private readonly TextMeshProUGUI labelText;
		private readonly OnHoverPrefabTooltip tooltipComponent;

		public IconButton(string name, Sprite sprite, string tooltip, Transform parent = null, bool active = true)
		{
			gameObject = new GameObject(name);
			gameObject.SetActive(active);
			
			var rect = gameObject.AddComponent<RectTransform>();
			rect.SetParent(parent, worldPositionStays: false);
			gameObject.AddComponent<CanvasRenderer>();
			
			buttonComponent = gameObject.AddComponent<ButtonComponent>();
			// Navigation is off, so the button is reached only by pointer and not by keyboard or
			// gamepad moves.
			buttonComponent.navigation = new Navigation
			{
				mode = Navigation.Mode.None
			};

			LayoutElement = gameObject.AddComponent<LayoutElement>();
			// The 24 by 24 size is a floor for layout groups. The icon keeps its sprite's native
			// size, so it can be smaller or larger than this.
			LayoutElement.minWidth = 24;
			LayoutElement.minHeight = 24;

			tooltipComponent = gameObject.AddComponent<OnHoverPrefabTooltip>();
			tooltipComponent.tooltipText = tooltip;

			var iconObject = new GameObject("Icon");
			var iconRect = iconObject.AddComponent<RectTransform>();
			iconRect.SetParent(rect, worldPositionStays: false);
			iconObject.AddComponent<CanvasRenderer>();

			// Centre anchors and pivot keep the icon centred whatever size the layout gives the
			// button.
			iconRect.anchorMin = new Vector2(0.5f, 0.5f);
			iconRect.anchorMax = new Vector2(0.5f, 0.5f);
			iconRect.pivot = new Vector2(0.5f, 0.5f);
			iconRect.anchoredPosition = new Vector2(0, 0);

			var image = iconObject.AddComponent<Image>();
			image.sprite = sprite;
			image.SetNativeSize();

			// The tint applies to the icon itself: it is grey at rest, full white when
			// highlighted, pressed or selected, and dark when disabled. A fadeDuration of 0 makes
			// each change instant.
			buttonComponent.targetGraphic = image;
			buttonComponent.colors = new ColorBlock
			{
				normalColor = new Color32(205, 205, 205, 255),
				highlightedColor = new Color32(255, 255, 255, 255),
				pressedColor = new Color32(255, 255, 255, 255),
				selectedColor = new Color32(255, 255, 255, 255),
				disabledColor = new Color32(100, 100, 100, 255),
				colorMultiplier = 1,
				fadeDuration = 0
			};
		}
	}
}
