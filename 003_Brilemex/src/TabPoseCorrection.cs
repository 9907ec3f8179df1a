/*
 * Provides a Unity panel for correcting a character's T-pose one bone at a time. Bone selection
 * toggles pick the bone; the pitch, roll and yaw sliders edit the working offset held in _bonePose
 * and apply it to the animator through PoseWriter. When a drag starts, the stored offset is
 * captured as the value to revert to and then cleared. When the drag ends, both values go to
 * PoseCommands.Execute. With the mirror toggle on, the same edit also reaches the horizontal
 * mirror bone. The head slider edits only the first pose target.
 */
using Brilemex.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using RotationOrder    = Brilemex.Serialization.RotationOrder;
using RotationUnit     = Brilemex.Serialization.RotationUnit;
using CoordinateSystem = Brilemex.Serialization.CoordinateSystem;

namespace Brilemex
{
    /// <summary>
    /// All handlers read _currentProject, which Awake assigns; Unity runs Awake before OnEnable,
    /// where the listeners are attached.
    /// </summary>
    public sealed class TabPoseCorrection : MonoBehaviour
    {
        [SerializeField] private BoneSelectionVisualization boneSelectionViz;
        [SerializeField] private TMP_Text                   boneName;

        [SerializeField] private Toggle boneSelectorToggle;

        [SerializeField] private Button neutralPoseButton;
        [SerializeField] private Button correctPoseButton;

        [SerializeField] private CustomSlider pitchSlider;
        [SerializeField] private CustomSlider headPositionYSlider;
        [SerializeField] private CustomSlider rollSlider;
        [SerializeField] private CustomSlider yawSlider;

        /// <summary>
        /// This single instance is reused on every slider change: Read loads the animator's
        /// rotations into Rotations, an array indexed by HumanBodyBones, and Write pushes them
        /// back.
        /// </summary>
        private readonly PoseWriter _poseWriter = new PoseWriter();

        private BoneSelection  _selectedBone;
        private CurrentProject _currentProject;

        /// <summary>
        /// _bonePose is the offset being edited; _poseToRevertTo is the offset as it stood when the
        /// bone was selected or the drag began.
        /// </summary>
        private BoneRotation _bonePose;
        private BoneRotation _poseToRevertTo;


        private void Awake()
        {
            // FindObjectsInactive.Include also finds a CurrentProject whose GameObject is
            // inactive.
            _currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            // Starts the panel with the first bone in the list selected.
            OnSelectedBrilemexChanged();
        }


        /// <summary>
        /// Handles the start of a slider drag; the float argument is ignored.
        /// </summary>
        private void UpdatePoseData(float _)
        {
            Brilemex selectedBrilemex = _currentProject.SelectedBrilemex;

            if (selectedBrilemex == null)
            {
                return;
            }

            // Both fields take the stored offset before it is cleared, so the pre-drag value
            // survives for OnSliderDragEnded.
            _bonePose            = selectedBrilemex.RuntimeData.TPoseOffsets[_selectedBone.BoneType];
            _poseToRevertTo      = _bonePose;

            // The stored entry is cleared in both RuntimeData and TPoseOptions, so during the drag
            // these entries hold a default BoneRotation.
            selectedBrilemex.RuntimeData.TPoseOffsets[_selectedBone.BoneType] = new BoneRotation();
            selectedBrilemex.TPoseOptions.TPoseOffsets[_selectedBone.BoneType] = new BoneRotation();

            // With mirroring on, the partner bone's stored entries are cleared as well.
            if (boneSelectorToggle.isOn)
            {
                selectedBrilemex.RuntimeData.TPoseOffsets[_selectedBone.HorizontalMirrorBoneType()] = new BoneRotation();
                selectedBrilemex.TPoseOptions.TPoseOffsets[_selectedBone.HorizontalMirrorBoneType()] = new BoneRotation();
            }
        }

        private void OnSliderDragEnded(float _)
        {
            Brilemex selectedBrilemex = _currentProject.SelectedBrilemex;

            if (selectedBrilemex == null)
            {
                return;
            }

            // Hands the edited offset, the pre-drag offset, the mirror flag and the three sliders
            // to PoseCommands.
            PoseCommands.Execute(new PoseCommand(selectedBrilemex, _bonePose, _selectedBone, boneSelectorToggle.isOn, pitchSlider, rollSlider, yawSlider, _poseToRevertTo));
        }
        

