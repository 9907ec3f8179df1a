/*
 * Makes a ScrollRect pan only while the middle mouse button is held. When horizontal scrolling is
 * off, it lets parent layouts size it to its content's width.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Brilemex;
public sealed class DesktopScrollRect : ScrollRect {
	/// <summary>
	/// With horizontal scrolling off, it reports the content's own minimum and preferred widths, so
	/// a parent layout gives the view the content's width.
	/// </summary>
	public override float minWidth => horizontal ? base.minWidth : LayoutUtility.GetMinWidth(content);
	public override float preferredWidth => horizontal ? base.preferredWidth : LayoutUtility.GetPreferredWidth(content);
	public override void OnBeginDrag(PointerEventData eventData) {
		// The base ScrollRect ignores non-left buttons, so middle drags are relabeled Left before
		// being passed on. Left drags are dropped here.
		if (eventData.button == PointerEventData.InputButton.Middle) {
			eventData.button = PointerEventData.InputButton.Left;
			base.OnBeginDrag(eventData);
		}
	}
	public override void OnDrag(PointerEventData eventData) {
		if (eventData.button == PointerEventData.InputButton.Middle) {
			eventData.button = PointerEventData.InputButton.Left;
			base.OnDrag(eventData);
		}
	}

	public override void OnEndDrag(PointerEventData eventData) {
		if (eventData.button == PointerEventData.InputButton.Middle) {
			eventData.button = PointerEventData.InputButton.Left;
			base.OnEndDrag(eventData);
		}
	}

	protected override void OnRectTransformDimensionsChange() => this.SetDirty();
}
