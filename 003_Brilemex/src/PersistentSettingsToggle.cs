/*
 * Two-way binding between a UI Toggle and one boolean setting picked in the Inspector. Awake
 * subscribes to the setting's Changed event and the toggle's onValueChanged. User clicks write the
 * setting. Setting changes, and each enable, refresh the toggle without notifying and make it
 * non-interactable while the setting is locked. OnDestroy removes the setting subscription so the
 * setting stops calling into a destroyed component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    [RequireComponent(typeof(Toggle))]
    public sealed class PersistentSettingsToggle : MonoBehaviour
    {
        [SerializeField]
        private SettingOption Entry;
        
        private Toggle Toggle;
        
        /// <summary>
        /// Resolved again on every access. Any enum value without an arm, such as Option13, throws
        /// UnreachableCodeException.
        /// </summary>
        private Settings.BoolSetting PersistentSettingsEntry => Entry switch
        {
            SettingOption.Option01 => Settings.ForceLiftHipsOnFootPenetration,
            SettingOption.Option02 => Settings.EnableDebugUI,
            SettingOption.Option03 => Settings.OnlyUseUpperBodyForPoseBasedCalibration,
            SettingOption.Option04 => Settings.FingerTracking,
            SettingOption.Option08 => Settings.FaceTracking,
            SettingOption.Option14 => Settings.LipSync,
            SettingOption.Option05 => Settings.EnableMocapVisualization,
            SettingOption.Option06 => Settings.EnableGreenScreen,
            SettingOption.Option07 => Settings.UseOverlappingAngler,
            SettingOption.Option09 => Settings.BakeExportedKeys,
            SettingOption.Option10 => Settings.EnableFistFilter,
            SettingOption.Option11 => Settings.RunSalientPoseAfterClean,
            SettingOption.Option12 => Settings.RunFootLockAfterClean,
            SettingOption.Option15 => Settings.DeleteModulesAfterInstallation,
            SettingOption.Option16 => Settings.LockFootTwist,
            SettingOption.Option17 => Settings.LerpGroundOffset,
            SettingOption.Option18 => Settings.HarmonyCleanup,
            _ => throw new UnreachableCodeException(),
        };

        private void Awake()
        {
            this.Toggle = base.GetComponent<Toggle>();
            
            // Subscribed in Awake, not OnEnable, so the toggle keeps following the setting while
            // disabled.
            this.PersistentSettingsEntry.Changed += this.HandleChanged;
            
            this.Toggle.onValueChanged.AddListener(this.HandleValueChanged);
        }

        private void OnDestroy()
        {
            this.PersistentSettingsEntry.Changed -= this.HandleChanged;
        }

        private void OnEnable()
        {
            this.HandleChanged();
        }

        private void HandleValueChanged(bool value)
        {
            // The parameter goes unused; the toggle's current isOn is written instead.
            this.PersistentSettingsEntry.Value = this.Toggle.isOn;
        }

        private void HandleChanged()
        {
            // Setting without notify keeps onValueChanged from firing, which would run
            // HandleValueChanged and write the value straight back.
            this.Toggle.SetIsOnWithoutNotify(this.PersistentSettingsEntry.Value);
            this.Toggle.interactable = !this.PersistentSettingsEntry.IsLocked;
        }

        /// <summary>
        /// Unity serializes Entry as its integer, so these explicit numbers, not member order,
        /// decide which setting a saved component refers to.
        /// </summary>
        private enum SettingOption
        {
            Option01 = 1,
            Option02 = 5,
            Option03 = 6,
            Option04 = 8,
            Option05 = 9,
            Option06 = 10,
            Option07 = 13,
            Option08 = 14,
            Option09 = 16,
            Option10 = 18,
            Option11 = 21,
            Option12 = 22,
            Option13 = 23,
            Option14 = 24,
            Option15 = 25,
            Option16 = 26,
            Option17 = 27,
            Option18 = 28,
        }
    }
}
