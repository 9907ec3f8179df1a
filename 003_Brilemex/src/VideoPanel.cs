/*
 * Shows one video clip inside a UI panel, renders it into a RawImage, and lets the user rotate,
 * mirror, pause, clone and save it. Initialize stores the project, grid and optional take.
 * ShowSettings then loads the clip: it takes a player from the pool, wraps it in a
 * PlaybackController and wires its buffering to the take timeline or the video timeline. Unbind
 * undoes this with the same timeline choice. While loaded, the timeline drives SetPlaybackFrame,
 * SetPlaybackPosition and SetPaused. The buttons rewrite CurrentSettings.VideoTransformation,
 * re-apply rotation, scale and aspect fitting, and mark the video timeline dirty.
 */
using System;
using System.Collections;
using System.IO;
using JetBrains.Annotations;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Brilemex
{
    #nullable enable

    /// <summary>
    /// Drag events are accepted here only so they can be forwarded to the matching take panel.
    /// </summary>
    public sealed class VideoPanel: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private AspectRatioFitter _aspectRatioFitter = null!;

        [SerializeField]
        private Image _playIcon = null!;
        
        [SerializeField]
        private Image _pauseIcon = null!;

        [SerializeField]
        private CameraParametersPanel _cameraParametersPanel = null!;

        [SerializeField]
        private GameObject _editModeContainer = null!;

        [SerializeField]
        private GameObject _saveVideoFlyout = null!;

        [SerializeField]
        private ImageAldatiaPoseVisualization _poseVisualization = null!;

        [SerializeField] 
        private ButtonDoubleClickListener _doubleClickListener = null!;

        [SerializeField] private Button _rotRightButton = null!;

        [SerializeField]
        private RawImage _videoImage = null!;

        [SerializeField] private Button _cloneSettingsButton = null!;
        
        [SerializeField] private Button _rotLeftButton = null!;
        
        [SerializeField] private Button _saveVideoButton = null!;
        
        [SerializeField] private Button _mirrorButton = null!;
        
        [SerializeField] private TMP_Text _videoLabel = null!;

        [SerializeField]
        private OnHoverPrefabTooltip _videoLocationErrorTooltip = null!;

        [SerializeField] 
        private GameObject _modelContainer = null!;

        [SerializeField]
        private OnHoverPrefabTooltip _missingFileWarning = null!;

        /// <summary>
        /// Set by Initialize; LoadVideo, the transform buttons and cloning all read it, so
        /// Initialize must run before any of them.
        /// </summary>
        private CurrentProject _currentProject = null!;

        /// <summary>
        /// Flipped on every double-click; SelectionChanged receives the value from before the flip.
        /// </summary>
        private bool _expanded;

        /// <summary>
        /// Set by Initialize and subscribed to in OnEnable, so Initialize has to run before the
        /// panel is first enabled.
        /// </summary>
        private GridLayoutAutoExpand _gridLayoutAutoExpand = null!;

        /// <summary>
        /// Assigned on each load and read by ShowMarkerPose to decide whether a timeline frame
        /// belongs to this clip.
        /// </summary>
        private VideoLoadContext _loadContext = null!;

        [SerializeField]
        [CanBeNull]
        private TakeListItem? _currentVideo;

        /// <summary>
        /// Exists only while a clip whose file was found is loaded; methods that drive playback
        /// return early when it is null.
        /// </summary>
        [CanBeNull]
        private PlaybackController? _playbackController;
        
        /// <summary>
        /// [expanded, this]
        /// </summary>
        public UnityEvent<bool, VideoPanel> SelectionChanged { get; } = new();

        /// <summary>
        /// True if a video is loaded in this panel, and the panel is active.
        /// </summary>
        public bool IsLoadedAndActive => IsLoaded && gameObject.activeInHierarchy;

        /// <summary>
        /// Reports paused when no controller exists, so an unloaded panel never counts as playing.
        /// </summary>
        public bool IsPlaybackPaused => _playbackController == null || _playbackController.Paused;

        /// <summary>
        /// Replaced on each load and by SetPlaybackFrame; the rotate and mirror methods edit its
        /// VideoTransformation in place.
        /// </summary>
        public ClipNode CurrentSettings { get; private set; } = null!;
        
        public bool IsLoaded { get; private set; }

        [CanBeNull]
        public TakeListItem? CurrentVideo
        {
            get => _currentVideo;
            // Keeps the camera parameters panel showing the same take as this panel whenever the
            // take changes.
            set
            {
                _currentVideo = value;

                _cameraParametersPanel.CameraParameters = _currentVideo;
            }
        }

        public VideoPlayer VideoPlayer { get; private set; } = null!;

        /// <summary>
        /// Whether a take is bound decides which timeline's buffering events the panel uses.
        /// </summary>
        private bool HasVideo => CurrentVideo != null;

        /// <summary>
        /// Searched again on every access: finds the TakesPanel even when it is inactive and
        /// returns its first child TakePanel whose Take is the current video, or null if none
        /// matches.
        /// </summary>
        [CanBeNull]
        private TakePanel? TakePanelToShow =>
            Array.Find(FindAnyObjectByType<TakesPanel>(FindObjectsInactive.Include)!.GetComponentsInChildren<TakePanel>(),
                       pnl => pnl.Take == CurrentVideo);

        /// <summary>
        /// With a take bound, buffering is tied to the take timeline, otherwise to the video
        /// timeline. Unbind makes the same choice, so CurrentVideo should not change between the
        /// two calls or the listeners would be removed from the wrong events.
        /// </summary>
        public void ShowSettings([NotNull] ClipNode settings, [NotNull] VideoLoadContext context)
        {
            if (HasVideo)
            {
                LoadVideo(settings,
                          _currentProject.TakeTimeline.BufferingStarted,
                          _currentProject.TakeTimeline.BufferingFinished,
                          _currentProject.TakeTimeline.OnVideoBufferingBegan,
                          _currentProject.TakeTimeline.OnVideoBufferingFinished,
                          _currentProject.TakeTimeline.OnVideoBufferingCancelled,
                          context);
                // Returning here keeps the video timeline from being wired as well.
                return;
            }

            LoadVideo(settings,
                      _currentProject.VideoTimeline.BufferingStarted,
                      _currentProject.VideoTimeline.BufferingFinished,
                      _currentProject.VideoTimeline.OnVideoBufferingBegan,
                      _currentProject.VideoTimeline.OnVideoBufferingFinished,
                      _currentProject.VideoTimeline.OnVideoBufferingCancelled,
                      context);
        }

        /// <summary>
        /// Mirrors ShowSettings: it picks the same timeline from HasVideo so that the listeners
        /// added during loading are the ones removed.
        /// </summary>
        public void Unbind()
        {
            if (HasVideo)
            {
                ReleaseVideo(_currentProject.TakeTimeline.BufferingStarted,
                             _currentProject.TakeTimeline.BufferingFinished,
                             _currentProject.TakeTimeline.OnVideoBufferingBegan,
                             _currentProject.TakeTimeline.OnVideoBufferingFinished,
                             _currentProject.TakeTimeline.OnVideoBufferingCancelled);
                return;
            }

            ReleaseVideo(_currentProject.VideoTimeline.BufferingStarted,
                         _currentProject.VideoTimeline.BufferingFinished,
                         _currentProject.VideoTimeline.OnVideoBufferingBegan,
                         _currentProject.VideoTimeline.OnVideoBufferingFinished,
                         _currentProject.VideoTimeline.OnVideoBufferingCancelled);
        }
        
        public void Initialize(CurrentProject currentProject, 
                               GridLayoutAutoExpand gridLayoutAutoExpand,
                               [CanBeNull] TakeListItem? take)
        {
            _currentProject = currentProject;
            CurrentVideo = take;
            _gridLayoutAutoExpand = gridLayoutAutoExpand;
            
            // Edit controls are shown only when a take is bound.
            _editModeContainer.SetActive(HasVideo);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Only left-button drags are forwarded, so dragging the video moves the take panel
            // like dragging that panel itself; with no matching panel nothing happens.
            if (eventData.button == PointerEventData.InputButton.Left) TakePanelToShow?.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) TakePanelToShow?.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) TakePanelToShow?.OnEndDrag(eventData);
        }
        
        public void RotateCounterClockwise()
        {
            // Handled as a lookup table over the eight transformation states. Counter-clockwise steps
            // the quarter-turn state back, for example None becomes Rotate270 and Rotate90 becomes
            // None, while FlipX is kept. Any other enum value throws.
            VideoTransformation newVideoTransformation = CurrentSettings.VideoTransformation switch
            {
                VideoTransformation.None           => VideoTransformation.Rotate270,
                VideoTransformation.FlipX          => VideoTransformation.Rotate270FlipX,
                VideoTransformation.Rotate180FlipX => VideoTransformation.Rotate90FlipX,
                VideoTransformation.Rotate180      => VideoTransformation.Rotate90,
                VideoTransformation.Rotate90       => VideoTransformation.None,
                VideoTransformation.Rotate90FlipX  => VideoTransformation.FlipX,
                VideoTransformation.Rotate270FlipX => VideoTransformation.Rotate180FlipX,
                VideoTransformation.Rotate270      => VideoTransformation.Rotate180,
                _                                  => throw new SessionDisposedException()
            };

            // The setting is stored first because SetVideoTransformation only applies visuals and
            // does not persist anything.
            CurrentSettings.VideoTransformation = newVideoTransformation;
            SetVideoTransformation(CurrentSettings.VideoTransformation);
            // Rotation edits are flagged on the video timeline so the change counts as unsaved.
            _currentProject.VideoTimeline.SetDirty(true);
        }

        /// <summary>
        /// Mirror image of RotateCounterClockwise: applying one after the other returns to the
        /// starting state, e.g. Rotate90FlipX becomes Rotate180FlipX and then back to
        /// Rotate90FlipX.
        /// </summary>
        public void RotateClockwise()
        {
            // Clockwise steps the quarter-turn state. For example, None becomes Rotate90,
            // Rotate90 becomes Rotate180, and Rotate270 returns to None, while FlipX is kept.
            VideoTransformation newVideoTransformation = CurrentSettings.VideoTransformation switch
            {
                VideoTransformation.None           => VideoTransformation.Rotate90,
                VideoTransformation.FlipX          => VideoTransformation.Rotate90FlipX,
                VideoTransformation.Rotate180FlipX => VideoTransformation.Rotate270FlipX,
                VideoTransformation.Rotate180      => VideoTransformation.Rotate270,
                VideoTransformation.Rotate90       => VideoTransformation.Rotate180,
                VideoTransformation.Rotate90FlipX  => VideoTransformation.Rotate180FlipX,
                VideoTransformation.Rotate270FlipX => VideoTransformation.FlipX,
                VideoTransformation.Rotate270      => VideoTransformation.None,
                _                                  => throw new SessionDisposedException()
            };

            CurrentSettings.VideoTransformation = newVideoTransformation;
            SetVideoTransformation(CurrentSettings.VideoTransformation);
            _currentProject.VideoTimeline.SetDirty(true);
        }

        /// <summary>
        /// Moves playback to a time without replacing CurrentSettings, unlike SetPlaybackFrame, and
        /// then refreshes the pose overlay for that time.
        /// </summary>
        public void SetPlaybackPosition([NotNull] PlaybackClock clock, 
                                        ClipNode settings, 
                                        float time)
        {
            if (_playbackController == null) return;
            
            _playbackController.SetPosition(settings, time);
            ShowMarkerPose(clock, time);
        }

        /// <summary>
        /// The timeline clock first checks whether the frame at this time belongs to this clip's
        /// load context. If it does, the clip's own frame-data clock picks the pose, since the two
        /// clocks may number frames differently. The pose is drawn with the current transformation
        /// so it lines up with the rotated or mirrored video; in every other case the overlay is
        /// hidden.
        /// </summary>
        public void ShowMarkerPose([NotNull] PlaybackClock clock, float time)
        {
            if (_loadContext.Contains(clock.GetFrame(time)))
            {
                ClipNode? settings = CurrentSettings;

                if (settings != null)
                {
                    VideoFrameData? frameData = settings.FrameData;

                    if (frameData != null)
                    {
                        _poseVisualization.Show((MarkerPoseData)frameData.GetPose(frameData.Clock.GetFrame(time)),
                                                CurrentSettings.VideoTransformation);
                        return;
                    }
                }
            }

            _poseVisualization.Hide();
        }

        /// <summary>
        /// CurrentSettings is updated even when no controller exists, so later transforms and pose
        /// lookups use these settings.
        /// </summary>
        public void SetPlaybackFrame([NotNull] PlaybackClock clock, ClipNode settings, float time)
        {
            if (CurrentSettings != settings)
            {
                CurrentSettings = settings;
            }

            if (_playbackController == null) return;

            _playbackController.SetFrame(settings, time);
            ShowMarkerPose(clock, time);
        }

        /// <summary>
        /// Without a controller the icons keep their last state. When paused, the play icon is
        /// shown and the pause icon hidden, so the visible icon is the action a click would take.
        /// </summary>
        public void SetPaused(bool paused)
        {
            if (_playbackController == null) return;

            _playbackController.Paused = paused;
            _pauseIcon.gameObject.SetActive(!paused);
            _playIcon.gameObject.SetActive(paused);
        }
        
        /// <summary>
        /// Mirroring is its own inverse, e.g. Rotate90 becomes Rotate270FlipX and that becomes
        /// Rotate90 again. A quarter turn changes to the opposite quarter turn because a horizontal
        /// flip of a rotated image equals the reverse rotation plus a flip.
        /// </summary>
        public void ToggleMirror()
        {
            // Toggles the horizontal mirroring of the current transformation.
            CurrentSettings.VideoTransformation = CurrentSettings.VideoTransformation switch
            {
                VideoTransformation.None           => VideoTransformation.FlipX,
                VideoTransformation.FlipX          => VideoTransformation.None,
                VideoTransformation.Rotate180FlipX => VideoTransformation.Rotate180,
                VideoTransformation.Rotate180      => VideoTransformation.Rotate180FlipX,
                VideoTransformation.Rotate90       => VideoTransformation.Rotate270FlipX,
                VideoTransformation.Rotate90FlipX  => VideoTransformation.Rotate270,
                VideoTransformation.Rotate270FlipX => VideoTransformation.Rotate90,
                VideoTransformation.Rotate270      => VideoTransformation.Rotate90FlipX,
                _                                  => throw new SessionDisposedException()
            };
            SetVideoTransformation(CurrentSettings.VideoTransformation);
            _currentProject.VideoTimeline.SetDirty(true);
        }

        /// <summary>
        /// The caller passes a matching set of timeline events and callbacks; ReleaseVideo must
        /// later get the same set to unhook them.
        /// </summary>
        private void LoadVideo(ClipNode settings, UnityEvent bufferingStarted, 
                               UnityEvent bufferingFinished,
                               Action onBufferingBegan, 
                               Action onBufferingFinished, 
                               Action onBufferingCancelled, [NotNull] VideoLoadContext context)
        {
            // The model area is synced here as well as in OnEnable, because loading happens on an
            // object that may already be enabled.
            _modelContainer.SetActive((bool)ModelRegistry.HasModel);
            CurrentSettings = settings;
            _loadContext = context;

            // A missing file still counts as loaded and the panel is shown with an empty image and
            // a path message. No player is acquired in this branch, and the clone-settings button
            // stays visible.
            if (!File.Exists(CurrentSettings.FullVideoPathInVideoFolder))
            {
                _videoImage.texture = null;
                _videoLabel.text = "File not found - " + CurrentSettings.FullVideoPathInVideoFolder;
                _videoLocationErrorTooltip.tooltipText = "File not found - " + CurrentSettings.FullVideoPathInVideoFolder;
                IsLoaded = true;
                gameObject.SetActive(true);
                UpdateMissingFileWarning();
                _cloneSettingsButton.gameObject.SetActive(true);
                return;
            }

            // The pooled player brings its own target RenderTexture, which is resized below to
            // this clip's dimensions.
            VideoPlayer = VideoPlayerPool.Instance.AcquirePlayer();
            _playbackController = new PlaybackController(VideoPlayer);

            // Timeline buffering is forwarded to the controller, and the controller's own
            // buffering events are reported back to the timeline. ReleaseVideo removes each of
            // these five links.
            bufferingStarted.AddListener(_playbackController.BeginExternalBuffering);
            bufferingFinished.AddListener(_playbackController.EndExternalBuffering);
            _playbackController.BufferingBegan += onBufferingBegan;
            _playbackController.BufferingFinished += onBufferingFinished;
            _playbackController.BufferingCancelled += onBufferingCancelled;

            RenderTexture texture = VideoPlayer.targetTexture;

            // Unity cannot resize a RenderTexture while it is created, so it is released, resized
            // and created again, but only when the size differs, e.g. a pooled 1280x720 texture
            // reused for a 1920x1080 clip.
            if (texture.width != CurrentSettings.VideoWidth 
             || texture.height != CurrentSettings.VideoHeight)
            {
                texture.Release();
                texture.width = CurrentSettings.VideoWidth;
                texture.height = CurrentSettings.VideoHeight;
                texture.Create();
            }

            _videoImage.texture = texture;
            
            _videoLabel.text = Path.GetFileName(CurrentSettings.FullVideoPathInVideoFolder);
            _videoLocationErrorTooltip.tooltipText = Path.GetFileName(CurrentSettings.FullVideoPathInVideoFolder);

            IsLoaded = true;
            gameObject.SetActive(true);

            _cloneSettingsButton.gameObject.SetActive(false);
            // Applies the stored paused state so the controller and the play/pause icons agree
            // with the settings.
            SetPaused(CurrentSettings.Paused);

            // The float cast avoids integer division: 1920/1080 gives 1.777 rather than 1. A
            // height of zero gives infinity instead of an exception.
            _aspectRatioFitter.aspectRatio = (float)CurrentSettings.VideoWidth / CurrentSettings.VideoHeight;
            // The transformation is applied one frame later through the coroutine rather than
            // right away.
            OnContainerDimensionsChanged();
            
            UpdateMissingFileWarning();
        }

        private void OnContainerDimensionsChanged()
        {
            // Also the listener for grid resizes, so each change of container size refits the
            // rotated video on the following frame.
            StartCoroutine(ApplyVideoTransformationNextFrame());
        }
        
        // This function is a coroutine because of flickering: changing the scale of the UI alongside the rotation,
        // as well as changing its width/height, in the same frame, apparently it causes the UI to render colliding
        // with the background for that frame, before the background update coroutine gets executed.
        // Doing this in a coroutine prevents or reduces the flicker.
        private IEnumerator ApplyVideoTransformationNextFrame()
        {
            yield return null;

            SetVideoTransformation(CurrentSettings.VideoTransformation);
        }


        /// <summary>
        /// Rotation is only ever 0 or -90 degrees around Z; the other states come from scaling. A
        /// scale of (-1,-1) flips both axes, which equals a half turn, so Rotate180 has no
        /// rotation, and Rotate270 is -90 degrees plus that half turn. A scale of (1,-1) is a half
        /// turn combined with a horizontal mirror, which gives the FlipX variants of 180 and 270.
        /// Any value outside the eight cases throws.
        /// </summary>
        private void SetVideoTransformation(VideoTransformation videoTransformation)
        {
            Quaternion quaternion = videoTransformation switch
            {
                VideoTransformation.None           => Quaternion.Euler(0f, 0f, 0f),
                VideoTransformation.FlipX          => Quaternion.Euler(0f, 0f, 0f),
                VideoTransformation.Rotate180FlipX => Quaternion.Euler(0f, 0f, 0f),
                VideoTransformation.Rotate180      => Quaternion.Euler(0f, 0f, 0f),
                VideoTransformation.Rotate90       => Quaternion.Euler(0f, 0f, -90f),
                VideoTransformation.Rotate90FlipX  => Quaternion.Euler(0f, 0f, -90f),
                VideoTransformation.Rotate270FlipX => Quaternion.Euler(0f, 0f, -90f),
                VideoTransformation.Rotate270      => Quaternion.Euler(0f, 0f, -90f),
                _                                  => throw new SessionDisposedException()
            };

            _videoImage.rectTransform.localRotation = quaternion;

            _videoImage.transform.localScale = videoTransformation switch
            {
                VideoTransformation.None           => new Vector3(1, 1, 1),
                VideoTransformation.FlipX          => new Vector3(-1, 1, 1),
                VideoTransformation.Rotate180FlipX => new Vector3(1, -1, 1),
                VideoTransformation.Rotate180      => new Vector3(-1, -1, 1),
                VideoTransformation.Rotate90       => new Vector3(1, 1, 1),
                VideoTransformation.Rotate90FlipX  => new Vector3(-1, 1, 1),
                VideoTransformation.Rotate270FlipX => new Vector3(1, -1, 1),
                VideoTransformation.Rotate270      => new Vector3(-1, -1, 1),
                _                                  => throw new SessionDisposedException()
            };

            // Unrotated and half-turned states keep the video's own orientation, so the fitter
            // just fits it inside the parent.
            switch (videoTransformation)
            {
                case VideoTransformation.None:
                case VideoTransformation.FlipX:
                case VideoTransformation.Rotate180FlipX:
                case VideoTransformation.Rotate180:
                {
                    _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                    break;
                }

                default:
                {
                    // When rotating the video 90 degrees, when the parent panel has increased height, the video 
                    // actually becomes too small in the direction that was perpendicular to the panel's width.
                    RectTransform rectTransform = _videoImage.transform.parent.GetComponent<RectTransform>();

                    // A quarter turn swaps the on-screen axes, so the image's width is sized to
                    // the parent's height. For a 400x300 parent the image width becomes 300, which
                    // shows as 300 tall after the turn.
                    if (rectTransform.rect.height < rectTransform.rect.width)
                    {
                        _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
                        
                        _videoImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.height);
                    }
                    else
                    {
                        // In a tall parent the image height is sized to the parent width and the
                        // fitter derives the width from the aspect ratio, which becomes the
                        // on-screen height.
                        _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
                        
                        _videoImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rectTransform.rect.width);

                        // If the derived width would overflow the parent's height, width takes
                        // control instead. For example, a 16:9 clip in a 300x400 parent gets
                        // height 300 and width 533, which is above 400, so the width is set to
                        // 400.
                        if (_videoImage.rectTransform.rect.width > rectTransform.rect.height)
                        {
                            _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
                            _videoImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rectTransform.rect.height);
                        }
                    }

                    break;
                }
            }
        }
        
        /// <summary>
        /// Button and double-click handlers are hooked once per instance, while the events that
        /// depend on enablement are handled in OnEnable and OnDisable.
        /// </summary>
        private void Awake()
        {
            _doubleClickListener.OnDoubleClick.AddListener(OnVideoDoubleClick);
            _mirrorButton.onClick.AddListener(ToggleMirror);
            _rotLeftButton.onClick.AddListener(RotateCounterClockwise);
            _rotRightButton.onClick.AddListener(RotateClockwise);
            _cloneSettingsButton.onClick.AddListener(OnCLoneSettingsButtonPointerClick);
            _saveVideoButton.onClick.AddListener(OnSaveVideoButtonPointerClick);
        }

        /// <summary>
        /// The controller is disposed and unhooked from the same events and delegates passed at
        /// load time, then dropped so later playback calls return early. The player is disabled and
        /// cleared, and the panel is marked unloaded and hidden.
        /// </summary>
        private void ReleaseVideo(UnityEvent bufferingStarted, UnityEvent bufferingFinished, Action onBufferingBegan, Action onBufferingFinished, 
                                  Action onBufferingCancelled)
        {
            if (_playbackController != null)
            {
                _playbackController.Dispose();

                bufferingStarted.RemoveListener(_playbackController.BeginExternalBuffering);
                bufferingFinished.RemoveListener(_playbackController.EndExternalBuffering);
                _playbackController.BufferingBegan -= onBufferingBegan;
                _playbackController.BufferingFinished -= onBufferingFinished;
                _playbackController.BufferingCancelled -= onBufferingCancelled;
                _playbackController = null;
            }

            if (VideoPlayer != null)
            {
                VideoPlayer.enabled = false;
                VideoPlayer = null!;
            }

            IsLoaded = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Subscriptions are tied to enablement because ReleaseVideo and LoadVideo turn the whole
        /// object off and on.
        /// </summary>
        private void OnDisable()
        {
            _gridLayoutAutoExpand.OnPhysicalContainerDimensionsChanged.RemoveListener(OnContainerDimensionsChanged);
            ModelRegistry.HasModel.Changed -= OnHasModelChanged;
        }

        private void OnEnable()
        {
            _gridLayoutAutoExpand.OnPhysicalContainerDimensionsChanged.AddListener(OnContainerDimensionsChanged);
            ModelRegistry.HasModel.Changed += OnHasModelChanged;
            // Called once on enable so the model area matches the registry without waiting for a
            // change event.
            OnHasModelChanged();
        }

        private void OnCLoneSettingsButtonPointerClick()
        {
            // Hands the current settings to the project to copy; this button is visible only in
            // the missing-file state and after a load with no take bound.
            _currentProject.CloneVideoSettings(CurrentSettings);
        }
        
        private void OnHasModelChanged()
        {
            _modelContainer.SetActive((bool)ModelRegistry.HasModel);
        }

        /// <summary>
        /// Checks the file again on its own, so it can be called apart from the load path; it shows
        /// a relink hint when the file is missing and hides it otherwise.
        /// </summary>
        private void UpdateMissingFileWarning()
        {
            if (!File.Exists(CurrentSettings.FullVideoPathInVideoFolder))
            {
                _missingFileWarning.gameObject.SetActive(true);
                _missingFileWarning.tooltipText = "Video file not found! Relink from this video's Take settings.";
                return;
            }

            _missingFileWarning.gameObject.SetActive(false);
        }

        /// <summary>
        /// The event gets the state from before the toggle, so the first double-click sends false,
        /// the second sends true.
        /// </summary>
        private void OnVideoDoubleClick()
        {
            SelectionChanged.Invoke(_expanded, this);
            _expanded = !_expanded;
        }

        private void OnSaveVideoButtonPointerClick()
        {
            // The corners are filled through ref arguments, so they start as defaults.
            Vector3 bottomLeft = default, topLeft = default, topRight = default, bottomRight = default;
            RectTransformExtensions.GetWorldCorners((RectTransform)_editModeContainer.transform, ref bottomLeft, ref topLeft, ref topRight, ref bottomRight);
            // The button stays disabled until the flyout's close callback runs, which stops a
            // second flyout from opening on top of the first.
            _saveVideoButton.enabled = false;
            // The flyout is anchored at the bottom-right world corner of the edit controls.
            FlyoutContainer.Show(_saveVideoFlyout, (Vector2)bottomRight, true, OnSaveVideoFlyoutClosed);
        }

        private void OnSaveVideoFlyoutClosed()
        {
            _saveVideoButton.enabled = true;
        }
    }
}
