using System;
using System.Collections.Generic;
using System.Linq;
using Brilemex.Panels;
using TMPro;
using UnityEngine;

namespace Brilemex
{
    public static class SegmentationPanels
    {
        private static readonly IReadOnlyList<string> colorNames = new[]
        {
            "Red",
            "Green",
            "Yellow",
            "Blue",
            "Orange",
            "Purple",
            "Turquoise",
            "Pink",
            "Lime",
            "Peach",
            "Teal",
            "Light Purple",
            "Brown",
            "Light Yellow",
            "Dark Red",
            "Light Green",
            "Avocado Green",
            "Khaki",
            "Navy Blue",
            "Grey",
            "White",
            "Black",
        };

        private static readonly IReadOnlyList<Color32> colorValues = new[]
        {
            new Color32(230, 25, 75, 255),
            new Color32(60, 180, 75, 255),
            new Color32(255, 225, 25, 255),
            new Color32(67, 99, 216, 255),
            new Color32(245, 130, 49, 255),
            new Color32(145, 30, 180, 255),
            new Color32(70, 240, 240, 255),
            new Color32(240, 50, 230, 255),
            new Color32(188, 246, 12, 255),
            new Color32(250, 190, 190, 255),
            new Color32(0, 128, 128, 255),
            new Color32(230, 190, 255, 255),
            new Color32(154, 99, 36, 255),
            new Color32(255, 250, 200, 255),
            new Color32(128, 0, 0, 255),
            new Color32(170, 255, 195, 255),
            new Color32(128, 128, 0, 255),
            new Color32(255, 216, 177, 255),
            new Color32(0, 0, 117, 255),
            new Color32(128, 128, 128, 255),
            new Color32(255, 255, 255, 255),
            new Color32(0, 0, 0, 255),
        };

        public static IReadOnlyList<string> ColorNames => colorNames;
        public static IReadOnlyList<Color32> ColorPalette => colorValues;

#if BRILEMEX_SEGMENTATION // VideoSegmentationSession is out of the build (see README)
        private sealed class CrayonPreviewPanel : IPanelBuilder, IDisposable
        {
            private readonly VideoSegmentationSession crayon;

            private EditorState state => crayon.State;

            public CrayonPreviewPanel(VideoSegmentationSession crayon)
            {
                this.crayon = crayon;
            }

