/*
 * Writes the application version into a text input field on Awake, followed by the build GUID in
 * parentheses when one exists.
 */
using UnityEngine;
using TMPro;

namespace Brilemex
{
    public sealed class DisplayBuildInfo : MonoBehaviour
    {
        [SerializeField]
        private TMP_InputField outputInputField;
        
        private void Awake()
        {
            // An empty or whitespace GUID gives an empty suffix, so only a trailing space follows
            // the version.
            var buildInfoText = string.IsNullOrWhiteSpace(Application.buildGUID) ? "" : $"({Application.buildGUID})";
            outputInputField.text = $"Version number: {Application.version} {buildInfoText}";
        }
    }
}