        private void OnCorrectPoseButtonClicked()
        {
            Brilemex selectedBrilemex = _currentProject.SelectedBrilemex;

            if (selectedBrilemex == null)
            {
                return;
            }

            // SetValueWithoutNotify keeps these resets from raising the value-changed handlers,
            // which would otherwise rewrite the animator pose through UpdateBoneOffset.
            pitchSlider.SetValueWithoutNotify(0);
            rollSlider.SetValueWithoutNotify(0);
            yawSlider.SetValueWithoutNotify(0);
            selectedBrilemex.RuntimeData.TPoseOffsets[_selectedBone.BoneType] = new BoneRotation();
            selectedBrilemex.TPoseOptions.TPoseOffsets[_selectedBone.BoneType] = new BoneRotation();

            // Only the selected bone's stored offset was cleared above; the pose is then marked
            // dirty and reset.
            _currentProject.ActionLog.SetTPoseDirty(true);
            _currentProject.AnimationController.ResetPose(true);
        }

        private void OnNeutralPoseButtonClicked()
        {
            Brilemex selectedBrilemex = _currentProject.SelectedBrilemex;

            if (selectedBrilemex == null)
            {
                return;
            }

            pitchSlider.SetValueWithoutNotify(0);
            rollSlider.SetValueWithoutNotify(0);
            yawSlider.SetValueWithoutNotify(0);

            // Clears offsets only for bones that have an entry in BoneSelections; any other bone's
            // offset is left unchanged.
            foreach (BoneSelection tPoseBone in boneSelectionViz.BoneSelections)
            {
                selectedBrilemex.RuntimeData.TPoseOffsets[tPoseBone.BoneType] = new BoneRotation();
                selectedBrilemex.TPoseOptions.TPoseOffsets[tPoseBone.BoneType] = new BoneRotation();
            }
            
            _currentProject.ActionLog.SetTPoseDirty(true);
            _currentProject.AnimationController.ResetPose(true);
        }

        /// <summary>
        /// Turning mirroring on also checks the partner bone's toggle without raising its event.
        /// Turning it off falls back to the first bone in the list.
        /// </summary>
        private void OnMirroredToggleValueChanged(bool _)
        {
            if (boneSelectorToggle.isOn)
            {
                foreach (BoneSelection boneSelection in boneSelectionViz.BoneSelections)
                {
                    if (boneSelection.BoneType == _selectedBone.HorizontalMirrorBoneType())
                    {
                        boneSelection.BoneSelectorToggle.SetIsOnWithoutNotify(true);
                    }
                }
            }
            else
            {
                // Unlike SetIsOnWithoutNotify, the isOn setter raises the toggle's onValueChanged.
                boneSelectionViz.BoneSelections[0].BoneSelectorToggle.isOn = true;

                _selectedBone = boneSelectionViz.BoneSelections[0];
            }
        }
        

        /// <summary>
        /// Deselection events are ignored; only a toggle turning on changes the selected bone.
        /// </summary>
        private void OnBoneSelectionChanged(BoneSelection boneSelection, bool isSelected)
        {
            if (isSelected)
            {
                UpdateSelectedBone(boneSelection);
            }
        }
        
        private void OnSelectedBrilemexChanged()
        {
            boneSelectionViz.BoneSelections[0].BoneSelectorToggle.isOn = true;
            _selectedBone = boneSelectionViz.BoneSelections[0];
        }

        /// <summary>
        /// Index 0 writes X, which this panel treats as pitch; roll is index 1 (Y) and yaw is index
        /// 2 (Z).
        /// </summary>
        private void OnPitchSliderChanged(float value)
        {
            UpdateBoneOffset(0, value);
        }
        
        private void OnHeadPositionYChanged(float value)
        {
            // Does nothing when the project has no pose targets. Only the Y component of the first
            // target's head offset changes.
            if (_currentProject.PoseTargets.Count > 0)
            {
                PoseTarget poseTarget = _currentProject.PoseTargets[0];
                Vector3 pos = poseTarget.HeadPositionOffset;
                
                pos.y = value;
                
                poseTarget.HeadPositionOffset = pos;

                _currentProject.ActionLog.SetTPoseDirty(true);
                _currentProject.AnimationController.ResetPose(true);
            }
        }

