/*
 * Drives an editor-style viewport camera made of two transforms: a pivot that orbits and pans, and
 * a camera arm under it whose local Z offset sets the viewing distance. Pointer drags are routed
 * by mouse button to arm orbit, pan or pivot orbit. While a right-button drag is held, Update
 * moves the pivot with the movement hotkeys. Preset views frame the selected or first animator's
 * renderer or head-bone bounds. Camera lookup and the FOV reaction are set up lazily once, on
 * Awake or on the first preset view, whichever comes first.
 */
using System;
using System.Linq;
using Brilemex.Serialization;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.EventSystems;
#nullable enable
namespace Brilemex {
    public sealed class UnityLikeCamera : MonoBehaviour {

        public bool IsDragging { get; set; }
        /// <summary>
        /// Pivot the camera looks at. In the normal hierarchy the arm is its child, so moving or
        /// rotating it carries the camera along.
        /// </summary>
        [SerializeField] private Transform _mainTransformToRotate = default!;
        /// <summary>
        /// Arm holding the main camera. Its localPosition sits on the pivot's backward axis at
        /// _setTargetCameraPositionDistance.
        /// </summary>
        [SerializeField] private Transform _gizmoTransformToRotate = default!;

        private static readonly HumanBodyBones[] HeadBones = new[] {
            HumanBodyBones.Neck, HumanBodyBones.Head, HumanBodyBones.LeftEye, HumanBodyBones.RightEye,
            HumanBodyBones.Jaw
        };

        public Camera? MainCamera { get; private set; }
        public Camera? GizmoCamera { get; private set; }
        public CurrentProject ActiveProject {
            get => _currentProject!;
            set => _currentProject = value;
        }


        private bool _awakened;
        /// <summary>
        /// Distance from pivot to camera. Zoom keeps it at or above MIN_DISTANCE, and preset views
        /// reset it to fit the target.
        /// </summary>
        private float _setTargetCameraPositionDistance = 1;
        private Reaction? _clampCameraFovReaction;
        private CurrentProject? _currentProject;
        private const float MIN_DISTANCE = 0.1f;
        private const float PAN_SPEED = 5;

        /// <summary>
        /// Caps the frame time at 0.06 s so a hitch does not cause a large jump. At 60 fps, about
        /// 0.0167 s passes through unchanged.
        /// </summary>
        private static float DeltaTime => Mathf.Clamp(Time.deltaTime, 0, 0.06f);

        private void Awake() => AwakenOnce();

        /// <summary>
        /// Pitch comes from -y and yaw from x, both scaled by frame time and multiply. Zeroing Z
        /// afterwards removes the roll that combined pitch and yaw rotations build up.
        /// </summary>
        public void Orbit(Vector2 offsetFromCenter, float multiply) {
            // Rotate the object vertically and horizontally based on mouse input
            _mainTransformToRotate.Rotate(
                new Vector3(-offsetFromCenter.y, offsetFromCenter.x, 0) * DeltaTime * multiply);

            // Ensure no roll by setting the Z rotation to 0
            _mainTransformToRotate.eulerAngles = new Vector3(_mainTransformToRotate.eulerAngles.x,
                _mainTransformToRotate.eulerAngles.y, 0);
        }

        /// <summary>
        /// Each preset sets the pivot's Euler angles and the framing source. ViewBonesFront frames
        /// the head bones, and the rest frame the renderers.
        /// </summary>
        public void ViewRenderersFront() => SetTargetAndRotation(OrbitPoint.Renderers, new Vector3(0, 0, 0));
        public void ViewRenderersAbove() => SetTargetAndRotation(OrbitPoint.Renderers, new Vector3(270, 180, 0));
        public void ViewBonesFront() => SetTargetAndRotation(OrbitPoint.Bones, new Vector3(0, 180, 0));
        public void ViewRenderersBack() => SetTargetAndRotation(OrbitPoint.Renderers, new Vector3(0, 180, 0));
        public void ViewRenderersLeft() => SetTargetAndRotation(OrbitPoint.Renderers, new Vector3(0, -270, 0));
        public void ViewRenderersRight() => SetTargetAndRotation(OrbitPoint.Renderers, new Vector3(0, 270, 0));
        public void ViewRenderersBelow() => SetTargetAndRotation(OrbitPoint.Renderers, new Vector3(90, 180, 0));

        /// <summary>
        /// Zoom is proportional to the current distance, so it slows near the target. Example:
        /// distance 2, scrollDelta 1, multiply 10, DeltaTime 0.02 gives 2 + 2*-1*10*0.02 = 1.6.
        /// Positive scroll moves the camera closer.
        /// </summary>
        public void Zoom(float scrollDelta, float multiply) {
            _setTargetCameraPositionDistance +=
                _setTargetCameraPositionDistance * -scrollDelta * multiply * DeltaTime;
            // Prevent getting too close to the target
            _setTargetCameraPositionDistance =
                Mathf.Max(_setTargetCameraPositionDistance, MIN_DISTANCE);
            _gizmoTransformToRotate.localPosition = Vector3.forward * -_setTargetCameraPositionDistance;
        }

