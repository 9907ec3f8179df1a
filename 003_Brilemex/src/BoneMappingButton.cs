/*
 * Binds one humanoid bone slot to a dropdown of landmark names and keeps that choice in sync with
 * drag-and-drop, the landmark colours and an optional mirrored button on the other side of the
 * body. A selection arrives either from the dropdown (OnDropdownValueChanged) or from a drop
 * (OnBoneDropped → SetOption). Both paths end in OnDropdownChanged, which raises valueChanged,
 * refreshes the drop handler's toggle and tooltip, and recolours the matching landmark. With
 * autoMirror set, the chosen name is swapped to its other-side form by GetRightCounterpart and
 * applied to the counterpart without letting it mirror back. Awake must run first so the project
 * reference exists before any colouring.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Color = UnityEngine.Color;

#nullable enable

namespace Brilemex
{
    /// <summary>
    ///     Represents a button in the Bone Mapping panel of the Rig tab.
    /// </summary>
    public sealed class BoneMappingButton : MonoBehaviour
    {
        /// <summary>
        /// Raised with this button and the text of its selected option; it is also raised on the
        /// counterpart when a selection is mirrored onto it.
        /// </summary>
        public readonly UnityEvent<BoneMappingButton, string> valueChanged = new();
        public HumanBodyBones boneType;
        public BoneMappingOnDrop dropHandler;
        public TMP_Dropdown dropdown;
        public bool autoMirror;
        public TMP_Text label;

        /// <summary>
        ///     The button of the mirrored bone on the other side of the body.
        /// </summary>
        [CanBeNull]
        public BoneMappingButton counterpart = null!;
        /// <summary>
        ///     The panel which is shown when the mouse is hovering over this button.
        /// </summary>
        [SerializeField]
        private GameObject InfoPanel = null!;
        /// <summary>
        /// Assigned in Awake; UpdateBoneColors and SetOption read the selected model through it.
        /// </summary>
        private CurrentProject _currentProject = null!;

        /// <summary>
        ///     The string value of the current option, or <c>""</c> if no options exist.
        /// </summary>
        public string SelectedOption => dropdown.options.Count > 0 ? dropdown.options[dropdown.value].text : "";

        /// <summary>
        ///     Update the colour of the current button to match the state of the dropdown.
        /// </summary>
        public void UpdateBoneColors()
        {
            // With no options there is no landmark name to colour.
            if (dropdown.options.Count <= 0)
            {
                return;
            }
            // Skips when the index is at or past the option count, so SelectedOption stays in
            // range.
            if (dropdown.options.Count <= dropdown.value)
            {
                return;
            }
            var option = SelectedOption;
            // Without a selected model there are no landmarks, so nothing is recoloured.
            var m = _currentProject.ProjectData.SelectedBrilemex;
            if (m != null)
            {
                // Only direct children of LandmarkRoot are searched, and every child whose name
                // matches is coloured.
                foreach (Transform childTransform in m.LandmarkRoot.transform)
                {
                    if (childTransform.name == option)
                    {
                        var childRenderer = childTransform.GetComponent<Renderer>();
                        if (childRenderer != null)
                        {
                            // Index 0 paints red and any other index paints green, the same split
                            // the drop handler's toggle uses with value != 0.
                            childRenderer.material.color = dropdown.value == 0
                                ? Color.red
                                : Color.green;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Hide the info panel.
        /// </summary>
        public void Hide()
        {
            InfoPanel.SetActive(false);
        }

        /// <summary>
        ///     Show the info panel.
        /// </summary>
        public void Show()
        {
            InfoPanel.SetActive(true);
        }

        /// <summary>
        ///     Attempt to automatically assign the right counterpart of a given bone name.
        /// </summary>
        /// <param name="boneName">The left-counterpart bone name.</param>
        /// <returns>The detected right-counterpart bone name, or <see langword="null" /> if no counterpart was detected.</returns>
        [CanBeNull]
        private string GetRightCounterpart(string boneName)
        {
            // Guard
            if (string.IsNullOrEmpty(boneName))
            {
                return "";
            }

            // The rules are tried in order, so whole-word "Left"/"Right" wins before any prefix or
            // suffix rule, e.g. "LeftHand" → "RightHand". Replace swaps every occurrence, not just
            // the first.
            if (boneName.Contains("Left"))
            {
                return boneName.Replace("Left", "Right");
            }

            if (boneName.Contains("Right"))
            {
                return boneName.Replace("Right", "Left");
            }

            if (boneName.StartsWith("L_"))
            {
                return "R_" + boneName.Substring(2);
            }

            if (boneName.StartsWith("R_"))
            {
                return "L_" + boneName.Substring(2);
            }

            // Suffix form, e.g. "UpperLeg_L" → "UpperLeg_R".
            if (boneName.EndsWith("_L"))
            {
                return boneName.Substring(0, boneName.Length - 2) + "_R";
            }

            if (boneName.EndsWith("_R"))
            {
                return boneName.Substring(0, boneName.Length - 2) + "_L";
            }

            if (boneName.EndsWith(".L"))
            {
                return boneName.Substring(0, boneName.Length - 2) + ".R";
            }

            if (boneName.EndsWith(".R"))
            {
                return boneName.Substring(0, boneName.Length - 2) + ".L";
            }

            // Single-letter prefix comes after the underscore and dot forms, e.g. "LHand" →
            // "RHand".
            if (boneName.StartsWith("L"))
            {
                return "R" + boneName.Substring(1);
            }

            if (boneName.StartsWith("R"))
            {
                return "L" + boneName.Substring(1);
            }

            // The lowercase forms are only reached when no case-sensitive rule above matched, e.g.
            // "leftFoot" → "rightFoot".
            if (boneName.Contains("left"))
            {
                return boneName.Replace("left", "right");
            }

            if (boneName.Contains("right"))
            {
                return boneName.Replace("right", "left");
            }

            // No rule matched, so the user is told and null is returned; SetOption then leaves the
            // counterpart alone.
            UI.Notification("Could not automatically assign right counterpart of \n" + boneName + ".");
            return null!;
        }

        private void Awake()
        {
            // Includes inactive objects, so the project is found even if its GameObject is
            // disabled.
            _currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include)!;
        }

        /// <summary>
        /// Returns the index of the first option whose text matches exactly, and 0 for a missing
        /// dropdown, an empty selection or no match.
        /// </summary>
        private int Index(string selection)
        {
            if (dropdown == null || string.IsNullOrEmpty(selection))
            {
                return 0;
            }

            List<TMP_Dropdown.OptionData> options = dropdown.options;
            for (var i = 0; i < options.Count; i++)
            {
                if (options[i].text.Equals(selection))
                {
                    return i;
                }
            }

            return 0;
        }

        private void OnBoneDropped(string boneName)
        {
            // A drop always asks for the counterpart to be mirrored as well.
            SetOption(boneName, true);
        }

        private void SetOption(string selection, bool tryUpdateCounterpart = true)
        {
            var index = Index(selection);
            // Reset the colour of the previously selected bone.
            if (dropdown.value != 0)
            {
                // The landmark selected until now is reset to red before the new index is applied,
                // so it does not stay green after being replaced.
                var key = dropdown.options[dropdown.value].text;
                var m = _currentProject.ProjectData.SelectedBrilemex;
                if (m != null)
                {
                    foreach (Transform t in m.LandmarkRoot.transform)
                    {
                        if (t.name == key)
                        {
                            var mr = t.GetComponent<Renderer>();
                            if (mr != null)
                            {
                                mr.material.color = Color.red;
                            }
                        }
                    }
                }
            }

            // Set without notify so OnDropdownValueChanged does not fire; OnDropdownChanged is
            // called directly with fireOnChanged false, leaving mirroring to the end of this
            // method.
            dropdown.SetValueWithoutNotify(index);
            OnDropdownChanged(index, fireOnChanged: false);
            // The tooltip shows the requested name even when Index fell back to 0 because no
            // option matched.
            dropHandler.SetToggleAndTooltip(dropdown.value != 0, selection);
            UpdateBoneColors();

            // Check the counterpart.
            if (!autoMirror || !tryUpdateCounterpart || counterpart == null)
            {
                return;
            }

            var rightCounterpart = GetRightCounterpart(selection);
            if (rightCounterpart != null)
            {
                // Passing false stops the counterpart from mirroring back onto this button, which
                // would otherwise recurse between the two.
                counterpart.SetOption(rightCounterpart, tryUpdateCounterpart: false);
            }
        }

        private void OnDisable()
        {
            // Removal mirrors the registration in OnEnable, so a disabled button ignores events
            // and re-enabling does not add the listeners twice.
            dropdown.onValueChanged.RemoveListener(OnDropdownValueChanged);
            dropHandler.BoneDropped.RemoveListener(OnBoneDropped);
        }

        private void OnEnable()
        {
            dropdown.onValueChanged.AddListener(OnDropdownValueChanged);
            dropHandler.BoneDropped.AddListener(OnBoneDropped);
            // Brings the toggle, tooltip and colours in line with whatever the dropdown already
            // shows when the button is enabled.
            dropHandler.SetToggleAndTooltip(dropdown.value != 0, SelectedOption);
            UpdateBoneColors();
        }

        private void OnDropdownValueChanged(int index)
        {
            // User-driven changes are allowed to mirror to the counterpart.
            OnDropdownChanged(index, true);
        }

        private void OnDropdownChanged(int index, bool fireOnChanged = true)
        {
            var value = SelectedOption;
            // Fires on every path, including SetOption's, so listeners see drops as well as
            // dropdown edits.
            valueChanged.Invoke(this, value);
            dropHandler.SetToggleAndTooltip(dropdown.value != 0, value);
            UpdateBoneColors();
            if (!autoMirror || !fireOnChanged || counterpart == null)
            {
                return;
            }
            var rightCounterpart = GetRightCounterpart(value);
            // The index is looked up in this button's options, and an empty or null name selects
            // 0; setting it without notify keeps the counterpart from running its own handler and
            // mirroring back.
            counterpart.dropdown.SetValueWithoutNotify(string.IsNullOrEmpty(rightCounterpart)
                ? 0
                : Index(rightCounterpart));
            // Because the counterpart's handler was bypassed, its toggle, event and colours are
            // refreshed by hand here.
            counterpart.dropHandler.SetToggleAndTooltip(counterpart.dropdown.value != 0, counterpart.SelectedOption);
            // The counterpart's listeners get the option it actually shows.
            counterpart.valueChanged.Invoke(counterpart, counterpart.SelectedOption);
            counterpart.UpdateBoneColors();
        }
    }
}