        private void OnRollSliderChanged(float value)
        {
            UpdateBoneOffset(1, value);
        }

        private void OnYawSliderChanged(float value)
        {
            UpdateBoneOffset(2, value);
        }
        

        /// <summary>
        /// Sets one component of _bonePose, then reads the animator's current rotations fresh and
        /// multiplies the offset's quaternion onto the selected bone's rotation before writing
        /// everything back. A null entry in Rotations stays null, because C# lifts the Quaternion
        /// operator over nullables.
        /// </summary>
        private void UpdateBoneOffset(int valueToUpdate, float value)
        {
            Brilemex selectedBrilemex = _currentProject.SelectedBrilemex;
            
            if (selectedBrilemex == null)
            {
                return;
            }
            
            switch (valueToUpdate)
            {
                case 0:
                    _bonePose.X = value;
                    break;
                case 1:
                    _bonePose.Y = value;
                    break;
                case 2:
                    _bonePose.Z = value;
                    break;
                default:
                    // Any index other than 0, 1 or 2 throws.
                    throw new System.ArgumentOutOfRangeException(nameof(valueToUpdate), valueToUpdate, null);
            }
            
            _currentProject.ActionLog.SetTPoseDirty(true);
            
            _poseWriter.Read(selectedBrilemex.RuntimeData.Animator);

            Quaternion?[] rotations = _poseWriter.Rotations;

            rotations[(int)_selectedBone.BoneType] = _bonePose.ToQuaternion() * rotations[(int)_selectedBone.BoneType];

            // The mirror partner is skipped when HorizontalMirrorBoneType returns LastBone, which
            // this code treats as meaning no partner.
            if (boneSelectorToggle.isOn && _selectedBone.HorizontalMirrorBoneType() != HumanBodyBones.LastBone)
            {
                HumanBodyBones mirrorBone = _selectedBone.HorizontalMirrorBoneType();
                // Mirroring keeps X and negates Y and Z. For example, pitch 10, roll 5 and yaw -3
                // give the partner (10, -5, 3). Order, unit and coordinate system are set to their
                // defaults rather than copied from _bonePose.
                BoneRotation mirroredPose = new BoneRotation(_bonePose.X, -_bonePose.Y, -_bonePose.Z, default(RotationOrder), default(RotationUnit), default(CoordinateSystem));
                rotations[(int)mirrorBone] = mirroredPose.ToQuaternion() * rotations[(int)mirrorBone];
            }

            _poseWriter.Write(selectedBrilemex.RuntimeData.Animator);

            _currentProject.AnimationController.ResetPose(true);
        }
        
        /// <summary>
        /// The bone-name label is set even when no Brilemex is selected. The pose fields and
        /// sliders change only when one exists.
        /// </summary>
        private void UpdateSelectedBone(BoneSelection boneSelection)
        {
            _selectedBone = boneSelection;
            boneName.text = HumanTrait.BoneName[(int)boneSelection.BoneType];

            Brilemex selectedBrilemex = _currentProject.SelectedBrilemex;

            if (selectedBrilemex == null)
            {
                return;
            }

            // Loads the stored offset as both the working and the revert value, then shows it on
            // the sliders without triggering UpdateBoneOffset.
            BoneRotation tPoseBone =  selectedBrilemex.RuntimeData.TPoseOffsets[boneSelection.BoneType];
            _bonePose       = tPoseBone;
            _poseToRevertTo = tPoseBone;
            pitchSlider.SetValueWithoutNotify(tPoseBone.X);
            rollSlider.SetValueWithoutNotify(tPoseBone.Y);
            yawSlider.SetValueWithoutNotify(tPoseBone.Z);

            // Leaves only the chosen bone checked, plus its mirror partner when mirroring is on.
            // All changes are silent, so no other selection handler runs.
            foreach (BoneSelection boneSelectionInList in boneSelectionViz.BoneSelections)
            {
                if (boneSelectionInList == boneSelection)
                {
                    continue;
                }

                if (boneSelectorToggle.isOn && boneSelectionInList.BoneType == _selectedBone.HorizontalMirrorBoneType())
                {
                    boneSelectionInList.BoneSelectorToggle.SetIsOnWithoutNotify(true);
                }
                else
                {
                    boneSelectionInList.BoneSelectorToggle.SetIsOnWithoutNotify(false);
                }
            }
        }


