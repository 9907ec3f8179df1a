/*
 * Wraps a title, description and input field so a string setting row can be read, written and
 * watched for edits through one component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    ///     Single string setting line.
    /// </summary>
    public sealed class SettingField : MonoBehaviour
    {
        public InputField Input;
        public Text TitleLabel;
        public Text DescriptionLabel;

        // Properties.
        public string Title
        {
            get => TitleLabel.text;
            set => TitleLabel.text = value;
        }

        public string Description
        {
            get => DescriptionLabel.text;
            set => DescriptionLabel.text = value;
        }

        public string InputValue
        {
            get => Input.text;
            set => Input.text = value;
        }

        // Methods.
        public void AddValueChangedListener(UnityEngine.Events.UnityAction<string> action)
        {
            // The action receives the full input text after each change, not only the edited
            // characters.
            Input.onValueChanged.AddListener(action);
        }
    }
}
