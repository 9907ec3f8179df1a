/*
 * Arranges the active children of a grid as equal tiles, or as two resizable panes when exactly
 * two are active. Visibility changes, container resizes and child-list changes all go through
 * RequestLayout, which starts a coroutine that counts the active children and picks the mode. In
 * grid mode the GridLayoutGroup sets cell sizes. In split mode the grid and any ContentSizeFitter
 * are turned off, each pane is placed by anchors, and a PanelSplitter child is added. Dragging the
 * splitter moves the boundary, and the final ratio is saved to Settings.TakePanelSplit when the
 * drag ends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

namespace Brilemex
{
    public sealed class GridLayoutAutoExpand : UIBehaviour
    {
        [SerializeField] private GridLayoutGroup m_gridLayout;
        [SerializeField] private RectTransform m_container;

        /// <summary>
        /// Created lazily the first time the split view is shown, then reused and only deactivated
        /// when hidden.
        /// </summary>
        private PanelSplitter m_panelSplitter;
        private ContentSizeFitter m_contentSizeFitter;
        private bool m_splitView;
        /// <summary>
        /// While set, RequestLayout returns early, so layout work done inside a split update cannot
        /// queue another layout pass.
        /// </summary>
        private bool m_isDragging;
        /// <summary>
        /// Ratio from the drag in progress; null means the saved setting is used.
        /// </summary>
        private float? m_splitRatio;

        private const float SPLIT_LINE_THICKNESS = 8f;
        private const float MIN_SPLIT_RATIO = 0.15f;
        private const float MAX_SPLIT_RATIO = 0.85f;

        public float MinCellSize = 150f;
        [System.NonSerialized] public UnityEvent LayoutChanged = new UnityEvent();
        private bool m_isVertical = true;

        /// <summary>
        /// Activates every child except the splitter, then re-lays out the grid.
        /// </summary>
        public void ShowAllChildren()
        {
            foreach (Transform child in m_gridLayout.transform)
            {
                if (!IsSplitLineTransform(child))
                    child.gameObject.SetActive(true);
            }

            RequestLayout();
        }

        /// <summary>
        /// Hides every child except the splitter, then shows only the given webcam, which leaves a
        /// single active tile.
        /// </summary>
        public void ShowWebcam(Webcam webcam)
        {
            foreach (Transform child in m_gridLayout.transform)
            {
                if (!IsSplitLineTransform(child))
                    child.gameObject.SetActive(false);
            }

            webcam.gameObject.SetActive(true);
            RequestLayout();
        }

        [Availability]
        public void RequestLayout()
        {
            if (m_gridLayout == null) return;
            if (m_isDragging) return; // do not override the drag with a new layout.
            // Unity cannot start a coroutine on an inactive object; OnEnable requests the layout
            // again once the object is active.
            if (!gameObject.activeInHierarchy) return;
            StartCoroutine(ResizeNextFrame());
        }

        protected override void OnDisable()
        {
            // Drops any pending resize; the layout is requested again in OnEnable.
            StopAllCoroutines();
        }

        protected override void OnEnable() => RequestLayout();

        protected override void OnRectTransformDimensionsChange() => RequestLayout();

        private void OnTransformChildrenChanged() => RequestLayout();

        private bool IsSplitLineTransform(Transform transform)
        {
            return m_panelSplitter != null && transform == m_panelSplitter.transform;
        }

        /// <summary>
        /// The loop below waits frame by frame until the container has a positive width and height,
        /// so the ratio and cell sizes never divide by zero.
        /// </summary>
        private IEnumerator ResizeNextFrame()
        {
            while (m_container.rect.width <= 0 || m_container.rect.height <= 0) yield return null;
            var activeCount = 0;

            foreach (Transform child in m_gridLayout.transform)
            {
                if (IsSplitLineTransform(child))
                    continue;

                if (child.gameObject.activeSelf)
                    activeCount++;
            }

            var containerRect = m_container.rect;
            var containerRatio = containerRect.width / containerRect.height;

            // Exactly two panes switch to split view: stacked top and bottom unless the container
            // is more than twice as wide as it is tall.
            if (activeCount == 2)
            {
                ShowSplitView(containerRatio <= 2f);
                LayoutChanged.Invoke();
                yield break;
            }

            HideSplitView();

            var columns = 1;
            // A wide container puts all tiles in one row and a tall one puts them in one column;
            // both branches keep whatever spacing was set before.
            if (containerRatio > 2f)
                columns = activeCount;
            else if (containerRatio < 0.5f)
                columns = 1;
            else if (activeCount == 0)
                yield break;
            else if (activeCount == 1 || activeCount == 2)
            {
                columns = 1;
                m_gridLayout.spacing = new(0, 0);
            }
            else if (activeCount >= 2 && activeCount < 5)
            {
                columns = 2;
                m_gridLayout.spacing = new(2, 2);
            }
            else if (activeCount >= 5 && activeCount < 8)
            {
                columns = 3;
                m_gridLayout.spacing = new(2, 2);
            }
            else if (activeCount >= 8)
            {
                columns = 4;
                m_gridLayout.spacing = new(2, 2);
            }

            // The loop recomputes the sizes at most once, after halving the column count.
            m_gridLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            while (true)
            {
                m_gridLayout.constraintCount = columns;
                // Rows are the column count rounded up: 5 tiles in 3 columns give 1 + 1 = 2 rows.
                var rows = columns == 0 ? activeCount : (activeCount / columns) + (activeCount % columns > 0 ? 1 : 0);
                // Each cell shares the width left after the gaps: a width of 800 with 3 columns
                // and spacing 2 gives (800 - 4) / 3 ≈ 265.3.
                var cellWidth = (containerRect.width - (m_gridLayout.spacing.x * (columns - 1))) / columns;
                var cellHeight = (containerRect.height - (m_gridLayout.spacing.y * (rows - 1))) / rows;
                m_gridLayout.cellSize = new(cellWidth, cellHeight);

                if (cellWidth < MinCellSize || cellHeight < MinCellSize)
                {
                    // Only the one-row layout is retried, with half as many columns: 6 tiles go
                    // from 6 columns to 3.
                    if (columns == activeCount && activeCount / 2 > 0)
                    {
                        columns = activeCount / 2;
                        continue;
                    }

                    // If the cells are still below MinCellSize, tiles fall back to one column of
                    // squares as wide as the container.
                    m_gridLayout.constraintCount = 1;
                    m_gridLayout.cellSize = new(containerRect.width, containerRect.width);
                }

                break;
            }

            LayoutChanged.Invoke();
        }

        private void ShowSplitView(bool isVertical)
        {
            // Setting the flag makes RequestLayout calls caused by resizing or adding the splitter
            // return early while the panes are arranged.
            m_isDragging = true;

            try
            {
                LayoutSplitView(isVertical);
            }
            finally
            {
                m_isDragging = false;
            }
        }

        private void LayoutSplitView(bool isVertical)
        {
            m_isVertical = isVertical;
            m_splitView = true;
            // The grid and fitter are disabled so they do not overwrite the pane anchors or resize
            // the rect, which is instead matched to the container.
            m_gridLayout.enabled = false;

            if (m_contentSizeFitter == null)
                m_contentSizeFitter = m_gridLayout.GetComponent<ContentSizeFitter>();

            if (m_contentSizeFitter != null)
                m_contentSizeFitter.enabled = false;

            var rect = (RectTransform)m_gridLayout.transform;
            var containerRect = m_container.rect;

            if (!Mathf.Approximately(rect.rect.width, containerRect.width))
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, containerRect.width);

            if (!Mathf.Approximately(rect.rect.height, containerRect.height))
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, containerRect.height);

            if (m_panelSplitter == null)
            {
                m_panelSplitter = PanelSplitter.Create(
                    m_gridLayout.transform,
                    "TakePanelSplitter");

                m_panelSplitter.Dragged += GridLayoutPanelSplitter_OnDragged;
                m_panelSplitter.DragEnded += GridLayoutPanelSplitter_OnDragEnded;
            }

            if (!m_panelSplitter.gameObject.activeSelf)
                m_panelSplitter.gameObject.SetActive(true);

            // Being the last sibling makes the splitter draw above both panes.
            if (m_panelSplitter.transform.GetSiblingIndex() != m_gridLayout.transform.childCount - 1)
                m_panelSplitter.transform.SetAsLastSibling();

            // The drag ratio, when one exists, wins over the saved setting.
            ApplySplitRatio(GetSplitRatio());
        }

        private void HideSplitView()
        {
            if (!m_splitView)
                return;

            m_splitView = false;
            // Clearing the drag ratio makes the next split view start from the saved setting.
            m_splitRatio = null;
            m_gridLayout.enabled = true;

            if (m_contentSizeFitter != null)
                m_contentSizeFitter.enabled = true;

            if (m_panelSplitter != null)
                m_panelSplitter.gameObject.SetActive(false);
        }

        private float GetSplitRatio()
        {
            var ratio = m_splitRatio ?? Settings.TakePanelSplit.Value;
            // The ratio stays within 0.15–0.85, so each pane keeps at least 15% of the space.
            return Mathf.Clamp(ratio, MIN_SPLIT_RATIO, MAX_SPLIT_RATIO);
        }

        private void GridLayoutPanelSplitter_OnDragged(PointerEventData eventData)
        {
            var rect = (RectTransform)m_gridLayout.transform;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
                rect,
                eventData.position,
                eventData.pressEventCamera,
                out var localPoint))
            {
                return;
            }

            var rectBounds = rect.rect;
            // Stacked panes measure from the top and side-by-side panes from the left: with yMax
            // 300, height 600 and a pointer at y = 120, the ratio is (300 - 120) / 600 = 0.3.
            var ratio = m_isVertical
                ? (rectBounds.yMax - localPoint.y) / rectBounds.height
                : (localPoint.x - rectBounds.xMin) / rectBounds.width;

            m_splitRatio = Mathf.Clamp(ratio, MIN_SPLIT_RATIO, MAX_SPLIT_RATIO);
            // The flag is set around ApplySplitRatio so that resize callbacks raised by moving the
            // panes do not start a grid layout mid-drag.
            m_isDragging = true;

            try
            {
                ApplySplitRatio(GetSplitRatio());
            }
            finally
            {
                m_isDragging = false;
            }
        }

        private void GridLayoutPanelSplitter_OnDragEnded()
        {
            // Saves the ratio only when a drag actually moved it, then clears it so later layouts
            // read the saved value.
            if (m_splitRatio.HasValue)
                Settings.TakePanelSplit.Value = m_splitRatio.Value;

            m_splitRatio = null;
        }

        /// <summary>
        /// The ratio is the share taken by the first active pane; all later active panes take the
        /// rest, and the splitter sits on the boundary.
        /// </summary>
        private void ApplySplitRatio(float firstSize)
        {
            var index = 0;

            foreach (Transform child in m_gridLayout.transform)
            {
                if (IsSplitLineTransform(child))
                    continue;

                if (!child.gameObject.activeSelf)
                    continue;

                var rect = (RectTransform)child;

                if (m_isVertical)
                {
                    // With firstSize 0.3 stacked, the first pane spans y 0.7–1 and the second
                    // spans y 0–0.7.
                    rect.anchorMin = index == 0 ? new(0, 1f - firstSize) : new(0, 0);
                    rect.anchorMax = index == 0 ? new(1, 1) : new(1, 1f - firstSize);
                }
                else
                {
                    rect.anchorMin = index == 0 ? new(0, 0) : new(firstSize, 0);
                    rect.anchorMax = index == 0 ? new(firstSize, 1) : new(1, 1);
                }

                rect.pivot = new Vector2(0.5f, 0.5f);
                rect.anchoredPosition = Vector2.zero;
                // Zero size delta and position make each pane fill its anchor band exactly.
                rect.sizeDelta = Vector2.zero;
                index++;
            }

            if (m_panelSplitter == null)
                return;

            var splitRect = (RectTransform)m_panelSplitter.transform;
            splitRect.pivot = new Vector2(0.5f, 0.5f);

            if (m_isVertical)
            {
                // The anchors collapse onto the boundary line, so the splitter spans the full
                // width and is 8 units thick, centered on the line by its pivot.
                splitRect.anchorMin = new(0, 1f - firstSize);
                splitRect.anchorMax = new(1, 1f - firstSize);
                splitRect.sizeDelta = new(0, SPLIT_LINE_THICKNESS);
            }
            else
            {
                // Side by side, the line is vertical at x = firstSize, 8 units wide and full
                // height.
                splitRect.anchorMin = new(firstSize, 0);
                splitRect.anchorMax = new(firstSize, 1);
                splitRect.sizeDelta = new(SPLIT_LINE_THICKNESS, 0);
            }

            splitRect.anchoredPosition = Vector2.zero;
        }
    }
}
