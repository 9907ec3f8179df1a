using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    /// <summary>
    /// One clip block on the timeline. Its x position and width are in frames inside the track
    /// container. Dragging moves the block; dropping places a new clip (no track yet) or moves the
    /// clip on its track, through the undo history.
    /// </summary>
    public sealed class ClipPanel : MonoBehaviour
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] public UIClipBlendingVisualization visualsGraphic;

        private TimelinePanel timeline;
        private TimelinePlayback playback;
        private TimelineTrack track;
        private CurrentProject project;
        private RectTransform dragArea;

        public RuntimeClip Clip { get; private set; }

        public RectTransform RectTransform => (RectTransform)transform;

        public static ClipPanel New(ClipPanel prefab, TimelinePanel timeline, TimelinePlayback playback, TimelineTrack track,
            Transform parent, RuntimeClip clip, CurrentProject project, RectTransform dragArea)
        {
            var panel = Instantiate(prefab, parent);
            panel.timeline = timeline;
            panel.playback = playback;
            panel.track = track;
            panel.Clip = clip;
            panel.project = project;
            panel.dragArea = dragArea;
            panel.UpdateText();
            return panel;
        }

        public void UpdateText()
        {
            if (nameText != null) nameText.text = Clip.Name;
        }

        /// <summary>
        /// Keeps the name at the block's left edge after the block was moved or resized.
        /// </summary>
        public void UpdateNamePosition()
        {
            if (nameText == null) return;
            var position = nameText.rectTransform.anchoredPosition;
            position.x = 0;
            nameText.rectTransform.anchoredPosition = position;
        }

        /// <summary>
        /// Sizes the blend graphic to the clip's transition, in frames like the block itself.
        /// </summary>
        public void UpdateBlendPosition()
        {
            if (visualsGraphic == null) return;
            var size = visualsGraphic.rectTransform.sizeDelta;
            size.x = playback.SecondsToFrames(Clip.TransitionDuration);
            visualsGraphic.rectTransform.sizeDelta = size;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            transform.SetParent(dragArea, true);
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(dragArea, eventData.position, eventData.pressEventCamera, out Vector2 local))
            {
                var position = RectTransform.anchoredPosition;
                position.x = local.x;
                RectTransform.anchoredPosition = position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            int frame = Mathf.Max(0, Mathf.RoundToInt(RectTransform.anchoredPosition.x));
            if (track == null)
            {
                Destroy(gameObject);
                UndoHistory.RunCommand(PlaceClipCommand.Create(project, Clip, frame));
            }
            else
            {
                UndoHistory.RunCommand(ClipMoveCommand.CreateMoveAt(Clip, track, frame));
            }
        }
    }
}
