/*
 * One row of the salient timeline for a single region. It keeps placeholders and indicators per
 * clip, shows or hides them, and repositions them all in RefreshPoses. A click toggles the
 * project's selected track and region between this panel's pair and null, then raises Clicked.
 * HeaderPanel, Region, Selection, Project and HighlightImage are assigned from outside and must be
 * set before clicks, hover or refresh calls.
 */
using System;
using System.Collections.Generic;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex {
  public sealed class SalientTrackPanel : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    private readonly Dictionary<RuntimeClip, List<SalientPosePlaceholder>> placeholdersByTrack = new();
    private readonly Dictionary<RuntimeClip, List<SalientPoseIndicator>> indicatorsByTrack = new();

    private SalientTrackHeaderPanel header;
    private SalientRegion type;
    private CurrentProject currentProject;
    /// <summary>
    /// Starts with a null value. IsSelected compares the project's selected track against
    /// Selection.Value.
    /// </summary>
    private StateCell<TimelineTrack> selection = new(null, null, null);
    private Image image;
    private readonly Color activeColor = new Color32(72, 72, 72, 255);
    private readonly Color hoverColor = new Color32(53, 53, 53, 255);
    private readonly Color idleColor = new Color32(34, 34, 34, 255);
    
    public Dictionary<RuntimeClip, List<SalientPosePlaceholder>> PlaceholdersByTrack => placeholdersByTrack;
    public Dictionary<RuntimeClip, List<SalientPoseIndicator>> IndicatorsByTrack => indicatorsByTrack;
    public SalientTrackHeaderPanel HeaderPanel { get => header; set => header = value; }
    public SalientRegion Region { get => type; set => type = value; }
    public StateCell<TimelineTrack> Selection { get => selection; set => selection = value; }
    public CurrentProject Project { get => currentProject; set => currentProject = value; }
    public Image HighlightImage { get => image; set => image = value; }

    public event Action<PointerEventData> Clicked;

    public void SetTrackVisible(RuntimeClip clip, bool visible) {
      // Both indexers throw KeyNotFoundException if the clip was not registered in both
      // dictionaries.
      foreach (var indicator in IndicatorsByTrack[clip]) {
        indicator.gameObject.SetActive(visible);
      }
      foreach (var placeholder in PlaceholdersByTrack[clip]) {
        placeholder.gameObject.SetActive(visible);
      }
    }

    public void SetVisible(bool visible) {
      gameObject.SetActive(visible);
      HeaderPanel.gameObject.SetActive(visible);
    }

    /// <summary>
    /// True only when the selected track and region are both set and both match this panel. With no
    /// selected track this is false, even when Selection.Value is null too.
    /// </summary>
    private bool IsSelected => Project.ProjectData.SelectedTrack is not null && Project.ProjectData.SelectedSalientRegion.HasValue && Project.ProjectData.SelectedTrack == Selection.Value && Project.ProjectData.SelectedSalientRegion == Region;

    public void RefreshPoses() {
      foreach (var indicators in IndicatorsByTrack.Values) {
        foreach (var indicator in indicators) {
          indicator.UpdatePosition();
        }
      }

      foreach (var placeholders in PlaceholdersByTrack.Values) {
        foreach (var placeholder in placeholders) {
          placeholder.UpdateLayout();
        }
      }
    }

    public void RefreshHighlight() {
      // OnPointerClick never calls this, so the colour reflects a selection change only when
      // something calls RefreshHighlight.
      HighlightImage.color = IsSelected ? activeColor : idleColor;
    }

    public void OnPointerClick(PointerEventData eventData) {
      // Clicking an already selected panel clears the selection rather than selecting it again.
      if (IsSelected) {
        Project.ProjectData.SelectedTrack = null;
        Project.ProjectData.SelectedSalientRegion = null;
      }
      else {
        Project.ProjectData.SelectedTrack = Selection.Value;
        Project.ProjectData.SelectedSalientRegion = Region;
      }

      // Raised after ProjectData has been updated, so handlers see the new selection.
      Clicked?.Invoke(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData) {
      // A selected panel keeps its active colour while hovered.
      if (!IsSelected) {
        HighlightImage.color = hoverColor;
      }
    }

    public void OnPointerExit(PointerEventData eventData) {
      // Resetting to idle only when unselected keeps a selected panel from losing its active
      // colour when the pointer leaves.
      if (!IsSelected) {
        HighlightImage.color = idleColor;
      }
    }
  }
}
