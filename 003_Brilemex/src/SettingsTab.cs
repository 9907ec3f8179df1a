/*
 * Settings panel that shows the license state and the machine's local IP address, and forwards the
 * deactivate button as the DeactivateLicensePressed event. SetLicense is called with the current
 * activation or null, and the IP text is filled in when the panel is enabled.
 */
using System;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class SettingsTab : MonoBehaviour
    {
        [FormerlySerializedAs("ipAddressTMP")]
        [SerializeField] private TextMeshProUGUI myIpAddressTMP;
        [SerializeField] private TextMeshProUGUI licenseInfoTMP;
        [SerializeField] private Button deactivateLicenseButton;

        private bool hasShownYourIpAddress;
        
        [CanBeNull]
        public event Action DeactivateLicensePressed;

        public void SetLicense([CanBeNull] LicenseActivation info)
        {
            // A null activation maps to NONE, while an edition value not listed here throws, so
            // every product edition needs a label in this switch.
            string licenseType = info?.Product switch
            {
                LicenseActivation.LicenseProduct.Edition0 => "PILOT PROGRAM",
                LicenseActivation.LicenseProduct.Edition1 => "FREE",
                LicenseActivation.LicenseProduct.Edition2 => "INDIE",
                LicenseActivation.LicenseProduct.Edition3 => "STUDIO",
                LicenseActivation.LicenseProduct.Edition4 => "ENTERPRISE",
                null => "NONE",
                _ => throw new ArgumentOutOfRangeException()
            };

            string licensee = info?.Email != null ? $" ({info.Email})" : "";
            licenseInfoTMP.text = $"License: {licenseType}{licensee}";
            // Deactivation is only possible while a license is set.
            deactivateLicenseButton.interactable = info != null;
        }
        
        private void Awake()
        {
            deactivateLicenseButton.onClick.AddListener(RaiseDeactivateLicense);
        }

        private void OnEnable()
        {
            // The lookup runs on each enable until it succeeds. A null result leaves the flag
            // false so the next enable retries, while a found address is shown once and kept.
            if (!hasShownYourIpAddress)
            {
                string ipAddress = LocalNetworkAddress.GetLocalIPAddress();
                if (ipAddress != null)
                {
                    myIpAddressTMP.text = "<color=#ccc><size=80%>Your ip</size></color> \n" + ipAddress;
                    hasShownYourIpAddress = true;
                }
                else
                {
                    myIpAddressTMP.text = "<color=#ccc><size=80%>Your ip</size></color> \n" + "Unable to determine IP address.";
                    hasShownYourIpAddress = false;
                }
            }
        }

        private void RaiseDeactivateLicense()
        {
            DeactivateLicensePressed?.Invoke();
        }
        
    }
}
