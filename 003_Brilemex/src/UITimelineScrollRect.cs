/*
 * Turns pointer input on the timeline view into box selection of clips, panning and scroll-wheel
 * events, and keeps the content and horizontal scrollbar stretched to the view's right edge.
 * OnInitializePotentialDrag drops the drag threshold, and OnBeginDrag stores the pointer and
 * content start positions and sets the dragging flag. OnDrag then resizes the selection rectangle
 * for the left button or pans content and scrollbars for the middle button, and OnEndDrag selects
 * clips under the rectangle before clearing the flag. During layout passes SetLayoutHorizontal
 * marks the content and bar widths as driven and recomputes them through UpdateBarSizes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

namespace Brilemex
{

    [ExecuteAlways]
    [DisallowMultipleComponent]
    [SelectionBase]
    [RequireComponent(typeof(RectTransform))]
    public sealed class UITimelineScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, ICanvasElement, ILayoutElement, ILayoutGroup, IScrollHandler
    {
        /// <summary>
        /// Carries the negated vertical wheel delta and the cursor position in the content's local
        /// space.
        /// </summary>
        public sealed class ScrollEvent : UnityEvent<float, Vector2> {}

        public UnityEvent DimensionsChanged = new UnityEvent();
        /// <summary>
        /// Raised after each middle-button pan step, once the content and both scrollbars have
        /// moved.
        /// </summary>
        public readonly UnityEvent ContentMoved = new UnityEvent();
        public readonly ScrollEvent Scrolled = new ScrollEvent(); 
        [SerializeField] private RectTransform horizontalScrollbar;
        [SerializeField] private RectTransform verticalScrollbar;
        [SerializeField] private RectTransform selectAreaObject;
        [SerializeField] private TimelinePanel timelinePanelScript;
        [SerializeField] private RectTransform content;
        /// <summary>
        /// Reused buffers for GetWorldCorners, which fills index 0 bottom-left, 1 top-left, 2
        /// top-right and 3 bottom-right; SelectObjects relies on that order.
        /// </summary>
        readonly Vector3[] selectObjectWorldCorners = new Vector3[4];
        readonly Vector3[] clipRTWorldCorners = new Vector3[4];
        CurrentProject currentProject;
        /// <summary>
        /// Set by OnBeginDrag and cleared by OnEndDrag or OnDisable; OnDrag and OnEndDrag do
        /// nothing without it, and an OnBeginDrag while it is set is ignored.
        /// </summary>
        bool dragging = false;
        bool m_Rebuild = false;
        /// <summary>
        /// Every OnDrag measures from these drag-start positions, not from the previous frame, so
        /// pan and rectangle deltas don't accumulate.
        /// </summary>
        Vector2 contentPosClicked = Vector2.zero;
        Vector2 pointerStartPosition = Vector2.zero;
        DrivenRectTransformTracker m_Tracker = new DrivenRectTransformTracker();

        #region Unity Lifecycle
        RectTransform rectTransform => (RectTransform)transform;
        protected override void Awake()
        {
            base.Awake();
            // Includes inactive objects so the project is found even when its object is disabled;
            // SelectObjects needs it.
            currentProject = UnityEngine.Object.FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }
        protected override void OnDisable()
        {
            // Leaving the registry and clearing the tracker stops layout driving and releases the
            // driven widths; resetting the flag stops an interrupted drag from resuming.
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            dragging = false;
            m_Rebuild = false;
            m_Tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
        protected override void OnEnable()
        {
            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
        protected override void OnRectTransformDimensionsChange()
        {
            if (!this.IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            this.DimensionsChanged.Invoke();
        }
        Transform ICanvasElement.transform => base.transform;
        #endregion

        #region Get and Update
        /// <summary>
        /// Unity's layout system ignores negative sizes, so this component adds no size of its own,
        /// and priority -1 ranks below the default of other layout elements.
        /// </summary>
        public float MinHeight => -1;
        public float PreferredHeight => -1;
        public int LayoutPriority => -1;
        public float MinWidth => -1;
        public float PreferredWidth => -1;
        public float FlexibleHeight => -1;
        public float FlexibleWidth => -1;
        float ILayoutElement.minHeight => MinHeight;
        float ILayoutElement.preferredHeight => PreferredHeight;
        int ILayoutElement.layoutPriority => LayoutPriority;
        float ILayoutElement.minWidth => MinWidth;
        float ILayoutElement.preferredWidth => PreferredWidth;
        float ILayoutElement.flexibleHeight => FlexibleHeight;
        float ILayoutElement.flexibleWidth => FlexibleWidth;
        #endregion
        #region Methods
        /// <summary>
        /// Width is the view's right edge minus content x. Example: view xMax 400 and content x
        /// -200 give width 600, so content and bar end exactly at the view's right edge however far
        /// content is panned left.
        /// </summary>
        public void UpdateBarSizes() //Stretches the content and the horizontal bar to the right edge of the view
        {
            Vector2 contentSize = content.sizeDelta;
            Rect viewRect = this.rectTransform.rect;
            contentSize.x = viewRect.xMax - content.anchoredPosition.x;
            content.sizeDelta = contentSize;

            Vector2 barSize = horizontalScrollbar.sizeDelta;
            viewRect = this.rectTransform.rect;
            barSize.x = viewRect.xMax - content.anchoredPosition.x;
            horizontalScrollbar.sizeDelta = barSize;
        }
        #endregion

        #region ICanvasElement
        public void CalculateLayoutInputHorizontal() { }
        public void CalculateLayoutInputVertical() { }
        public void GraphicUpdateComplete() { }
        public void LayoutComplete() { }
        #endregion
        #region                      Event Handlers
        public void OnBeginDrag(PointerEventData eventData) //When a drag starts on the canvas
        {
            if (!IsActive()) return;
            if (dragging) return;
            pointerStartPosition = Vector2.zero;
            // The start point is in this rect's local space, the same space OnDrag maps the cursor
            // into.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out pointerStartPosition);
            contentPosClicked = content.anchoredPosition;
            // Only the left button shows the rectangle; a middle-button drag just records the
            // start positions for panning.
            if (eventData.button == PointerEventData.InputButton.Left)
                if (selectAreaObject != null)
                    selectAreaObject.gameObject.SetActive(true);
            dragging = true;
        }
        public void OnDrag(PointerEventData eventData) //Runs continously when the mouse is dragging
        {
            if (!IsActive()) return;
            if (!dragging) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out var localCursor)) return;
            var delta = localCursor - pointerStartPosition;
            if (eventData.button == PointerEventData.InputButton.Left && selectAreaObject != null) //Left Click makes call to drag the selection area
            {
                // Absolute size and midpoint placement let the rectangle grow in any direction.
                // Example: start (100, 50) and cursor (40, 90) give delta (-60, 40), size (60, 40)
                // and position (70, 70).
                selectAreaObject.sizeDelta = new Vector2(Mathf.Abs(delta.x), Mathf.Abs(delta.y));
                selectAreaObject.anchoredPosition = pointerStartPosition + new Vector2(delta.x / 2, delta.y / 2);
            }
            else if (eventData.button == PointerEventData.InputButton.Middle) //Middle click drags everything
            {
                Vector2 newPosition = contentPosClicked + delta;
                // x may not exceed the view's left edge; y is capped at content height minus view
                // top, then floored at view bottom, so the floor wins when content is shorter than
                // the view.
                newPosition.x = Mathf.Min(newPosition.x, rectTransform.rect.xMin);
                newPosition.y = Mathf.Min(newPosition.y, content.rect.height - rectTransform.rect.yMax);
                newPosition.y = Mathf.Max(newPosition.y, rectTransform.rect.yMin);
                // When panning left would pull the content's right end inside the view, content
                // and bar are widened to reach the right edge. Example: view xMax 400, width 1000,
                // new x -900 is below -600, so width becomes 1300.
                if (newPosition.x < rectTransform.rect.xMax - content.rect.width)
                {
                    var v = content.sizeDelta;
                    v.x = rectTransform.rect.xMax - newPosition.x;
                    content.sizeDelta = v;
                    var v2 = horizontalScrollbar.sizeDelta;
                    v2.x = rectTransform.rect.xMax - newPosition.x;
                    horizontalScrollbar.sizeDelta = v2;
                }
                content.anchoredPosition = newPosition;
                // Each scrollbar follows the content along its own axis only.
                horizontalScrollbar.anchoredPosition = new Vector2(newPosition.x, 0);
                verticalScrollbar.anchoredPosition = new Vector2(0, newPosition.y);
                ContentMoved.Invoke();
            }
        }
        public void OnEndDrag(PointerEventData eventData) //Deactivates select area
        {
            if (!IsActive()) return;
            if (!dragging) return;
            // Only a left-button drag with a selection area selects clips; a middle-button drag
            // just ends.
            if (eventData.button == PointerEventData.InputButton.Left && selectAreaObject != null)
                SelectObjects();
            dragging = false;
        }
        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            // With no threshold the drag begins on the first movement, so rectangle and panning
            // track from the press point.
            eventData.useDragThreshold = false;
        }
        public void OnScroll(PointerEventData eventData)
        {
            Vector2 cursorPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(content, eventData.position, eventData.pressEventCamera, out cursorPosition);
            // A wheel delta y of 1 arrives as -1, and the cursor is given in content space, not
            // view space.
            Scrolled.Invoke(-eventData.scrollDelta.y, cursorPosition);
        }
        #endregion

        #region Layout and Selection
        public void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.PostLayout)
                m_Rebuild = true;
        }
        public void SetLayoutHorizontal()
        {
            // Cleared before adding so each width is registered once per pass; the tracker marks
            // content and bar widths as driven by this component.
            m_Tracker.Clear();
            m_Tracker.Add(this, content, DrivenTransformProperties.SizeDeltaX);
            m_Tracker.Add(this, horizontalScrollbar, DrivenTransformProperties.SizeDeltaX);
            UpdateBarSizes();
        }
        public void SetLayoutVertical() { }

        void SelectObjects()
        {
            selectAreaObject.gameObject.SetActive(false); //Hides the select area and reads its corners
            selectAreaObject.GetWorldCorners(selectObjectWorldCorners);
            List<RuntimeClip> selectedClips = new(); //Lists to store the data in
            foreach (TrackPanel track in timelinePanelScript.Tracks)
            {
                foreach (ClipPanel clip in track.Clips)
                {
                    clip.RectTransform.GetWorldCorners(clipRTWorldCorners);

                    // Uses top-left (1) and bottom-right (3) corners to require overlap on both
                    // axes, so a clip partly inside is selected but one merely touching an edge is
                    // not.
                    if (selectObjectWorldCorners[1].x < clipRTWorldCorners[3].x &&
                        selectObjectWorldCorners[3].x > clipRTWorldCorners[1].x &&
                        selectObjectWorldCorners[1].y > clipRTWorldCorners[3].y &&
                        selectObjectWorldCorners[3].y < clipRTWorldCorners[1].y)
                        selectedClips.Add(clip.Clip);
                }
            }
            // The list is sent even when empty, when the rectangle covers no clip.
            currentProject.ProjectData.AddClips(selectedClips); //Sends all the selected clips to the project to get selected properly
        }
        #endregion

    }
}
