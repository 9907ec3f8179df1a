using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Brilemex
{
    /// <summary>
    /// Clicking an empty part of a track clears the selected clips. A salient row's click comes here
    /// too (its Clicked), after the row has set or cleared its own selection, which stands.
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

            // Highlights are refreshed here, after a row's click has set the selection.
            foreach (var track in salientGestureTracks)
                track.RefreshHighlight();
        }
    }
}
