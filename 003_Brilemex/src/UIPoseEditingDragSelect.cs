/*
 * Draws a rubber-band selection rectangle inside a UI rect while a drag is in progress, driven by
 * outside calls to BeginSelection, UpdateSelection and EndSelection in that order. BeginSelection
 * records the start point in local space and shows the selection area for left drags,
 * UpdateSelection stretches the area between the start and the current point, and EndSelection
 * hides it again. IsDragging gates each step, so updates outside a begun drag are ignored. The
 * component also acts as a layout element and group: it reports no size preferences, marks its own
 * width as driven, and raises RectDimensionsChanged when its rect is resized while active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Brilemex
{
    [ExecuteAlways]
    [DisallowMultipleComponent]
    [SelectionBase]
    [RequireComponent(typeof(RectTransform))]
    public sealed class UIPoseEditingDragSelect : UIBehaviour, ICanvasElement, ILayoutElement, ILayoutGroup
    {
        /// <summary>
        /// Optional; when it is null the drag is still tracked, but nothing is drawn.
        /// </summary>
        [SerializeField] RectTransform selectionArea;
        public UnityEvent RectDimensionsChanged = new UnityEvent();
        CurrentProject currentProj;
        Vector2 dragStartLocal = Vector2.zero;
        Vector2 initialPosition = Vector2.zero;
        bool isDragging;

        /// <summary>
        /// Set by Rebuild in the post-layout pass and cleared in OnDisable.
        /// </summary>
        bool wasDirty;
        readonly Vector3[] worldCorners = new Vector3[4];
        readonly Vector3[] canvasCorners = new Vector3[4];
        /// <summary>
        /// Records which properties of this rect are driven by the component; it is cleared before
        /// each re-add and on disable.
        /// </summary>
        DrivenRectTransformTracker tracker;

        RectTransform Value => (RectTransform)transform;
        public RectTransform SelectionBox => selectionArea;

        public bool IsDragging { get => isDragging; private set => isDragging = value; }

        /// <summary>
        /// Unity's LayoutUtility skips negative values, so this element places no size demands on a
        /// parent layout.
        /// </summary>
        public float MinWidth => -1f;
        public float PreferredWidth => -1f;
        public int LayoutPriority => -1;
        public float FlexibleWidth => -1f;
        public float MinHeight => -1f;
        public float PreferredHeight => -1f;
        public float FlexibleHeight => -1f;

        /// <summary>
        /// The explicit interface members forward to the public properties above.
        /// </summary>
        float ILayoutElement.minWidth => MinWidth;
        float ILayoutElement.preferredWidth => PreferredWidth;
        int ILayoutElement.layoutPriority => LayoutPriority;
        float ILayoutElement.flexibleWidth => FlexibleWidth;
        float ILayoutElement.minHeight => MinHeight;
        float ILayoutElement.preferredHeight => PreferredHeight;
        float ILayoutElement.flexibleHeight => FlexibleHeight;

        #region Extra

        /// <summary>
        /// A second call during a drag is ignored, so the start point stays at the first press; a
        /// right or middle drag still starts tracking but does not show the area.
        /// </summary>
        public void BeginSelection(PointerEventData eventData)
        {
            if (!IsActive()) return;

            if (IsDragging) return;

            dragStartLocal = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Value, eventData.position, eventData.pressEventCamera, out dragStartLocal);
            initialPosition = Value.anchoredPosition;

            if (eventData.button == PointerEventData.InputButton.Left && selectionArea != null)
            {
                selectionArea.gameObject.SetActive(true);
            }

            IsDragging = true;
        }
        public void UpdateSelection(PointerEventData eventData)
        {
            if (!IsActive()) return;

            if (!IsDragging) return;

            Vector2 localPos;
            // If the point cannot be projected onto the rect's plane, the area keeps its last size
            // and position.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(Value, eventData.position, eventData.pressEventCamera, out localPos))
                return;

            // Example: start (10,20) and current (-30,50) give delta (-40,30), size (40,30) and
            // position (-10,35), the midpoint, so a box with a centered pivot spans both points
            // whichever way the drag goes.
            Vector2 delta = localPos - dragStartLocal;

            if (eventData.button == PointerEventData.InputButton.Left && selectionArea != null)
            {
                selectionArea.sizeDelta = new Vector2(Mathf.Abs(delta.x), Mathf.Abs(delta.y));
                selectionArea.anchoredPosition = dragStartLocal + new Vector2(delta.x * 0.5f, delta.y * 0.5f);
            }
        }
        public void EndSelection(PointerEventData eventData)
        {
            if (!IsActive()) return;

            // Don't run if isDragging is false.
            if (!IsDragging) return;

            // The area is hidden only for left drags, but IsDragging is cleared for any button.
            if (eventData.button == PointerEventData.InputButton.Left && selectionArea != null)
            {
                selectionArea.gameObject.SetActive(false);
            }

            IsDragging = false;
        }

        public void DisableDragThreshold(PointerEventData eventData)
        {
            if (!IsActive()) return;

            eventData.useDragThreshold = false;
        }
        #endregion

        #region MonoBehaviourCallbacks
        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
        public void GraphicUpdateComplete() { }
        public void LayoutComplete() { }
        /// <summary>
        /// Only the post-layout pass has an effect; other canvas update stages are ignored.
        /// </summary>
        public void Rebuild(CanvasUpdate executing)
        {
            switch (executing)
            {
                case CanvasUpdate.PostLayout:
                    wasDirty = true;
                    break;
            }
        }
        public void SetLayoutHorizontal()
        {
            // Re-registers only the width as driven on every horizontal layout pass.
            tracker.Clear();
            tracker.Add(this, Value, DrivenTransformProperties.SizeDeltaX);
        }
        public void SetLayoutVertical() { }
        protected override void Awake()
        {
            base.Awake();
            currentProj = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }
        protected override void OnDisable()
        {
            // Leaves the canvas rebuild cycle, drops any drag in progress, releases the driven
            // width and asks for a layout rebuild.
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);

            IsDragging = false;
            wasDirty = false;

            tracker.Clear();

            LayoutRebuilder.MarkLayoutForRebuild(Value);
        }
        protected override void OnEnable()
        {
            // Registering for layout rebuild is what lets Rebuild receive the post-layout pass.
            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(Value);
        }
        protected override void OnRectTransformDimensionsChange()
        {
            // Resizes are neither rebuilt nor reported while the component is inactive.
            if (!IsActive()) return;

            LayoutRebuilder.MarkLayoutForRebuild(Value);
            RectDimensionsChanged.Invoke();
        }
        #endregion
    }
}
