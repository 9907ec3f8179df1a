/*
 * A ScrollRect for mouse use: only middle-button drags scroll, and on an axis it does not scroll
 * it reports its content's width as its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class DesktopScrollRect : ScrollRect
	{
		/// <summary>
		/// With horizontal scrolling off, it passes on the content's min and preferred widths so a
		/// parent layout can size the view to fit.
		/// </summary>
		public override float minWidth => horizontal ? base.minWidth : LayoutUtility.GetMinWidth(content);
		public override float preferredWidth => horizontal ? base.preferredWidth : LayoutUtility.GetPreferredWidth(content);

		public override void OnBeginDrag(PointerEventData eventData)
		{
			// The button is relabelled Left before calling the base, because the base ScrollRect
			// ignores drags from other buttons. Left and right drags never reach it.
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				eventData.button = PointerEventData.InputButton.Left;
				base.OnBeginDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				eventData.button = PointerEventData.InputButton.Left;
				base.OnDrag(eventData);
			}
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				eventData.button = PointerEventData.InputButton.Left;
				base.OnEndDrag(eventData);
			}
		}

		protected override void OnRectTransformDimensionsChange()
		{
			// Marks the layout for rebuild whenever the rect is resized.
			SetDirty();
		}
	}
}