            public PanelHandle Attach(Transform transform, int siblingIndex)
            {
                GameObject ctnGameObject = new GameObject("Preview");
                RectTransform ctnRectTransform = ctnGameObject.AddComponent<RectTransform>();
                ctnRectTransform.SetParent(transform, false);
                ctnRectTransform.SetSiblingIndex(siblingIndex);

                ctnGameObject.AddComponent<CanvasRenderer>();

                GameObject imageGameObject = new GameObject("RawImage");
                RectTransform imageRectTransform = imageGameObject.AddComponent<RectTransform>();
                imageRectTransform.SetParent(ctnRectTransform, false);

                UnityEngine.UI.RawImage rawImage = imageGameObject.AddComponent<UnityEngine.UI.RawImage>();
                rawImage.texture = crayon.Preview;

                PointerClickHandler clickHandler = imageGameObject.AddComponent<PointerClickHandler>();
                clickHandler.Clicked += e =>
                {
                    Vector2 position = BrilemexCanvasScaler.ToInches(e.pressPosition);
                    RectTransformExtensions.GetScaledWorldRect(imageRectTransform, out float left, out float down, out float right, out float up);
                    // Converts the click from inches to a 0..1 position within the image rect,
                    // with y flipped so 0 is the top edge; e.g. a click at the horizontal centre
                    // and a quarter of the way down gives (0.5, 0.25). A zero-width or zero-height
                    // rect divides by zero.
                    crayon.AddPoint(new Vector2((position.x - left) / (right - left), 1 - (position.y - down) / (up - down)));
                };

                UnityEngine.UI.AspectRatioFitter aspectRatioFitter = imageGameObject.AddComponent<UnityEngine.UI.AspectRatioFitter>();
                aspectRatioFitter.aspectMode = UnityEngine.UI.AspectRatioFitter.AspectMode.FitInParent;
                // Keeps the image at the preview texture's proportions inside its container, so
                // the normalized click math above maps onto the texture rather than onto letterbox
                // space.
                aspectRatioFitter.aspectRatio = (float)crayon.Preview.width / crayon.Preview.height;

                UnityEngine.UI.LayoutElement layoutElement = ctnGameObject.AddComponent<UnityEngine.UI.LayoutElement>();
                layoutElement.flexibleWidth = 1;
                layoutElement.flexibleHeight = 1;

                if (state.Step is ConfidenceLevel.Low or ConfidenceLevel.High)
                {
                    // Point markers are drawn only when segmentation is not running, a person is
                    // active and at least one group exists, since the lookup below indexes
                    // FrameGroups by ActiveObject and Frames by CurrentFrame.
                    if (crayon.State.Status != AxisKind.Axis1 && state.ActiveObject != -1 && state.FrameGroups.Count > 0)
                    {
                        // Markers are built once, when the panel is attached, from the samples of
                        // the current frame; adding or removing points does not change them until
                        // the panel is attached again.
                        for (int i = 0; i < state.FrameGroups[state.ActiveObject].Frames[state.CurrentFrame].Samples.Count; ++i)
                        {
                            CursorSample point = state.FrameGroups[state.ActiveObject].Frames[state.CurrentFrame].Samples[i];

                            GameObject pointGameObject = new GameObject("Point");
                            RectTransform pointRectTransform = pointGameObject.AddComponent<RectTransform>();
                            pointRectTransform.SetParent(imageRectTransform, false);

                            pointRectTransform.pivot = new Vector2(0.5f, 0.5f);
                            pointRectTransform.sizeDelta = new Vector2(24, 24);

                            // Stored positions are top-origin, while anchors are bottom-origin, so
                            // y is flipped back here; this must mirror the flip in the click
                            // handler or markers drift from where they were placed.
                            Vector2 anchorPosition = new Vector2(point.NormalizedPosition.x, 1 - point.NormalizedPosition.y);
                            pointRectTransform.anchorMin = anchorPosition;
                            pointRectTransform.anchorMax = anchorPosition;

                            pointGameObject.AddComponent<CanvasRenderer>();

                            UnityEngine.UI.Image image = pointGameObject.AddComponent<UnityEngine.UI.Image>();
                            // Hidden samples show the subtract sprite and Visible samples the
                            // expand sprite; any other value throws while the panel is being
                            // built.
                            image.sprite = Resources.Load<Sprite>(point.Type switch
                            {
                                Visibility.Hidden => "CrayonPointSubtract",
                                Visibility.Visible => "CrayonPointExpand",
                                _ => throw new ArgumentOutOfRangeException(),
                            });
                            // Widens the hit area by 2 on each side so the 24x24 marker is easier
                            // to click.
                            image.raycastPadding = new Vector4(2, 2, 2, 2);

                            UnityEngine.UI.Button button = pointGameObject.AddComponent<UnityEngine.UI.Button>();
                            button.colors = new UnityEngine.UI.ColorBlock
                            {
                                normalColor = Color.white,
                                highlightedColor = Color.gray,
                                pressedColor = Color.gray,
                                selectedColor = Color.gray,
                                disabledColor = Color.white,
                                colorMultiplier = 1,
                                fadeDuration = 0,
                            };
                            button.navigation = new UnityEngine.UI.Navigation
                            {
                                mode = UnityEngine.UI.Navigation.Mode.None
                            };

                            // Copies the loop index so each listener removes its own point;
                            // capturing i directly would leave every button holding the final
                            // value of the loop variable.
                            int pointIndexCopy = i;
                            button.onClick.AddListener(() => crayon.RemovePoint(pointIndexCopy));
                        }
                    }
                }

                return new PanelHandle(ctnRectTransform, null);
            }
        }