        /// <summary>
        /// Removes exactly the listeners that OnEnable adds, so repeated enable and disable cycles
        /// do not stack duplicate handlers.
        /// </summary>
        private void OnDisable()
        {
            _currentProject.SelectedBrilemexChanged -= OnSelectedBrilemexChanged;
            foreach (BoneSelection boneSelection in boneSelectionViz.BoneSelections)
            {
                boneSelection.BoneSelectorChanged.RemoveListener(OnBoneSelectionChanged);
            }
            
            pitchSlider.PropertyDrawer.onValueChanged.RemoveListener(OnPitchSliderChanged);
            rollSlider.PropertyDrawer.onValueChanged.RemoveListener(OnRollSliderChanged);
            yawSlider.PropertyDrawer.onValueChanged.RemoveListener(OnYawSliderChanged);
            headPositionYSlider.PropertyDrawer.onValueChanged.RemoveListener(OnHeadPositionYChanged);

            pitchSlider.onSliderBeginDrag.RemoveListener(UpdatePoseData);
            pitchSlider.onSliderEndDrag.RemoveListener(OnSliderDragEnded);
            rollSlider.onSliderBeginDrag.RemoveListener(UpdatePoseData);
            rollSlider.onSliderEndDrag.RemoveListener(OnSliderDragEnded);
            yawSlider.onSliderBeginDrag.RemoveListener(UpdatePoseData);
            yawSlider.onSliderEndDrag.RemoveListener(OnSliderDragEnded);
            
            
            correctPoseButton.onClick.RemoveListener(OnCorrectPoseButtonClicked);
            neutralPoseButton.onClick.RemoveListener(OnNeutralPoseButtonClicked);
            boneSelectorToggle.onValueChanged.RemoveListener(OnMirroredToggleValueChanged);
        }

        /// <summary>
        /// Subscribes every handler. Any bone toggle that is already on becomes the selected bone;
        /// if several are on, the last one in the list wins.
        /// </summary>
        private void OnEnable()
        {
            _currentProject.SelectedBrilemexChanged += OnSelectedBrilemexChanged;
            foreach (BoneSelection boneSelection in boneSelectionViz.BoneSelections)
            {
                boneSelection.BoneSelectorChanged.AddListener(OnBoneSelectionChanged);
                if (boneSelection.BoneSelectorToggle.isOn == true)
                {
                    UpdateSelectedBone(boneSelection);
                }
            }
            
            pitchSlider.PropertyDrawer.onValueChanged.AddListener(OnPitchSliderChanged);
            rollSlider.PropertyDrawer.onValueChanged.AddListener(OnRollSliderChanged);
            yawSlider.PropertyDrawer.onValueChanged.AddListener(OnYawSliderChanged);
            headPositionYSlider.PropertyDrawer.onValueChanged.AddListener(OnHeadPositionYChanged);
            
            pitchSlider.onSliderBeginDrag.AddListener(UpdatePoseData);
            pitchSlider.onSliderEndDrag.AddListener(OnSliderDragEnded);
            rollSlider.onSliderBeginDrag.AddListener(UpdatePoseData);
            rollSlider.onSliderEndDrag.AddListener(OnSliderDragEnded);
            yawSlider.onSliderBeginDrag.AddListener(UpdatePoseData);
            yawSlider.onSliderEndDrag.AddListener(OnSliderDragEnded);

            correctPoseButton.onClick.AddListener(OnCorrectPoseButtonClicked);
            neutralPoseButton.onClick.AddListener(OnNeutralPoseButtonClicked);
            boneSelectorToggle.onValueChanged.AddListener(OnMirroredToggleValueChanged);

            // Initializes the head slider from the first pose target without raising
            // OnHeadPositionYChanged.
            if (_currentProject.PoseTargets.Count > 0)
            {
                PoseTarget poseTarget = _currentProject.PoseTargets[0];
                
                headPositionYSlider.PropertyDrawer.SetValueWithoutNotify(poseTarget.HeadPositionOffset.y);
            }
        }
    }
}
