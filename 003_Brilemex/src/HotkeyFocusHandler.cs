/*
 * Routes keyboard shortcuts to either the take preview or the timeline, depending on which of them
 * currently has hotkey focus. Focus starts on the timeline and is changed only by UI and project
 * events that are subscribed in OnEnable. Each frame, Update reads the focus and runs one hotkey
 * handler, or none if focus was cleared or the app is blocked. Both handlers finish with the
 * shared camera hotkeys, applied to that side's preview camera. The playback and project objects
 * are looked up in Awake, which Unity runs before OnEnable, so they are already set when the
 * subscriptions are made.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class HotkeyFocusHandler : MonoBehaviour
    {
        [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("uiCameras")]
        private CamerasPanel camerasPanel;

        [UnityEngine.Serialization.FormerlySerializedAs("uIContentManger"), SerializeField]
        private FlatUI flatUI;

        [SerializeField]
        private FullscreenTimelinePreview fullscreenPreview;

        [UnityEngine.Serialization.FormerlySerializedAs("uiTakePreview"), SerializeField]
        private TakePreviewPanel takePreviewPanel;

        [UnityEngine.Serialization.FormerlySerializedAs("uiTimeline"), SerializeField]
        private TimelinePanel timelinePanel;

        [SerializeField]
        private TimelinePreviewPanel timelinePreviewPanel;

        /// <summary>
        /// Found in Awake rather than serialized. If the scene has no CurrentProject, OnEnable and
        /// the hotkey handlers would dereference null.
        /// </summary>
        private CurrentProject project;
        private TakePlayback takePlayback;
        private TimelinePlayback timelinePlayback;

        /// <summary>
        /// Decides which handler Update runs. Only the focus methods below write it.
        /// </summary>
        private FocusTarget focus = FocusTarget.Timeline;

        /// <summary>
        /// None means no hotkeys react, for example after the pointer enters a flat UI element.
        /// </summary>
        private enum FocusTarget
        {
            None = 0,
            Take = 1,
            Timeline = 2,
        }

        private void Awake()
        {
            // FindObjectsInactive.Include also matches objects on inactive GameObjects, so these
            // lookups work even if those objects start disabled.
            project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            takePlayback = FindAnyObjectByType<TakePlayback>(FindObjectsInactive.Include);
            timelinePlayback = FindAnyObjectByType<TimelinePlayback>(FindObjectsInactive.Include);
        }

        /// <summary>
        /// Removes exactly the handlers added in OnEnable. A disabled handler then stops changing
        /// focus, and re-enabling does not add the same handler twice.
        /// </summary>
        private void OnDisable()
        {
            project.SelectedTakeChanged -= TakeChanged;
            timelinePanel.SelectButton.RemoveListener(FocusTimeline);
            takePreviewPanel.MouseHoverEnter.RemoveListener(FocusTake);
            timelinePreviewPanel.PreviewChanged.RemoveListener(FocusTimeline);
            flatUI.MouseHoverEnterElement.RemoveListener(ClearFocus);
            project.SelectedClipsChanged -= FocusTimeline;
        }

        private void OnEnable()
        {
            project.SelectedTakeChanged += TakeChanged;
            timelinePanel.SelectButton.AddListener(FocusTimeline);
            takePreviewPanel.MouseHoverEnter.AddListener(FocusTake);
            timelinePreviewPanel.PreviewChanged.AddListener(FocusTimeline);
            flatUI.MouseHoverEnterElement.AddListener(ClearFocus);
            project.SelectedClipsChanged += FocusTimeline;
        }

        private void ClearFocus()
        {
            focus = FocusTarget.None;
        }

        /// <summary>
        /// If the selected take becomes null while the take has focus, focus is cleared. If it
        /// becomes null while focus is Timeline or None, focus stays unchanged. Selecting any
        /// non-null take moves focus to the take.
        /// </summary>
        private void TakeChanged()
        {
            if (project.SelectedTake == null)
            {
                if (focus == FocusTarget.Take)
                {
                    ClearFocus();
                    return;
                }
            }
            else
            {
                FocusTake();
            }
        }

        private void FocusTake()
        {
            focus = FocusTarget.Take;
        }

        private void FocusTimeline()
        {
            focus = FocusTarget.Timeline;
        }

        private void Update()
        {
            // While the app is blocked, no hotkey is handled and focus is left as it is.
            if (AppState.IsBlocked)
            {
                return;
            }

            switch (focus)
            {
                case FocusTarget.Take:
                    HandleTakeHotkeys();
                    return;
                case FocusTarget.Timeline:
                    HandleTimelineHotkeys();
                    return;
                case FocusTarget.None:
                    return;
                default:
                    // Can be reached only if focus holds a value outside the declared enum
                    // members.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs while the take has focus. Seek, skip and range commands are sent only when a
        /// sequence is selected, but stepping, jumping and loop work on takePlayback directly.
        /// </summary>
        private void HandleTakeHotkeys()
        {
            // Because of the else-if, pressing Seek and SeekFromCurrent in the same frame sends
            // only the Seek command, with a null frame. The from-current variant passes the
            // playback's current frame instead. The skip pair below works the same way.
            if (HotkeyInput.Seek.GetKeyDown() && takePlayback.SelectedSequence != null)
            {
                CommandBus.Execute(new TakeSeekCommand(takePlayback.SelectedSequence, null));
            }
            else if (HotkeyInput.SeekFromCurrent.GetKeyDown() && takePlayback.SelectedSequence != null)
            {
                CommandBus.Execute(new TakeSeekCommand(takePlayback.SelectedSequence, takePlayback.CurrentFrame));
            }

            if (HotkeyInput.Skip.GetKeyDown() && takePlayback.SelectedSequence != null)
            {
                CommandBus.Execute(new TakeSkipCommand(takePlayback.SelectedSequence, null));
            }
            else if (HotkeyInput.SkipFromCurrent.GetKeyDown() && takePlayback.SelectedSequence != null)
            {
                CommandBus.Execute(new TakeSkipCommand(takePlayback.SelectedSequence, takePlayback.CurrentFrame));
            }

            if (HotkeyInput.SelectRange.GetKeyDown() && takePlayback.SelectedSequence != null)
            {
                CommandBus.Execute(new TakeRangeCommand(takePlayback.SelectedSequence, null, null));
            }

            if (HotkeyInput.StepForward.GetKeyDown())
            {
                takePlayback.StepForward();
            }

            if (HotkeyInput.StepBackward.GetKeyDown())
            {
                takePlayback.StepBackward();
            }

            if (HotkeyInput.JumpToStart.GetKeyDown())
            {
                // Start is time 0 and end is the playback's Duration, so both jumps work in time,
                // not frames.
                takePlayback.SetTime(0f);
            }

            if (HotkeyInput.JumpToEnd.GetKeyDown())
            {
                takePlayback.SetTime(takePlayback.Duration);
            }

            if (HotkeyInput.ToggleLoop.GetKeyDown())
            {
                takePlayback.ToggleLoop();
            }

            // The camera hotkeys run every frame the take has focus, whatever else was pressed.
            HandleCameraHotkeys(camerasPanel.TakeCamera);

            // Re-issues the selection of the take that is already selected, through the command
            // bus.
            if (HotkeyInput.SelectTake.GetKeyDown() && project.SelectedTake != null)
            {
                CommandBus.Execute(new SelectTakeCommand(project, project.SelectedTake));
            }
        }

        /// <summary>
        /// Runs while the timeline has focus. Unlike the take handler, seek and move commands are
        /// sent even if no track or slot is selected, with whatever nullable values the timeline
        /// holds.
        /// </summary>
        private void HandleTimelineHotkeys()
        {
            var timeline = timelinePlayback.Timeline;

            if (HotkeyInput.Seek.GetKeyDown())
            {
                CommandBus.Execute(new TimelineSeekCommand(timeline.SelectedTrack, timeline.SelectedSlot, null));
            }
            else if (HotkeyInput.SeekFromCurrent.GetKeyDown())
            {
                CommandBus.Execute(new TimelineSeekCommand(timeline.SelectedTrack, timeline.SelectedSlot, timeline.CurrentFrame));
            }

            if (HotkeyInput.Skip.GetKeyDown())
            {
                CommandBus.Execute(new MoveCommand(timeline.SelectedTrack, timeline.SelectedSlot, null));
            }
            else if (HotkeyInput.SkipFromCurrent.GetKeyDown())
            {
                CommandBus.Execute(new MoveCommand(timeline.SelectedTrack, timeline.SelectedSlot, timeline.CurrentFrame));
            }

            if (HotkeyInput.SelectRange.GetKeyDown())
            {
                CommandBus.Execute(TimelineCommands.Range(timeline, null, null));
            }

            // Pause needs a selected track or slot. Resume also needs an empty clip selection. For
            // example, with a track selected and two clips selected, Pause works but Resume does
            // nothing.
            if (HotkeyInput.Pause.GetKeyDown() && (timeline.SelectedTrack.HasValue || timeline.SelectedSlot.HasValue))
            {
                CommandBus.Execute(new PlaybackStateCommand(project, false));
            }

            if (HotkeyInput.Resume.GetKeyDown() && (timeline.SelectedTrack.HasValue || timeline.SelectedSlot.HasValue)
                && project.SelectedClips.Count == 0)
            {
                CommandBus.Execute(new PlaybackStateCommand(project, true));
            }

            // Sends the current clip selection as the command's contents and needs at least one
            // selected clip.
            if (HotkeyInput.SelectClips.GetKeyDown() && project.SelectedClips.Count != 0)
            {
                CommandBus.Execute(new SelectClipsCommand(project.SelectedClips));
            }

            if (HotkeyInput.StepForward.GetKeyDown())
            {
                timelinePlayback.StepForward();
            }

            if (HotkeyInput.StepBackward.GetKeyDown())
            {
                timelinePlayback.StepBackward();
            }

            if (HotkeyInput.JumpToStart.GetKeyDown())
            {
                timelinePlayback.JumpToStart();
            }

            if (HotkeyInput.JumpToEnd.GetKeyDown())
            {
                timelinePlayback.JumpToEnd();
            }

            if (HotkeyInput.ToggleLoop.GetKeyDown())
            {
                timelinePlayback.ToggleLoop();
            }

            // Scans the clips of every group and stops at the first one whose span strictly
            // contains the current time. For example, with a clip from 2 to 5, a time of 3 runs
            // ClearSelectionCommand, but a time of exactly 2 or 5 does not.
            if (HotkeyInput.ClearSelection.GetKeyDown())
            {
                bool outsideClips = true;
                foreach (var group in timeline.Groups)
                {
                    foreach (var clip in group.Clips)
                    {
                        // Both comparisons are strict, so a clip boundary counts as outside the
                        // clip.
                        if (clip.Start < timeline.CurrentTime && clip.End > timeline.CurrentTime)
                        {
                            outsideClips = false;
                            break;
                        }
                    }

                    if (!outsideClips)
                    {
                        break;
                    }
                }

                if (!outsideClips)
                {
                    CommandBus.Execute(new ClearSelectionCommand(project));
                }
            }

            // Copying calls the project directly, while pasting goes through the command bus as a
            // SetSelectedClipsCommand that holds an array copy of the copied clip list.
            if (HotkeyInput.Copy.GetKeyDown())
            {
                project.CopySelectedClips();
            }

            if (HotkeyInput.Paste.GetKeyDown())
            {
                if (project.CopiedClips.Count <= 0)
                {
                    return;
                }

                CommandBus.Execute(new SetSelectedClipsCommand(project, project.CopiedClips.ToArray()));
            }

            if (HotkeyInput.ToggleFullscreen.GetKeyDown())
            {
                fullscreenPreview.ToggleFullscreen();
            }

            HandleCameraHotkeys(camerasPanel.TimelineCamera);
        }

        /// <summary>
        /// Shared by both focus targets and applied to whichever preview camera the caller passes.
        /// The view presets and reset react once per key press, through GetKeyDown.
        /// </summary>
        private static void HandleCameraHotkeys(PreviewCamera previewCamera)
        {
            if (HotkeyInput.CameraFront.GetKeyDown())
            {
                previewCamera.ShowFront();
            }

            if (HotkeyInput.CameraBack.GetKeyDown())
            {
                previewCamera.ShowBack();
            }

            if (HotkeyInput.CameraLeft.GetKeyDown())
            {
                previewCamera.ShowLeft();
            }

            if (HotkeyInput.CameraRight.GetKeyDown())
            {
                previewCamera.ShowRight();
            }

            if (HotkeyInput.CameraTop.GetKeyDown())
            {
                previewCamera.ShowTop();
            }

            if (HotkeyInput.CameraBottom.GetKeyDown())
            {
                previewCamera.ShowBottom();
            }

            if (HotkeyInput.CameraReset.GetKeyDown())
            {
                previewCamera.ResetView();
            }

            // Orbit and zoom use GetKey, so they repeat on every frame the key is held. How fast
            // they move therefore depends on how each call in PreviewCamera scales its step.
            if (HotkeyInput.CameraOrbitLeft.GetKey())
            {
                previewCamera.OrbitLeft();
            }

            if (HotkeyInput.CameraOrbitRight.GetKey())
            {
                previewCamera.OrbitRight();
            }

            if (HotkeyInput.CameraOrbitUp.GetKey())
            {
                previewCamera.OrbitUp();
            }

            if (HotkeyInput.CameraOrbitDown.GetKey())
            {
                previewCamera.OrbitDown();
            }

            if (HotkeyInput.CameraZoomIn.GetKey())
            {
                previewCamera.ZoomIn();
            }

            if (HotkeyInput.CameraZoomOut.GetKey())
            {
                previewCamera.ZoomOut();
            }
        }
    }
}
