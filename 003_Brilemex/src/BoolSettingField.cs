/*
 * Wraps a label and a toggle so a bool setting row can be read, written and watched through one
 * component instead of its child UI elements.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    ///     Single bool setting line.
    /// </summary>
    public sealed class BoolSettingField : MonoBehaviour
    {
        public Text Label;
        public Toggle Toggle;

        // Properties.
        public string LabelText
        {
            get => Label.text;
            set => Label.text = value;
        }

        public bool IsOn
        {
            get => Toggle.isOn;
            // Setting IsOn from code also raises the Toggle's value-changed event, which reaches
            // any listener added below.
            set => Toggle.isOn = value;
        }

        // Methods.
        public void AddValueChangedListener(UnityEngine.Events.UnityAction<bool> action)
        {
            Toggle.onValueChanged.AddListener(action);
        }
    }
}
