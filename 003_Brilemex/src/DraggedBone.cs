/*
 * Moves BoneTransform to the mouse on every drag event and destroys the whole object when the drag
 * ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Brilemex
{
	public sealed class DraggedBone : MonoBehaviour, IDragHandler, IEndDragHandler
	{
		public RectTransform BoneTransform;
		public TMP_Text BoneLabel;

		public void OnDrag(PointerEventData eventData) {
			// Cancels any Invoke calls pending on this component.
			CancelInvoke();
			BoneTransform.position = Input.mousePosition;
		}

		public void OnEndDrag(PointerEventData eventData) {
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
