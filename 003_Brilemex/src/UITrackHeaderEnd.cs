/*
 * Drives the buttons at the end of the track headers. addButton inserts a new track, and
 * removeButton opens a flyout that lists tracks whose Visible flag is off. Clicking an entry
 * re-enables that track. Both changes run through UndoHistory.RunCommand.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class UITrackHeaderEnd : MonoBehaviour
    {
        public TimelinePlayback Playback;

        [SerializeField] private GameObject hiddenTracksListParent;

        [SerializeField] private Button addButton;
        [SerializeField] private Button removeButton;

        [FormerlySerializedAs("trackHeaderHiddenPrefab")] [SerializeField] private HiddenTrackHeaderPanel hiddenTrackHeaderPanel;

        private void Awake()
        {
            addButton.onClick.AddListener(AddTrack);
            removeButton.onClick.AddListener(ShowUnusedTracks);
        }

        private void AddHiddenTrack()
        {
            TransformExtensions.DestroyChildren(hiddenTracksListParent.transform);

            // The list is rebuilt on each opening. Each lambda captures its own track, since a C#
            // foreach variable is fresh per iteration.
            foreach (var track in Playback.State.Tracks)
            {
                if (!track.Visible)
                {
                    HiddenTrackHeaderPanel item =
                        Instantiate(hiddenTrackHeaderPanel, hiddenTracksListParent.transform);

                    item.TitleText.text = track.Name;
                    item.ActionButton.onClick.AddListener(() =>
                    {
                        UndoHistory.RunCommand(TrackEnableCommand.CreateForTrack(Playback.State, track));
                        FlyoutContainer.Hide();
                    });
                }
            }
        }

        private void AddTrack()
        {
            UndoHistory.RunCommand(InsertTrackCommand.CreateTrack(Playback.State, Playback.Converter, out _));
        }

        private void ShowUnusedTracks()
        {
            var shouldShow = false;
            foreach (TimelineTrack track in Playback.State.Tracks)
            {
                if (!track.Visible)
                {
                    shouldShow = true;
                    break;
                }
            }

            // With no hidden track the flyout is not shown at all, so the button does nothing.
            if (!shouldShow)
                return;

            AddHiddenTrack();
            FlyoutContainer.Show(hiddenTracksListParent);
        }
    }
}
