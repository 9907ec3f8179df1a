using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Brilemex
{
    /// <summary>
    /// Clicking an empty part of a track clears every kind of selection held by the project: notes,
    /// salient gestures and labels.
    /// </summary>
    public sealed class TrackPanel : MonoBehaviour, IPointerClickHandler
    {
        public GameObject TrackRoot;
        public GameObject TrackOverlay;
        readonly List<ClipPanel> clips = new List<ClipPanel>();
        readonly List<ReachTrackPanel> reachCurveTracks = new List<ReachTrackPanel>();
        readonly List<SalientTrackPanel> salientGestureTracks = new List<SalientTrackPanel>();

        public List<ClipPanel> Clips => clips;
        public List<ReachTrackPanel> ReachTracks => reachCurveTracks;
        public List<SalientTrackPanel> SalientTracks => salientGestureTracks;
        public CurrentProject ActiveProject { get; set; }
        public TrackHeaderPanel HeaderPanel { get; set; }
        public TimelineTrack Selection { get; set; }
        public void OnPointerClick(PointerEventData eventData)
        {
            ActiveProject.ProjectData.ClearSelectedClips();

            // Highlights are refreshed here, before the gesture selection below is set to null.
            foreach (var track in salientGestureTracks)
                track.RefreshHighlight();

            ActiveProject.ProjectData.SelectedSalientRegion = null;
            ActiveProject.ProjectData.SelectedTrack = null;
        }
    }
}
