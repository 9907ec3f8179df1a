/*
 * Picks which startup overlay to show by rerunning one check after the legal or license overlay
 * closes: an unaccepted terms of service shows the legal overlay, a missing, expired or
 * future-dated license shows the license overlay, and otherwise onboarding is offered unless the
 * welcome result was already shown.
 */
using System;
using UnityEngine;

namespace Brilemex
{
    public sealed class Preface : MonoBehaviour
    {
        [field: SerializeField] public LicenseOverlayPanel LicenseOverlay { get; private set; }

        [SerializeField] private LegalOverlayPanel legalOverlay;
        [SerializeField] private OnboardingOverlayPanel onboardingOverlay;

        // Call this only once per instance.
        public void ShowLicenseFlow(LicenseValidator licenseCheck)
        {
            licenseCheck.SetLicense(LicenseActivation.LoadActivation());
            // The handlers are added on every call, so a second call would run OnClosed twice per
            // close.
            legalOverlay.Closed += () => OnClosed(licenseCheck);
            LicenseOverlay.Closed += () => OnClosed(licenseCheck);
            OnClosed(licenseCheck);
        }

        private void OnClosed(LicenseValidator licenseCheck)
        {
            if (!TermsOfService.IsAccepted())
            {
                legalOverlay.gameObject.SetActive(true);
                return;
            }

            // A negative elapsed time, such as after the clock is set back, also forces
            // revalidation.
            if (licenseCheck.License == null || DateTime.Now - licenseCheck.License.LastValidated > LicenseValidator.GracePeriod || DateTime.Now - licenseCheck.License.LastValidated < TimeSpan.Zero)
            {
                LicenseOverlay.gameObject.SetActive(true);
                return;
            }

            if (!IntegrityChecker.IsShown(IntegrityChecker.IntegrityResult.Welcome))
            {
                onboardingOverlay.ShowIfNotSeen();
            }
        }
    }
}
