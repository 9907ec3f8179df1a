/*
 * Lets the user correct a character's pose by rotating one selected humanoid bone (and, when
 * mirroring is on, its counterpart), and by moving the first pose target up or down. Each frame,
 * Update shows a small sphere marker at each selected bone and keeps the rotate gizmo active.
 * Rotation comes from three sliders or from dragging a marker. Each change is stored in
 * rotationOffset, then applied to a fresh capture of the animator pose through poseRotationBuffer.
 * OnEnable and OnDisable add and remove the same set of listeners, and the handlers rely on
 * activeBoneSelection, which Awake sets first.
 */
using System.Collections.Generic;
using RuntimeGizmos;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
	/// <summary>
	///     Controls the tab that contains controls for adjusting bone rotations and
	///     move the selected target transform.
	/// </summary>
	public sealed class TabOldPoseCorrection : MonoBehaviour
	{
		[SerializeField]
		private BoneSelectionVisualization boneSelectionVisualization;

		[SerializeField]
		private TMP_Text boneNameText;

		[SerializeField]
		private Toggle mirrorSelectionsToggle;

		[SerializeField]
		private Button resetPoseButton, resetTargetButton;

		[SerializeField]
		private CustomSlider2 offsetSliderX, offsetSliderY, offsetSliderZ, handOffsetSlider;

		/// <summary>
		/// Maps bone IDs to marker sphere transforms; Update creates the entries lazily, so a bone
		/// has no entry until it has been active while the tab runs.
		/// </summary>
		private Dictionary<HumanBodyBones, Transform> originalBonesDictionary = new();

		private BoneSelection activeBoneSelection;

		private CurrentProject currentProject;

		private PoseCorrectionInputHandler poseCorrectionInputHandler;

		private BoneRotationOffset rotationOffset;

		private BoneRotationOffset rotationOffsetAtDragStart;

		/// <summary>
		/// Reused for every capture and apply in HandleOffsetChanged, so its rotations always come
		/// from the most recent capture.
		/// </summary>
		private readonly PoseRotationBuffer poseRotationBuffer = new();

		private void Awake()
		{
			currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
			poseCorrectionInputHandler = FindAnyObjectByType<PoseCorrectionInputHandler>(FindObjectsInactive.Include);
			// Listeners are only added in OnEnable, which Unity runs after Awake, so setting the
			// toggle here fires no selection handler; activeBoneSelection is assigned directly
			// instead.
			HandleBrilemexChanged();
		}

		private void StartDraggingHand()
		{
			if (currentProject.SelectedBrilemex == null)
			{
				return;
			}

			// Only records the offset when a brilemex is selected; with none, the previous
			// snapshot stays.
			rotationOffsetAtDragStart = rotationOffset;
		}

		private void OnDisable()
		{
			poseCorrectionInputHandler.enabled = false;
			currentProject.SelectedBrilemexChanged -= HandleBrilemexChanged;
			// Hides every existing marker, so no sphere stays in the scene while the tab is
			// disabled.
			foreach (var boneSelection in boneSelectionVisualization.BoneSelections)
			{
				boneSelection.OnSelectionChanged.RemoveListener(HandleBoneSelectionChanged);
				originalBonesDictionary.TryGetValue(boneSelection.BoneId, out var bone);
				bone?.gameObject.SetActive(false);
			}

			poseCorrectionInputHandler.DragWithTarget -= HandleDraggedWithTarget;
			offsetSliderX.ValueChanged -= HandleOffsetXChanged;
			offsetSliderY.ValueChanged -= HandleOffsetYChanged;
			offsetSliderZ.ValueChanged -= HandleOffsetZChanged;
			handOffsetSlider.ValueChanged -= HandleHandOffsetChanged;
			offsetSliderX.DraggingBegan -= StartDraggingHand;
			offsetSliderY.DraggingBegan -= StartDraggingHand;
			offsetSliderZ.DraggingBegan -= StartDraggingHand;
			offsetSliderX.DraggingEnded -= CompletePoseCorrection;
			offsetSliderY.DraggingEnded -= CompletePoseCorrection;
			offsetSliderZ.DraggingEnded -= CompletePoseCorrection;


			resetPoseButton.onClick.RemoveListener(ResetPose);
			resetTargetButton.onClick.RemoveListener(ResetTarget);
			mirrorSelectionsToggle.onValueChanged.RemoveListener(HandleMirrorSelectionsToggled);
		}

		private void OnEnable()
		{
			poseCorrectionInputHandler.enabled = true;
			currentProject.SelectedBrilemexChanged += HandleBrilemexChanged;
			foreach (var boneSelection in boneSelectionVisualization.BoneSelections)
			{
				boneSelection.OnSelectionChanged.AddListener(HandleBoneSelectionChanged);
				// Bones whose toggles were already on when the tab opens become active in list
				// order, so the last such bone wins.
				if (boneSelection.BoneSelectedToggle.isOn)
				{
					SelectBone(boneSelection);
				}
			}

			poseCorrectionInputHandler.DragWithTarget += HandleDraggedWithTarget;
			offsetSliderX.ValueChanged += HandleOffsetXChanged;
			offsetSliderY.ValueChanged += HandleOffsetYChanged;
			offsetSliderZ.ValueChanged += HandleOffsetZChanged;
			handOffsetSlider.ValueChanged += HandleHandOffsetChanged;
			offsetSliderX.DraggingBegan += StartDraggingHand;
			offsetSliderY.DraggingBegan += StartDraggingHand;
			offsetSliderZ.DraggingBegan += StartDraggingHand;
			offsetSliderX.DraggingEnded += CompletePoseCorrection;
			offsetSliderY.DraggingEnded += CompletePoseCorrection;
			offsetSliderZ.DraggingEnded += CompletePoseCorrection;

			resetPoseButton.onClick.AddListener(ResetPose);
			resetTargetButton.onClick.AddListener(ResetTarget);
			mirrorSelectionsToggle.onValueChanged.AddListener(HandleMirrorSelectionsToggled);
			if (currentProject.CurrentPoseTargets.Count > 0)
			{
				var poseTarget = currentProject.CurrentPoseTargets[0];
				// Set without notify, so opening the tab shows the stored height without writing
				// it back to the target or updating keyframes.
				handOffsetSlider.SetValueWithoutNotify(poseTarget.RelativePosition.y);
			}
		}

		private void HandleDraggedWithTarget()
		{
			// Reads the marker's world rotation after a gizmo drag and wraps each angle into
			// [-180, 180); for example 270 becomes Repeat(450, 360) - 180 = 90 - 180 = -90.
			var eulerRotation = originalBonesDictionary[activeBoneSelection.BoneId].transform.eulerAngles;
			float xRot = Mathf.Repeat(eulerRotation.x + 180f, 360f) - 180f;
			float yRot = Mathf.Repeat(eulerRotation.y + 180f, 360f) - 180f;
			float zRot = Mathf.Repeat(eulerRotation.z + 180f, 360f) - 180f;
			HandleOffsetChanged(0, xRot);
			HandleOffsetChanged(1, yRot);
			HandleOffsetChanged(2, zRot);

			// The sliders are synced without notify because their ValueChanged handlers would call
			// HandleRotationOffsetChanged, which writes the marker rotation back from the slider
			// values.
			offsetSliderX.SetValueWithoutNotify(xRot);
			offsetSliderY.SetValueWithoutNotify(yRot);
			offsetSliderZ.SetValueWithoutNotify(zRot);
		}

		private void HandleRotationOffsetChanged()
		{
			var boneId = activeBoneSelection.ToHumanBodyBone();
			// Sets the marker's world rotation straight from the three slider angles; the mirrored
			// marker gets the same, unmirrored angles.
			originalBonesDictionary[activeBoneSelection.BoneId].transform.rotation = Quaternion.Euler(offsetSliderX.value,
				offsetSliderY.value, offsetSliderZ.value);
			// LastBone from ToHumanBodyBone is treated as "no counterpart", so mirroring is
			// skipped for such bones.
			if (boneId != HumanBodyBones.LastBone && mirrorSelectionsToggle.isOn)
			{
				originalBonesDictionary[boneId].transform.rotation =
					Quaternion.Euler(offsetSliderX.value, offsetSliderY.value, offsetSliderZ.value);
			}
		}

		private void Update()
		{
			// Forces the gizmo into rotate mode every frame, so a marker can only be rotated while
			// this tab is active.
			var gizmo = FindAnyObjectByType<TransformGizmo>();
			if (gizmo == null)
			{
				throw new System.NullReferenceException("No TransformGizmo found");
			}

			gizmo.transformType = TransformType.Rotate;

			// Hides all markers first, so only the active bone's marker, and its counterpart's
			// when mirroring, remain visible after this frame.
			foreach (var boneSelection in boneSelectionVisualization.BoneSelections)
			{
				originalBonesDictionary.TryGetValue(boneSelection.BoneId, out var bone);
				bone?.gameObject.SetActive(false);
			}

			var boneId = activeBoneSelection.ToHumanBodyBone();
			var targetTransform = currentProject.SelectedBrilemexRoot.BrilemexArmature.Animator
				.GetBoneTransform(activeBoneSelection.BoneId);
			if (originalBonesDictionary.ContainsKey(activeBoneSelection.BoneId))
			{
				originalBonesDictionary[activeBoneSelection.BoneId].gameObject.SetActive(true);
				// The marker follows the animator's bone position each frame, while its rotation
				// is left to the sliders and the gizmo.
				originalBonesDictionary[activeBoneSelection.BoneId].transform.position = targetTransform.position;
				if (mirrorSelectionsToggle.isOn && boneId != HumanBodyBones.LastBone)
				{
					targetTransform = currentProject.SelectedBrilemexRoot.BrilemexArmature.Animator
						.GetBoneTransform(boneId);
					originalBonesDictionary[boneId].gameObject.SetActive(true);
					originalBonesDictionary[boneId].transform.position = targetTransform.position;
				}
			}

			else
			{
				// First frame with this bone active: a marker is created and placed, and the
				// branch above handles later frames.
				originalBonesDictionary[activeBoneSelection.BoneId] =
					CreateBone("PoseCorrection_" + activeBoneSelection.BoneId);
				originalBonesDictionary[activeBoneSelection.BoneId].transform.position = targetTransform.position;
				if (mirrorSelectionsToggle.isOn && boneId != HumanBodyBones.LastBone)
				{
					targetTransform = currentProject.SelectedBrilemexRoot.BrilemexArmature.Animator
						.GetBoneTransform(boneId);
					originalBonesDictionary[boneId] = CreateBone("PoseCorrection_" + activeBoneSelection.BoneId);
					originalBonesDictionary[boneId].transform.position = targetTransform.position;
				}
			}
		}

		/// <summary>
		/// Builds a marker sphere at 0.06 units scale with two loaded materials and shadows off,
		/// and returns its transform for the caller to place.
		/// </summary>
		private static Transform CreateBone(string boneName)
		{
			var bone = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			bone.name = boneName;
			bone.layer = 24;
			var bonesRenderer = bone.GetComponent<MeshRenderer>();
			bonesRenderer.materials = new[]
			{
				Resources.Load<Material>("Materials/TargetPrefabMaterial"),
				Resources.Load<Material>("Materials/TargetOutline")
			};
			bonesRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			bone.transform.localScale = 0.06f * Vector3.one;
			return bone.transform;
		}

		private void CompletePoseCorrection()
		{
			if (currentProject.SelectedBrilemex == null)
			{ return; }
		}

		private void HandleMirrorSelectionsToggled(bool isMirroring)
		{
			// Reads the toggle's current state rather than the argument; turning mirroring on
			// quietly switches on the counterpart's toggle, and turning it off goes back to the
			// first bone.
			if (mirrorSelectionsToggle.isOn)
			{
				foreach (var boneSelection in boneSelectionVisualization.BoneSelections)
				{
					if (boneSelection.BoneId == activeBoneSelection.ToHumanBodyBone())
					{
						boneSelection.BoneSelectedToggle.SetIsOnWithoutNotify(true);
					}
				}
			}
			else
			{
				// Set with notify, so if listeners are attached, SelectBone runs and clears the
				// other toggles.
				boneSelectionVisualization.BoneSelections[0].BoneSelectedToggle.isOn = true;
				activeBoneSelection = boneSelectionVisualization.BoneSelections[0];
			}
		}

		private void ResetTarget()
		{
			if (currentProject.SelectedBrilemex == null)
			{
				return;
			}

			// The hand offset slider is zeroed without notifying, then the zero offset is applied
			// to the first pose target.
			handOffsetSlider.SetValueWithoutNotify(0);
			HandleHandOffsetChanged(0);
			currentProject.PoseTargetController.UpdateAllTargetKeyframes();
			currentProject.SelectedBrilemexRoot.SetPoseCorrectionEnabled(true);
		}

		private void ResetPose()
		{
			if (currentProject.SelectedBrilemex == null)
			{
				return;
			}

			// Zeroing without notify avoids three separate handler runs; the single call below
			// then resets the marker rotation to identity.
			offsetSliderX.SetValueWithoutNotify(0);
			offsetSliderY.SetValueWithoutNotify(0);
			offsetSliderZ.SetValueWithoutNotify(0);
			HandleRotationOffsetChanged();
			currentProject.PoseTargetController.UpdateAllTargetKeyframes();
			currentProject.SelectedBrilemexRoot.SetPoseCorrectionEnabled(true);
		}

		private void SelectBone(BoneSelection boneSelection)
		{
			activeBoneSelection = boneSelection;
			// The label is set before the brilemex check, so the bone name shows even when no
			// brilemex is selected.
			boneNameText.text = HumanTrait.BoneName[(int)boneSelection.BoneId];
			if (currentProject.SelectedBrilemex == null)
			{
				return;
			}

			// Every other toggle is changed without notify so HandleBoneSelectionChanged does not
			// run again; only the counterpart stays on when mirroring.
			foreach (var thisBoneSelection in boneSelectionVisualization.BoneSelections)
			{
				if (thisBoneSelection == boneSelection)
				{
					continue;
				}

				if (mirrorSelectionsToggle.isOn &&
				      thisBoneSelection.BoneId == boneSelection.ToHumanBodyBone())
				{
					thisBoneSelection.BoneSelectedToggle.SetIsOnWithoutNotify(true);
				}
				else
				{
					thisBoneSelection.BoneSelectedToggle.SetIsOnWithoutNotify(false);
				}
			}
		}

		private void HandleBoneSelectionChanged(BoneSelection boneSelection, bool isSelected)
		{
			// Deselection events are ignored, so turning a toggle off leaves activeBoneSelection
			// unchanged.
			if (isSelected)
			{
				SelectBone(boneSelection);
			}
		}

		private void HandleBrilemexChanged()
		{
			// Every brilemex change resets the selection to the first bone, so
			// activeBoneSelection is never left null after Awake.
			boneSelectionVisualization.BoneSelections[0].BoneSelectedToggle.isOn = true;
			activeBoneSelection = boneSelectionVisualization.BoneSelections[0];
		}

		/// <summary>
		/// Each axis handler updates the stored offset and pose first, then moves the marker to
		/// match the sliders.
		/// </summary>
		private void HandleOffsetXChanged(float newX)
		{
			HandleOffsetChanged(0, newX);
			HandleRotationOffsetChanged();
		}

		private void HandleOffsetYChanged(float newY)
		{
			HandleOffsetChanged(1, newY);
			HandleRotationOffsetChanged();
		}

		private void HandleOffsetZChanged(float newZ)
		{
			HandleOffsetChanged(2, newZ);
			HandleRotationOffsetChanged();
		}

		private void HandleHandOffsetChanged(float newHandOffset)
		{
			// Changes only the Y of the first pose target's relative position; with no pose
			// targets, nothing happens.
			if (currentProject.CurrentPoseTargets.Count > 0)
			{
				var currentPoseTarget = currentProject.CurrentPoseTargets[0];
				var newPosition = currentPoseTarget.RelativePosition;
				newPosition.y = newHandOffset;
				currentPoseTarget.RelativePosition = newPosition;
				currentProject.PoseTargetController.UpdateAllTargetKeyframes();

				currentProject.SelectedBrilemexRoot.SetPoseCorrectionEnabled(true);
			}
		}

		/// <summary>
		/// Index 0, 1 and 2 select X, Y and Z; any other index throws. With no brilemex selected,
		/// the offset is not updated.
		/// </summary>
		private void HandleOffsetChanged(int valueToUpdate, float newValue)
		{
			var brilemex = currentProject.SelectedBrilemex;
			if (brilemex == null)
			{
				return;
			}

			switch (valueToUpdate)
			{
				case 0:
					rotationOffset.X = newValue;
					break;
				case 1:
					rotationOffset.Y = newValue;
					break;
				case 2:
					rotationOffset.Z = newValue;
					break;
				default:
					throw new System.ArgumentOutOfRangeException(nameof(valueToUpdate), valueToUpdate, null);
			}

			currentProject.PoseTargetController.UpdateAllTargetKeyframes();
			// The capture follows the keyframe update, so the offset is applied on top of the pose
			// as that update left it, not on top of an earlier correction.
			poseRotationBuffer.Capture(brilemex.BrilemexArmature.Animator);
			var rotations = poseRotationBuffer.BoneRotations;
			var boneId = activeBoneSelection.BoneId;
			// The offset quaternion is multiplied on the left of the bone's captured rotation.
			rotations[(int)boneId] = rotationOffset.ToQuaternion() * rotations[(int)boneId];

			var mirroredBoneId = activeBoneSelection.ToHumanBodyBone();
			if (mirrorSelectionsToggle.isOn && mirroredBoneId != HumanBodyBones.LastBone)
			{
				// The counterpart keeps X and negates Y and Z: an offset of (10, 20, 30) becomes
				// (10, -20, -30).
				var mirroredOffset = Quaternion.Euler(rotationOffset.X, -rotationOffset.Y, -rotationOffset.Z);
				rotations[(int)mirroredBoneId] = mirroredOffset * rotations[(int)mirroredBoneId];
			}

			// Writing the buffer back to the animator is what makes both rotated bones visible.
			poseRotationBuffer.Apply(brilemex.BrilemexArmature.Animator);
			currentProject.SelectedBrilemexRoot.SetPoseCorrectionEnabled(true);
		}
	}
}
