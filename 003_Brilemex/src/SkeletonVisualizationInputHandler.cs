/*
 * Finds the bone under the pointer by casting a ray from camera against colliders on the
 * "RenderOnTop" layer, after mapping the pointer through viewport and the canvas scale factor;
 * Update, OnPointerClick and OnInitializePotentialDrag each repeat this mapping. Update moves one
 * shared tooltip over the hit bone, a right click deactivates the bone and reveals a button that
 * reactivates every child of the project's avatarIKGoal, and a left press spawns a DraggedBone for
 * the event system to drag. Presses that hit no bone go to viewportCameraController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Brilemex
{
    /// <summary>
    /// Handles right-click hide behavior for skeleton visualization bones,
    /// left-button drags that assign a bone, and forwards other pointer
    /// drags to the viewport camera controller.
    /// </summary>
    public sealed class SkeletonVisualizationInputHandler : MonoBehaviour, IPointerClickHandler, IInitializePotentialDragHandler, IDragHandler
    {
        /// <summary>
        /// One prefab serves twice: once for the persistent tooltip and once more for each bone
        /// drag.
        /// </summary>
        [SerializeField] DraggedBone dragPoint;               // Will act as prefabs
        [SerializeField] Transform container;                 // Parent
        [FormerlySerializedAs("showAllBones")]
        [SerializeField] Button showAllBonesShownButton;
        // The viewport whose screen-to-local transform is used for the
        // bone hit rays.
        [SerializeField] RectTransform viewport;              // avatarViewport
        // Target camera for the hit ray against the bone colliders.
        [SerializeField] Camera camera;
        // The camera driver that receives the drags not used for bones.
        [SerializeField] UnityLikeCameraController viewportCameraController;

        /// <summary>
        /// Supplies the Brilemex whose avatarIKGoal children are the bones that get hidden and
        /// shown again.
        /// </summary>
        CurrentProject currentProject;
        /// <summary>
        /// Single instance reused every frame; it is never handed to the event system as a drag
        /// target.
        /// </summary>
        DraggedBone toolTip;

        void Awake()
        {
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

            toolTip = Instantiate(dragPoint, container);
            toolTip.transform.SetParent(container, false);
            toolTip.name = "AvatarMappingTooltip";
            // Starts hidden until Update finds a bone under the mouse.
            toolTip.gameObject.SetActive(false);
        }

        void OnDisable()
        {
            showAllBonesShownButton.onClick.RemoveListener(OnShowAllBonesShownPressed);
        }

        void OnEnable()
        {
            showAllBonesShownButton.onClick.AddListener(OnShowAllBonesShownPressed);
            // Running the handler at enable reactivates all bones and hides the button, so each
            // enable clears any bones hidden earlier.
            OnShowAllBonesShownPressed();
        }

        void OnShowAllBonesShownPressed()
        {
            Brilemex brilemex = currentProject.Brilemex;
            // ReferenceEquals tests for a true null reference and bypasses Unity's overloaded
            // equality for destroyed objects.
            if (!ReferenceEquals(brilemex, null))
            {
                for (int i = 0; i < brilemex.avatarIKGoal.transform.childCount; i++)
                {
                    Transform only = brilemex.avatarIKGoal.transform.GetChild(i);
                    only.gameObject.SetActive(true);
                }
            }

            // Nothing is hidden any more, so the button hides itself until a right click hides a
            // bone again.
            showAllBonesShownButton.gameObject.SetActive(false);
        }

        void Update()
        {
            if (camera == null)
                return;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, Input.mousePosition, null, out Vector2 localPoint);
            // Subtracting the rect minimum makes the point relative to the viewport's bottom-left
            // corner; with xMin -200 a local x of -150 becomes 50, and a scale factor of 2 turns
            // it into pixel 100 for the ray.
            localPoint.x -= viewport.rect.xMin;
            localPoint.y -= viewport.rect.yMin;
            int mask = LayerMask.GetMask("RenderOnTop");
            if (Physics.Raycast(camera.ScreenPointToRay(localPoint * BrilemexCanvasScaler.ScaleFactor()), out RaycastHit hit, float.PositiveInfinity, mask))
            {
                if (hit.collider)
                {
                    toolTip.nameText.text = hit.collider.gameObject.name + "\n*Left click drag to assign\n*Right click to hide";
                    // The offset of (20, 20, 0) keeps the tooltip up and to the right of the
                    // cursor instead of under it.
                    toolTip.rectTransform.position = Input.mousePosition + toolTipOffset;
                    toolTip.gameObject.SetActive(true);
                }
                else
                {
                    toolTip.gameObject.SetActive(false);
                }
            }
            else
            {
                toolTip.gameObject.SetActive(false);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Without a camera no bone can be hit, so the click is passed on to the camera
            // controller.
            if (camera == null)
            {
                viewportCameraController.OnInitializePotentialDrag(eventData);
                viewportCameraController.OnInitializePotentialDrag(eventData);
                return;
            }

            if (eventData.button == PointerEventData.InputButton.Right)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, eventData.position, null, out Vector2 localPoint);
                localPoint.x -= viewport.rect.xMin;
                localPoint.y -= viewport.rect.yMin;
                int mask = LayerMask.GetMask("RenderOnTop");
                if (Physics.Raycast(camera.ScreenPointToRay(localPoint * BrilemexCanvasScaler.ScaleFactor()), out RaycastHit raycastHit, float.PositiveInfinity, mask))
                {
                    if (raycastHit.collider)
                    {
                        // The bone stays hidden until the show-all button is pressed, so that
                        // button is revealed here.
                        raycastHit.collider.gameObject.SetActive(false);
                        showAllBonesShownButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        viewportCameraController.OnInitializePotentialDrag(eventData);
                    }
                }
            }
            else
            {
                // Clicks with any button other than the right one are passed to the camera
                // controller.
                viewportCameraController.OnInitializePotentialDrag(eventData);
            }
            
        }

        [SerializeField] Vector3 toolTipOffset = new Vector2(20, 20);

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // With no drag threshold, a drag begins on the first movement; this applies to every
            // button, even when camera is null.
            eventData.useDragThreshold = false;

            if (camera == null)
                return;

            // Only left presses are handled or forwarded here; right and middle presses return
            // without reaching the camera controller.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, eventData.position, null, out Vector2 localPoint);
                localPoint.x -= viewport.rect.xMin;
                localPoint.y -= viewport.rect.yMin;
                int mask = LayerMask.GetMask("RenderOnTop");
                if (Physics.Raycast(camera.ScreenPointToRay(localPoint * BrilemexCanvasScaler.ScaleFactor()), out RaycastHit hit, float.PositiveInfinity, mask))
                {
                    if (hit.collider)
                    {
                        // A fresh DraggedBone labelled with the bone's name is created for each
                        // press, separate from the tooltip.
                        DraggedBone newDraggedBone = Instantiate(dragPoint, this.container);
                        newDraggedBone.nameText.text = hit.collider.gameObject.name;
                        newDraggedBone.rectTransform.position = Input.mousePosition;

                        // Retargeting pointerDrag sends the rest of this press's drag events to
                        // the spawned bone rather than to this handler, and it is marked as
                        // already dragging.
                        eventData.pointerDrag = newDraggedBone.gameObject;
                        eventData.dragging = true;
                    }
                    else
                    {
                        viewportCameraController.OnInitializePotentialDrag(eventData);
                    }

                }
                else
                {
                    viewportCameraController.OnInitializePotentialDrag(eventData);
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Reached only by drags still targeting this object, since bone drags were redirected
            // when they began.
            viewportCameraController.OnDrag(eventData);
        }
    }
}
