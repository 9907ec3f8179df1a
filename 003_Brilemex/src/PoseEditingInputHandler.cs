/*
 * Routes pointer input over a UI rect showing a 3D view either to a transform gizmo or to a camera
 * controller. Each pointer event, and every frame, turns the pointer position into a ray through
 * the UI camera and hands it to the gizmo. When the gizmo finds no axis or target under the
 * pointer, its targets are cleared and the event goes to the camera controller instead. The
 * mouseDetectedOnTarget flag, written on press, click and each frame, decides where later drags
 * go.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using RuntimeGizmos;

namespace Brilemex {
    public sealed class PoseEditingInputHandler : MonoBehaviour, IInitializePotentialDragHandler, IDragHandler, IPointerClickHandler, IEndDragHandler {
        public event Action OnDragWithTarget;
        public event Action OnEndDragWithTarget;
        /// <summary>
        /// Set true when a drag that started on a target ends; nothing here resets it.
        /// </summary>
        public bool 
        DragEnded;
        [SerializeField]
        Transform editor;
        [SerializeField]
        RectTransform rect;
        [SerializeField]
        Camera uiCamera;
        [SerializeField]
        UnityLikeCameraController ulc;
        [SerializeField]
        Camera gizmoCamera;
        /// <summary>
        /// Written by OnInitializePotentialDrag, OnPointerClick and Update; OnDrag and OnEndDrag
        /// only read it.
        /// </summary>
        bool mouseDetectedOnTarget;
        public TransformGizmo Gizmo;

        public void OnDrag(PointerEventData e) {
            if (mouseDetectedOnTarget)
                OnDragWithTarget?.Invoke();
            else {
                Gizmo.ClearTargets(true);
                ulc.OnDrag(e);
            }
        }

        public void OnEndDrag(PointerEventData e) {
            if (mouseDetectedOnTarget) {
                OnEndDragWithTarget?.Invoke();
                DragEnded = true;
            }
        }

        public void OnInitializePotentialDrag(PointerEventData e) {
            // With the threshold off, drag events start on the first pointer movement.
            e.useDragThreshold = false;
            if (!uiCamera) return;

            if (e.button == 0) {
                Vector2 screenPoint;
                // With a null camera the canvas is treated as screen-space overlay; the result is
                // relative to the rect's pivot.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, e.position, null, out screenPoint);
                Rect r = rect.rect;
                // Moves the origin to the rect's bottom-left corner, e.g. a centred 200x100 rect
                // maps local (-100,-50) to (0,0).
                screenPoint.x -= r.xMin;
                screenPoint.y -= r.yMin;
                Ray ray = uiCamera.ScreenPointToRay(screenPoint * BrilemexCanvasScaler.ScaleFactor());
                Gizmo.mouseRay = ray;
                mouseDetectedOnTarget = Gizmo.SetNearAxis();
                if (!mouseDetectedOnTarget) {
                    Gizmo.ClearTargets(true);
                    ulc.OnInitializePotentialDrag(e);
                }
            }
        }

        public void OnPointerClick(PointerEventData e) {
            if (!uiCamera) {
                ulc.OnPointerClick(e);
                return;
            }

            if (e.button == 0) {
                Vector2 screenPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, e.position, null, out screenPoint);
                Rect r = rect.rect;
                screenPoint.x -= r.xMin;
                screenPoint.y -= r.yMin;
                Ray ray = uiCamera.ScreenPointToRay(screenPoint * BrilemexCanvasScaler.ScaleFactor());
                Gizmo.mouseRay = ray;

                // A click selects through GetTarget, while a press only tests for a gizmo axis.
                mouseDetectedOnTarget = Gizmo.GetTarget();

                if (!mouseDetectedOnTarget) {
                    Gizmo.ClearTargets(true);
                    ulc.OnPointerClick(e);
                }
            }
            else {
                // Right and middle clicks always drop the selection and go to the camera
                // controller.
                Gizmo.ClearTargets(true);
                ulc.OnPointerClick(e);
            }
        }

        public void SetMoveMode() {
            Gizmo.transformType = TransformType.Move;
        }

        public void SetRotateMode() {
            Gizmo.transformType = TransformType.Rotate;
        }

        private void Awake() {
            if (Gizmo) {
                Gizmo.myCamera = gizmoCamera;
                // The gizmo only picks objects on the RenderOnTop layer.
                int layerMask = LayerMask.GetMask("RenderOnTop");
                Gizmo.selectionMask = layerMask;
            }
        }

        private void OnDisable() {
            Gizmo.enabled = false;
        }

        private void OnEnable() {
            Gizmo.enabled = true;
        }

        void Update() {
            if (!uiCamera) return;
            Vector2 screenPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, null, out screenPoint);
            // Offsets by this object's own rect, so this component must sit on a RectTransform or
            // the cast throws.
            screenPoint.x -= ((RectTransform)transform).rect.xMin;
            screenPoint.y -= ((RectTransform)transform).rect.yMin;
            Ray ray = uiCamera.ScreenPointToRay(screenPoint * BrilemexCanvasScaler.ScaleFactor());
            Gizmo.mouseRay = ray;
            Gizmo.TransformSelected();
            // Overwrites the flag every frame with the gizmo's transforming state.
            mouseDetectedOnTarget = Gizmo.isTransforming;
        }
    }
}
