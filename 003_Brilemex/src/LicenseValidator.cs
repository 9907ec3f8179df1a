/*
 * Keeps the current license activation, persists or deletes it, and raises Changed whenever it is
 * replaced. Validate is meant to be called repeatedly: it starts a LicenseActivator coroutine when
 * no check has run within the interval, and a later call picks up the finished result. A rejection
 * clears the license and shows the overlay panel, while a network failure keeps it until the grace
 * period since LastValidated runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public sealed class LicenseValidator
    {
        static readonly TimeSpan VALIDATION_GRACE_PERIOD = TimeSpan.FromDays(7);      // For desktop builds, we can allow users to continue using the application for some time even if they don't have internet access.
        static readonly TimeSpan VALIDATION_INTERVAL = TimeSpan.FromHours(2);

        public event Action<LicenseActivation> Changed;

        public static TimeSpan GracePeriod { get { return VALIDATION_GRACE_PERIOD; } }

        public LicenseActivation License { get; private set; }              // Defines the parameters of the current license, or null if the user doesn't have a valid license.

        LicenseActivator validationRoutine;
        DateTime? lastValidationTime;

        /// <summary>
        /// Saves a non-null license, or deletes the stored one for null, before notifying
        /// listeners.
        /// </summary>
        public void SetLicense(LicenseActivation license)
        {
            License = license;

            if (License == null)
                LicenseActivation.DeleteActivation();
            else
                LicenseActivation.SaveActivation(License);

            Changed?.Invoke(License);
        }

        public void Validate(MonoBehaviour coroutineRunner, LicenseOverlayPanel overlayPanel)
        {
            // Without a license no check runs, and the overlay only appears once the terms of
            // service are accepted.
            if (License == null)
            {
                if (TermsOfService.IsAccepted())
                    overlayPanel.gameObject.SetActive(true);

                return;
            }

            // Example: if the last check finished at 10:00, calls until 12:00 skip and a call at
            // 12:01 starts a new routine. A running routine is never replaced.
            if (validationRoutine == null && (!lastValidationTime.HasValue || DateTime.Now - lastValidationTime > VALIDATION_INTERVAL))        // Only validate every so often.
            {
                validationRoutine = new LicenseActivator(License.Email, License.LicenseKey, License.MachineFingerprint);

                coroutineRunner.StartCoroutine(validationRoutine.ActivationSteps);
            }

            if (validationRoutine != null && validationRoutine.IsComplete)         // Validation has ended.
            {
                if (validationRoutine.ActiveLicense != null)
                {
                    License = validationRoutine.ActiveLicense;

                    LicenseActivation.SaveActivation(License);

                    Changed?.Invoke(License);
                }
                else
                {
                    (LicenseActivator.ValidationOutcome, List<LicenseActivator.DeviceActivation>, string)? outcome = validationRoutine.Outcome;

                    // A missing outcome is treated the same as a rejection.
                    if (!outcome.HasValue || outcome.Value.Item1 == LicenseActivator.ValidationOutcome.Rejected)
                    {
                        Debug.Log("License has been rejected.");
                        Debug.Log(validationRoutine.Outcome);

                        DeActivate(overlayPanel);
                    }
                    else    // Experienced network error.
                    {
                        Debug.Log("Unable to validate license due to network error. Using grace period.");
                        Debug.Log(validationRoutine.Outcome);

                        // The age is measured from License.LastValidated, which this branch leaves
                        // unchanged; if it was set 8 days ago, 8 days > 7 days ends the license.
                        if (DateTime.Now - License.LastValidated > GracePeriod)        // User has reached the end of their grace period in offline mode.
                            DeActivate(overlayPanel);
                    }
                }

                // Resetting after every outcome, a network error included, makes the next attempt
                // wait a full interval.
                validationRoutine = null;
                lastValidationTime = DateTime.Now;
            }
        }

        void DeActivate(LicenseOverlayPanel overlayPanel)
        {
            License = null;
            LicenseActivation.DeleteActivation();
            Changed?.Invoke(License);

            overlayPanel.gameObject.SetActive(true);
        }
    }
}
