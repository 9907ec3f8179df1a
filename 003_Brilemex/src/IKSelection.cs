using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Brilemex
{
    /// <summary>
    /// One toggle bound to one humanoid bone; its Awake reads onHoverTooltip, so that field must be
    /// assigned in the prefab or scene before the object loads.
    /// </summary>
    public sealed class IKSelection : MonoBehaviour
    {
        // Tooltip prefab for displaying hover tooltips
        [SerializeField] private OnHoverPrefabTooltip onHoverTooltip;

        // Serialized field for humanoid body bone selection
        [SerializeField] private HumanBodyBones bones;

        // Toggle UI component for user interaction
        [SerializeField] private Toggle toggle;


        // Public property for accessing bones field
        public HumanBodyBones Bone
        {
            // The tooltip text is set from this value only in Awake, so changing the bone
            // afterwards leaves the tooltip showing the old name.
            get => bones;
            set => bones = value;
        }

        // Public property for accessing toggle field
        public Toggle SelectionToggle
        {
            // Listeners are attached to the toggle in OnEnable, so replacing it while enabled
            // leaves the old toggle subscribed and the new one silent.
            get => toggle;
            set => toggle = value;
        }


        // Unity Awake method, called when script instance is being loaded
        private void Awake()
        {
            // Set the tooltip text to display the bone name
            onHoverTooltip.tooltipText = Bone.ToString();
        }

        // Unity OnDisable method, called when behavior becomes disabled or inactive
        private void OnDisable()
        {
            // Remove value change listener from toggle
            toggle.onValueChanged.RemoveListener(OnValueChanged);
        }

        // Unity OnEnable method, called when behavior becomes enabled and active
        private void OnEnable()
        {
            // Add value change listener to toggle to respond to user interaction
            toggle.onValueChanged.AddListener(OnValueChanged);
        }

        // Method called when toggle value changes, forwards it to the selection event
        private void OnValueChanged(bool value)
        {
            // Invoke the selection changed event to notify listeners
            SelectionChanged.Invoke(this, value);
        }

        // Unity event that notifies when IK selection value changes
        [System.NonSerialized] public UnityEvent<IKSelection, bool> SelectionChanged = new UnityEvent<IKSelection, bool>();
    }
}
