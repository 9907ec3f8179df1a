/*
 * Marks one salient pose of a clip on the timeline. Create instantiates the prefab, stores the
 * playback, region, pose index and clip, and places the marker horizontally. It also builds a
 * Reaction that colours the image white while the pose has no edited pose and orange once it has
 * one. UpdatePosition recomputes x from the clip's start offset and the pose frame, so it must be
 * called again after either changes. The Reaction is disposed in OnDestroy.
 */
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex {
  public sealed class SalientPoseIndicator : MonoBehaviour {
    [FormerlySerializedAs("indicator")]
    [SerializeField]
    private Image image;

    private RuntimeClip clip;
    private int salientPoseIndex;
    private SalientRegion type;
    private TimelinePlayback timelinePlayback;
    private Reaction onEditedPoseChanged;

    public static SalientPoseIndicator Create(
      SalientPoseIndicator prefab,
      TimelinePlayback playback,
      Transform parent,
      SalientRegion salientRegion,
      int salientPoseIndex,
      RuntimeClip clip) {
      var indicator = Instantiate(prefab, parent);
      indicator.timelinePlayback = playback;
      indicator.type = salientRegion;
      indicator.salientPoseIndex = salientPoseIndex;
      indicator.clip = clip;
      // Every field UpdatePosition reads (clip, type, index, playback) is assigned just above, so
      // this call has to stay after them.
      indicator.UpdatePosition();

      // The pose object is looked up once here and captured by the lambda. Recolouring reads this
      // object's EditedPose and does not look the pose up again by index.
      var salientPose = indicator.clip.SalientBundle[indicator.type].Poses[indicator.salientPoseIndex];
      indicator.onEditedPoseChanged = new Reaction(() => {
        indicator.image.color = salientPose.EditedPose is null ? Color.white : new Color(1f, 170f / 255f, 0f);
      }, null, null);

      return indicator;
    }

    public void UpdatePosition() {
      var rectTransform = (RectTransform)transform;
      var anchor = rectTransform.anchoredPosition;
      var frame = clip.SalientBundle[type].Poses[salientPoseIndex].Frame;
      // The frame is shifted by the clip's start offset before conversion: offset 10 and pose
      // frame 5 give FrameToTime(15). Only x changes; y is kept.
      anchor.x = timelinePlayback.FrameToTime(clip.ClipStartOffset + frame);
      rectTransform.anchoredPosition = anchor;
    }

    private void OnDestroy() {
      onEditedPoseChanged.Dispose();
    }
  }
}