        /// <summary>
        /// Each Move method shifts the pivot along its own local axes at PAN_SPEED units per second
        /// of clamped frame time. The arm follows as its child.
        /// </summary>
        public void MoveBackward() =>
            _mainTransformToRotate.position += -_mainTransformToRotate.forward * (DeltaTime * PAN_SPEED);

        public void MoveDown() =>
            _mainTransformToRotate.position += -_mainTransformToRotate.up * (DeltaTime * PAN_SPEED);

        public void MoveForward() =>
            _mainTransformToRotate.position += _mainTransformToRotate.forward * (DeltaTime * PAN_SPEED);

        public void MoveLeft() =>
            _mainTransformToRotate.position += -_mainTransformToRotate.right * (DeltaTime * PAN_SPEED);

        public void MoveRight() =>
            _mainTransformToRotate.position += _mainTransformToRotate.right * (DeltaTime * PAN_SPEED);

        public void MoveUp() =>
            _mainTransformToRotate.position += _mainTransformToRotate.up * (DeltaTime * PAN_SPEED);

        /// <summary>
        /// Temporarily makes the pivot a child of the arm, so rotating the arm swings the pivot
        /// around the camera's position. The camera turns in place instead of circling the target.
        /// The reparent must come before the rotation and the restore after it.
        /// </summary>
        public void OrbitCameraArm(Vector2 offsetFromCenter, float multiply) {
            SetCameraFollowRoot();
            // Rotate the object vertically and horizontally based on mouse input
            _gizmoTransformToRotate.Rotate(
                new Vector3(-offsetFromCenter.y, offsetFromCenter.x, 0) * DeltaTime * multiply);
            // Ensure no roll by setting the Z rotation to 0
            _gizmoTransformToRotate.eulerAngles = new Vector3(_gizmoTransformToRotate.eulerAngles.x,
                _gizmoTransformToRotate.eulerAngles.y, 0);
            ResetCameraFollowRoot();
        }

        /// <summary>
        /// Moves the pivot against the drag direction along its up and right axes, so the view
        /// follows the pointer.
        /// </summary>
        public void Pan(Vector2 offsetFromCenter, float speed) {
            // Pan the object in the X and Y axis based on mouse input
            _mainTransformToRotate.position += _mainTransformToRotate.up * (-offsetFromCenter.y * DeltaTime * speed);
            _mainTransformToRotate.position += _mainTransformToRotate.right * (-offsetFromCenter.x * DeltaTime * speed);
        }

        /// <summary>
        /// Requires ActiveProject to be set. Returns without change if neither the selected nor the
        /// first entry has an animator.
        /// </summary>
        private void SetTargetAndRotation(OrbitPoint orbitPoint, Vector3 rotation) {
            AwakenOnce();

            var animator = ActiveProject.ProjectData.SelectedBrilemex?.PoseVisualizer.Animator;

            animator ??= ActiveProject.ProjectData.Brilemexs.FirstOrDefault()?.PoseVisualizer.Animator;

            if (animator == null)
                return;

            Bounds bounds = orbitPoint switch {
                OrbitPoint.Renderers => GetRendererBounds(animator),
                OrbitPoint.Bones => GetHumanoidBounds(animator),
                _ => throw new ArgumentOutOfRangeException(nameof(orbitPoint), orbitPoint, null)
            };

            _mainTransformToRotate.position = bounds.center;
            _mainTransformToRotate.rotation = Quaternion.Euler(rotation);

            // Uses the largest bounds extent so the target fits on any axis.
            var distanceToTarget = Mathf.Max(bounds.size.x, bounds.size.y, bounds.size.z);

            // Example: largest extent 2 with a 60° FOV gives 2 / sin(30°) = 4. MainCamera is found
            // on the arm by AwakenOnce.
            float distance = distanceToTarget / Mathf.Sin(MainCamera!.fieldOfView * Mathf.Deg2Rad / 2f);
            _setTargetCameraPositionDistance = distance;
            _gizmoTransformToRotate.localPosition = Vector3.forward * -_setTargetCameraPositionDistance;
        }

        /// <summary>
        /// The Head bone must be mapped, because its position seeds the bounds. Other listed bones
        /// are included only when GetBoneTransform returns a transform.
        /// </summary>
        private static Bounds GetHumanoidBounds(Animator animator) {
            var headBone = animator.GetBoneTransform(HumanBodyBones.Head);

            Bounds bounds = new Bounds(headBone.position, Vector3.zero); // Initialize with head position

            foreach (var bone in HeadBones) {
                Transform boneTransform = animator.GetBoneTransform(bone);
                if (boneTransform is not null) {
                    bounds.Encapsulate(boneTransform.position); // Expand bounds to include this bone
                }
            }

            // Extend the top up to the highest point of the renderers
            bounds.max = new Vector3(
                bounds.max.x,
                GetRendererBounds(animator).max.y,
                bounds.max.z
            );

            return bounds;
        }

