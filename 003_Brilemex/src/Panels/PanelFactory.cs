/*
 * Builds the camera preview panel as a vertical stack whose single child depends on the VTuberMode
 * setting. When the setting is on, the child is a grey, centred message saying the preview is off.
 * Otherwise it is a black stack holding the capture's target texture, a recording status marker
 * and a countdown number. All state is read through lambdas from the shared CameraCapture and
 * Settings, so the builders receive functions rather than values. The nested webcam builder
 * creates the UI object that displays the texture.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Brilemex.Components;

namespace Brilemex.Panels
{
    public static class PanelFactory
    {
        public static IPanelBuilder BuildPreviewPanel(CameraCapture cameraCapture)
        {
            // Local reference that all of the lambdas below capture.
            CameraCapture capture = cameraCapture;
            // Children come from a lambda, so capture.TargetTexture further down is read when the
            // nested child lambdas run, not when this method is called. The trailing SetPadding(0)
            // replaces the default padding of 10 on every side.
            return new VerticalStackBuilder(() => new IPanelBuilder[]
            {
                new ConditionalPanel(() => (bool)Settings.VTuberMode, 
                    new FramedPanel(
                        TextPanel.Description("Video preview disabled.\n\nTo see a preview of your cameras/videos please first disabled this mode in the menu settings."), 
                        float.PositiveInfinity, float.PositiveInfinity, 
                        TextAnchor.MiddleCenter, 
                        new Color32(72, 72, 72, 255),
                        null
                    ), 
                    new ZStackPanel(
                        () => new IPanelBuilder[]
                        {
                            new WebcamPanelBuilder(capture.TargetTexture),
                            new SwitchBuilder<(bool, bool)>(
                                () => (capture.ShouldRecord, capture.IsRecording),
                                i => 
                                    i.Item1 && i.Item2 ? new FramedPanel(new CirclePanel(Color.red), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.UpperRight, null, null).WithPadding(5) : 
                                    i.Item1 || i.Item2 ? new FramedPanel(new SpinnerBuilder(), float.PositiveInfinity, float.PositiveInfinity, TextAnchor.UpperRight, null, null).WithPadding(5) : 
                                    new ConditionalPanel.EmptyPanel()
                            ),
                            new ConditionalPanel(() => capture.Countdown >= 0,
                                new TextPanel(
                                    () => capture.Countdown.ToString(),
                                    256,
                                    TextAlignmentOptions.Capline,
                                    TextWrappingModes.NoWrap,
                                    null,
                                    true,
                                    FontStyles.Bold
                                ),
                                null
                            )
                        },
                        TextAnchor.MiddleCenter, 
                        Color.black
                    )
                ) 
            } , TextAnchor.UpperCenter, 0f, null).SetPadding(0); 
        } 

        /// <summary>
        /// Adds one UI object that shows a fixed texture, with flexible width and height of 1 so
        /// the parent layout lets it take up free space.
        /// </summary>
        private sealed class WebcamPanelBuilder : IPanelBuilder
        {
            private readonly UnityEngine.Texture _texture;

            public WebcamPanelBuilder(UnityEngine.Texture texture)
            {
                _texture = texture;
            }

            /// <summary>
            /// Creates the object under parent a at sibling slot b. The same texture is given to
            /// the WebcamComponent and to a RawImage, and the handle is built with a null cleanup
            /// delegate.
            /// </summary>
            public PanelHandle Attach(Transform a, int b)
            {
                GameObject d = new GameObject("Webcam");
                RectTransform c = d.AddComponent<RectTransform>();
                WebcamComponent o = d.AddComponent<WebcamComponent>();
                o.Texture = _texture;
                // Passing false keeps the local layout values instead of preserving the world
                // position, so the new RectTransform is not shifted by the parent's placement.
                c.SetParent(a, false);
                c.SetSiblingIndex(b);
                RawImage image = d.AddComponent<RawImage>();
                image.texture = _texture;
                LayoutElement e = d.AddComponent<LayoutElement>();
                e.flexibleWidth = 1;
                e.flexibleHeight = 1;
                return new PanelHandle(c, null);
            }
        }
    }
}
