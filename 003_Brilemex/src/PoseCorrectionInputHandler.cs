/*
 * Routes pointer input on a reference image either to a runtime transform gizmo or to a panning
 * camera controller. Each pointer handler maps the screen position into the image rect, shifts it
 * to the rect's bottom-left corner, scales it by the canvas scale factor and casts a ray from the
 * reference camera; if the gizmo claims that ray the event stays with it, otherwise the controller
 * gets it. IsDraggingGizmo holds that choice: the potential-drag and click handlers set it, the
 * drag handlers read it, and Update rewrites it every frame from the gizmo's isTransforming flag.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class PoseCorrectionInputHandler : MonoBehaviour, IInitializePotentialDragHandler, IDragHandler, IPointerClickHandler, IBeginDragHandler, IEndDragHandler
    {
        #region Nonuser Input
        /// <summary>
        /// Set to true by Update the first time the gizmo reports it is transforming; this class
        /// never sets it back to false.
        /// </summary>
        public bool HasTransformed;
        #endregion

        #region User Input
        [SerializeField]
        private Transform dummyParent;
        [SerializeField]
        private RectTransform referenceImageRectTrans;
        [SerializeField]
        private Camera referenceImageCam;
        [SerializeField]
        private UnityLikeCameraController referenceVectHorJoyStick; // For moving pan
        [SerializeField]
        private Camera markerCam;
        /// <summary>
        /// True while pointer input belongs to the gizmo rather than the pan controller; it is
        /// public, but the handlers and Update overwrite it.
        /// </summary>
        public bool IsDraggingGizmo;
        #endregion

        #region Transformating
        public RuntimeGizmos.TransformGizmo Gizmo;
        #endregion

        #region Methods and Functions
        /// <summary>
        /// Either Shift key; in OnBeginDrag it makes a left drag that starts off the gizmo clear
        /// the current gizmo targets.
        /// </summary>
        private static bool IsAlterKeyNameDown()
        {
            return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        }
        /// <summary>
        /// OnPointerClick stores the result in IsDraggingGizmo, so false sends the click on to the
        /// pan controller.
        /// </summary>
        private bool SetNewTarget(Transform newTarget, bool alterSelection = false)
        {
            return Gizmo.GetTarget(newTarget, alterSelection);
        }
        private void ClearMarkerTargets()
        {
            Gizmo.ClearTargets();
        }
        public Transform GetMainTargetRoot()
        {
            return Gizmo.MainTargetRoot;
        }
        #endregion

        #region Delegate
        public event Action DragWithTarget;
        public event Action EndDrag;
        public event Action PossibleTargetChanged;
        #endregion

        #region MonBehaviourCallbacks

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Only clears targets; this handler never forwards the begin-drag event to the pan
            // controller.
            if (!IsDraggingGizmo && IsAlterKeyNameDown() && eventData.button == PointerEventData.InputButton.Left)
            {
                ClearMarkerTargets();
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            // During a gizmo drag the pan controller is skipped, so the view does not pan while
            // the gizmo is being moved.
            if (IsDraggingGizmo)
            {
                DragWithTarget?.Invoke();
                return;
            }
            referenceVectHorJoyStick.OnDrag(eventData);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (IsDraggingGizmo)
            {
                EndDrag?.Invoke();
            }
            // The controller gets the end event in both cases, unlike OnDrag, which withholds
            // gizmo drags from it.
            referenceVectHorJoyStick.OnEndDrag(eventData);
        }
        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // With the threshold off, dragging starts on the first pointer movement, so a press on
            // a gizmo axis takes effect at once; this is set even when no reference camera is
            // assigned.
            eventData.useDragThreshold = false;

            if (!referenceImageCam) return;

            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Vector2 localCursor;

                // Establishes the positio of the localCursor.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(referenceImageRectTrans, eventData.position, null, out localCursor);

                // Calculate View of the Camera
                Rect pixelRect = referenceImageRectTrans.rect;
                // The local point is measured from the pivot; subtracting xMin and yMin measures
                // it from the bottom-left corner instead, e.g. a 400x300 rect with a centered
                // pivot turns local (0,0) into (200,150).
                localCursor.x -= pixelRect.xMin;
                localCursor.y -= pixelRect.yMin;
                // Multiplying by the canvas scale factor turns canvas units into pixels, and the
                // result is passed to ScreenPointToRay as a position on the reference camera's
                // screen.
                Ray mouseRay = referenceImageCam.ScreenPointToRay(localCursor * BrilemexCanvasScaler.ScaleFactor());

                Gizmo.mouseRay = mouseRay;                                                         // Define the mouse's ray to the RuntimeGizmo
                // The gizmo judges from this ray whether the press is near one of its axes, and
                // that answer decides who receives the rest of the drag.
                IsDraggingGizmo = Gizmo.SetNearAxis();

                // Applies the regular Drag Event if TransformGizmo is not original used.
                if (!IsDraggingGizmo)
                {
                    referenceVectHorJoyStick.OnInitializePotentialDrag(eventData);
                }
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            // Apply the regular pointer click if there's no camera.
            if (!referenceImageCam)
            {
                referenceVectHorJoyStick.OnPointerClick(eventData);
                return;
            }

            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Vector2 localCursor;

                // Establishes the positio of the localCursor.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(referenceImageRectTrans, eventData.position, null, out localCursor);

                // Calculate View of the Camera
                Rect pixelRect = referenceImageRectTrans.rect;
                localCursor.x -= pixelRect.xMin;
                localCursor.y -= pixelRect.yMin;
                Ray mouseRay = referenceImageCam.ScreenPointToRay(localCursor * BrilemexCanvasScaler.ScaleFactor());
                // Only colliders on the DetectTransformGizmo layer count; on a miss hit.collider
                // is null, so null is passed to the gizmo as the new target.
                Physics.Raycast(mouseRay, out RaycastHit hit, Mathf.Infinity, LayerMask.GetMask("DetectTransformGizmo"));
                Transform objectHit = hit.collider?.transform;
                // Ctrl, not Shift, sets the alterSelection flag for the gizmo.
                bool alterKeyDown = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
                IsDraggingGizmo = SetNewTarget(objectHit, alterKeyDown);

                if (!IsDraggingGizmo)
                {
                    referenceVectHorJoyStick.OnPointerClick(eventData);
                }

                // Raised after every left click whenever a reference camera is set, whether or not
                // the gizmo took the click.
                PossibleTargetChanged?.Invoke();
            }
            // If not using left click, call default onPointerClick.
            else
            {
                referenceVectHorJoyStick.OnPointerClick(eventData);
            }
        }
        #endregion

        #region User Functions
        /// <summary>
        /// Changes only the gizmo's transform type; OnEnable switches back to Rotate every time the
        /// component is enabled.
        /// </summary>
        public void SetMoveMode()
        {
            Gizmo.transformType = RuntimeGizmos.TransformType.Move;
        }
        public void SetRotateMode()
        {
            Gizmo.transformType = RuntimeGizmos.TransformType.Rotate;
        }
        #endregion

        #region MonoBehaviourFunctions
        private void Awake()
        {
            // If there's no transform gizmos, none of this works.
            if (Gizmo)
            {
                // The gizmo uses the marker camera and the RenderOnTop layer for its own
                // selection, while clicks here use the reference camera and a different layer.
                Gizmo.myCamera = markerCam;
                Gizmo.selectionMask = LayerMask.GetMask("RenderOnTop");
            }
        }
        
        private void OnDisable()
        {
            ClearMarkerTargets();
        }

        private void OnEnable()
        {
            // Triggers the Switch to Rotate As soon as this object is enabled.
            SetRotateMode();
        }

        /// <summary>
        /// Each frame aims the gizmo with the current mouse position and lets it apply any
        /// transform in progress; here the corner offset comes from this object's own
        /// RectTransform, not from the reference image rect.
        /// </summary>
        private void Update()
        {
            // Leave if the reference's cam isn't assigned.
            if (!referenceImageCam) return;

            Vector2 localCursor;
            // Establishes the position of the localCursor.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                referenceImageRectTrans,
                Input.mousePosition,
                null,
                out localCursor);

            // Calculate View of the Camera
            localCursor.x -= ((RectTransform)transform).rect.xMin;
            localCursor.y -= ((RectTransform)transform).rect.yMin;

            Ray mouseRay = referenceImageCam.ScreenPointToRay(localCursor * BrilemexCanvasScaler.ScaleFactor());
            Gizmo.mouseRay = mouseRay;                                                         // Defines the mouseRay to the Gizmo's
            Gizmo.TransformSelected();
            IsDraggingGizmo = Gizmo.isTransforming;

            // Latches on the first frame of a gizmo transform and stays set.
            if (IsDraggingGizmo && !HasTransformed)
            {
                HasTransformed = true;
            }
        }


        #endregion
    }
}
