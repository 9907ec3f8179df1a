/*
 * Forwards pointer down and up events on this object to whatever callbacks another component has
 * assigned; an unassigned callback turns the event into a no-op.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
	public sealed class DraggableHandle : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
	{
		public Action<PointerEventData> PointerDownCallback;
		public Action<PointerEventData> PointerUpCallback;

		public void OnPointerDown(PointerEventData eventData) {
			PointerDownCallback?.Invoke(eventData);
		}

		public void OnPointerUp(PointerEventData eventData) {
			PointerUpCallback?.Invoke(eventData);
		}
	}
}
