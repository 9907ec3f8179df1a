/*
 * Shows a camera's view in a UI element and turns pointer input on that element into camera zoom,
 * drag control, gizmo clicks and project state changes. Attach builds the element inside the
 * parent and points the camera at the same render texture that the raw image shows. It then wires
 * the preview component's scroll, click and drag events to the camera and the current project. The
 * returned handle's cleanup action clears the camera's target texture again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Brilemex.Components;

namespace Brilemex.Panels
{
    public sealed class CameraPanel : IPanelBuilder
    {
        readonly CurrentProject currentProject;
        readonly UnityLikeCamera camera;
        /// <summary>
        /// An optional extra callback that runs on a left double click, before the take video panel
        /// visibility is flipped.
        /// </summary>
        readonly Action doubleClick;
        
        public CameraPanel(CurrentProject currentProject, UnityLikeCamera camera, Action doubleClick = null)
        {
            this.currentProject = currentProject;
            this.camera = camera;
            this.doubleClick = doubleClick;
        }
        
        public PanelHandle Attach(Transform parent, int index)
        {
            var go = new GameObject("CameraImage");
            var rectTransform = go.AddComponent<RectTransform>();
            rectTransform.SetParent(parent, false);
            rectTransform.SetSiblingIndex(index);
            go.AddComponent<CanvasRenderer>();
            var layout = go.AddComponent<LayoutElement>();
            layout.flexibleWidth = 1f;
            layout.flexibleHeight = 1f;
            var rawImage = go.AddComponent<RawImage>();
            var resizer = CameraRenderTextureResizer.Attach(go);
            var preview = go.AddComponent<CameraPreviewComponent>();
            resizer.TargetCamera = camera.MainCamera;
            // The resizer's texture goes to both the image and the camera's target, so the image
            // displays exactly what the camera renders.
            rawImage.texture = resizer.TargetTexture;
            camera.MainCamera.targetTexture = resizer.TargetTexture;
            // Only the vertical scroll delta is used; it is passed with 10f as Zoom's second
            // argument.
            preview.Scroll += ev => camera.Zoom(ev.scrollDelta.y, 10f);

            // Any click switches the active take to Timeline; only a left double click also
            // toggles the take video panel. A left click on a gizmo (layer 3) raises its Clicked:
            // the ray goes from the camera through the pointer's point of the image.
            void OnClick(PointerEventData ev)
            {
                currentProject.ActiveTake = BrilemexProject.Mode.Timeline;
                // The local point is turned into a 0..1 viewport coordinate by subtracting the
                // rect origin and dividing by its size, e.g. x = -100, width = 200, local.x = 50
                // gives (50 + 100) / 200 = 0.75.
                var r = rectTransform.rect;
                if (ev != null && ev.button == PointerEventData.InputButton.Left
                    && RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, ev.position, null, out var local)
                    && Physics.Raycast(camera.MainCamera.ViewportPointToRay(new Vector2((local.x - r.x) / r.width, (local.y - r.y) / r.height)), out var hit, float.PositiveInfinity, 1 << 3)
                    && hit.collider.GetComponent<Gizmo>() is { } gizmo)
                    gizmo.RaiseClicked();
                if (ev != null && ev.button == PointerEventData.InputButton.Left && ev.clickCount == 2)
                {
                    doubleClick?.Invoke();
                    currentProject.ProjectData.IsTakeVideoPanelVisible = !currentProject.ProjectData.IsTakeVideoPanelVisible;
                }
            }
            preview.PointerClick += OnClick;
            // With the drag threshold off, BeginDrag fires on the first pointer movement, so the
            // camera responds without a dead zone.
            preview.InitializePotentialDrag += ev => ev.useDragThreshold = false;
            // The drag lifecycle maps one-to-one onto the camera's pointer down, drag and up
            // handlers.
            preview.BeginDrag += camera.HandlePointerDown;
            preview.Drag += camera.HandleDrag;
            preview.EndDrag += camera.HandlePointerUp;
            
            return new PanelHandle(rectTransform, () =>
            {
                // Unity's bool conversion is false for destroyed objects, so cleanup after
                // teardown skips the reset instead of touching a dead camera.
                if (camera && camera.MainCamera)
                    camera.MainCamera.targetTexture = null;
            });
        }
    }
}
