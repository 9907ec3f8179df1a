/*
 * Binds a text input field to one float value chosen by floatVariable. FingerTrackingBorderSize
 * reads and writes the avatar of a CurrentProject found when enabled. The other variables go
 * through a Settings.FloatSetting, whose Changed event refreshes the field and whose lock disables
 * it. Edits are parsed with the current UI culture, clamped to the configured range, stored, and
 * written back to the field. Listeners are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using TMPro;
using System;
using System.Globalization;

namespace Brilemex
{
    public sealed class PersistentSettingsFloatController : MonoBehaviour
    {
        [SerializeField]
        private TMP_InputField inputField;
        
        /// <summary>
        /// The infinite defaults mean no clamping unless the inspector sets bounds.
        /// </summary>
        [SerializeField]
        private float maxValue = float.PositiveInfinity;
        [SerializeField]
        private float minValue = float.NegativeInfinity;
        
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("selectedUserSetting")]
        private Variable floatVariable;

        private CurrentProject currentProject;
        
        /// <summary>
        /// Values are saved as these numbers, so renumbering a member changes which variable
        /// existing objects select.
        /// </summary>
        enum Variable
        {
            FingerTrackingBorderSize = 0,
            FistFilterThreshold = 3,
            FistFilterFactor = 4,
        }
        
        private void OnDisable()
        {
            inputField.onSelect.RemoveListener(InputHandlers.OnSearchSelected);
            inputField.onEndEdit.RemoveListener(InputHandlers.NotifyClipNameChanged);
            inputField.onEndEdit.RemoveListener(OnInputFieldEndEdit);
            // Mirrors OnEnable, where the border-size variant never subscribes.
            if (floatVariable != Variable.FingerTrackingBorderSize)
            {
                FloatSetting.Changed -= UpdatedSettings;
            }
        }

        private void OnEnable()
        {
            inputField.onSelect.AddListener(InputHandlers.OnSearchSelected);
            inputField.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
            inputField.onEndEdit.AddListener(OnInputFieldEndEdit);
            if (floatVariable == Variable.FingerTrackingBorderSize)
            {
                // Looked up on every enable, including inactive objects. The border size is shown
                // once, with no change subscription.
                currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
                inputField.text = currentProject.Avatar.FingerTrackingBorderSize().ToString(CultureInfo.CurrentUICulture);
                return;
            }
            FloatSetting.Changed += UpdatedSettings;
            // Fills the field immediately instead of waiting for the first Changed event.
            UpdatedSettings();
        }
        
        private void UpdatedSettings()
        {
            inputField.text = FloatSetting.Value.ToString(CultureInfo.CurrentUICulture);
            inputField.interactable = !FloatSetting.IsLocked;
        }
        
        private void OnInputFieldEndEdit(string change)
        {
            try
            {
                // Empty or malformed text throws here. The catch logs the error, shows it through
                // the loading overlay and leaves the typed text in the field. For example, with
                // minValue 0 and maxValue 1, entering 1.5 stores 1.
                var newValue = float.Parse(change, CultureInfo.CurrentUICulture);
                if (newValue < minValue)
                {
                    newValue = minValue;
                }
                if (newValue > maxValue)
                {
                    newValue = maxValue;
                }
                if (floatVariable == Variable.FingerTrackingBorderSize)
                {
                    // The avatar takes the size as decimal, so the clamped float is cast.
                    currentProject.Avatar.SetFingerTrackingBorderSize((decimal) newValue);
                }
                else
                {
                    FloatSetting.Value = newValue;
                }
                // Rewrites the field with the stored value, so clamped or reformatted input shows
                // what was saved.
                inputField.text = newValue.ToString(CultureInfo.CurrentUICulture);
            } 
            catch (Exception exception)
            {
                Debug.LogException(exception);
                LoadingOverlay.Logger.ShowException(exception, null);
            }
        }
        
        /// <summary>
        /// Maps the enum to its Settings entry. FingerTrackingBorderSize or any other value throws,
        /// so every caller checks that case first.
        /// </summary>
        private Settings.FloatSetting FloatSetting
        {
            get
            {
                var floatProxy = floatVariable switch
                {
                    Variable.FistFilterThreshold => Settings.FistFilterThreshold,
                    Variable.FistFilterFactor => Settings.FistFilterFactor,
                    _ => throw new UnreachableCodeException()
                };
                return floatProxy;
            }
        }
    }
}
