/*
 * Puts a readable name for a SalientRegion on the header label. Any value other than the four
 * handled throws, so a new region value needs its own case here.
 */
using TMPro;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex {
  public sealed class SalientTrackHeaderPanel : MonoBehaviour {
    [SerializeField]
    private TMP_Text label;

    public void SetRegionLabel(SalientRegion type) {
      label.text = type switch {
        SalientRegion.Body => "Body",
        SalientRegion.LeftFingers => "Left Hand",
        SalientRegion.RightFingers => "Right Hand",
        SalientRegion.Face => "Face",
        _ => throw new System.ArgumentOutOfRangeException(nameof(type), type, null),
      };
    }
  }
}
