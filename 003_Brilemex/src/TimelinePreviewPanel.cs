/*
 * Drives a timeline preview viewport by wiring a controls pane's buttons, toggles and time slider
 * to a TimelinePlayback, Recording, CurrentProject and RecordingFacialStream, which Awake finds in
 * the scene. It keeps two sets of panels in a grid in step with those objects. Live panels show
 * the in-use recording camera slot while the recording state is not None; video panels show the
 * source of the clip selected in playback. OnEnable adds the listeners and runs an initial
 * refresh, and OnDisable removes them and clears Previewing on the recording's camera slots.
 * Clicks in the viewport raycast through the preview camera to select a Brilemex, and most user
 * actions raise PreviewChanged.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Brilemex
{
	public sealed class TimelinePreviewPanel : MonoBehaviour, IPointerClickHandler
	{
		/// <summary>
		/// May be left unassigned; then a click in the viewport only raises PreviewChanged and no
		/// raycast or selection happens.
		/// </summary>
		[SerializeField] [CanBeNull]
		Camera previewCamera;

		/// <summary>
		/// Raised after clicks, camera interaction, play, pause, undo, the in/out actions and
		/// slider seeks. Being NonSerialized, it carries only listeners added from code, not ones
		/// set in the inspector.
		/// </summary>
		[NonSerialized] public readonly UnityEvent PreviewChanged = new UnityEvent();

		[SerializeField]
		CameraRenderTextureResizer renderTextureResizer;

		[SerializeField]
		ControlsPane controls;

		[SerializeField]
		Tab tab;

		[SerializeField]
		GridLayoutAutoExpand grid;

		[SerializeField]
		LiveVideoPanel liveVideoPanelPrefab;

		[SerializeField]
		RectTransform viewport;

		[SerializeField]
		RecordingPane recordingPane;

		[SerializeField]
		MenuNavigator menuNavigator;

		[SerializeField]
		UnityLikeCameraController cameraController;

		/// <summary>
		/// Created lazily by RefreshLivePanels and then kept and rebound rather than destroyed;
		/// that method only ever grows the list to one panel.
		/// </summary>
		readonly List<LiveVideoPanel> livePanels =
			new List<LiveVideoPanel>();

		/// <summary>
		/// Grown by RefreshVideoPanels up to neededCount, which is 0 or 1, and reused across
		/// selections.
		/// </summary>
		readonly List<VideoPanel> videoPanels =
			new List<VideoPanel>();

		[SerializeField]
		[FormerlySerializedAs("videoPlayerContainerPrefab")]
		VideoPanel videoPanelPrefab;

		[SerializeField]
		Transform videoPanelParent;

		/// <summary>
		/// Target last shown in the video panels, compared by reference to detect that the
		/// selection moved to a different target.
		/// </summary>
		CameraTarget currentTarget;

		CurrentProject project;

		/// <summary>
		/// Slot marked Previewing by the last live panel refresh; RefreshLivePanels clears its flag
		/// before choosing again.
		/// </summary>
		PreviewSlot previewSlot;

		Recording recording;

		RecordingFacialStream facialStream;

		/// <summary>
		/// Passed as the show argument on a double-click toggle, so hidden panels get shown and
		/// shown panels get hidden.
		/// </summary>
		bool livePanelsHidden;

		TimelinePlayback playback;

		bool videoPanelsHidden;

		/// <summary>
		/// Lowered while UpdateTimeSlider sets the slider in code, because setting Slider.value
		/// raises onValueChanged and would otherwise feed back into a seek.
		/// </summary>
		bool sliderEventsEnabled = true;

		/// <summary>
		/// Only bound live panels are switched; unbound ones keep their current active state. The
		/// grid is refreshed afterwards so its layout matches the new set of visible panels.
		/// </summary>
		public void ShowLivePanelsHidingOthers()
		{
			cameraController.gameObject.SetActive(true);
			livePanelsHidden = false;

			foreach (var livePanel in livePanels)
			{
				if (livePanel.IsBound)
				{
					livePanel.gameObject.SetActive(true);
				}
			}

			grid.Refresh();
		}

		/// <summary>
		/// Hides the bound live panels but keeps the camera controller active, so the 3D preview
		/// stays usable.
		/// </summary>
		public void HideLivePanelsShowingOthers()
		{
			cameraController.gameObject.SetActive(true);
			livePanelsHidden = true;

			foreach (var livePanel in livePanels)
			{
				if (livePanel.IsBound)
				{
					livePanel.gameObject.SetActive(false);
				}
			}

			grid.Refresh();
		}

		/// <summary>
		/// Deactivates the camera controller, leaving the bound live panels as the visible view.
		/// </summary>
		public void ShowLivePanelsAndHideCamera()
		{
			cameraController.gameObject.SetActive(false);
			livePanelsHidden = false;

			foreach (var livePanel in livePanels)
			{
				if (livePanel.IsBound)
				{
					livePanel.gameObject.SetActive(true);
				}
			}

			grid.Refresh();
		}

		/// <summary>
		/// PreviewChanged fires before any check, so right-clicks and clicks with no preview camera
		/// still notify listeners; only a left click can change the selection.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			PreviewChanged.Invoke();

			if (previewCamera == null)
			{
				return;
			}

			if (eventData.button == PointerEventData.InputButton.Left)
			{
				// A null camera argument is the form Unity expects for a Screen Space Overlay
				// canvas.
				Vector2 point;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport,
				                                                        eventData.position,
				                                                        null,
				                                                        out point);

				// Turns the pivot-relative point into an offset from the viewport's bottom-left
				// corner: x becomes x minus xMin. For an 800 wide centred rect, xMin is -400, so
				// local x -100 gives 400 - 100 = 300. The result is then used as a pixel position
				// for the preview camera.
				point.x = viewport.rect.xMin * -1f - (point.x * -1f);
				point.y = viewport.rect.yMin * -1f - (point.y * -1f);

				// Clicks that miss every collider, or that hit an object with no Brilemex
				// parent, leave the current selection unchanged.
				if (Physics.Raycast(previewCamera.ScreenPointToRay(point), out var hit))
				{
					if (hit.collider)
					{
						// GetComponentInParent checks the hit object and its ancestors, so
						// clicking any child collider selects the owning Brilemex.
						var brilemex = hit.collider.gameObject.GetComponentInParent<Brilemex>();

						if (brilemex != null)
						{
							project.SelectedBrilemex = brilemex;
						}
					}
				}
			}
		}

		void Awake()
		{
			// Objects are found even when inactive. OnEnable, which Unity runs after Awake,
			// dereferences playback, project and recording, so those three must exist in the
			// scene.
			playback = FindAnyObjectByType<TimelinePlayback>(FindObjectsInactive.Include);
			recording = FindAnyObjectByType<Recording>(FindObjectsInactive.Include);
			project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
			facialStream = FindAnyObjectByType<RecordingFacialStream>(FindObjectsInactive.Include);
		}

		void OnCameraInteractionStarted()
		{
			PreviewChanged.Invoke();
		}

		/// <summary>
		/// Reactivates the camera controller and clears the hidden flag, so a panel hidden by a
		/// toggle doesn't leave the view empty. Only loaded panels are unbound, and they stay in
		/// the list for reuse.
		/// </summary>
		void UnbindVideoPanels()
		{
			cameraController.gameObject.SetActive(true);
			videoPanelsHidden = false;

			foreach (var videoPanel in videoPanels)
			{
				if (videoPanel.IsLoaded)
				{
					videoPanel.Unbind();
					videoPanel.SelectionChanged
					  .RemoveListener(ToggleVideoPanels);
				}
			}
		}

		void OnAddClipClicked()
		{
			// The TimelinePanel is looked up on every click, and the clip is added at the playhead
			// frame.
			FindAnyObjectByType<TimelinePanel>()
			   .AddClipAt(playback.Range.CurrentFrame);
		}

		void OnSelectInOutClicked()
		{
			playback.SelectInOut();
			PreviewChanged.Invoke();
		}

		void OnPreviewInOutClicked()
		{
			playback.PreviewInOut();
			PreviewChanged.Invoke();
		}

		void OnSeekClicked()
		{
			// Unlike OnSeekHereClicked, passes null as the third argument instead of the current
			// frame.
			CommandBus.Execute(new TimelineSeekCommand(playback.Range.InPoint,
			                                           playback.Range.OutPoint,
			                                           null));
		}

		void OnMoveClicked()
		{
			CommandBus.Execute(new MoveCommand(playback.Range.InPoint,
			                                   playback.Range.OutPoint,
			                                   null));
		}

		/// <summary>
		/// The target is not used; any move or resize of a clip just redraws the range and duration
		/// label.
		/// </summary>
		void OnClipChanged([NotNull] CameraTarget target)
		{
			UpdateRangeLabel();
		}

		/// <summary>
		/// Reverses OnEnable. Optional controls are guarded by Unity's bool conversion, which is
		/// false for unassigned or destroyed objects. Only events of the timeline that
		/// project.Timeline points to at this moment are unhooked.
		/// </summary>
		void OnDisable()
		{
			AppEvents.CanRecord.Changed
			   -= OnCanRecordChanged;

			AppEvents.PoseMarker.Changed
			   -= OnPoseMarkerChanged;

			controls.UndoButton.onClick
			   .RemoveListener(OnUndoClicked);

			controls.SelectInOutButton.onClick
			   .RemoveListener(OnSelectInOutClicked);

			if (controls.SeekHereButton)
			{
				controls.SeekHereButton.onClick
				   .RemoveListener(OnSeekHereClicked);
			}

			if (controls.MoveHereButton)
			{
				controls.MoveHereButton.onClick
				   .RemoveListener(OnMoveHereClicked);
			}

			if (controls.SeekButton)
			{
				controls.SeekButton.onClick
				   .RemoveListener(OnSeekClicked);
			}

			if (controls.MoveButton)
			{
				controls.MoveButton.onClick
				   .RemoveListener(OnMoveClicked);
			}

			if (controls.LoopToggle)
			{
				controls.LoopToggle.onValueChanged
				   .RemoveListener(OnLoopToggled);
			}

			if (controls.PlaybackOffButton)
			{
				controls.PlaybackOffButton.onClick
				   .RemoveListener(OnPlaybackOffClicked);
			}

			if (controls.PlaybackOnButton)
			{
				controls.PlaybackOnButton.onClick
				   .RemoveListener(OnPlaybackOnClicked);
			}

			if (controls.ColorGradeButton)
			{
				controls.ColorGradeButton.onClick
				   .RemoveListener(OnColorGradeClicked);
			}

			if (controls.WaveformButton)
			{
				controls.WaveformButton.onClick
				   .RemoveListener(OnWaveformClicked);
			}

			if (controls.PlayButton)
			{
				controls.PlayButton.onClick
				   .RemoveListener(OnPlayClicked);
			}

			if (controls.PauseButton)
			{
				controls.PauseButton.onClick
				   .RemoveListener(OnPauseClicked);
			}

			if (controls.PreviewInOutButton)
			{
				controls.PreviewInOutButton.onClick
				   .RemoveListener(OnPreviewInOutClicked);
			}

			if (controls.AddOutKeyButton)
			{
				controls.AddOutKeyButton.onClick
				   .RemoveListener(OnAddOutKeyClicked);
			}

			if (controls.AddInKeyButton)
			{
				controls.AddInKeyButton.onClick
				   .RemoveListener(OnAddInKeyClicked);
			}

			if (controls.AddClipButton)
			{
				controls.AddClipButton.onClick
				   .RemoveListener(OnAddClipClicked);
			}

			controls.TimeSlider.onValueChanged
			   .RemoveListener(OnTimeSliderChanged);

			playback.PlaybackStarted
			   .RemoveListener(OnPlaybackStateChanged);

			playback.PlaybackStopped
			   .RemoveListener(OnPlaybackStateChanged);

			playback.TimeJumped
			   .RemoveListener(OnTimeJumped);

			playback.TimeAdvanced
			   .RemoveListener(OnTimeAdvanced);

			project.ProjectChanged -= OnProjectChanged;
			project.Timeline.ClipMoved
			   -= OnClipChanged;

			project.Timeline.ClipResized
			   -= OnClipChanged;

			project.Timeline.InOutChanged
			   -= UpdateRangeLabel;

			project.SelectedClipsChanged -= OnSelectedClipsChanged;

			if (controls.LockWebcamButton)
			{
				controls.LockWebcamButton.onClick
				   .RemoveListener(OnLockWebcamClicked);
			}

			if (controls.NewTakeButton)
			{
				controls.NewTakeButton.onClick
				   .RemoveListener(OnNewTakeClicked);
			}

			if (controls.NewTakeButton)
			{
				controls.CancelTakeButton.onClick
				   .RemoveListener(OnCancelTakeClicked);
			}

			if (controls.StopButton)
			{
				controls.StopButton.onClick
				   .RemoveListener(OnStopClicked);
			}

			if (controls.RunActorsButton)
			{
				controls.RunActorsButton.onClick
				   .RemoveListener(OnRunActorsClicked);
			}

			if (controls.StopActorsButton)
			{
				controls.StopActorsButton.onClick
				   .RemoveListener(OnStopActorsClicked);
			}

			if (controls.ReloadButton)
			{
				controls.ReloadButton.onClick
				   .RemoveListener(OnReloadClicked);
			}

			if (controls.EditBrilemexButton)
			{
				controls.EditBrilemexButton.onClick
				   .RemoveListener(OnEditBrilemexClicked);
			}

			if (cameraController)
			{
				cameraController.InteractionStarted
				   .RemoveListener(OnCameraInteractionStarted);
			}

			if (cameraController)
			{
				cameraController.DoubleClicked
				   .RemoveListener(OnVideoPanelsToggleRequested);
			}

			if (cameraController)
			{
				cameraController.DoubleClicked
				   .RemoveListener(OnLivePanelsToggleRequested);
			}

			if (cameraController)
			{
				cameraController.DoubleClicked
				   .RemoveListener(OnPointerClick);
			}

			recording.CamerasChanged
			   .RemoveListener(RefreshLivePanels);

			recording.RecordingAborted
			   .RemoveListener(OnRecordingAborted);

			// Clears Previewing on every camera slot, not only previewSlot, so no slot is left
			// previewing while this panel is disabled.
			foreach (var slot in recording.Cameras)
			{
				slot.Previewing = false;
			}

			foreach (var videoPanel in videoPanels)
			{
				if (videoPanel.IsLoaded)
				{
					videoPanel.Unbind();
					videoPanel.SelectionChanged
					  .RemoveListener(ToggleVideoPanels);
				}
			}
		}

		/// <summary>
		/// Playback listeners are added before OnProjectChanged runs, and OnProjectChanged is
		/// called once directly before subscribing, so the current timeline gets hooked and the
		/// video panels are shown for the current selection.
		/// </summary>
		void OnEnable()
		{
			AppEvents.CanRecord.Changed
			   += OnCanRecordChanged;

			AppEvents.PoseMarker.Changed
			   += OnPoseMarkerChanged;

			controls.UndoButton.onClick
			   .AddListener(OnUndoClicked);

			controls.SelectInOutButton.onClick
			   .AddListener(OnSelectInOutClicked);

			if (controls.SeekHereButton)
			{
				controls.SeekHereButton.onClick
				   .AddListener(OnSeekHereClicked);
			}

			if (controls.MoveHereButton)
			{
				controls.MoveHereButton.onClick
				   .AddListener(OnMoveHereClicked);
			}

			if (controls.SeekButton)
			{
				controls.SeekButton.onClick
				   .AddListener(OnSeekClicked);
			}

			if (controls.MoveButton)
			{
				controls.MoveButton.onClick
				   .AddListener(OnMoveClicked);
			}

			if (controls.LoopToggle)
			{
				controls.LoopToggle.onValueChanged
				   .AddListener(OnLoopToggled);

				// Syncs the toggle to playback without raising onValueChanged, so enabling this
				// panel doesn't write LoopEnabled back.
				controls.LoopToggle
				   .SetIsOnWithoutNotify(playback.LoopEnabled);
			}

			if (controls.PlaybackOffButton)
			{
				controls.PlaybackOffButton.onClick
				   .AddListener(OnPlaybackOffClicked);
			}

			if (controls.PlaybackOnButton)
			{
				controls.PlaybackOnButton.onClick
				   .AddListener(OnPlaybackOnClicked);
			}

			if (controls.ColorGradeButton)
			{
				controls.ColorGradeButton.onClick
				   .AddListener(OnColorGradeClicked);
			}

			if (controls.WaveformButton)
			{
				controls.WaveformButton.onClick
				   .AddListener(OnWaveformClicked);
			}

			if (controls.PlayButton)
			{
				controls.PlayButton.onClick
				   .AddListener(OnPlayClicked);
			}

			if (controls.PauseButton)
			{
				controls.PauseButton.onClick
				   .AddListener(OnPauseClicked);
			}

			if (controls.PreviewInOutButton)
			{
				controls.PreviewInOutButton.onClick
				   .AddListener(OnPreviewInOutClicked);
			}

			if (controls.AddOutKeyButton)
			{
				controls.AddOutKeyButton.onClick
				   .AddListener(OnAddOutKeyClicked);
			}

			if (controls.AddInKeyButton)
			{
				controls.AddInKeyButton.onClick
				   .AddListener(OnAddInKeyClicked);
			}

			if (controls.AddClipButton)
			{
				controls.AddClipButton.onClick
				   .AddListener(OnAddClipClicked);
			}

			controls.TimeSlider.onValueChanged
			   .AddListener(OnTimeSliderChanged);

			playback.PlaybackStarted
			   .AddListener(OnPlaybackStateChanged);

			playback.PlaybackStopped
			   .AddListener(OnPlaybackStateChanged);

			playback.TimeJumped
			   .AddListener(OnTimeJumped);

			playback.TimeAdvanced
			   .AddListener(OnTimeAdvanced);

			OnProjectChanged();
			project.ProjectChanged += OnProjectChanged;
			project.SelectedClipsChanged += OnSelectedClipsChanged;

			if (controls.LockWebcamButton)
			{
				controls.LockWebcamButton.onClick
				   .AddListener(OnLockWebcamClicked);
			}

			if (controls.NewTakeButton)
			{
				controls.NewTakeButton.onClick
				   .AddListener(OnNewTakeClicked);
			}

			if (controls.NewTakeButton)
			{
				controls.CancelTakeButton.onClick
				   .AddListener(OnCancelTakeClicked);
			}

			if (controls.StopButton)
			{
				controls.StopButton.onClick
				   .AddListener(OnStopClicked);
			}

			if (controls.RunActorsButton)
			{
				controls.RunActorsButton.onClick
				   .AddListener(OnRunActorsClicked);
			}

			if (controls.StopActorsButton)
			{
				controls.StopActorsButton.onClick
				   .AddListener(OnStopActorsClicked);
			}

			if (controls.ReloadButton)
			{
				controls.ReloadButton.onClick
				   .AddListener(OnReloadClicked);
			}

			if (controls.EditBrilemexButton)
			{
				controls.EditBrilemexButton.onClick
				   .AddListener(OnEditBrilemexClicked);
			}

			// Initial sync of the range view, Play/Pause buttons and slider position, because no
			// playback event may arrive until the user acts.
			controls.RangeView.Show(playback.Range);

			OnPlaybackStateChanged();
			UpdateTimeSlider();

			if (cameraController)
			{
				cameraController.InteractionStarted
				   .AddListener(OnCameraInteractionStarted);
			}

			if (cameraController)
			{
				cameraController.DoubleClicked
				   .AddListener(OnVideoPanelsToggleRequested);
			}

			if (cameraController)
			{
				cameraController.DoubleClicked
				   .AddListener(OnLivePanelsToggleRequested);
			}

			if (cameraController)
			{
				cameraController.DoubleClicked
				   .AddListener(OnPointerClick);
			}

			// The render texture is resized before the live panels are rebuilt.
			renderTextureResizer.Resize();

			recording.CamerasChanged
			   .AddListener(RefreshLivePanels);

			recording.RecordingAborted
			   .AddListener(OnRecordingAborted);

			RefreshLivePanels();
		}

		void OnCancelTakeClicked()
		{
			recording.CancelRecording();
		}

		/// <summary>
		/// Needs both a selected Brilemex and a menu navigator; otherwise the click does nothing.
		/// The context is cleared before the tab opens.
		/// </summary>
		void OnEditBrilemexClicked()
		{
			if (project.SelectedBrilemex != null &&
			    menuNavigator != null)
			{
				// The selected brilemex is assigned to itself on purpose, presumably so any
				// change handling runs again before the edit tab opens.
				project.SelectedBrilemex =
					project.SelectedBrilemex;

				menuNavigator.SetContext(null);
				menuNavigator.OpenTab(tab);
			}
		}

		void OnUndoClicked()
		{
			playback.Undo();
			PreviewChanged.Invoke();
		}

		void OnReloadClicked()
		{
			project.Reload();
		}

		/// <summary>
		/// A missing in point counts as frame 0 and a missing out point as FrameCount, and the
		/// length is clamped at 0. With in 30, no out point and 120 frames, the label shows a
		/// length of 90. With in 50 and out 20, it shows 0.
		/// </summary>
		void UpdateRangeLabel()
		{
			controls.RangeView.Show(playback.Range);

			if (controls.DurationLabel != null)
			{
				var inPoint = playback.Range.InPoint ??
				              0;

				var outPoint = playback.Range.OutPoint ??
				               playback.Range.FrameCount;
				controls
				   .DurationLabel.text =
					project.TimeFormat
					  .Format(Math.Max(outPoint - inPoint, 0));
			}
		}

		/// <summary>
		/// Acts only while a recording state other than None is active; the video panel toggle
		/// covers the None case.
		/// </summary>
		void OnLivePanelsToggleRequested(PointerEventData eventData)
		{
			if (recording.State == Recording.RecordingState.None)
			{
				return;
			}

			ToggleLivePanels(livePanelsHidden,
			                 null);
		}

		/// <summary>
		/// Also used as the live panels' SelectionChanged listener, with source set to the panel
		/// that raised it. That panel keeps its state, the camera controller follows show, and the
		/// hidden flag is left alone. With a null source the flag flips instead. If no panel is
		/// bound, nothing changes and the grid is not refreshed.
		/// </summary>
		void ToggleLivePanels(bool show,
			LiveVideoPanel source)
		{
			if (recording.State == Recording.RecordingState.None)
			{
				return;
			}

			var boundCount = 0;

			foreach (var livePanel in livePanels)
			{
				if (livePanel.IsBound)
				{
					boundCount++;

					if (livePanel != source)
					{
						livePanel.gameObject.SetActive(show);
					}
				}
			}

			if (boundCount != 0)
			{
				if (source != null)
				{
					cameraController.gameObject.SetActive(show);
				}
				else
				{
					livePanelsHidden = !livePanelsHidden;
				}

				grid.Refresh();
			}
		}

		void OnLoopToggled(bool isOn)
		{
			playback.LoopEnabled = isOn;
		}

		void OnColorGradeClicked()
		{
			playback.ToggleColorGrade();
		}

		/// <summary>
		/// Only issued when an in or out point exists. The change goes through CommandBus as a
		/// PlaybackStateCommand with false; OnPlaybackOnClicked sends true.
		/// </summary>
		void OnPlaybackOffClicked()
		{
			if (playback.Range.InPoint.HasValue ||
			    playback.Range.OutPoint.HasValue)
			{
				CommandBus.Execute(new PlaybackStateCommand(project, false));
			}
		}

		void OnPauseClicked()
		{
			playback.Pause();
			PreviewChanged.Invoke();
		}

		/// <summary>
		/// Passes false so a target already on screen is moved with SetPlaybackPosition instead of
		/// a full frame set. Video panels update when nothing is recording, or while playing in any
		/// recording state other than Recording2.
		/// </summary>
		void OnTimeAdvanced()
		{
			UpdateTimeSlider();
			RefreshLivePanels();

			if (recording.State == Recording.RecordingState.None ||
			    (playback.IsPlaying &&
			     recording.State !=
			     Recording.RecordingState.Recording2))
			{
				RefreshVideoPanels(false);
			}
		}

		/// <summary>
		/// Exactly one of Play or Pause is shown. When playback has stopped during a recording
		/// state and no seek is running, the live panel is rebuilt and the video panels are
		/// unbound.
		/// </summary>
		void OnPlaybackStateChanged()
		{
			if (controls.PlayButton)
			{
				controls.PlayButton.gameObject
				        .SetActive(!playback.IsPlaying);
			}

			if (controls.PauseButton)
			{
				controls.PauseButton.gameObject
				        .SetActive(playback.IsPlaying);
			}

			if (!playback.IsPlaying &&
			    recording.State !=
			    Recording.RecordingState.None &&
			    !playback.IsSeeking)
			{
				RefreshLivePanels();
				UnbindVideoPanels();
			}
		}

		void OnPlayClicked()
		{
			playback.Play();
			PreviewChanged.Invoke();
		}

		void OnWaveformClicked()
		{
			playback.ToggleWaveformMode();
		}

		/// <summary>
		/// Hooks the timeline events of whatever timeline the project holds now, then forces a
		/// frame on the video panels for the current selection.
		/// </summary>
		void OnProjectChanged()
		{
			project.Timeline.ClipMoved
			   += OnClipChanged;

			project.Timeline.ClipResized
			   += OnClipChanged;

			project.Timeline.InOutChanged
			   += UpdateRangeLabel;

			RefreshVideoPanels(true);
		}

		void OnLockWebcamClicked()
		{
			AppState.LockWebcamRequested.Invoke();
		}

		void OnRecordingAborted()
		{
			recordingPane.gameObject.SetActive(false);
			// NewTake reappears only if recording is currently allowed.
			controls.NewTakeButton
			   .gameObject.SetActive((bool)AppEvents.CanRecord);

			controls.CancelTakeButton.gameObject
			   .SetActive(false);

			RefreshLivePanels();
			RefreshVideoPanels(true);
		}

		/// <summary>
		/// The video panels are unbound before StopRecording, then the take buttons swap and the
		/// live panel is rebuilt for the new state.
		/// </summary>
		void OnNewTakeClicked()
		{
			UnbindVideoPanels();
			recording.StopRecording();
			recordingPane.gameObject.SetActive(true);
			controls.NewTakeButton
			   .gameObject.SetActive(false);

			controls.CancelTakeButton.gameObject
			   .SetActive(true);

			RefreshLivePanels();
		}

		void OnStopClicked()
		{
			recording.StopRecording();
		}

		void OnPlaybackOnClicked()
		{
			if (playback.Range.InPoint.HasValue ||
			    playback.Range.OutPoint.HasValue)
			{
				CommandBus.Execute(new PlaybackStateCommand(project, true));
			}
		}

		void OnSelectedClipsChanged()
		{
			RefreshVideoPanels(true);
		}

		void OnSeekHereClicked()
		{
			CommandBus.Execute(new TimelineSeekCommand(playback.Range.InPoint,
			                                           playback.Range.OutPoint,
			                                           playback.Range.CurrentFrame));
		}

		void OnMoveHereClicked()
		{
			CommandBus.Execute(new MoveCommand(playback.Range.InPoint,
			                                   playback.Range.OutPoint,
			                                   playback.Range.CurrentFrame));
		}

		/// <summary>
		/// The slider holds CurrentTime divided by Duration, as UpdateTimeSlider sets it, so
		/// multiplying by Duration maps back to a time. A value of 0.25 with a duration of 8 seeks
		/// to 2.
		/// </summary>
		void OnTimeSliderChanged(float value)
		{
			if (!sliderEventsEnabled)
			{
				return;
			}

			playback.SeekTo(value *
			                playback.Range.Duration);

			PreviewChanged.Invoke();
		}

		/// <summary>
		/// Same checks as OnTimeAdvanced, but it forces a frame, because after a jump the video has
		/// to show the exact new time.
		/// </summary>
		void OnTimeJumped()
		{
			UpdateTimeSlider();
			RefreshLivePanels();

			if (recording.State == Recording.RecordingState.None ||
			    (playback.IsPlaying &&
			     recording.State !=
			     Recording.RecordingState.Recording2))
			{
				RefreshVideoPanels(true);
			}
		}

		/// <summary>
		/// Swaps the Run and Stop actor buttons before streaming starts; OnStopActorsClicked swaps
		/// them back.
		/// </summary>
		void OnRunActorsClicked()
		{
			controls.RunActorsButton.gameObject.SetActive(false);
			controls.StopActorsButton.gameObject.SetActive(true);

			facialStream.StartStreaming(true);
		}

		void OnStopActorsClicked()
		{
			controls.RunActorsButton.gameObject.SetActive(true);
			controls.StopActorsButton.gameObject.SetActive(false);

			facialStream.StopStreaming();
		}

		void OnAddInKeyClicked()
		{
			FindAnyObjectByType<TimelinePanel>()
			   .AddKeyframe(KeyType.In,
			                playback.Range.CurrentFrame);
		}

		void OnAddOutKeyClicked()
		{
			FindAnyObjectByType<TimelinePanel>()
			   .AddKeyframe(KeyType.Out,
			                playback.Range.CurrentFrame);
		}

		/// <summary>
		/// Acts only when no recording state is active, which makes it the counterpart of
		/// OnLivePanelsToggleRequested.
		/// </summary>
		void OnVideoPanelsToggleRequested(PointerEventData eventData)
		{
			if (recording.State != Recording.RecordingState.None)
			{
				return;
			}

			ToggleVideoPanels(videoPanelsHidden,
			                  null);
		}

		/// <summary>
		/// Mirrors ToggleLivePanels for loaded video panels, and also pauses playback when any
		/// panel is loaded. The final SeekTo to the current time runs even when no panel is loaded,
		/// so the current position is applied again after the visibility change.
		/// </summary>
		void ToggleVideoPanels(bool show, VideoPanel source)
		{
			if (recording.State != Recording.RecordingState.None)
			{
				return;
			}

			var loadedCount = 0;

			foreach (var videoPanel in videoPanels)
			{
				if (videoPanel.IsLoaded)
				{
					loadedCount++;

					if (videoPanel != source)
					{
						videoPanel.gameObject.SetActive(show);
					}
				}
			}

			if (loadedCount != 0)
			{
				if (playback.IsPlaying)
				{
					playback.Pause();
				}

				if (source != null)
				{
					cameraController.gameObject.SetActive(show);
				}
				else
				{
					videoPanelsHidden = !videoPanelsHidden;
				}

				grid.Refresh();
			}

			playback.SeekTo(playback.CurrentTime);
		}

		/// <summary>
		/// Unbinds every live panel and releases the previous preview slot first. It stops there
		/// when no recording state is active, or while playing in any state other than Recording2.
		/// Otherwise it binds the one panel to the chosen in-use slot.
		/// </summary>
		void RefreshLivePanels()
		{
			foreach (var livePanel in livePanels)
			{
				if (livePanel.IsBound)
				{
					livePanel.Unbind();
					livePanel.SelectionChanged.RemoveListener(ToggleLivePanels);
				}
			}

			if (previewSlot != null)
			{
				previewSlot.Previewing = false;
			}

			previewSlot = null;

			if (recording.State == Recording.RecordingState.None)
			{
				return;
			}

			if (playback.IsPlaying &&
			    recording.State != Recording.RecordingState.Recording2)
			{
				return;
			}

			cameraController.gameObject.SetActive(true);
			livePanelsHidden = false;

			// When several slots are in use, previewSlot ends as the last one. Only that slot gets
			// Previewing set and is shown, and only it is cleared on the next
			// refresh.
			foreach (var slot in recording.Cameras)
			{
				if (slot.InUse)
				{
					previewSlot = slot;
				}
			}

			if (previewSlot != null)
			{
				previewSlot.Previewing = true;

				// Creates a panel only when the list is empty, under the grid so it takes part in
				// the grid layout.
				while (livePanels.Count < 1)
				{
					var livePanel = Instantiate(liveVideoPanelPrefab,
					                            grid.transform);

					livePanel.Initialize(grid);

					livePanel.enabled = true;
					livePanels.Add(livePanel);
				}

				var firstPanel = livePanels[0];
				firstPanel.Bind(previewSlot);
				firstPanel.SelectionChanged.AddListener(ToggleLivePanels);
			}

			grid.Refresh();
		}

		void OnCanRecordChanged()
		{
			// When recording is not allowed the NewTake button is hidden; otherwise it shows only
			// while the recording is Idle.
			if (!(bool)AppEvents.CanRecord)
			{
				controls.NewTakeButton
				   .gameObject.SetActive(false);

				return;
			}

			controls.NewTakeButton.gameObject.SetActive(recording.State ==
			                                            Recording.RecordingState.Idle);
		}

		void UpdateTimeSlider()
		{
			// A zero or negative duration pins the slider to 0 and avoids dividing by it. With
			// CurrentTime 3 and Duration 12, the slider is set to 0.25.
			if (playback.Range.Duration <= 0)
			{
				sliderEventsEnabled = false;
				controls.TimeSlider.value = 0;
				sliderEventsEnabled = true;
			}
			else
			{
				sliderEventsEnabled = false;

				controls.TimeSlider
				   .value = playback.CurrentTime / playback.Range.Duration;

				sliderEventsEnabled = true;
			}
		}

		/// <summary>
		/// For each loaded panel, the marker pose is shown at the time inside the selected clip:
		/// with CurrentTime 10 and a clip starting at 4, that is 6. Nothing happens when there is
		/// no selection or it has no target.
		/// </summary>
		void OnPoseMarkerChanged()
		{
			foreach (var videoPanel in videoPanels)
			{
				if (videoPanel.IsLoaded)
				{
					var selection = playback.GetSelection();

					if (selection.HasValue && selection.Value.Target != null)
					{
						var clipIndex = selection.Value.Target.ClipIndex;

						videoPanel.ShowMarkerPose(playback.Timeline,
						                          playback.CurrentTime -
						                          playback.Timeline.GetClipStart(clipIndex));
					}
				}
			}
		}

		/// <summary>
		/// neededCount is 1 when the selection has a source node and 0 otherwise. Loaded panels are
		/// unbound only when there are more of them than needed, so one loaded panel with one
		/// needed is kept and updated in place. forceFrame picks SetPlaybackFrame over
		/// SetPlaybackPosition.
		/// </summary>
		void RefreshVideoPanels(bool forceFrame)
		{
			var selection = playback.GetSelection();
			ClipNode node = selection.HasValue ? selection.Value.Target.Track.Source.Node : null;

			var neededCount = node == null ? 0 : 1;
			var loadedCount = 0;

			foreach (var videoPanel in videoPanels)
			{
				if (videoPanel.IsLoaded)
				{
					loadedCount++;
				}
			}

			if (loadedCount > neededCount)
			{
				cameraController.gameObject.SetActive(true);
				videoPanelsHidden = false;

				foreach (var videoPanel in videoPanels)
				{
					if (videoPanel.IsLoaded)
					{
						videoPanel.Unbind();
						videoPanel.SelectionChanged
						  .RemoveListener(ToggleVideoPanels);
					}
				}
			}

			if (selection.HasValue)
			{
				var target = selection.Value.Target;
				var timeOffset = selection.Value.TimeOffset;

				if (neededCount != 0)
				{
					while (videoPanels.Count < neededCount)
					{
						var newPanel = Instantiate(videoPanelPrefab,
						                           videoPanelParent);

						newPanel.Initialize(project,
						                    grid,
						                    null);

						newPanel.enabled = true;
						videoPanels.Add(newPanel);
					}

					// Reference equality, so a distinct but equivalent target object still counts
					// as a change and reloads settings.
					var targetChanged = !ReferenceEquals(currentTarget, target);

					if (targetChanged)
					{
						currentTarget = target;
					}

					for (var index = 0; index < neededCount; index++)
					{
						var videoPanel = videoPanels[index];
						var group = target.Group;

						// A panel is paused while the target's group is inactive and resumed once
						// it is active again. With no group, its pause state is left as it is.
						if (group != null && !group.IsActive &&
						    !videoPanel.IsPlaybackPaused)
						{
							videoPanel.SetPaused(true);
						}

						group = target.Group;

						if (group != null && group.IsActive &&
						    videoPanel.IsPlaybackPaused)
						{
							videoPanel.SetPaused(false);
						}

						// On a new target, a loaded panel is unbound before new settings are
						// shown; an unloaded one gets its toggle listener here instead.
						if (targetChanged)
						{
							if (videoPanel.IsLoaded)
							{
								videoPanel.Unbind();
							}
							else
							{
								videoPanel.SelectionChanged.AddListener(ToggleVideoPanels);
							}

							videoPanel.ShowSettings(node, target.Track.Source.Settings);
						}

						if (videoPanel.IsLoaded)
						{
							// A forced refresh or a new target needs an exact frame, while steady
							// playback only advances the position.
							if (forceFrame)
							{
								videoPanel.SetPlaybackFrame(playback.Timeline,
								                            target.Track.Source.Node,
								                            timeOffset);
							}
							else if (targetChanged)
							{
								videoPanel.SetPlaybackFrame(playback.Timeline,
								                            target.Track.Source.Node,
								                            timeOffset);
							}
							else
							{
								videoPanel.SetPlaybackPosition(playback.Timeline,
								                               target.Track.Source.Node,
								                               timeOffset);
							}
						}
						else
						{
							// A panel still not loaded gets settings, a frame and a toggle
							// listener, so a later click on it can toggle the grid.
							videoPanel.ShowSettings(node, target.Track.Source.Settings);
							videoPanel.SetPlaybackFrame(playback.Timeline,
							                            target.Track.Source.Node,
							                            timeOffset);

							videoPanel.SelectionChanged.AddListener(ToggleVideoPanels);
						}
					}
				}
			}

			// Runs on every call, even with no selection, so the layout follows any panels unbound
			// above.
			grid.Refresh();
		}
	}
}
