/*
 * Turns right-clicks on the parent track rectangle into a timeline value and raises RightClicked
 * with it. It also shows or hides the indicator lists that other code stores per clip in
 * IndicatorsByTrack. Awake resolves the playback used for the conversion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex {
  public sealed class ReachTrackPanel : MonoBehaviour, IPointerClickHandler {
    public event Action<float> RightClicked;

    public Dictionary<RuntimeClip, List<ReachIntervalIndicator>> IndicatorsByTrack { get; } = new();

    private TimelinePlayback playback;
    /// <summary>
    /// The click is measured against the parent's rect, not this object's, so the parent must be a
    /// RectTransform or this cast throws.
    /// </summary>
    private RectTransform TrackPanel => (RectTransform)transform.parent;

    public void OnPointerClick(PointerEventData e) {
      if (e.button is PointerEventData.InputButton.Right) {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
          TrackPanel,
          e.position,
          e.pressEventCamera,
          out var localPoint);

        // localPoint.x is measured from the parent rect's pivot, and that offset is what
        // FramesToSeconds receives.
        RightClicked?.Invoke(playback.FramesToSeconds(localPoint.x));
      }
    }

    public void SetTrackActive(RuntimeClip clip, bool visible) {
      // A clip with no registered indicators is ignored rather than throwing.
      if (IndicatorsByTrack.TryGetValue(clip, out var indicators)) {
        foreach (var indicator in indicators) {
          indicator.gameObject.SetActive(visible);
        }
      }
    }

    private void Awake() {
      // Including inactive objects lets this find a playback that sits on a disabled GameObject.
      playback = FindAnyObjectByType<TimelinePlayback>(FindObjectsInactive.Include);
    }
  }
}
