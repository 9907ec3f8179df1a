/*
 * Lets the user map each humanoid bone slot of the selected brilemex to a transform, through
 * dropdowns whose edits are written straight into brilemex.Rig.HumanBones. When the selection
 * changes, OnBrilemexChanged refills every dropdown from the animator hierarchy and the current
 * HumanBones. It also hides the old landmarks, shows the new ones and moves the ScaleChanged
 * subscription so the scale slider follows the selected rig. Auto-mapping fills dropdowns from the
 * best-fitting preset, and the apply button builds an avatar from HumanBones. Reset and disabling
 * the tab restore RigBones and HumanBones from the stored skeleton and the current avatar, and log
 * messages captured while enabled supply the text shown when an avatar build fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TriLibCore.Extensions;
using TriLibCore.General;
using UnityEngine;
using HumanLimit = UnityEngine.HumanLimit;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabAvatarMappings : MonoBehaviour
    {
        /// <summary>
        /// Holds subscriptions made in Start; each is disposed and the list cleared in OnDestroy.
        /// </summary>
        private readonly List<Reaction> m_AllEventBindings = new();
        /// <summary>
        /// One button per humanoid slot: its boneType names the slot, and its dropdown holds an
        /// empty first option followed by transform names.
        /// </summary>
        [SerializeField] private List<BoneMappingButton> m_BoneMappingButtons = new();
        /// <summary>
        /// Elements collapsed to zero scale and taken out of layout sizing while the option toggle
        /// is on, and restored when it is off.
        /// </summary>
        [SerializeField] private List<LayoutElement> m_LayoutIgnoreOnOptim = new();
        /// <summary>
        /// Filled by OnBrilemexLoaded: the key is a transform name and the value lists every human
        /// bone name mapped to it, so a count above one means one transform serves several slots.
        /// </summary>
        private readonly Dictionary<string, List<string>> _boneNamesToHumanNameMap = new();
        /// <summary>
        /// Overwritten by every log message received while enabled, so it holds the most recent
        /// message when avatar building fails.
        /// </summary>
        private string _ragdollCreationErrorMessage = "";
        
        /// <summary>
        /// Central bones carry null as the second item; sided bones pair the left slot with its
        /// right counterpart.
        /// </summary>
        public static readonly List<(HumanBodyBones, HumanBodyBones?)> BoneChildPairs =
            new()
            {
                (HumanBodyBones.Hips, null),
                (HumanBodyBones.Spine, null),
                (HumanBodyBones.Head, null),
                (HumanBodyBones.LeftUpperArm, HumanBodyBones.RightUpperArm),
                (HumanBodyBones.LeftLowerArm, HumanBodyBones.RightLowerArm),
                (HumanBodyBones.LeftHand, HumanBodyBones.RightHand),
                (HumanBodyBones.LeftUpperLeg, HumanBodyBones.RightUpperLeg),
                (HumanBodyBones.LeftLowerLeg, HumanBodyBones.RightLowerLeg),
                (HumanBodyBones.LeftFoot, HumanBodyBones.RightFoot),
                (HumanBodyBones.Chest, null),
                (HumanBodyBones.UpperChest, null),
                (HumanBodyBones.Neck, null),
                (HumanBodyBones.Jaw, null),
                (HumanBodyBones.LeftEye, HumanBodyBones.RightEye),
                (HumanBodyBones.LeftShoulder, HumanBodyBones.RightShoulder),
                (HumanBodyBones.LeftToes, HumanBodyBones.RightToes),
                (HumanBodyBones.LeftThumbProximal, HumanBodyBones.RightThumbProximal),
                (HumanBodyBones.LeftThumbIntermediate, HumanBodyBones.RightThumbIntermediate),
                (HumanBodyBones.LeftThumbDistal, HumanBodyBones.RightThumbDistal),
                (HumanBodyBones.LeftIndexProximal, HumanBodyBones.RightIndexProximal),
                (HumanBodyBones.LeftIndexIntermediate, HumanBodyBones.RightIndexIntermediate), 
                (HumanBodyBones.LeftIndexDistal, HumanBodyBones.RightIndexDistal), 
                (HumanBodyBones.LeftMiddleProximal, HumanBodyBones.RightMiddleProximal),
                (HumanBodyBones.LeftMiddleIntermediate, HumanBodyBones.RightMiddleIntermediate),
                (HumanBodyBones.LeftMiddleDistal, HumanBodyBones.RightMiddleDistal), 
                (HumanBodyBones.LeftRingProximal, HumanBodyBones.RightRingProximal),
                (HumanBodyBones.LeftRingIntermediate, HumanBodyBones.RightRingIntermediate),
                (HumanBodyBones.LeftRingDistal, HumanBodyBones.RightRingDistal), 
                (HumanBodyBones.LeftLittleProximal, HumanBodyBones.RightLittleProximal),
                (HumanBodyBones.LeftLittleIntermediate, HumanBodyBones.RightLittleIntermediate),
                (HumanBodyBones.LeftLittleDistal, HumanBodyBones.RightLittleDistal)
            };

        private static GameObject _prefabInstance;
        private static SkinnedMeshRenderer[] _skinnedMeshRenderers;
        [SerializeField] private BoneSelectionVisualization m_BoneSelectionVisualization;
        /// <summary>
        /// Its transform is cast to RectTransform for the forced layout rebuild, so this must
        /// reference a RectTransform.
        /// </summary>
        [SerializeField] private Transform m_RectTransform;
        [SerializeField] private BoneMappingButton m_ParentBoneMappingButton;
        [SerializeField] private BoneMappingGenerateAvatar m_BoneMappingGenerateAvatar;
        [SerializeField] private GameObject m_EnforceTPoseButton;
        [SerializeField] private GameObject m_ResetMappingButton;
        private CurrentProject _currentProject;
        /// <summary>
        /// The brilemex whose landmarks are shown and whose ScaleChanged is subscribed, so
        /// OnBrilemexChanged can undo both when the selection moves.
        /// </summary>
        private Brilemex _lastBrilemexInstance;

        public static bool IsNotDuplicateGeometry(GameObject pHit, GameObject pGltfRoot)
        {
            // Only the name suffix decides: "Body_Geo.001" is rejected, while "Body_Geo" and
            // "Body_Geo.002" pass.
            if (pHit.name.EndsWith("_Geo.001")) return false;
            
            return true;
        }
        
        /// <summary>
        /// Match transforms of the imported model to their respective bone using the best fitting bone preset.
        /// </summary>
        private void TryAutoMappingBones()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;

            if (brilemex is null)
                return;

            GameObject root = brilemex.PoseVisualizer.Animator.gameObject;
            // The preset search starts at the animator's game object and only considers objects
            // that pass the geometry filter.
            AvatarPresets.BonePreset preset = AvatarPresets.BestPresetMapper.FindBestPreset(root, g => IsNotDuplicateGeometry(g, root));

            foreach (BoneMappingButton button in m_BoneMappingButtons)
            {
                Transform boneTransform = null;
                // Only the first preset entry for this slot is used; the break after it stops the
                // search even when its transform is not found.
                foreach (var mapping in preset.BoneMappings)
                {
                    if (mapping.Item1 == button.boneType)
                    {
                        boneTransform = root.transform.FindDeepChild(mapping.Item2, StringComparisonMode.LeftEqualsRight, true);

                        if (!boneTransform)
                            break;
                        
                        // A preset match that lands on filtered geometry is treated as no match,
                        // leaving the slot unmapped.
                        if (!IsNotDuplicateGeometry(boneTransform.gameObject, root))
                        {
                            boneTransform = null;
                        }

                        break;
                    }
                }
                
                if (boneTransform == null)
                {
                    // Option 0 is the empty name added first by UpdateAllDropdownOptions, meaning
                    // unmapped.
                    button.dropdown.value = 0;
                }
                else
                {
                    // Unlike the SetValueWithoutNotify calls elsewhere, assigning value lets the
                    // dropdown's change notification run for the new selection.
                    button.dropdown.value = button.dropdown.options.FindIndex(option => option.text == boneTransform.name);
                }
                
                UpdateCodeDebugBoneOverview(button);
            }
        }

        /// <summary>
        /// Colors the label red only when Unity's HumanTrait marks the slot as required and its
        /// selected option is the empty one; an empty Hips turns red, while an empty optional slot
        /// such as a finger stays white.
        /// </summary>
        private static void UpdateCodeDebugBoneOverview(BoneMappingButton boneMappingButton)
        {
            if (HumanTrait.RequiredBone((int)boneMappingButton.boneType) && boneMappingButton.dropdown.options[boneMappingButton.dropdown.value].text == "")
                boneMappingButton.label.color = Color.red;
            else
                boneMappingButton.label.color = Color.white;
        }

        private void Awake()
        {
            // Includes inactive objects so a disabled CurrentProject is still found; every handler
            // reads the selected brilemex through it.
            _currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        private void OnBrilemexLoaded(Brilemex brilemex)
        {
            _boneNamesToHumanNameMap.Clear();
            foreach (HumanBone humanBone in brilemex.Rig.HumanBones)
            {
                // A transform mapped twice, for example to both Spine and Chest, ends up with the
                // list [Spine, Chest] and is logged below.
                if (_boneNamesToHumanNameMap.ContainsKey(humanBone.boneName))
                    _boneNamesToHumanNameMap[humanBone.boneName].Add(humanBone.humanName);
                else
                    _boneNamesToHumanNameMap.Add(humanBone.boneName, new List<string> { humanBone.humanName });
            }

            foreach (KeyValuePair<string, List<string>> pair in _boneNamesToHumanNameMap)
            {
                if (pair.Value.Count > 1)
                {
                    string humanBones = "";
                    foreach (string humanBone in pair.Value)
                    {
                        // Each name is followed by ", ", so the logged list keeps a trailing
                        // separator.
                        humanBones += humanBone + ", ";
                    }
                    Debug.Log(" " + pair.Key + " is used in " + humanBones + " ");
                }
            }
        }

        private void OnAvatarCreateButtonPressed()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;

            if (brilemex is null)
                return;

            // The avatar is built only from the current HumanBones, so unsaved dropdown edits are
            // included.
            Avatar newAvatar = brilemex.Rig.BuildAvatar();

            if (newAvatar.isValid)
            {
                brilemex.ApplyAvatar(newAvatar);
                // Re-evaluates the timeline at its current time so the pose reflects the new
                // avatar.
                _currentProject.Timeline.SeekCurrentNoAdvance();
                UI.Notification("Avatar creation successful.");
            }
            else
            {
                // The appended text is whatever was logged last; if building logged nothing, it
                // can be a message from earlier.
                LoadingOverlay.Logger.ShowError("Avatar creation failed:\n" + _ragdollCreationErrorMessage, null, null);
            }
        }

        /// <summary>
        /// Matches the Application.logMessageReceived signature; stack trace and type are ignored,
        /// so warnings and info messages also replace the stored text.
        /// </summary>
        private void CatchRagdollCreationErrors(string condition, string stackTrace, LogType type)
        {
            _ragdollCreationErrorMessage = condition;
        }

        private void Start()
        {
            m_BoneMappingGenerateAvatar.applyButton.onClick.AddListener(OnAvatarCreateButtonPressed);
            // The cancel button is wired to t-pose enforcement.
            m_BoneMappingGenerateAvatar.cancelButton.onClick.AddListener(OnEnforceTButtonClicked);
            m_BoneMappingGenerateAvatar.resetButton.onClick.AddListener(ResetChangesMade);
            m_BoneMappingGenerateAvatar.closeButton.onClick.AddListener(OnSaveMappingButtonClicked);
            m_BoneMappingGenerateAvatar.generateButton.onClick.AddListener(TryAutoMappingBones);
            m_BoneMappingGenerateAvatar.helpButton.onClick.AddListener(OnHelpButtonClicked);
            m_BoneMappingGenerateAvatar.optionToggle.onValueChanged.AddListener(OnAllowItToPickThisChanged);
            
            // Dragging scales the transforms live, and only the end of a drag commits a command to
            // the undo history.
            m_BoneMappingGenerateAvatar.progressSlider.ValueChanged += OnScaleSliderChanged;
            m_BoneMappingGenerateAvatar.progressSlider.DraggingEnded += OnScaleSliderDraggingEnded;
            
            foreach (var t in m_BoneMappingButtons)
            {
                // Every dropdown change arrives at OnDropdownValueChanged with its button and the
                // chosen transform name.
                t.valueChanged.AddListener(OnDropdownValueChanged);
            }

            // Stored so OnDestroy can dispose this binding to OnBrilemexChanged.
            m_AllEventBindings.Add(new Reaction(OnBrilemexChanged, null, null));
        }
        private void OnEnable()
        {
            // Subscribed only while enabled, paired with the removal in OnDisable.
            Application.logMessageReceived += CatchRagdollCreationErrors;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= CatchRagdollCreationErrors;
            
            // Leaving the tab discards unapplied mapping edits by restoring the rig bones and
            // reloading HumanBones from the avatar.
            UpdateCachedBoneNameValues();
            if (_currentProject.ProjectData.SelectedBrilemex != null)
            {
                _currentProject.ProjectData.SelectedBrilemex.LandmarkRoot.SetActive(false);
                // Unsubscribes so a hidden tab no longer writes to the slider when the rig scale
                // changes.
                _currentProject.ProjectData.SelectedBrilemex.Rig.ScaleChanged -= OnAnimatorScaleChanged;
            }

            // Cleared so the next OnBrilemexChanged does not unsubscribe or hide a brilemex
            // that was already handled here.
            _lastBrilemexInstance = null;
        }
        
        private void OnEnforceTButtonClicked()
        {
           Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
            
           if (brilemex is null)
               return;

            // Rebuilding requires an existing human avatar on the animator; otherwise the user is
            // told to create one first.
            if (brilemex.PoseVisualizer.Animator.avatar == null || !brilemex.PoseVisualizer.Animator.avatar.isHuman)
            {
                UI.Notification("A valid avatar has to be created before t-pose can be enforced.");
                return;
            }
            
            brilemex.BuildAvatarFromRig();
            // Re-evaluates the timeline at its current time so the rebuilt pose is shown.
            _currentProject.Timeline.SeekCurrentNoAdvance();
            
            UI.Notification("Enforced t-pose.");
        }

        /// <summary>
        /// Update the color (red / green) for each landmark depending on whether its bone is mapped.
        /// </summary>
        private void AnimatorUpdate()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
           if (brilemex is null)
               return;
            
            foreach (Transform child in brilemex.LandmarkRoot.transform)
            {
                // Any scans every HumanBone per landmark, so the cost grows with landmarks times
                // mappings; reading .material gives each renderer its own material instance.
                child.GetComponent<Renderer>().material.color =
                    brilemex.Rig.HumanBones.Any(m => m.boneName == child.name) ? Color.green : Color.red;
            }
        }

        /// <summary>
        /// Update the mapping of the selected bone.
        /// </summary>
        /// <param name="boneMappingButton">The button for which to update the colors. Only one dropdown can be updated per method call.</param>
        /// <param name="boneName">The new bone name getting selected via the dropdown</param>
        private void OnDropdownValueChanged(BoneMappingButton boneMappingButton, string boneName)
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
           if (brilemex is null)
               return;

           HumanBodyBones selectedHumanBodyBone = boneMappingButton.boneType;
           // HumanTrait.BoneName indexed by the enum value gives the same string stored in
           // HumanBone.humanName.
           string humanName = HumanTrait.BoneName[(int)selectedHumanBodyBone];
           
           // Records whether this slot's existing entry was renamed, so the fallback below does
           // not add a second entry for it.
           bool set = false;
           // Walks backward so RemoveAt does not shift the not-yet-visited entries and skip one.
           for (int i = brilemex.Rig.HumanBones.Count -1; i >= 0; i--)
           {
               //If no bone is selected for the human, remove the mapping
               if (brilemex.Rig.HumanBones[i].humanName == humanName && boneName == string.Empty)
               {
                   string boneNameHolder = brilemex.Rig.HumanBones[i].boneName;
                   brilemex.Rig.HumanBones.RemoveAt(i);
                    
                    // Mark the landmark of the removed bone as unmapped
                    foreach (Transform child in brilemex.LandmarkRoot.transform)
                    {
                        if (child.name == boneNameHolder)
                        {
                            child.GetComponent<Renderer>().material.color = Color.red;
                        }
                    }
                    // An emptied slot needs no further checks for this entry.
                    continue;
               }

               //If human found for the selected bone update name
               if (brilemex.Rig.HumanBones[i].humanName == humanName && boneName != string.Empty)
               {
                   // HumanBone is a struct, so the entry is replaced whole; the existing limit is
                   // carried over.
                   brilemex.Rig.HumanBones[i] = new HumanBone
                   {
                       humanName = brilemex.Rig.HumanBones[i].humanName,
                       boneName = boneName,
                       limit = brilemex.Rig.HumanBones[i].limit
                   };
                   set = true;
                   // Skips the third check, so this slot's own renamed entry is not removed as a
                   // clash.
                   continue;
               }
               
               //If the bone is mapped to another human, remove that mapping
               if (brilemex.Rig.HumanBones[i].boneName == boneName)
               {
                   //Reset dropdowns that had this bone selected
                   foreach (BoneMappingButton button in m_BoneMappingButtons)
                   {
                       if (button == boneMappingButton)
                           continue;
                       
                       if (button.SelectedOption == boneName)
                       {
                           // SetValueWithoutNotify keeps the reset from re-entering this handler
                           // for the other button.
                           button.dropdown.SetValueWithoutNotify(0);
                           button.dropHandler.SetToggleAndTooltip(false, "");
                           button.UpdateBoneColors();
                           UpdateCodeDebugBoneOverview(button);
                       }
                   }
                   brilemex.Rig.HumanBones.RemoveAt(i);
               }
           }
           
           //Fallback
           if (boneName != string.Empty && !set)
           {
               // Reached when the slot had no entry yet; a new mapping starts with Unity's default
               // muscle limits.
               brilemex.Rig.HumanBones.Add(new HumanBone
               {
                   humanName = humanName,
                   boneName = boneName,
                   limit = new HumanLimit{useDefaultValues = true}
               });
           }

           UpdateCodeDebugBoneOverview(boneMappingButton);

        }

        private void OnAllowItToPickThisChanged(bool isOn)
        {
            // Reads the toggle itself and copies it into every button's autoMirror flag.
            bool value = m_BoneMappingGenerateAvatar.optionToggle.isOn;
            
            foreach (var bone in m_BoneMappingButtons)
            {
                bone.autoMirror = value;
            }

            if (value)
            {
                foreach (var layoutIgnore in m_LayoutIgnoreOnOptim)
                {
                    // Zero scale hides the element, and disabling the LayoutElement drops its size
                    // overrides from layout.
                    layoutIgnore.transform.localScale = Vector3.zero;
                    layoutIgnore.enabled = false;
                }
            }
            else
            {
                foreach (var layoutIgnore in m_LayoutIgnoreOnOptim)
                {
                    layoutIgnore.transform.localScale = Vector3.one;
                    layoutIgnore.enabled = true;
                }
            }

            // Rebuilds immediately so the panel's layout reflects the change in the same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)m_RectTransform.transform);
        }

        private void OnSaveMappingButtonClicked()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
            if (brilemex is null)
                return;
            
            // Turns each mapping back into an enum by its index in HumanTrait.BoneName, so "Hips"
            // at index 0 becomes HumanBodyBones.Hips. Each click adds another preset with the same
            // name.
            AvatarPresets.BonePreset customPreset = new 
                (
                    "Custom Preset",
                    brilemex.Rig.HumanBones.Select(humanBone =>
                        ((HumanBodyBones)HumanTrait.BoneName.IndexOf(humanBone.humanName), humanBone.boneName)).ToArray(),
                    true
                );
            // The preset is added to the auto-mapping candidates, the root bone names and the
            // store, so it appears in all three at once.
            AvatarPresets.BestPresetMapper.Presets.Add(customPreset);
            AvatarPresets.RootBoneMapper.BoneNames.Add(customPreset.RootBoneName);
            CustomPresetStore.AddPreset(customPreset);
            // Notifies listeners that the preset list changed.
            LoadingOverlay.OnBoneMappingPresetsChanged.Invoke();
            UI.Notification("Saved custom preset.");
        }

        private void OnHelpButtonClicked()
        {
            LoadingOverlay.OnBoneMappingsChanged.Invoke();
        }

        private void OnBrilemexChanged()
        {
            // Refills the dropdowns before the landmarks and slider switch, using the newly
            // selected brilemex.
            UpdateAllDropdownOptions();
            // Unsubscribes the previous brilemex first so an old rig cannot keep updating the
            // slider.
            if (_lastBrilemexInstance != null)
            {
                _lastBrilemexInstance.LandmarkRoot.SetActive(false);
                _lastBrilemexInstance.Rig.ScaleChanged -= OnAnimatorScaleChanged;
            }

            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
            if (brilemex is not null)
            {
                brilemex.LandmarkRoot.SetActive(true);
                brilemex.Rig.ScaleChanged += OnAnimatorScaleChanged;
            }

            // Stores null too, so a later change has nothing to unsubscribe.
            _lastBrilemexInstance = _currentProject.ProjectData.SelectedBrilemex;
            
            OnAnimatorScaleChanged();
            // Recolors all landmarks to match the newly selected rig's mappings.
            AnimatorUpdate();
        }

        private void OnAnimatorScaleChanged()
        {
            // Rig scale 1.0 shows as 100 on the slider; RoundToInt gives whole percent, so 1.234
            // shows as 123. With no brilemex selected the slider keeps its value.
            if (_currentProject.ProjectData.SelectedBrilemex is null) return;
            m_BoneMappingGenerateAvatar.progressSlider.SetValueWithoutNotify(Mathf.RoundToInt(_currentProject.ProjectData.SelectedBrilemex.Rig.Scale * 100.0f));
        }

        /// <summary>
        /// Copy cache of old values.
        /// Restores the original skeleton and reloads the bone mapping from the current avatar.
        /// </summary>
        private void UpdateCachedBoneNameValues()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
            // Unity's object truthiness also rejects an animator that has been destroyed.
            if (brilemex is not null && brilemex.PoseVisualizer.Animator)
            {
                // Copies by index, so RigBones must hold at least as many entries as
                // SkeletonBones, the copy kept at construction.
                for (int i = 0; i < brilemex.Rig.SkeletonBones.Count; i++)
                {
                    brilemex.Rig.RigBones[i] =
                        brilemex.Rig.SkeletonBones[i];
                }

                // Left empty unless the avatar is human, so every slot then reads as unmapped.
                brilemex.Rig.HumanBones.Clear();

                if (brilemex.PoseVisualizer.Animator.avatar && brilemex.PoseVisualizer.Animator.avatar.isHuman)
                    brilemex.Rig.HumanBones.AddRange(brilemex
                        .PoseVisualizer.Animator.avatar.humanDescription.human);
            }
        }

        private void ResetChangesMade()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;

            if (brilemex is null)
                return;
            
            // Order matters: the rig is restored first, then the dropdowns are refilled from the
            // restored HumanBones, then the avatar is rebuilt from them.
            UpdateCachedBoneNameValues();
            UpdateAllDropdownOptions();
            
            Avatar avatar = brilemex.Rig.BuildAvatar();
            if (avatar.isValid)
            {
                brilemex.ApplyAvatar(avatar);
                _currentProject.Timeline.SeekCurrentNoAdvance();
            }
            
            // Shown even when the rebuilt avatar is invalid and was not applied.
            UI.Notification("Reverted changes.");
        }
        
        [Availability]
        private void UpdateAllDropdownOptions()
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
            if (brilemex is null) return;

            // Option 0 is always the empty string, which the rest of the class treats as unmapped.
            List<string> names = new List<string>() { };
            names.Add("");

            // Includes inactive transforms and the animator's own object; two transforms with the
            // same name become two identical options.
            Transform[] trans = brilemex.PoseVisualizer.Animator.gameObject.GetComponentsInChildren<Transform>(true);
            foreach (var tr in trans)
            {
                if (IsNotDuplicateGeometry(tr.gameObject, brilemex.PoseVisualizer.Animator.gameObject))
                {
                    names.Add(tr.name);
                }
            }
            
            foreach(BoneMappingButton bone in m_BoneMappingButtons)
            {
                bone.dropdown.ClearOptions();
                bone.dropdown.AddOptions(names);
                
                // HumanBone is a struct, so with no entry for the slot FirstOrDefault returns a
                // default value whose boneName is null, which the check below relies on.
                var theAutomappedBone = brilemex.Rig.HumanBones
                    .FirstOrDefault(x => x.humanName == HumanTrait.BoneName[(int)bone.boneType]).boneName;
                
                if (theAutomappedBone == null)
                {
                    bone.dropdown.SetValueWithoutNotify(0);
                    bone.dropHandler.SetToggleAndTooltip(false, "");
                }
                else
                {
                    // Picks the first option with a matching name, so with duplicate names the
                    // first one in hierarchy order is shown.
                    int index = bone.dropdown.options
                        .FindIndex(option => option.text == theAutomappedBone);
                    
                    bone.dropdown.SetValueWithoutNotify(index);
                    // The toggle is set and the tooltip shows the mapped transform name.
                    bone.dropHandler.SetToggleAndTooltip(true, theAutomappedBone);
                }

                // Recolors the label after the value is set without notification.
                UpdateCodeDebugBoneOverview(bone);
            }
        }
        
        private void OnDestroy()
        {
            // Disposes every binding registered in Start.
            foreach (Reaction managedEvent in m_AllEventBindings)
            {
                managedEvent.Dispose();
            }
            m_AllEventBindings.Clear();
        }

        private void OnScaleSliderChanged(float sliderValue)
        {
            Brilemex brilemex = _currentProject.ProjectData.SelectedBrilemex;
            if (brilemex is null) return;
            foreach (Transform child in brilemex.PoseVisualizer.Animator.transform)
            {
                // Each direct child of the animator, not its deeper descendants, takes its stored
                // skeleton scale and position times slider/100; at 150 a stored position of (0, 1,
                // 0) becomes (0, 1.5, 0). First requires a SkeletonBone with each child's name.
                child.localScale = m_BoneMappingGenerateAvatar.progressSlider.value / 100f * brilemex.Rig.SkeletonBones
                    .First(b => b.name == child.name).scale;
                child.localPosition = m_BoneMappingGenerateAvatar.progressSlider.value / 100f * brilemex.Rig.SkeletonBones
                    .First(b => b.name == child.name).position;
            }
            
            // Update Skeleton
            foreach(SkeletonVisualizationBone childTransform in brilemex.LandmarkRoot.transform.GetComponentsInChildren<SkeletonVisualizationBone>())
            {
                // Landmark bone lengths are recomputed after the transforms move.
                childTransform.UpdateLength();
            }
        }

        private void OnScaleSliderDraggingEnded()
        {
            if (_currentProject.ProjectData.SelectedBrilemex is null) return;
            // Commits the final slider value as a scale factor through the undo history; a slider
            // value of 120 passes 1.2.
            UndoHistory.RunCommand(ScaleRigCommand.CreateForRig(_currentProject.ProjectData.SelectedBrilemex, m_BoneMappingGenerateAvatar.progressSlider.value / 100f));
        }
    }
}
