using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Brilemex
{
    /// <summary>
    /// Presets act as a group toggle: if every matching selection is off they all turn on,
    /// otherwise they all turn off.
    /// </summary>
    public sealed class IKSelectionPresets : MonoBehaviour
    {
        // Button for applying IK selection presets
        [SerializeField] private Button apply_preset;

        // Reference to visualization system for accessing IK selections
        [SerializeField] private IKSelectionVisualization visualization;

        // Static preset of body bones (head, hips, hands and feet)
        private static readonly List<HumanBodyBones> set_for_hands = new List<HumanBodyBones>
        {
            HumanBodyBones.Head,        // Index 10
            HumanBodyBones.Hips,        // Index 0
            HumanBodyBones.LeftHand,    // Index 17
            HumanBodyBones.LeftFoot,    // Index 5
            HumanBodyBones.RightHand,   // Index 18
            HumanBodyBones.RightFoot    // Index 6
        };

        // Runtime list of currently selected IK bones
        private readonly List<IKSelection> active_bones = new List<IKSelection>();


        // Unity OnDisable method, called when behavior becomes disabled or inactive
        private void OnDisable()
        {
            // Remove click listener from apply button
            apply_preset.onClick.RemoveListener(OnApplyPreset);
        }

        // Unity OnEnable method, called when behavior becomes enabled and active
        private void OnEnable()
        {
            // Add click listener to apply button to respond to user interaction
            apply_preset.onClick.AddListener(OnApplyPreset);
        }

        // Method called when apply preset button is clicked
        // Initiates application of the bone preset
        private void OnApplyPreset()
        {
            // Apply the predefined bone preset
            ApplyPreset(set_for_hands);
        }

        // Method to apply a preset of IK bone selections
        // set: List of HumanBodyBones to toggle
        private void ApplyPreset(List<HumanBodyBones> set)
        {
            // Clear previous active bones collection
            active_bones.Clear();

            // Stays true while none of the matching selections is on
            bool all_true = true;

            // Iterate through all available IK selections
            foreach (var ikSelection in visualization.Selections)
            {
                // Check if current selection matches any bone in the preset
                foreach (HumanBodyBones bone in set)
                {
                    // Comparison is by bone value, so several selections bound to the same bone
                    // all join the preset.
                    if (ikSelection.Bone == bone)
                    {
                        // Add matching selection to active bones collection
                        active_bones.Add(ikSelection);

                        // Check if the selection is toggled on
                        if (ikSelection.SelectionToggle.isOn)
                        {
                            // At least one matching selection is already on
                            all_true = false;
                        }

                        // Stops at the first matching preset bone so a selection is added at most
                        // once even if the preset lists its bone twice.
                        break;
                    }
                }
            }

            // Set all active bones to on state if they were all off
            if (all_true)
            {
                // With no matching selections, neither loop does anything, but ApplyCompleted is
                // still raised below.
                foreach (IKSelection ikSelection in active_bones)
                {
                    // Setting without notify skips SelectionChanged for each toggle, so listeners
                    // learn of the change only through the single ApplyCompleted event.
                    ikSelection.SelectionToggle.SetIsOnWithoutNotify(true);
                }
            }
            else
            {
                // Set all active bones to off state if any of them was on
                foreach (IKSelection ikSelection in active_bones)
                {
                    // One selection already on is enough to switch the whole preset group off.
                    ikSelection.SelectionToggle.SetIsOnWithoutNotify(false);
                }
            }

            // Notify visualization system of changes
            visualization.ApplyCompleted.Invoke();
        }
    }
}
