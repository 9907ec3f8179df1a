/*
 * Thin invisible hit area that lights up while hovered or dragged and forwards drag events to
 * whoever subscribes. Create builds a complete splitter with its own Image, while GetOrAdd only
 * attaches the component. Without that Image, RefreshAppearance has nothing to tint. The splitter
 * never moves itself: the host must subscribe to Dragged and DragEnded and position both the
 * splitter and the panels.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex {
  /// <summary>
  /// Draggable splitter between two panels. Reports pointer events while dragging so the host can reposition the
  /// dragged element.
  /// </summary>
  public sealed class PanelSplitter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler,
    IDragHandler, IEndDragHandler {
    /// <summary>
    /// Alpha 0 keeps the Image invisible, yet it still catches raycasts because raycastTarget is
    /// set and the default alpha hit threshold is 0.
    /// </summary>
    private static readonly Color NormalColor = new Color(1f, 1f, 1f, 0f);
    private static readonly Color ActiveColor = new Color(0.35f, 0.6f, 1f, 0.7f);

    /// <summary>
    /// Stays null when the component came from GetOrAdd, so no tinting happens in that case.
    /// </summary>
    [CanBeNull] private Image image;
    private bool hover;
    private bool isDragging;

    /// <summary>Raised on every drag frame with the raw <see cref="PointerEventData"/>.</summary>
    [CanBeNull] public event System.Action<PointerEventData> Dragged;

    /// <summary>Raised once when the drag ends.</summary>
    [CanBeNull] public event System.Action DragEnded;

    [NotNull]
    public static PanelSplitter Create(Transform parent, string name = "PanelSplitter") {
      GameObject go = new GameObject(name, typeof(RectTransform), typeof(CanvasRenderer));
      go.transform.SetParent(parent, false);

      LayoutElement layout = go.AddComponent<LayoutElement>();
      // Keeps parent layout groups from placing or sizing the splitter; the host positions it by
      // hand.
      layout.ignoreLayout = true;

      PanelSplitter splitter = go.AddComponent<PanelSplitter>();
      splitter.image = go.AddComponent<Image>();
      splitter.image.color = NormalColor;
      splitter.image.raycastTarget = true;
      return splitter;
    }

    [NotNull]
    public static PanelSplitter GetOrAdd(GameObject go) {
      PanelSplitter splitter = go.GetComponent<PanelSplitter>();
      if (splitter == null) {
        splitter = go.AddComponent<PanelSplitter>();
      }

      return splitter;
    }

    public void OnPointerEnter(PointerEventData eventData) {
      hover = true;
      RefreshAppearance();
    }

    public void OnPointerExit(PointerEventData eventData) {
      hover = false;
      RefreshAppearance();
    }

    public void OnBeginDrag(PointerEventData eventData) {
      isDragging = true;
      RefreshAppearance();
    }

    public void OnDrag(PointerEventData eventData) {
      Dragged?.Invoke(eventData);
    }

    public void OnEndDrag(PointerEventData eventData) {
      isDragging = false;
      RefreshAppearance();
      DragEnded?.Invoke();
    }

    /// <summary>
    /// Clears both flags so a re-enabled splitter does not come back highlighted. DragEnded is not
    /// raised here.
    /// </summary>
    private void OnDisable() {
      hover = false;
      isDragging = false;
      RefreshAppearance();
    }

    private void RefreshAppearance() {
      if (image == null) {
        return;
      }

      // Dragging keeps the highlight even after the pointer leaves the splitter mid-drag.
      image.color = hover || isDragging ? ActiveColor : NormalColor;
    }
  }
}
