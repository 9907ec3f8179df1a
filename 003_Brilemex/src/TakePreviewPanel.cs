/*
 * Drives the take preview area. Awake finds the TakePlayback and CurrentProject objects, and Start
 * wires up the calibrator, the name field and two top-level Reactions. GetTakePreview returns null
 * when no take is selected. Otherwise it creates nested Reactions that build the video preview and
 * reference dropdown, copy the take name into the field, toggle the calibration panel, and attach
 * the transport controls and camera preview, and it returns a callback that disposes them. Button
 * listeners are paired between OnEnable and OnDisable, and m_previewOptions is filled by
 * SetPreviewVideo and indexed by OnReferenceTakeSelected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Brilemex.Panels;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TakePreviewPanel : MonoBehaviour
    {
        /// <summary>
        /// Top-level Reactions created in Start and disposed in OnDestroy.
        /// </summary>
        private readonly List<Reaction> m_effects = new List<Reaction>();
        /// <summary>
        /// Runs parallel to the dropdown labels, so dropdown index i maps to m_previewOptions[i].
        /// Entry 0 is always the selected take itself.
        /// </summary>
        private readonly List<PlayableTake> m_previewOptions = new List<PlayableTake>();
        
        [SerializeField] private CalibrationPanel calibrationPanel;
        [SerializeField] private GridLayoutAutoExpand takeListPane;
        [FormerlySerializedAs("takeInfoPane")]
        [SerializeField] private TakeInfoPanel takeInfo;
        [SerializeField] private TMP_InputField tfLine;
        [SerializeField] private Transform videoPreviewContainer;
        [SerializeField] private UnityLikeCamera stupidCamera;
        

        /// <summary>
        /// Starts false. IsPreviewExpanded reads and writes this cell's Value.
        /// </summary>
        private readonly StateCell<bool> m_takePreviewExpanded = new StateCell<bool>(false, null, "TakePreviewExpanded");

        public bool IsPreviewExpanded { get => m_takePreviewExpanded.Value; set => m_takePreviewExpanded.Value = value; }

        private CurrentProject m_project;
        private TakePlayback m_takePlayback;

        private void Awake()
        {
            // FindObjectsInactive.Include lets inactive objects be found too. Both lookups run in
            // Awake so that Start and the Reactions can rely on them.
            m_takePlayback = FindAnyObjectByType<TakePlayback>(FindObjectsInactive.Include);
            m_project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        private void Start()
        {
            // The calibrator gets its data object before its click listener is added.
            takeInfo.Calibrator.Data = m_project.Mode.Cache;
            takeInfo.Calibrator.Clicked.AddListener(OnCalibrateRequested);

            tfLine.onSelect.AddListener(InputHandlers.OnSearchSelected);
            tfLine.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
            // Runs after NotifyClipNameChanged, because onEndEdit invokes listeners in the order
            // they were added.
            tfLine.onEndEdit.AddListener(SetLinePrediction);

            m_effects.Add(new Reaction(GetTakePreview, null, null));
            m_effects.Add(new Reaction(UpdateCalibrationFrame, null, null));
        }

        private static IPanelBuilder GetPreviewPanelBuilder()
        {
            // Builds a single white, non-wrapping caption. GetCameraPreviewPanels frames it at the
            // upper right over the camera view.
            return new VerticalStackBuilder(() => new IPanelBuilder[]
            {
                new TextPanel("Preview Render", 12, TextAlignmentOptions.Capline, TextWrappingModes.NoWrap, Color.white, false, null)
            }, TextAnchor.UpperCenter, 10f, null);
        }

        /// <summary>
        /// These listeners are added on each enable and removed on each disable, so each
        /// handler is registered once while the panel is enabled.
        /// </summary>
        private void OnEnable()
        {
            takeInfo.OptionSixButton.onClick.AddListener(ToggleVideoMuted);
            takeInfo.OptionTwoButton.onClick.AddListener(MirrorVideo);
            takeInfo.OptionFiveButton.onClick.AddListener(RotateVideo);
            takeInfo.Dropdown.onValueChanged.AddListener(OnReferenceTakeSelected);
            takeInfo.OptionThreeButton.onClick.AddListener(RevealTake);
        }

        private void OnDisable()
        {
            // RemoveListener matches by target and method, so passing the same method groups
            // removes exactly the listeners OnEnable added.
            takeInfo.OptionSixButton.onClick.RemoveListener(ToggleVideoMuted);
            takeInfo.OptionTwoButton.onClick.RemoveListener(MirrorVideo);
            takeInfo.OptionFiveButton.onClick.RemoveListener(RotateVideo);
            takeInfo.Dropdown.onValueChanged.RemoveListener(OnReferenceTakeSelected);
            takeInfo.OptionThreeButton.onClick.RemoveListener(RevealTake);
        }

        void OnDestroy()
        {
            foreach (var effect in m_effects)
                effect.Dispose();
            m_effects.Clear();
        }

        /// <summary>
        /// Closes the flyout before starting calibration of the selected take. The segmentation
        /// setting is cast to bool and passed through.
        /// </summary>
        private void OnCalibrateRequested()
        {
            FlyoutContainer.Hide();
            m_project.CalibrateVideo(m_project.ProjectData.SelectedTake, (bool)Settings.AskToRunSegmentation);
        }

        private void SetLinePrediction(string txt)
        {
            // Copies the edited text from the name field into the playback clip's name.
            m_takePlayback.Clip.Name = txt;
        }
        
        private Action GetTakePreview()
        {
            // Returning null means there is nothing to tear down when no take is selected.
            if (m_project.ProjectData.SelectedTake == null)
                return null;

            var subEffects = new List<Reaction>();
            subEffects.Add(new Reaction(SetPreviewVideo, null, null));
            subEffects.Add(new Reaction(() => tfLine.text = m_project.ProjectData.SelectedTake.Name, null, null));
            subEffects.Add(new Reaction(UpdateButtonStates, null, null));
            subEffects.Add(new Reaction(GetControlsCard, null, null));
            subEffects.Add(new Reaction(GetCameraPreview, null, null));
            // Disposing this callback tears down every nested Reaction, including the panels they
            // attached.
            return () =>
            {
                foreach (var effect in subEffects)
                    effect.Dispose();
            };
        }

        private Action SetPreviewVideo()
        {
            // A preview is built only when the video panel is visible and the selected take has a
            // video. In every other case the method returns null.
            if (m_project.ProjectData.IsTakeVideoPanelVisible)
            {
                var video = m_project.ProjectData.SelectedTake.AnimationBundle.Video;
                if (video != null)
                {
                    var videoPanelBuilder = VideoPreviewPanels.BuildVideoPreview(m_project, m_takePlayback, () => video, () => m_takePlayback.Clip);
                    // The cleanup returned below disposes the attached panel before its builder.
                    var videoPanel = videoPanelBuilder.Attach(videoPreviewContainer, 1);
                    
                    takeInfo.DetailsObject.SetActive(true);
                    // Both the option list and the dropdown are rebuilt from scratch so their
                    // indices stay aligned.
                    m_previewOptions.Clear();
                    takeInfo.Dropdown.ClearOptions();

                    var labels = new List<string>();
                    labels.Add("This take");
                    m_previewOptions.Add(m_project.ProjectData.SelectedTake);

                    var length = 0;
                    var selectedIndex = 0;
                    foreach (var take in m_project.ProjectData.Takes)
                    {
                        if (take == m_project.ProjectData.SelectedTake)
                            continue;

                        var other = take.AnimationBundle.Video;
                        // A take is offered as a calibration reference only if its video has some
                        // calibration status other than NotCalibrated and the same display width
                        // and height as the selected take's video.
                        if (other != null &&
                            other.CalibrationStatus != VideoCalibrationStatus.NotCalibrated &&
                            other.DisplayHeight == video.DisplayHeight &&
                            other.DisplayWidth == video.DisplayWidth)
                        {
                            labels.Add(take.Name);
                            m_previewOptions.Add(take);
                            length += 1;

                            if (take == m_project.ProjectData.SelectedTake.CalibrationReference)
                            {
                                // Example: takes A (selected), B and C, where B and C both qualify
                                // and C is A's reference. The labels become "This take", "B", "C",
                                // length reaches 2 at C, and selectedIndex is 2. If the reference
                                // does not qualify, the index stays 0.
                                selectedIndex = length;
                            }
                        }
                    }
                    
                    takeInfo.Dropdown.AddOptions(labels);
                    // Setting the value without notification keeps onValueChanged from firing, so
                    // restoring the current reference does not run OnReferenceTakeSelected or push
                    // an undo command.
                    takeInfo.Dropdown.SetValueWithoutNotify(selectedIndex);
                    
                    return () =>
                    {
                        videoPanel.Dispose();
                        videoPanelBuilder.Dispose();
                    };
                }
            }
            
            return null;
        }

        private void UpdateButtonStates()
        {
            var video = m_project.ProjectData.SelectedTake.CalibrationReference.AnimationBundle.Video;
            // The calibration panel is shown only when the reference take's video exists and is
            // still NotCalibrated.
            var shouldEnable = video != null && video.CalibrationStatus == VideoCalibrationStatus.NotCalibrated;
            calibrationPanel.gameObject.SetActive(shouldEnable);
        }

        private Action GetControlsCard()
        {
            // IsCalibrationPanelHovered is passed as a callback so the transport controls can
            // query the hover state of the calibration panel.
            var controlsPanelBuilder = TransportPanelBuilder.Build(
                m_project, 
                m_takePlayback, 
                m_takePlayback.Clip,
                IsCalibrationPanelHovered);
            var controlsPanel = controlsPanelBuilder.Attach(transform, 5);

            return () =>
            {
                controlsPanel.Dispose();
                controlsPanelBuilder.Dispose();
            };
        }

        private bool IsCalibrationPanelHovered()
        {
            return calibrationPanel.Hovering;
        }

        private Action GetCameraPreview()
        {
            // Layers the camera view and its framed caption on top of each other, centred.
            var row = new ZStackPanel(GetCameraPreviewPanels, TextAnchor.MiddleCenter, null);
            var cameraPreview = row.Attach(transform.Find("Content/Viewport/Content/TakePreview"), 0);
            // Stretches the attached panel to fill the TakePreview node it was attached under.
            LayoutUtility2.StretchToParent(
                cameraPreview.Root,
                transform.Find("Content/Viewport/Content/TakePreview"));

            return () =>
            {
                cameraPreview.Dispose();
            };
        }

        private IPanelBuilder[] GetCameraPreviewPanels()
        {
            return new IPanelBuilder[]
            {
                new CameraPanel(m_project, stupidCamera, null),
                new FramedPanel(GetPreviewPanelBuilder(), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.UpperRight, null, null).WithPadding(10)
            };
        }

        private void UpdateCalibrationFrame()
        {
            // Returns early when the playback has no clip or the clip has no video.
            var video = m_takePlayback.Clip?.AnimationBundle.Video;
            if (video == null)
                return;

            Timebase frameRate = video.FrameRate;
            // Converts the playback position into a whole frame number at the video's frame rate,
            // then uses that frame in the calibration label.
            m_project.Mode.Cache.CurrentFrame = frameRate.RoundToFrames(m_takePlayback.Position);
            m_project.Mode.Cache.Label = "Calibrate at " + frameRate.FormatFrames(m_project.Mode.Cache.CurrentFrame);
        }

        private void ToggleVideoMuted()
        {
            // The null-conditional operators make this a no-op when no take is selected or the
            // take has no video. MirrorVideo and RotateVideo behave the same way.
            var video = m_project.ProjectData.SelectedTake?.AnimationBundle.Video;
            if (video != null)
                video.Muted = !video.Muted;
        }

        private void MirrorVideo()
        {
            m_project.ProjectData.SelectedTake?.AnimationBundle.Video?.Mirror();
        }

        private void RotateVideo()
        {
            m_project.ProjectData.SelectedTake?.AnimationBundle.Video?.Rotate();
        }

        private void OnReferenceTakeSelected(int index)
        {
            // The index comes from the dropdown, so it relies on m_previewOptions matching the
            // labels that SetPreviewVideo built. Running the change through UndoHistory makes it
            // undoable.
            UndoHistory.RunCommand(CalibrationUpdateCommand.FromCameraAndReference(m_project.ProjectData.SelectedTake, m_previewOptions[index]));
        }

        private void RevealTake()
        {
            // The flyout closes even when there is no video to reveal.
            FlyoutContainer.Hide();

            var current = m_project.ProjectData.SelectedTake;

            if (current?.AnimationBundle.Video == null)
                return;
            
            // Forward slashes are converted to backslashes and the path is quoted, so explorer's
            // /select opens the containing folder with the file highlighted.
            var path = current.AnimationBundle.Video.Path.Replace("/", "\\");
            Process.Start("explorer.exe", "/select,\"" + path + "\"");
        }
    }
}
