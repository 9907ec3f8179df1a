/*
 * Draws a clip's span on a salient track as a rectangle. UpdateLayout sets the left edge from
 * clip.Begin and the width from clip.Duration, both converted through FrameToTime. Create lays it
 * out once.
 */
using UnityEngine;

namespace Brilemex {
  public sealed class SalientPosePlaceholder : MonoBehaviour {
    private RuntimeClip clip;
    private TimelinePlayback timelinePlayback;
    public RectTransform PlaceholderRect => (RectTransform)transform;

    public static SalientPosePlaceholder Create(
      SalientPosePlaceholder prefab,
      TimelinePlayback playback,
      Transform parent,
      RuntimeClip clip) {

      var placeholder = Instantiate(prefab, parent);
      placeholder.timelinePlayback = playback;
      placeholder.clip = clip;
      placeholder.UpdateLayout();

      return placeholder;
    }

    public void UpdateLayout() {
      var anchor = PlaceholderRect.anchoredPosition;
      // With Begin 30, x becomes FrameToTime(30).
      anchor.x = timelinePlayback.FrameToTime(clip.Begin);
      PlaceholderRect.anchoredPosition = anchor;

      var sizeDelta = PlaceholderRect.sizeDelta;
      // With Duration 60, width becomes FrameToTime(60). sizeDelta.x equals the width only while
      // the horizontal anchors coincide.
      sizeDelta.x = timelinePlayback.FrameToTime(clip.Duration);
      PlaceholderRect.sizeDelta = sizeDelta;
    }
  }
}
