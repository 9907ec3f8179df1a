/*
 * Keeps a timeline panel's LayoutElement preferred height in steps of 33 with a floor of 99. The
 * height changes from four sources: ResizeToContent and SetHeightFromRows called from outside, the
 * open and close buttons, and a drag handle built in Start. Button listeners are added in OnEnable
 * and removed in OnDisable. The handle's DragEnded event stores the height in
 * Settings.TimelineHeight, and Start restores that value when it is at least 99.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class  SizeOfTimeline : MonoBehaviour
    {
        private const int minimumPreferredHeight = 99;
        private const int preferredHeightLineStep = 33;

        [SerializeField] private Button buttonClose;
        [SerializeField] private Button buttonOpen;

        [Header("Controlled element")]
        [SerializeField] private LayoutElement layoutElement;

        private const float dividerHeight = 8;
        private PanelSplitter panelSplitter;

        /// <summary>
        /// The needed height is (selectedNoteCountChange + 2) rows of 33, at least 99. In relative
        /// mode the height moves index steps from its current value, floored at 99. The change
        /// applies only when it moves toward the needed height and the matching grow or shrink
        /// setting is on. For example, at height 132 with index 2 and a count of 4, the desired
        /// height is 198 and the needed height is 198, so the panel grows to 198.
        /// </summary>
        public void ResizeToContent(int index, int selectedNoteCountChange)
        {
            float preferredHeight = layoutElement.preferredHeight;
            if ((bool)Settings.TimelineAutoSizeIsRelative)
            {
                float desiredPreferredHeight = preferredHeight + index * preferredHeightLineStep;
                if(desiredPreferredHeight < minimumPreferredHeight)
                    desiredPreferredHeight = minimumPreferredHeight;
                
                int totalNeededPreferredHeight = (selectedNoteCountChange + 2) * preferredHeightLineStep;
                //min height below 99
                if (totalNeededPreferredHeight < minimumPreferredHeight)
                    totalNeededPreferredHeight = minimumPreferredHeight;
                
                if (desiredPreferredHeight > preferredHeight && preferredHeight < totalNeededPreferredHeight && (bool)Settings.EnableAutoGrowTimeline)
                {
                    layoutElement.preferredHeight = desiredPreferredHeight;
                }
                
                
                else  if(desiredPreferredHeight < preferredHeight && preferredHeight > totalNeededPreferredHeight && (bool)Settings.EnableAutoShrinkTimeline)
                    layoutElement.preferredHeight = desiredPreferredHeight;
            }
            else
            {
                // In absolute mode the height jumps straight to the needed height, and index only
                // picks the direction. A negative index may shrink, a positive one may grow, and
                // zero changes nothing. With a count of 1, the needed height is 3 * 33 = 99.
                int totalNeededPreferredHeight = (selectedNoteCountChange + 2) * preferredHeightLineStep;
                if(totalNeededPreferredHeight < minimumPreferredHeight)
                    totalNeededPreferredHeight = minimumPreferredHeight;
                if (index < 0)
                {
                    if ((bool)Settings.EnableAutoShrinkTimeline && preferredHeight > totalNeededPreferredHeight)
                    {
                        layoutElement.preferredHeight = totalNeededPreferredHeight;
                    }
                }
                else if (index > 0)
                {
                    if ((bool)Settings.EnableAutoGrowTimeline && preferredHeight < totalNeededPreferredHeight)
                    {
                        layoutElement.preferredHeight = totalNeededPreferredHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Ignores the grow and shrink settings. For example, 5 rows give (5 + 2) * 33 = 231.
        /// </summary>
        public void SetHeightFromRows(int doNotScrollMore)
        {
            var totalNeededPreferredHeight = (doNotScrollMore + 2) * preferredHeightLineStep;
            if(totalNeededPreferredHeight < minimumPreferredHeight)
                totalNeededPreferredHeight = minimumPreferredHeight;
            layoutElement.preferredHeight = totalNeededPreferredHeight;
        }

        private void onClickClose()
        {
            // Never steps below 99: from a height of 120, 120 - 33 = 87 is under the floor, so the
            // height stays unchanged.
            if((layoutElement.preferredHeight - preferredHeightLineStep) >= minimumPreferredHeight)
                layoutElement.preferredHeight -= preferredHeightLineStep;
        }

        private void onClickOpen()
        {
            // There is no upper limit here, unlike dragging.
            layoutElement.preferredHeight += preferredHeightLineStep;
        }

        private void Start()
        {
            // The handle is a child of the controlled element, stretched across its top edge, 8
            // units tall and centred on that edge. SetAsLastSibling draws it above the element's
            // other children.
            RectTransform panelSplitterHost = (RectTransform)layoutElement.transform;
            panelSplitter = PanelSplitter.Create(panelSplitterHost, "TimelineResizeHandle");
            RectTransform handleRect = (RectTransform)panelSplitter.transform;
            handleRect.anchorMin = new Vector2(0f, 1f);
            handleRect.anchorMax = new Vector2(1f, 1f);
            handleRect.pivot = new Vector2(0.5f, 0.5f);
            handleRect.sizeDelta = new Vector2(0f, dividerHeight);
            handleRect.anchoredPosition = Vector2.zero;
            handleRect.SetAsLastSibling();
            panelSplitter.Dragged += OnPanelSplitterDragged;
            panelSplitter.DragEnded += SaveTimelineSize;
            
            // A stored height below 99 is ignored, so the height set in the scene stays.
            if (Settings.TimelineHeight.Value >= minimumPreferredHeight)
                layoutElement.preferredHeight = Settings.TimelineHeight.Value;
        }
        
        private void OnPanelSplitterDragged(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Pointer delta is in screen pixels, and dividing by the canvas scale converts it to
            // layout units. Dragging up (positive y) grows the panel. The maximum is the screen
            // height in canvas units minus 200, kept at least 99 so the Clamp range stays valid.
            // With a scale of 2 and a screen height of 1080, the maximum is 340, and a delta of 10
            // adds 5.
            Canvas parentCanvas = GetComponentInParent<Canvas>();
            float canvasScale = parentCanvas != null && parentCanvas.scaleFactor > 0f ? parentCanvas.scaleFactor : 1f;
            float maxHeight = Screen.height / canvasScale - 200f;
            
            float desiredHeight = layoutElement.preferredHeight + eventData.delta.y / canvasScale;
            layoutElement.preferredHeight = Mathf.Clamp(desiredHeight, minimumPreferredHeight, Mathf.Max(minimumPreferredHeight, maxHeight));
        }

        private void OnDisable()
        {
            buttonOpen.onClick.RemoveListener(onClickOpen);
            buttonClose.onClick.RemoveListener(onClickClose);
        }

        /// <summary>
        /// Pairing this with OnDisable keeps a re-enabled component from adding each listener
        /// twice.
        /// </summary>
        private void OnEnable()
        {
            buttonOpen.onClick.AddListener(onClickOpen);
            buttonClose.onClick.AddListener(onClickClose);
        }

        private void SaveTimelineSize()
        {
            Settings.TimelineHeight.Value = layoutElement.preferredHeight;
        }
    }
}
