/*
 * Builds a one-level context menu at runtime under the root canvas of an anchor element. Open
 * creates a full-screen transparent button layer with its own high-order canvas. It then places an
 * auto-sized vertical panel under the anchor and adds one button for each label and action pair.
 * The static current holds that layer, so only one menu exists at a time. Clicking outside the
 * items or choosing an item both go through Close, which destroys the layer.
 */
namespace Brilemex
{
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using TMPro;

	public static class PopupMenu
	{

		private static readonly Color backgroundColor = (Color)new Color32(30, 30, 30, 255);
		private static readonly Color itemColor = (Color)new Color32(45, 45, 45, 255);
		private static readonly Color itemHighlightColor = (Color)new Color32(60, 60, 60, 255);
		private static GameObject current;
		private const int SortingOrder = 30000;


		public static void Open(RectTransform anchor, bool alignRight, params (string label, System.Action action)[] items)
		{
			// Open acts as a toggle: with a menu already showing, it only closes that menu and
			// does not open the new one.
			if (current != null) { Close(); return; }
			var canvas = anchor.GetComponentInParent<Canvas>()?.rootCanvas;
			if (canvas == null) { Debug.LogWarning($"[PopupMenu] Can't open: '{anchor.name}' is not inside a canvas."); return; }

			current = new GameObject("PopupMenu", typeof(RectTransform), typeof(Image), typeof(Button));
			var overlay = (RectTransform)current.transform;
			overlay.SetParent(canvas.transform, false);
			overlay.anchorMin = Vector2.zero; overlay.anchorMax = Vector2.one;
			// Zero offsets with 0..1 anchors stretch the layer over the whole canvas, so its clear
			// button catches clicks outside the panel and closes the menu.
			overlay.offsetMin = overlay.offsetMax = Vector2.zero;
			current.GetComponent<Image>().color = Color.clear;
			current.GetComponent<Button>().onClick.AddListener(Close);
			overlay.SetAsLastSibling();

			// A nested canvas with overrideSorting and order 30000 draws above other canvases, and
			// it needs its own GraphicRaycaster to receive clicks.
			var overlayCanvas = current.AddComponent<Canvas>();
			overlayCanvas.overrideSorting = true;
			overlayCanvas.sortingOrder = SortingOrder;
			current.AddComponent<GraphicRaycaster>();

			var panelObj = new GameObject("Items", typeof(RectTransform), typeof(Image), typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
			var panel = (RectTransform)panelObj.transform;
			panel.SetParent(overlay, false);
			panelObj.GetComponent<Image>().color = backgroundColor;
			var layout = panelObj.GetComponent<VerticalLayoutGroup>();
			layout.padding = new RectOffset(4, 4, 4, 4);
			layout.spacing = 2f;
			layout.childControlWidth = layout.childControlHeight = true;
			layout.childForceExpandWidth = true;
			layout.childForceExpandHeight = false;
			var fit = panelObj.GetComponent<ContentSizeFitter>();
			fit.horizontalFit = fit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

			Vector3[] corners = new Vector3[4];
			anchor.GetWorldCorners(corners);
			panel.pivot = new Vector2(alignRight ? 1f : 0f, 1f);
			// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. With a top
			// pivot, the panel hangs from the anchor's bottom-left corner, or from its
			// bottom-right corner when alignRight is set.
			panel.position = alignRight ? corners[3] : corners[0];

			// Items are at least 200 wide or as wide as the anchor: a 150-wide anchor gives 200, a
			// 320-wide one gives 320.
			float minWidth = Mathf.Max(200f, anchor.rect.width);
			foreach (var item in items)
				AddItem(panel, item.label, item.action, minWidth);

		}

		public static void Close()
		{
			// Destroy is deferred to the end of the frame, but clearing current at once lets the
			// next Open proceed.
			if (current != null) UnityEngine.Object.Destroy(current);
			current = null;
		}

		private static void AddItem(
			RectTransform parent,string label, System.Action onClick,float minWidth)
		{
			GameObject itemObj = new GameObject(label, typeof(RectTransform), typeof(Image), typeof(Button), typeof(LayoutElement));
			itemObj.transform.SetParent(parent, false);

			var image = itemObj.GetComponent<Image>();
			// White leaves the Button's color tint unaltered, because the tint multiplies the
			// image color.
			image.color = Color.white;

			Button button = itemObj.GetComponent<Button>();
			var colors = button.colors;
			colors.normalColor = itemColor;
			colors.highlightedColor = itemHighlightColor;
			colors.pressedColor = itemHighlightColor;
			colors.selectedColor = itemColor;
			button.colors = colors;

			// Closing before running the action lets that action open another menu without hitting
			// the toggle in Open.
			button.onClick.AddListener(() => { Close(); onClick(); });

			var layout = itemObj.GetComponent<LayoutElement>();
			layout.minHeight = 24f;
			layout.minWidth = minWidth;

			GameObject textObj = new GameObject("Text", typeof(RectTransform), typeof(TextMeshProUGUI));
			var textRect = (RectTransform)textObj.transform;
			textRect.SetParent(itemObj.transform, false);
			textRect.anchorMin = Vector2.zero; textRect.anchorMax = Vector2.one;
			textRect.offsetMin = new Vector2(8f, 0f); textRect.offsetMax = new Vector2(-8f, 0f);

			var text = textObj.GetComponent<TextMeshProUGUI>();
			text.text = label;
			text.fontSize = 12f;
			text.color = Color.white;
			text.alignment = TextAlignmentOptions.Left;
			// Turned off so clicks on the label reach the item's button.
			text.raycastTarget = false;
		}
	}
}