        public static IPanelBuilder BuildSegmentationPanel(VideoSegmentationSession crayon, EditorState state)
        {
            string GetStepTitle() => state.Step switch
            {
                ConfidenceLevel.Lowest => "Pick Frame",
                ConfidenceLevel.Low => "Adjust Persons",
                ConfidenceLevel.High => "Segmenting",
                ConfidenceLevel.Highest => "Calibrate",
                _ => throw new ArgumentOutOfRangeException(),
            };

            string GetStepHint() => state.Step switch
            {
                ConfidenceLevel.Lowest => "Use the pulsating timeline controls to pick the starting frame for segmentation. Pick a frame where all the people you want to track are visible.",
                ConfidenceLevel.Low => state.FrameGroups.Count == 0
                    ? "Click on a person to add."
                    : "Add or remove points until the segmentation looks correct.",
                ConfidenceLevel.High => state.Status == AxisKind.Axis1
                    ? "Segmentation in progress..."
                    : "Confirm that the segmentation looks correct and adjust any frames if necessary.",
                ConfidenceLevel.Highest => "Select a frame to use for calibration.\n\nFor best results, choose a frame where the person is standing up straight with closed legs.",
                _ => throw new ArgumentOutOfRangeException(),
            };

            IPanelBuilder[] BuildHeaderPanels() => new IPanelBuilder[]
            {
                TextPanel.Label(GetStepTitle),
                TextPanel.Description(GetStepHint),
            };

            IPanelBuilder BuildPersonPanel(EditorState.FrameGroup group, int index)
            {
                return new HorizontalStackPanel(() => new IPanelBuilder[]
                {
                    new CirclePanel(ColorPalette[group.Id % ColorPalette.Count]),
                    new SpacerBuilder(10f),
                    new ConditionalPanel(
                        () => state.Step == ConfidenceLevel.Low,
                        new ButtonPanel("Trash", "Delete", () => crayon.RemoveObjectAt(state.FrameGroups.IndexOf(group)), null, null, null),
                        null),
                    new ConditionalPanel(
                        () => state.Step != ConfidenceLevel.Highest,
                        new PointToolButton("CrayonSubtract", "Subtract: Click on a point to subtract it from the selection.",
                            () => state.ActiveObject == index && state.ActiveTool == Visibility.Hidden,
                            () => crayon.SetActiveObject(state.FrameGroups.IndexOf(group), Visibility.Hidden),
                            null),
                        null),
                    new ConditionalPanel(
                        () => state.Step != ConfidenceLevel.Highest,
                        new PointToolButton("CrayonExpand", "Expand: Click on a point to expand the selection to include it.",
                            () => state.ActiveObject == index && state.ActiveTool == Visibility.Visible,
                            () => crayon.SetActiveObject(state.FrameGroups.IndexOf(group), Visibility.Visible),
                            null),
                        null),
                    new ConditionalPanel(
                        () => state.Step == ConfidenceLevel.Highest,
                        new ButtonPanel("PersonTPose", "Use this frame for calibration.", () => crayon.BeginSegmentation(state.FrameGroups.IndexOf(group)), null, null, null),
                        null),
                }, TextAnchor.MiddleCenter, 10f, null).WithPadding(0);
            }

            // The add button appears only after the first person exists; before that the hint asks
            // the user to click on a person, which creates the first one.
            bool CanAddPerson() => state.Step == ConfidenceLevel.Low && state.FrameGroups.Count > 0;

            IPanelBuilder[] BuildPersonPanels() => state.FrameGroups
                .Select(BuildPersonPanel)
                .Append(new ConditionalPanel(CanAddPerson,
                    new FramedPanel(new ButtonPanel("PersonAdd", "Add Another Person", crayon.AddObject, null, null, null),
                        float.PositiveInfinity, 0f, TextAnchor.MiddleRight, null, null),
                    null))
                .Append(new SpacerBuilder(10f))
                .ToArray();

            // Checks only the selected frame, so points on other frames do not enable
            // segmentation.
            bool HasPointsInFrame(EditorState.FrameGroup group) => group.Frames[crayon.State.SelectedFrame].Samples.Count > 0;

            bool AnyPersonHasPoints() => crayon.State.FrameGroups.Any(HasPointsInFrame);

            IPanelBuilder GetNavigationButton(ConfidenceLevel step)
            {
                switch (step)
                {
                    case ConfidenceLevel.Lowest:
                        return new ButtonControl("Next", crayon.ExecuteState, "", ButtonControl.ButtonTheme.Light, true, null);
                    case ConfidenceLevel.Low:
                        // Without any points in the selected frame the button stays visible but
                        // disabled, with a tooltip saying why.
                        return new ConditionalPanel(AnyPersonHasPoints,
                            new ButtonControl("Segment", crayon.ExecuteState, "", ButtonControl.ButtonTheme.Light, true, null),
                            new ButtonControl("Segment", crayon.ExecuteState, "At least one point must be added before segmentation can proceed.", ButtonControl.ButtonTheme.Light, false, null));
                    case ConfidenceLevel.High:
                        // While segmentation runs, Next is disabled and the tooltip points to Back
                        // for cancelling; the other two statuses enable the button.
                        return crayon.State.Status switch
                        {
                            AxisKind.Axis0 => new ButtonControl("Segment", crayon.ExecuteState, "", ButtonControl.ButtonTheme.Light, true, null),
                            AxisKind.Axis1 => new ButtonControl("Running...", crayon.ExecuteState, "Segmentation is currently running. Press the back button to cancel it.", ButtonControl.ButtonTheme.Light, false, null),
                            AxisKind.Axis2 => new ButtonControl("Next", crayon.ExecuteState, "", ButtonControl.ButtonTheme.Light, true, null),
                            _ => throw new ArgumentOutOfRangeException("Status", crayon.State.Status, null),
                        };
                    case ConfidenceLevel.Highest:
                        // In the calibration step Next is always disabled here; the calibration
                        // action is started from a person row's button instead.
                        return new ButtonControl("Next", crayon.ExecuteState, "Select a calibration frame to continue.", ButtonControl.ButtonTheme.Light, false, null);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(step), step, null);
                }
            }

