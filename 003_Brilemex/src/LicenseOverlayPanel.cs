/*
 * Runs the license entry overlay: the entered email and key start a LicenseActivator coroutine,
 * and Update polls it each frame until it reports completion. On success the refreshed license
 * goes to Check, the panel hides itself and raises Closed. A too-many-activations result instead
 * fills a list of devices, each with a button that starts a MachineDeactivator; once that finishes
 * without error, activation is retried with a new random fingerprint. While either job runs, the
 * inputs and validate button are disabled and the device list shows placeholder rows. Check must
 * be assigned before the panel is first enabled, because OnEnable reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class LicenseOverlayPanel : MonoBehaviour
    {
        [SerializeField] private Sprite whiteQuadSprite;
        [SerializeField] private TMP_FontAsset tmpFontAsset;
        [SerializeField] private Button validateButton;
        [SerializeField] private TMP_Text statusValue;
        [SerializeField] private TMP_InputField nameField;
        [SerializeField] private TMP_InputField licenseKeyField;

        [FormerlySerializedAs("keygenRemoveActivationsPanel")]
        [SerializeField] private GameObject removeActivationsPanel;

        [FormerlySerializedAs("keygenMachineList")]
        [SerializeField] private Transform machineList;

        [FormerlySerializedAs("keygenRemoveActivationsCancelButton")]
        [SerializeField] private Button removeActivationsCancelButton;

        public event Action Closed;

        /// <summary>
        /// Write-only from outside; supplies the stored license on enable and receives the
        /// refreshed one after a successful activation.
        /// </summary>
        public LicenseValidator Check { private get; set; }

        /// <summary>
        /// Update looks at deactivationWork only in a frame where validationWork has not just
        /// completed, so the two completions are never handled in the same frame.
        /// </summary>
        private LicenseActivator validationWork;
        private MachineDeactivator deactivationWork;

        public void FillFields(LicenseActivation licenseActivation)
        {
            // With a null activation, both fields are assigned null.
            nameField.text = licenseActivation?.Email;
            licenseKeyField.text = licenseActivation?.LicenseKey;
        }

        void Start()
        {
            validateButton.onClick.AddListener(OnValidateButtonClicked);
            removeActivationsCancelButton.onClick.AddListener(OnRemoveActivationsCancelButtonClicked);
        }

        /// <summary>
        /// Builds one device row: a name label and a fixed 24x24 button side by side. A null
        /// fingerprint gives a placeholder row whose button has no listener.
        /// </summary>
        private GameObject CreateMachineEntry(string machineName, string deviceFingerprint)
        {
            var container = new GameObject(machineName);
            var hlg = container.AddComponent<HorizontalLayoutGroup>();
            hlg.spacing = 30;
            hlg.childAlignment = TextAnchor.MiddleLeft;
            hlg.childControlWidth = true;
            hlg.childControlHeight = true;
            hlg.childForceExpandWidth = false;
            hlg.childForceExpandHeight = false;

            // Create label child.
            var label = new GameObject("Name");
            label.transform.SetParent(container.transform, false);
            var tmpText = label.AddComponent<TextMeshProUGUI>();
            tmpText.text = machineName;
            tmpText.fontSize = 14;
            tmpText.font = tmpFontAsset;
            tmpText.alignment = TextAlignmentOptions.Left;

            var labelLayout = label.AddComponent<LayoutElement>();
            // With childForceExpandWidth off, only this flexible label takes up the spare width,
            // leaving the button at its preferred 24 units on the right.
            labelLayout.flexibleWidth = 1;

            // Create button child.
            var buttonObj = new GameObject("Button");
            buttonObj.transform.SetParent(container.transform, false);
            var image = buttonObj.AddComponent<Image>();
            image.sprite = whiteQuadSprite;

            var button = buttonObj.AddComponent<Button>();
            var colors = button.colors;
            // Zero fade makes the button's color changes instant.
            colors.fadeDuration = 0;
            button.colors = colors;

            var buttonLayout = buttonObj.AddComponent<LayoutElement>();
            buttonLayout.minWidth = 24;
            buttonLayout.minHeight = 24;
            buttonLayout.preferredWidth = 24;
            buttonLayout.preferredHeight = 24;

            if (deviceFingerprint != null)
            {
                button.onClick.AddListener(() =>
                {
                    // Reads the fields at click time, so edits made while the list is open are
                    // what get sent.
                    deactivationWork = new MachineDeactivator(
                        nameField.text.Trim(),
                        licenseKeyField.text.Trim(),
                        deviceFingerprint);
                    StartCoroutineCoupledToValidationWork(deactivationWork.Coroutine, "Deactivating...");
                    // Hiding the list here means the deactivation's completion is handled by
                    // Update, not by this handler.
                    removeActivationsPanel.gameObject.SetActive(false);
                });
            }

            return container;
        }

        private void OnDisable()
        {
            // Input handlers stay suspended while the panel is hidden; OnEnable turns them back
            // on.
            InputHandlers.IsSuspended = true;
        }

        void OnEnable()
        {
            // A stored license is reverified with its saved machine fingerprint, whereas the
            // validate button sends a fresh GUID.
            var license = Check.License;
            if (license != null)
            {
                nameField.text = license.Email;
                licenseKeyField.text = license.LicenseKey;
                validationWork = new LicenseActivator(
                    nameField.text.Trim(),
                    licenseKeyField.text.Trim(),
                    license.MachineFingerprint);
                StartCoroutineCoupledToValidationWork(validationWork.ActivationSteps, "Verifying...");
            }

            removeActivationsPanel.SetActive(false);
            InputHandlers.IsSuspended = false;
        }

        void Update()
        {
            // Stops result handling during quit, when the coroutines are being skipped.
            if (LoadingOverlay.SkipCoroutinesOnQuit) { return; }

            if (validationWork != null && validationWork.IsComplete)
            {
                var result = validationWork.Outcome;
                var upToDateLicense = validationWork.ActiveLicense;
                // Clearing validationWork right after reading it makes each result handled exactly
                // once.
                ReenableInteractablesCoupledToValidationWork();
                validationWork = null;
                // A non-null ActiveLicense counts as success whatever the outcome value says.
                if (upToDateLicense != null)
                {
                    Check.SetLicense(upToDateLicense);
                    gameObject.SetActive(false);
                    // Cleared so the next time the panel appears it does not show the old
                    // "Verifying..." text.
                    statusValue.text = "";
                    Closed?.Invoke();
                    Debug.Log($"Successfully validated activation (license type: {upToDateLicense.Product?.ToString() ?? "unknown"}).");
                    return;
                }
                if (result.HasValue)
                {
                    var value = result.Value;
                    // If the server sent no device list, this case falls to the else branch and
                    // Item3 is shown as text instead.
                    if (value.Item1 == LicenseActivator.ValidationOutcome.MaxActivationsExceeded && value.Item2 != null)
                    {
                        ShowRemoveActivationsPanel(value.Item2);
                    }
                    else if (value.Item1 == LicenseActivator.ValidationOutcome.Unauthorized)
                    {
                        statusValue.text = value.Item3;
                    }
                    else
                    {
                        var statusText = value.Item3;
                        Debug.Log(result);
                        statusValue.text = statusText;
                    }
                }
            }
            else if (deactivationWork != null && deactivationWork.IsComplete)
            {
                // A null ErrorMessage means the deactivation worked; an error is reported through
                // the loading overlay's logger and no retry starts.
                var statusText = deactivationWork.ErrorMessage;
                ReenableInteractablesCoupledToValidationWork();
                deactivationWork = null;
                if (statusText != null)
                {
                    LoadingOverlay.Logger.ShowError(statusText, null, null);
                    return;
                }
                // The retry uses a new GUID as fingerprint, so it activates as a new machine in
                // the slot just freed.
                validationWork = new LicenseActivator(
                    nameField.text.Trim(),
                    licenseKeyField.text.Trim(),
                    Guid.NewGuid().ToString());
                StartCoroutineCoupledToValidationWork(validationWork.ActivationSteps, "Verifying...");
            }
        }

        /// <summary>
        /// Rows are removed from the last index down; their listeners are stripped first because
        /// Destroy only takes effect at the end of the frame, so an old row could otherwise still
        /// start a deactivation.
        /// </summary>
        private void ShowRemoveActivationsPanel(List<LicenseActivator.DeviceActivation> machines)
        {
            removeActivationsPanel.SetActive(true);
            for (int i = machineList.childCount - 1; i >= 0; --i)
            {
                var entry = machineList.GetChild(i);
                var btn = entry.GetComponentInChildren<Button>();
                btn.onClick.RemoveAllListeners();
                Destroy(entry.gameObject);
            }

            foreach (var machine in machines)
            {
                var entry = CreateMachineEntry(machine.Name, machine.Fingerprint);
                entry.transform.SetParent(machineList, false);
            }
        }

        /// <summary>
        /// The parameter shadows the validationWork field and is the coroutine enumerator, not the
        /// activator; callers assign the field before calling so Update can poll it.
        /// </summary>
        private void StartCoroutineCoupledToValidationWork(IEnumerator validationWork, string statusText)
        {
            nameField.interactable = false;
            licenseKeyField.interactable = false;
            validateButton.interactable = false;
            statusValue.text = statusText;

            // Clear existing machine entries.
            for (int i = machineList.childCount - 1; i >= 0; --i)
            {
                var entry = machineList.GetChild(i);
                var btn = entry.GetComponentInChildren<Button>();
                btn.onClick.RemoveAllListeners();
                Destroy(entry.gameObject);
            }

            // Three placeholder rows with null fingerprints, so clicking them does nothing until
            // real entries replace them.
            CreateMachineEntry("Loading...", null).transform.SetParent(machineList, false);
            CreateMachineEntry("Loading...", null).transform.SetParent(machineList, false);
            CreateMachineEntry("Loading...", null).transform.SetParent(machineList, false);

            // The coroutine runs on this MonoBehaviour, so disabling the panel's object stops it.
            StartCoroutine(validationWork);
        }

        /// <summary>
        /// Only the controls are restored; the status text and device list keep whatever the caller
        /// sets next.
        /// </summary>
        private void ReenableInteractablesCoupledToValidationWork()
        {
            nameField.interactable = true;
            licenseKeyField.interactable = true;
            validateButton.interactable = true;
        }

        private void OnValidateButtonClicked()
        {
            // The raw text is checked for blankness, and trimming happens only when the activator
            // is built.
            if (string.IsNullOrWhiteSpace(nameField.text) || string.IsNullOrWhiteSpace(licenseKeyField.text))
            {
                statusValue.text = "Please enter an email and a license key to continue.";
                return;
            }
            // Each click sends a new random GUID as the machine fingerprint.
            validationWork = new LicenseActivator(
                nameField.text.Trim(),
                licenseKeyField.text.Trim(),
                Guid.NewGuid().ToString());
            StartCoroutineCoupledToValidationWork(validationWork.ActivationSteps, "Verifying...");
        }

        private void OnRemoveActivationsCancelButtonClicked()
        {
            // Only hides the list; its rows stay until the next job clears them.
            removeActivationsPanel.gameObject.SetActive(false);
        }
    }
}
