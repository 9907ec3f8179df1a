/*
 * Builds the timeline editor screen as a tree of panel builders: a title bar, a webcam and
 * microphone recording row, a capture view and a video preview side by side with a draggable
 * splitter, and a playback bar. Most arguments are lambdas, so each panel reads the project's
 * overlay, project data and timeline state when it evaluates them rather than once at build time.
 * One SplitterState is shared by the two SplitterSlot wrappers of the capture row. Each slot adds
 * a LayoutElement to its attached child and hands it to that state, which sets the flexible widths
 * and places the splitter handle. A drag is held in memory while it lasts and written to
 * Settings.TimelinePreviewSplit when it ends.
 */
using System;
using System.Linq;
using System.Text;
using Brilemex.Panels;
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// Static factory for the timeline screen's panels; it holds no state of its own, and all state
    /// comes from the CurrentProject and Settings.
    /// </summary>
    public static class PanelLayouts2
    {
        public static IPanelBuilder CreateTimelinePanel(CurrentProject project)
        {
            // A new SplitterState is made per call, so each built timeline tree has its own
            // splitter and drag state.
            return BuildTimelinePanel(project, new SplitterState());
        }

        private static IPanelBuilder BuildTimelinePanel(CurrentProject project, SplitterState split)
        {
            // Panels stack top to bottom: title, divider, recording row and its divider (both only
            // while IsRecordingSelected), the split capture/preview row, another divider and the
            // playback bar. The title is drawn bold while the project is in Takes mode.
            return new VerticalStackBuilder(
                    () =>
                    [
                        new FramedPanel(
                            new ConditionalPanel(() => project.ActiveTake == BrilemexProject.Mode.Takes,
                                TextPanel.Label("Timeline Preview").Bold(FontStyles.Bold),
                                TextPanel.Label("Timeline Preview")),
                            float.PositiveInfinity,
                            20f,
                            TextAnchor.MiddleCenter,
                            new Color32(21, 21, 21, 255),
                            null
                        ),
                        new DividerPanel(),
                        new ConditionalPanel(() => project.ProjectData.IsRecordingSelected,
                            new HorizontalStackPanel(
                                    () =>
                                    [
                                        new TextPanel("Webcam"),
                                        new DropdownBuilder(
                                            () => project.Overlay.GetWebcamProfiles().Length + 1,
                                            i => i == 0 ? "<None>" : i - 1 < project.Overlay.GetWebcamProfiles().Length ? Encoding.UTF8.GetString(project.Overlay.GetWebcamProfiles()[i - 1].names1024A) : "<Invalid>",
                                            () =>
                                            {
                                                // Dropdown index 0 is "<None>" and profile k sits at
                                                // index k + 1. The selection is matched by keyBytes,
                                                // so if the selected webcam matches profiles[2] this
                                                // returns 3. With no selection, or a selection no
                                                // longer in the list, it falls back to 0.
                                                if (project.ProjectData.SelectedWebcam is not { } selected)
                                                    return 0;
                                                // The profile list is read again on each evaluation,
                                                // so the shown index follows profiles being added or
                                                // removed.
                                                var profiles = project.Overlay.GetWebcamProfiles();
                                                for (var i = 0; i < profiles.Length; i++)
                                                    if (selected.keyBytes.SequenceEqual(profiles[i].keyBytes))
                                                        return i + 1;
                                                return 0;
                                            },
                                            i =>
                                            {
                                                // Choosing "<None>" clears the webcam. SetSource is
                                                // still called with the current microphone, because
                                                // the overlay receives both sources together on
                                                // every change.
                                                if (i == 0)
                                                {
                                                    project.ProjectData.SelectedWebcam = null;
                                                    project.Overlay.SetSource(project.ProjectData.SelectedWebcam,
                                                        project.ProjectData.SelectedMicrophone);
                                                    return;
                                                }

                                                // An index past the end of the list can come from a
                                                // profile list that shrank after the dropdown was
                                                // drawn. It is handled like "<None>".
                                                if (i - 1 >= project.Overlay.GetWebcamProfiles().Length)
                                                {
                                                    project.ProjectData.SelectedWebcam = null;
                                                    project.Overlay.SetSource(project.ProjectData.SelectedWebcam,
                                                        project.ProjectData.SelectedMicrophone);
                                                    return;
                                                }

                                                // Dropdown index i maps back to profile i - 1. Here
                                                // the setting is stored first and then the overlay
                                                // is told the new pair.
                                                var profile = project.Overlay.GetWebcamProfiles()[i - 1];
                                                project.ProjectData.SelectedWebcam = profile;
                                                project.Overlay.SetSource(project.ProjectData.SelectedWebcam,
                                                    project.ProjectData.SelectedMicrophone);
                                            },
                                            () => !project.Overlay.ShouldRecord,
                                            100
                                        ),
                                        new TextPanel("Microphone"),
                                        new DropdownBuilder(
                                            () => project.Overlay.GetMicrophones().Length + 1,
                                            i => i == 0 ? "<None>" : i - 1 < project.Overlay.GetMicrophones().Length ? Encoding.UTF8.GetString(project.Overlay.GetMicrophones()[i - 1].deviceNameBytes) : "<Invalid>",
                                            () =>
                                            {
                                                // Same index scheme as the webcam dropdown.
                                                // Microphones are matched by deviceIdBytes, while
                                                // their labels come from deviceNameBytes.
                                                if (project.ProjectData.SelectedMicrophone is not { } selected)
                                                    return 0;
                                                var microphones = project.Overlay.GetMicrophones();
                                                for (var i = 0; i < microphones.Length; i++)
                                                    if (selected.deviceIdBytes.SequenceEqual(microphones[i].deviceIdBytes))
                                                        return i + 1;
                                                return 0;
                                            },
                                            i =>
                                            {
                                                // "<None>" clears the microphone and pushes the
                                                // webcam and microphone pair to the overlay again.
                                                if (i == 0)
                                                {
                                                    project.ProjectData.SelectedMicrophone = null;
                                                    project.Overlay.SetSource(project.ProjectData.SelectedWebcam,
                                                        project.ProjectData.SelectedMicrophone);
                                                    return;
                                                }

                                                // An index beyond the current microphone list is
                                                // treated like "<None>".
                                                if (i - 1 >= project.Overlay.GetMicrophones().Length)
                                                {
                                                    project.ProjectData.SelectedMicrophone = null;
                                                    project.Overlay.SetSource(project.ProjectData.SelectedWebcam,
                                                        project.ProjectData.SelectedMicrophone);
                                                    return;
                                                }

                                                // Index i selects microphone i - 1, and the new pair
                                                // is sent to the overlay.
                                                project.ProjectData.SelectedMicrophone = project.Overlay.GetMicrophones()[i - 1];
                                                project.Overlay.SetSource(project.ProjectData.SelectedWebcam,
                                                    project.ProjectData.SelectedMicrophone);
                                            },
                                            () => !project.Overlay.ShouldRecord,
                                            100
                                        ),
                                        new ButtonControl("Calibrate", () => project.Overlay.Countdown = 5,
                                            project.Overlay.Countdown >= 0
                                                ? "Calibration in progress."
                                                : project.ProjectData.SelectedWebcam is null
                                                    ? "No webcam selected."
                                                    : project.Overlay.ShouldRecord
                                                        ? "Recording in progress."
                                                        : "",
                                            ButtonControl.ButtonTheme.Light,
                                            project.Overlay.Countdown < 0 && project.ProjectData.SelectedWebcam is not null && !project.Overlay.ShouldRecord,
                                            (string?)null),
                                        new ConditionalPanel(
                                            () => project.Overlay is { } capture &&
                                                  (capture.CalibrationStatus == VideoCalibrationStatus.NotCalibrated ||
                                                   capture.CalibrationStatus == VideoCalibrationStatus.UpperBody && !capture.UpperBodyMode),
                                            new TextPanel("Not Calibrated."),
                                            null
                                        ),
                                        new CheckboxControl(
                                            () => "Upper Body",
                                            () => project.Overlay.UpperBodyMode,
                                            v => project.Overlay.UpperBodyMode = v,
                                            null,
                                            () => "Improved support for being partially out of frame.",
                                            () => project.Overlay is { ShouldRecord: false, IsRecording: false, Countdown: < 0 }),
                                        new CheckboxControl(() => "Preview in DCC", () => project.Filter.Previewing, project.Filter.UpdateSettings, null,
                                            () => project.Filter.Connected ? "" : "Not connected.", () => project.Filter.Connected),
                                        new ButtonControl(
                                            () => project.Overlay switch
                                            {
                                                { ShouldRecord: true, IsRecording: true } => "Stop",
                                                { ShouldRecord: true } => "Starting...",
                                                { IsRecording: true } => "Stopping...",
                                                { } => "Record"
                                            },
                                            () =>
                                            {
                                                // The Record button toggles by ShouldRecord. If a
                                                // recording is requested, this click saves it.
                                                // Otherwise it starts recording only when a webcam
                                                // is selected, and shows a notification if none is.
                                                // The label reads "Starting..." or "Stopping..."
                                                // while ShouldRecord and IsRecording disagree. The
                                                // button is enabled only when no countdown runs
                                                // (Countdown < 0) and the two flags agree.
                                                if (project.Overlay.ShouldRecord)
                                                    project.Overlay.SaveRecording(project);
                                                else if (project.ProjectData.SelectedWebcam != null)
                                                    project.Overlay.StartRecording();
                                                else
                                                    UI.Notification("No webcam selected.");
                                            },
                                            () => project.Overlay switch
                                            {
                                                { Countdown: < 0, ShouldRecord: true, IsRecording: true } => "",
                                                { Countdown: < 0, ShouldRecord: true } => "Initializing recording...",
                                                { Countdown: < 0, IsRecording: true } => "Finalizing recording...",
                                                { Countdown: < 0 } => "",
                                                { } => "Calibration in progress."
                                            },
                                            ButtonControl.ButtonTheme.Light,
                                            () => project.Overlay switch
                                            {
                                                { Countdown: < 0, ShouldRecord: true, IsRecording: true } => true,
                                                { Countdown: < 0, ShouldRecord: true } => false,
                                                { Countdown: < 0, IsRecording: true } => false,
                                                { Countdown: < 0 } => true,
                                                { } => false
                                            },
                                            (Func<string>?)null
                                        ),
                                        new SpacerBuilder(10f),
                                    ],
                                    TextAnchor.MiddleCenter,
                                    10f,
                                    new Color32(21, 21, 21, 255)
                                ),
                            null
                        ),
                        new ConditionalPanel(
                            () => project.ProjectData.IsRecordingSelected,
                            new DividerPanel(),
                            null
                        ),
                        new HorizontalStackPanel(
                                () =>
                                [
                                    new SplitterSlot(CreateCapturePanel(project), split, true),
                                    new SplitterSlot(
                                        new ConditionalPanel(
                                            () => project.ProjectData.IsVideoPanelVisible,
                                            new ConditionalPanel(
                                                () => project.ProjectData.IsRecordingSelected,
                                                new ConditionalPanel(
                                                    () => project.ProjectData.SelectedWebcam.HasValue,
                                                    PanelFactory.BuildPreviewPanel(project.Overlay),
                                                    null
                                                ),
                                                new ConditionalPanel(
                                                    () => project.Model.Video != null,
                                                    VideoPreviewPanels.BuildVideoPreview(
                                                        project,
                                                        project.Model,
                                                        () => project.Model.Video!
                                                    ),
                                                    null
                                                )
                                            ),
                                            null
                                        ),
                                        split,
                                        false
                                    )
                                ],
                                TextAnchor.MiddleCenter,
                                0f,
                                null
                            )
                            .WithPadding(0),
                        new DividerPanel(),
                        CreatePlaybackPanel(project, project.Timeline, project.Model)
                    ],
                    TextAnchor.UpperCenter,
                    0f,
                    new Color32(73, 73, 73, 255)
                )
                .SetPadding(0);
        }

        /// <summary>
        /// Shared layout state for the capture/preview row. It owns the two LayoutElements
        /// registered by the SplitterSlots and the splitter handle created under their row.
        /// </summary>
        private sealed class SplitterState
        {
            /// <summary>
            /// The split is the left panel's share of the row width. Clamping to 0.15–0.85 keeps
            /// both panels at least 15% wide.
            /// </summary>
            private const float MinSplit = 0.15f;
            private const float MaxSplit = 0.85f;
            /// <summary>
            /// Width of the splitter handle in the row's local units. The handle is centred on the
            /// split line.
            /// </summary>
            private const float SplitterWidth = 8f;

            private LayoutElement? _leftElement;
            private LayoutElement? _rightElement;
            private PanelSplitter? _splitter;
            /// <summary>
            /// Non-null only during a drag. While set it overrides the stored setting, so dragging
            /// does not write Settings on every move.
            /// </summary>
            private float? _dragSplit;

            /// <summary>
            /// Live drag value first, then the saved setting, clamped. For example, a stored 0.9
            /// yields 0.85 and a stored 0.05 yields 0.15.
            /// </summary>
            private float Split
            {
                get
                {
                    var dragSplit = _dragSplit;
                    return Mathf.Clamp(dragSplit ?? Settings.TimelinePreviewSplit.Value, MinSplit, MaxSplit);
                }
            }

            /// <summary>
            /// The left element's parent is taken as the row, so the splitter is created or reused
            /// there before the widths are applied.
            /// </summary>
            public void SetLeftElement(LayoutElement element)
            {
                _leftElement = element;
                EnsureSplitter(element.transform.parent as RectTransform);
                ApplySplit();
            }

            /// <summary>
            /// The right element only triggers a re-apply. The splitter exists only once a left
            /// element with a RectTransform parent has been registered.
            /// </summary>
            public void SetRightElement(LayoutElement element)
            {
                _rightElement = element;
                ApplySplit();
            }

            /// <summary>
            /// Does nothing without a row. It keeps the existing splitter when it already sits
            /// under this row, and creates one otherwise.
            /// </summary>
            private void EnsureSplitter(RectTransform? row)
            {
                if (row == null)
                    return;
                if (_splitter != null && _splitter.transform.parent == row)
                    return;

                _splitter = PanelSplitter.Create(row, "TimelinePreviewSplitter");
                // Placed as the last sibling so the handle draws above both panels in the row.
                _splitter.transform.SetAsLastSibling();
                _splitter.Dragged += eventData =>
                {
                    // Converts the pointer from screen space into the row's local space. If that
                    // conversion fails, the drag event is ignored.
                    if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(row, eventData.position, eventData.pressEventCamera, out var point))
                        return;
                    var rect = row.rect;
                    // A zero-width row would divide by zero in the ratio below.
                    if (rect.width <= 0)
                        return;

                    // The ratio is measured from the row's left edge. With xMin = -400 and width =
                    // 800, point.x = 0 gives 0.5, while point.x = -390 gives 0.0125, which is
                    // clamped to 0.15.
                    _dragSplit = Mathf.Clamp((point.x - rect.xMin) / rect.width, MinSplit, MaxSplit);
                    ApplySplit();
                };
                // When the drag ends, the last drag value is saved to Settings and the drag state
                // is cleared, so Split reads the saved setting again.
                _splitter.DragEnded += () =>
                {
                    if (_dragSplit is { } value)
                        Settings.TimelinePreviewSplit.Value = value;
                    _dragSplit = null;
                };
            }

            /// <summary>
            /// Called after each element registration and on every drag move. Visibility of the
            /// right element is read at that moment.
            /// </summary>
            private void ApplySplit()
            {
                var split = Split;
                // The right panel counts as visible only when it is registered and its GameObject
                // is active.
                var rightVisible = _rightElement != null && _rightElement.gameObject.activeSelf;

                // With preferred widths of 0, the flexible widths act as weights. Split 0.3 gives
                // left 0.3 and right 0.7, a 3:7 share. With the right panel hidden, the left
                // weight becomes 1 and takes the whole row.
                if (_leftElement != null)
                    _leftElement.flexibleWidth = rightVisible ? split : 1;
                if (_rightElement != null)
                    _rightElement.flexibleWidth = 1 - split;
                if (_splitter == null)
                    return;

                // The handle is shown only when there are two panels to divide.
                if (_splitter.gameObject.activeSelf != rightVisible)
                    _splitter.gameObject.SetActive(rightVisible);

                var splitterRect = (RectTransform)_splitter.transform;
                // Both anchors sit at the split fraction of the row's width and span its full
                // height. For example, split 0.3 puts the handle's centre 30% from the left edge.
                splitterRect.anchorMin = new Vector2(split, 0f);
                splitterRect.anchorMax = new Vector2(split, 1f);
                splitterRect.pivot = new Vector2(0.5f, 0.5f);
                splitterRect.sizeDelta = new Vector2(SplitterWidth, 0f);
                splitterRect.anchoredPosition = Vector2.zero;
            }
        }

        /// <summary>
        /// Wraps a child builder so that its attached root gets a LayoutElement. That element is
        /// registered with the shared SplitterState as the left or right side.
        /// </summary>
        private class SplitterSlot : IPanelBuilder, IDisposable
        {
            private readonly IPanelBuilder _child;
            private readonly SplitterState _state;
            private readonly bool _isLeft;

            public SplitterSlot(IPanelBuilder child,
                SplitterState state, bool isLeft)
            {
                _child = child;
                _state = state;
                _isLeft = isLeft;
            }

            /// <summary>
            /// The child attaches first, because the LayoutElement goes on the root it creates.
            /// </summary>
            public PanelHandle Attach(Transform parent, int sortingOrder)
            {
                var panel = _child.Attach(parent, sortingOrder);
                var layoutElement = panel.Root.gameObject.AddComponent<LayoutElement>();
                // Zero minimum and preferred widths make the row divide its width by the flexible
                // weights alone. These weights are then overwritten by SplitterState.
                layoutElement.minWidth = 0;
                layoutElement.preferredWidth = 0;
                layoutElement.flexibleWidth = 1;

                if (_isLeft)
                    _state.SetLeftElement(layoutElement);
                else
                    _state.SetRightElement(layoutElement);

                return panel;
            }

            /// <summary>
            /// Disposal is passed on to the child. The shared SplitterState and its splitter are
            /// not touched here.
            /// </summary>
            public void Dispose()
            {
                _child.Dispose();
            }
        }

        /// <summary>
        /// Layers the 3D camera view under four overlay frames. Each frame fills the view and pins
        /// its content to one corner: mocap warning at top right, camera presets at top left, pose
        /// tools at bottom left and the mesh toggle at bottom right.
        /// </summary>
        public static IPanelBuilder CreateCapturePanel(CurrentProject project)
        {
            return new ZStackPanel(
                    () =>
                    [
                        new CameraPanel(project, project.PreviewCamera, null),
                        new FramedPanel(BuildMocapWarningPanel(project, project.PreviewCamera), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.UpperRight, null, null).WithPadding(10),
                        new FramedPanel(BuildCameraPresetPanel(project, project.PreviewCamera), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.UpperLeft, null, null),
                        new FramedPanel(BuildPoseToolsPanel(project, project.Session), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.LowerLeft, null, null),
                        new FramedPanel(BuildMeshTogglePanel(project), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.LowerRight, null, null)
                    ],
                    TextAnchor.MiddleCenter,
                    null
                );
        }

        /// <summary>
        /// One toggle for mesh visibility on every brilemex's take and pose visualizers.
        /// </summary>
        private static IPanelBuilder BuildMeshTogglePanel(CurrentProject project)
        {
            return new VerticalStackBuilder(
                () =>
                [
                    new TogglePanel(
                        "HideMeshes",
                        "Hide Mesh",
                        "ShowMeshes",
                        "Show Mesh",
                        () => (bool)Settings.ShowMeshes,
                        v =>
                        {
                            // The setting is written first and then read back for each model. Both
                            // the take visualizer and the pose visualizer of every model in
                            // ProjectData.Brilemexs get the same value.
                            Settings.ShowMeshes.Value = v;
                            foreach (var model in project.ProjectData.Brilemexs)
                            {
                                model.TakeVisualizer.ShowMesh = (bool)Settings.ShowMeshes;
                                model.PoseVisualizer.ShowMesh = (bool)Settings.ShowMeshes;
                            }
                        },
                        null,
                        null,
                        null
                    ),
                ],
                TextAnchor.UpperCenter,
                10f,
                null
            );
        }

        /// <summary>
        /// Shows "Mocap Missing" when some brilemex has a sampled clip whose time is not among
        /// its asset's valid mocap frames at the current time.
        /// </summary>
        private static IPanelBuilder BuildMocapWarningPanel(CurrentProject project,
            UnityLikeCamera camera)
        {
            return new VerticalStackBuilder(
                    () =>
                    [
                        new ConditionalPanel(
                            () =>
                            {
                                // Starts as covered. Brilemexs with no sampling tracks, or none
                                // at all, never raise the warning.
                                var allCovered = true;
                                // Each model is checked against every track of project.Model, at
                                // the timeline's current time.
                                foreach (var model in project.ProjectData.Brilemexs)
                                {
                                    var missing = false;
                                    foreach (var track in project.Model.Tracks)
                                        if (track.Sampling)
                                        {
                                            // Only sampling tracks are read. The sample can have
                                            // up to two clips, FirstClip and SecondBlend.
                                            var sample = track.GetSampleAtTime(project.Timeline.CurrentTime);
                                            bool? isLeftMissing = null, isRightMissing = null;
                                            // Only clips owned by this brilemex count. A null
                                            // flag means that side of the sample has no clip for
                                            // it.
                                            if (sample.FirstClip is { } left && left.Clip.Avatar == model)
                                                isLeftMissing = !left.Clip.Take.AnimationBundle.Body.Has(left.Time);
                                            if (sample.SecondBlend is { } right && right.Clip.Avatar == model)
                                                isRightMissing = !right.Clip.Take.AnimationBundle.Body.Has(right.Time);

                                            // A missing frame on either side flags the brilemex.
                                            // The continue skips the clearing check for that
                                            // track.
                                            if (isLeftMissing == true || isRightMissing == true)
                                            {
                                                missing = true;
                                                continue;
                                            }

                                            // A later track whose left clip is covered, with a
                                            // right clip that is not flagged missing, resets the
                                            // flag for this model. For example, track A missing on
                                            // the left and then track B covered on the left leaves
                                            // missing = false.
                                            if (isLeftMissing == false && isRightMissing != true)
                                                missing = false;
                                        }

                                    if (missing)
                                        allCovered = false;
                                }

                                // The warning panel shows when at least one model ended its loop
                                // flagged missing.
                                return !allCovered;
                            },
                            new TextPanel("Mocap Missing", 24, TextAlignmentOptions.CaplineCenter, TextWrappingModes.NoWrap, Color.red),
                            null
                        ),
                    ],
                    TextAnchor.UpperCenter,
                    10f,
                    null
                );
        }

        /// <summary>
        /// Each preset button first switches the project into Takes mode, then moves the preview
        /// camera with one of its view methods. It is paired with a hotkey from InputHandlers, and
        /// its last argument reads whether the mode is Takes.
        /// </summary>
        private static IPanelBuilder BuildCameraPresetPanel(CurrentProject project,
            UnityLikeCamera camera)
        {
            return new VerticalStackBuilder(
                () =>
                [
                    new ButtonPanel("CameraPresetFace", "Focus On Face", () =>
                        {
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            camera.ViewBonesFront();
                        }, InputHandlers.hkFace,
                        null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                    ),
                    new ButtonPanel("CameraPresetFront", "Focus On Front", () =>
                        {
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            camera.ViewRenderersBack();
                        }, InputHandlers.hkFrontCam,
                        null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                    ),
                    new ButtonPanel("CameraPresetBack", "Focus On Back", () =>
                        {
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            camera.ViewRenderersFront();
                        }, InputHandlers.hkBackCam,
                        null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                    ),
                    new ButtonPanel("CameraPresetLeft", "Focus On Left", () =>
                        {
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            camera.ViewRenderersLeft();
                        }, InputHandlers.hkLeftCam,
                        null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                    ),
                    new ButtonPanel("CameraPresetRight", "Focus On Right", () =>
                        {
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            camera.ViewRenderersRight();
                        }, InputHandlers.hkRightCam,
                        null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                    ),
                    new ButtonPanel("CameraPresetTop", "Focus On Top", () =>
                        {
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            camera.ViewRenderersBelow();
                        }, InputHandlers.hkTopCam,
                        null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                    ),
                ],
                TextAnchor.UpperCenter,
                10f,
                null
            );
        }

        /// <summary>
        /// Pose editing buttons, shown only while editor.EditingEnabled is true. Every button binds
        /// an editor action to an InputHandlers hotkey.
        /// </summary>
        private static IPanelBuilder BuildPoseToolsPanel(CurrentProject project,
            PoseEditor2 editor)
        {
            return new ConditionalPanel(() => editor.EditingEnabled,
                new HorizontalStackPanel(() =>
                    [
                        new ButtonPanel("Move", "Move", () =>
                            {
                                // Both tool buttons switch the project into Takes mode before they
                                // set editor.Tool.
                                project.ActiveTake = BrilemexProject.Mode.Takes;
                                editor.Tool = PreviewMode.Disabled;
                            }, InputHandlers.hkMoveTool, null, null
                        ),
                        new ButtonPanel("Rotate", "Rotate", () =>
                            {
                                project.ActiveTake = BrilemexProject.Mode.Takes;
                                editor.Tool = PreviewMode.Enabled;
                            }, InputHandlers.hkRotateTool, null, null
                        ),
                        new ButtonPanel("ArrowCounterclockwise", "Reset", editor.DeleteKeyAtCurrentFrame, InputHandlers.hkResetPose, editor.HasKeyAtCurrentFrame, null),
                        new ButtonPanel("Copy", "Copy Pose", editor.PasteClipboardPose, InputHandlers.hkCopyPose, null, null),
                        new ButtonPanel("Paste", "Paste Pose", editor.StoreCurrentPose, InputHandlers.hkPastePose, () => editor.HasSelection, null)
                    ],
                    TextAnchor.MiddleCenter,
                    10f,
                    null
                ),
                null
            );
        }

        /// <summary>
        /// Playback bar: a scrub slider over a row of key, marker, loop, edit and import controls.
        /// Most controls pass a lambda that checks the project is in Takes mode.
        /// </summary>
        public static IPanelBuilder CreatePlaybackPanel(CurrentProject project, TimelinePlayback playback, TimelineController timeline)
        {
            return new VerticalStackBuilder(
                () =>
                [
                    new SliderElement(() => timeline.DurationSeconds == 0 ? 0 : playback.CurrentTime / timeline.DurationSeconds,
                        v =>
                        {
                            // Scrubbing switches to Takes mode and stops playback before seeking.
                            // Slider value 0.5 on a 20 s timeline seeks to 10 s.
                            project.ActiveTake = BrilemexProject.Mode.Takes;
                            timeline.ShouldPlay = false;
                            timeline.SetCurrentTime(v * timeline.DurationSeconds);
                        }, null, null, () => (float?)timeline.In / timeline.Duration, () => (float?)timeline.Out / timeline.Duration,
                        true
                    ),
                    new HorizontalStackPanel(() =>
                        [
                            new ButtonPanel("Annotate", "Annotate", playback.ShowAnnotationPanel, InputHandlers.hkAddRemoveAnnotation, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new FramedPanel(null, 10, 0f, TextAnchor.MiddleCenter, null, null),
                            new ButtonPanel("PoseAddOrToggle", "Toggle Key", playback.SelectKeysAtFrame, InputHandlers.hkAddOrTogglePose, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new ButtonPanel("PoseRemove", "Remove Key", playback.DeselectKeysAtFrame, InputHandlers.hkDeletePose, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new FramedPanel(null, 10, 0f, TextAnchor.MiddleCenter, null, null),
                            new ButtonPanel("StepPrevious", "Previous", playback.SeekToPreviousKey, InputHandlers.hkPreviousClip, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new ButtonPanel("StepBackward", "Previous Frame", playback.SeekToCurrent, InputHandlers.hkPreviousFrame, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new TogglePanel(
                                "Pause",
                                "Pause",
                                "Play",
                                "Play",
                                () => timeline.ShouldPlay,
                                v =>
                                {
                                    // Both the Play/Pause toggle and its hotkey first switch the
                                    // project into Takes mode, then set ShouldPlay.
                                    project.ActiveTake = BrilemexProject.Mode.Takes;
                                    timeline.ShouldPlay = v;
                                }, InputHandlers.hkTogglePlayback, null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                            ),
                            new ButtonPanel("StepForward", "Next Frame", playback.RestoreTime, InputHandlers.hkNextFrame, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new ButtonPanel("StepNext", "Next", playback.SeekToNearestKey, InputHandlers.hkNextClip, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new FramedPanel(null, 10, 0f, TextAnchor.MiddleCenter, null, null),
                            new ButtonPanel("InSet", "Set In Marker", playback.SetLoopRange, InputHandlers.hkSetIn, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new ButtonPanel("InClear", "Clear In Marker", playback.ResetRange, InputHandlers.hkClearIn, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new ButtonPanel("OutSet", "Set Out Marker", playback.SetLoopStart, InputHandlers.hkSetOut, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new ButtonPanel("OutClear", "Clear Out Marker", playback.ClearRange, InputHandlers.hkClearOut, null, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new HotkeyPanel(InputHandlers.hkClearInAndOut, playback.FrameSelection, () => project.ActiveTake == BrilemexProject.Mode.Takes),
                            new TogglePanel("LoopInverted", "Disable Loop", "Loop", "Enable Loop",
                                () => timeline.Loop, v =>
                                {
                                    // Turning looping on or off also switches the project into
                                    // Takes mode first.
                                    project.ActiveTake = BrilemexProject.Mode.Takes;
                                    timeline.Loop = v;
                                }, InputHandlers.hkToggleLooping, null, () => project.ActiveTake == BrilemexProject.Mode.Takes
                            ),
                            new FramedPanel(null, 10, 0f, TextAnchor.MiddleCenter, null, null),
                            new ButtonPanel("Blade", "Blade", playback.ValidateNoOverlap, InputHandlers.hkBladeTool, null, null),
                            new ButtonPanel("DeleteNormal", "Delete", playback.SelectAllKeys, InputHandlers.hkNormalDelete, null, null),
                            new HotkeyPanel(InputHandlers.hkRippleDelete, playback.SelectRangeKeys, () => project.ActiveTake != BrilemexProject.Mode.Timeline),
                            new FramedPanel(null, 10, 0f, TextAnchor.MiddleCenter, null, null),
                            new TextPanel(() =>
                                {
                                    // Length of the marked range, or of the whole timeline when
                                    // markers are unset, formatted by the frame rate. In = 30 and
                                    // Out = 90 gives 60. An In past Out is floored at 0.
                                    var frameRate = timeline.FrameRate;
                                    var minimum = 0;
                                    var end = timeline.Out ?? timeline.Duration;
                                    var start = timeline.In ?? 0;
                                    return frameRate.FormatFrames(Mathf.Max(minimum, end - start));
                                },
                                16
                            ),
                            new FramedPanel(null, 10, 0f, TextAnchor.MiddleCenter, null, null),
                            new ButtonPanel("VideoImport", "Import Video", project.ImportVideos, InputHandlers.hkImportVideo, null, null),
                            new ConditionalPanel(
                                () => (bool)Settings.EnableRealTime,
                                new TogglePanel(
                                    "VideoRecordCancel",
                                    "Cancel Video Recording",
                                    "VideoRecord",
                                    "Record Video",
                                    () => project.ProjectData.IsRecordingSelected,
                                    value =>
                                    {
                                        // Shown only when Settings.EnableRealTime is set.
                                        // IsRecordingSelected controls the recording row and its
                                        // divider in BuildTimelinePanel. It also chooses whether
                                        // the preview side shows the webcam preview or the
                                        // imported video.
                                        project.ActiveTake = BrilemexProject.Mode.Takes;
                                        project.ProjectData.IsRecordingSelected = value;
                                    }, InputHandlers.hkToggleWebCamRecording, null, null
                                ),
                                null
                            ),
                        ],
                        TextAnchor.MiddleCenter,
                        10f,
                        null
                    ).WithPadding(0)
                ],
                TextAnchor.UpperCenter,
                0f,
                new Color32(21, 21, 21, 255)
            ).SetHorizontalPadding(30).SetVerticalPadding(5);
        }
    }
}