            IPanelBuilder[] BuildBackButtons() => new IPanelBuilder[]
            {
                new ButtonControl("Back", crayon.OnStateFinished, "", ButtonControl.ButtonTheme.Light, true, null),
                new SwitchBuilder<ConfidenceLevel>(() => state.Step, GetNavigationButton),
            };

            IPanelBuilder[] BuildActionPanels() => new IPanelBuilder[]
            {
                new VerticalStackBuilder(BuildHeaderPanels, TextAnchor.UpperCenter, 10f, null),
                new CollapsibleGroup(true, false, new VerticalStackBuilder(BuildPersonPanels, TextAnchor.UpperCenter, 20f, null), TextAnchor.UpperLeft),
                new DividerPanel(),
                new HorizontalStackPanel(BuildBackButtons, TextAnchor.MiddleCenter, 10f, null).WithVerticalPadding(20).WithHorizontalPadding(10),
            };

            IPanelBuilder[] BuildLoadingPanels() => new IPanelBuilder[]
            {
                new CrayonPreviewPanel(crayon),
                new FramedPanel(new ConditionalPanel(() => state.IsLoading, new IconPanel("Loading", true), null),
                    float.PositiveInfinity, float.PositiveInfinity, TextAnchor.LowerLeft, null, null).WithPadding(10),
            };