        private static Bounds GetRendererBounds(Animator animator) {
            // Starts from a zero-size box at the animator root, so the root is always included.
            // With no renderers, the result is just that point.
            Bounds bounds = new Bounds(animator.transform.position, Vector3.zero);

            // Iterate over all Renderer (MeshRenderer and SkinnedMeshRenderer) components
            var renderers = animator.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers) {
                // Expand bounds to include this renderer's bounds
                bounds.Encapsulate(renderer.bounds);
            }

            return bounds;
        }

        /// <summary>
        /// Idempotent. The _awakened flag makes any later call return immediately.
        /// </summary>
        private void AwakenOnce() {
            if (_awakened)
                return;
            MainCamera = _gizmoTransformToRotate.GetComponent<Camera>();
            GizmoCamera = _gizmoTransformToRotate.Find("GizmoCamera")?.GetComponent<Camera>();
            // The Reaction wraps ClampCameraFov and is disposed in OnDestroy.
            _clampCameraFovReaction = new Reaction(ClampCameraFov, null, null);
            _awakened = true;
        }

        private void ResetCameraFollowRoot() {
            // Restores the normal order, root then pivot then arm. SetParent's default keeps world
            // poses, so the reparenting itself moves nothing.
            _mainTransformToRotate.SetParent(transform);
            _gizmoTransformToRotate.SetParent(_mainTransformToRotate);
        }

        private void SetCameraFollowRoot() {
            _gizmoTransformToRotate.SetParent(transform);
            _mainTransformToRotate.SetParent(_gizmoTransformToRotate);
        }

        public void HandlePointerDown(PointerEventData eventData) => IsDragging = true;

        public void HandleDrag(PointerEventData eventData) {
            Vector2 delta = eventData.delta;
            // Dividing by the effective DPI makes drag speed the same on screens of different
            // density.
            delta /= BrilemexCanvasScaler.GetEffectiveDpi();

            // Right button orbits the arm and middle button pans, both with the multipliers passed
            // here. Left button orbits the pivot.
            if (eventData.button == PointerEventData.InputButton.Right)
                OrbitCameraArm(delta, 5);
            else if (eventData.button == PointerEventData.InputButton.Middle)
                Pan(delta, 1);
            else if (eventData.button == PointerEventData.InputButton.Left)
                Orbit(delta, 5);
        }

        public void HandlePointerUp(PointerEventData eventData) => IsDragging = false;

        private void Update() {
            // Fly movement runs only during a drag with the right button held. Each hotkey is
            // checked on its own, so diagonal moves combine.
            if (IsDragging && Input.GetMouseButton(1)) {
                var moveForward = InputHandlers.hkMoveForward.GetAnyKey();
                if (moveForward)
                    MoveForward();

                var moveLeft = InputHandlers.hkMoveLeft.GetAnyKey();
                if (moveLeft)
                    MoveLeft();

                var moveRight = InputHandlers.hkMoveRight.GetAnyKey();
                if (moveRight)
                    MoveRight();

                var moveBackward = InputHandlers.hkMoveBack.GetAnyKey();
                if (moveBackward)
                    MoveBackward();

                var moveDown = InputHandlers.hkMoveDown.GetAnyKey();
                if (moveDown)
                    MoveDown();

                var moveUp = InputHandlers.hkMoveUp.GetAnyKey();
                if (moveUp)
                    MoveUp();
            }
            else {
                // A null ActiveProject counts as not playing. When playing is true, ActiveProject
                // is known to be non-null on the next line.
                bool isAnimationPlaying = ActiveProject?.ProjectData.Timeline.Playing ?? false;
                if (isAnimationPlaying) {
                    // While the timeline plays with follow or sensitivity enabled, the back view
                    // is reapplied every frame, which overrides any manual orbit.
                    if ((ActiveProject!.Overlay?.FollowLookAtPoint ?? false)
                        || ActiveProject.Overlay?.Sensitivity > 0)
                        ViewRenderersBack();
                }
            }
        }

        private void OnDestroy() => _clampCameraFovReaction?.Dispose();

        /// <summary>
        /// Copies Settings.CameraFov to both cameras. Unity's bool conversion skips a camera that
        /// is missing or destroyed.
        /// </summary>
        private void ClampCameraFov() {
            if (MainCamera)
                MainCamera!.fieldOfView = (float)Settings.CameraFov;
            if (GizmoCamera)
                GizmoCamera!.fieldOfView = (float)Settings.CameraFov;
        }

        private enum OrbitPoint {
            Renderers = 0,
            Bones = 1
        }
    }
}
