using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex {

    /// Component for the bones in the Brilemex UI's bone mapping table, handling any bone labels dropped onto them.
    public sealed class BoneMappingOnDrop : MonoBehaviour, IDropHandler, IPointerClickHandler
    {
        /// Invoked with the dropped bone's label, or with an empty string when the mapping is cleared.
        [NonSerialized] public UnityEvent<string> BoneDropped = new UnityEvent<string>();
        private bool initialized = false;
        private string boneName;
        private Toggle toggle;
        private OnHoverPrefabTooltip tooltip;
        
        public void OnDrop(PointerEventData eventData) {
            // Drops of anything other than a DraggedBone are ignored.
            if (eventData.pointerDrag != null) {
                DraggedBone draggedBone = eventData.pointerDrag.GetComponent<DraggedBone>();
                if (draggedBone != null) {
                    BoneDropped.Invoke(draggedBone.BoneLabel.text);
                }
            }
        }
        
        /// Right click callback: remove any mapping
        public void OnPointerClick(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Right) {
                // An empty label tells listeners to clear the mapping, the same event a drop uses.
                BoneDropped.Invoke("");
            }
        }
        
        /// Updates the bone mapping toggle and tooltip, to reflect being mapped
        public void SetToggleAndTooltip(bool mapped, string modelName) {
            // Initializes on demand because this can be called before Awake has run, when the
            // cached components would still be null.
            if (!initialized) { Init(); }
            toggle.SetIsOnWithoutNotify(mapped);
            // Without a model name the tooltip shows only the bone name; otherwise the model name
            // follows on a second line in quotes.
            tooltip.tooltipText = String.IsNullOrEmpty(modelName) ? boneName : boneName + "\n\"" + modelName + "\"";
        }

        private void Awake() {
            if (!initialized) { Init(); }
        }

        private void Init() {
            toggle = GetComponent<Toggle>();
            tooltip = GetComponent<OnHoverPrefabTooltip>();
            // Requires a BoneSelection on the same object; its Bone value indexes
            // HumanTrait.BoneName to get the display name.
            boneName = HumanTrait.BoneName[(int)GetComponent<BoneSelection>().Bone];
            initialized = true;
        }
    }
}