            IPanelBuilder[] BuildSegmentActions() => new IPanelBuilder[]
            {
                new ZStackPanel(BuildLoadingPanels, TextAnchor.MiddleCenter, null),
                new DividerPanel(),
                BuildTimelinePanel(crayon, crayon.State),
            };

            IPanelBuilder[] BuildStepLayout() => new IPanelBuilder[]
            {
                new FramedPanel(new VerticalStackBuilder(BuildActionPanels, TextAnchor.UpperCenter, 0f, new Color32(21, 21, 21, 255)).SetPadding(0),
                    180f, float.PositiveInfinity, TextAnchor.MiddleCenter, null, null),
                new VerticalStackBuilder(BuildSegmentActions, TextAnchor.UpperCenter, 0f, new Color32(21, 21, 21, 255)).SetPadding(0),
            };

            // The one-unit spacing and padding over the grey background draw the lines between the
            // two columns and around them.
            return new HorizontalStackPanel(BuildStepLayout, TextAnchor.MiddleCenter, 1f, new Color32(73, 73, 73, 255)).WithPadding(1);
        }

        private static IPanelBuilder BuildTimelinePanel(VideoSegmentationSession crayon, EditorState state)
        {
            // Timeline controls are disabled while points are being placed and while segmentation
            // is running, so the frame the points belong to cannot change underneath them.
            Func<bool> interactable = () => crayon.State.Step switch
            {
                ConfidenceLevel.Lowest => true,
                ConfidenceLevel.Low => false,
                ConfidenceLevel.High => crayon.State.Status switch
                {
                    AxisKind.Axis0 => true,
                    AxisKind.Axis1 => false,
                    AxisKind.Axis2 => true,
                    _ => throw new UnreachableCodeException(),
                },
                ConfidenceLevel.Highest => true,
                _ => throw new UnreachableCodeException(),
            };

            return new VerticalStackBuilder(() => new IPanelBuilder[]
            {
                new SliderElement(
                    () => (float)state.CurrentFrame / (crayon.SegmentLength - 1),
                    position => crayon.SetCurrentFrame(Mathf.RoundToInt(position * (crayon.SegmentLength - 1))),
                    () => state.FrameGroups
                        .SelectMany(group => group.Frames
                            .Select((frame, index) => (frame: frame, index: index))
                            .Where(x => x.frame.Samples.Count > 0)
                            .Select(x => (float)x.index / group.Frames.Count))
                        .Distinct()
                        .ToArray(),
                    () => state.HighlightCaret,
                    null, null, interactable.Invoke()),

                new HorizontalStackPanel(() => new IPanelBuilder[]
                {
                    new ButtonPanel("StepPrevious", "Previous", crayon.SeekPreviousPopulatedFrame, InputHandlers.hkPreviousClip, interactable, null),
                    new ButtonPanel("StepBackward", "Previous Frame", crayon.PreviousFrame, InputHandlers.hkPreviousFrame, interactable, null),
                    new TogglePanel("Pause", "Pause", "Play", "Play", () => state.IsPlaying, crayon.TogglePause, InputHandlers.hkTogglePlayback, interactable, null),
                    new ButtonPanel("StepForward", "Next Frame", crayon.NextFrame, InputHandlers.hkNextFrame, interactable, null),
                    new ButtonPanel("StepNext", "Next", crayon.SeekNextPopulatedFrame, InputHandlers.hkNextClip, interactable, null),

                    new FramedPanel(null, 10f, 0f, TextAnchor.MiddleCenter, null, null),

                    new TextPanel(() => crayon.Video.FrameRate.FormatFrames(state.CurrentFrame), 16, TextAlignmentOptions.Capline, TextWrappingModes.NoWrap, null, false, null),
                }, TextAnchor.MiddleCenter, 10f, null).WithPadding(0),
            }, TextAnchor.UpperCenter, 0f, new Color32(21, 21, 21, 255)).SetHorizontalPadding(30).SetVerticalPadding(5);
        }
#endif
    }
}
