/*
 * Checks, without any licence server, that LicenseValidator refuses activations outside its
 * seven-day grace period and that ExportLimitPolicy holds unlicensed and free motions to 3 s.
 * LicenceOverlayOpensFor builds a Preface with inactive overlays wired in by reflection, saves
 * terms acceptance first so the flow skips the legal step, and reports whether the licence overlay
 * became active. Set and Inactive are shared with HostsTests through its static import.
 */
using System;
using System.Reflection;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// The licence grace period and the unlicensed export limits, checked without the licence
    /// server.
    /// </summary>
    public sealed class OutsideLicenceTests
    {
        /// <summary>
        /// GetField on the runtime type does not return private fields declared in base classes. A
        /// wrong name fails with a NullReferenceException at the null-forgiving operator.
        /// </summary>
        internal static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(target, value);

        /// <summary>
        /// The activation is dated now minus the given age, so a negative age dates it in the
        /// future.
        /// </summary>
        private static LicenseActivation Activation(LicenseActivation.LicenseProduct? product, TimeSpan age) =>
            new LicenseActivation(product, "user@example.org", "KEY", "fingerprint", DateTime.Now - age);

        /// <summary>
        /// The object is deactivated before AddComponent, so the component's Awake and OnEnable
        /// wait until a test activates it.
        /// </summary>
        internal static T Inactive<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        private static bool LicenceOverlayOpensFor(LicenseActivation activation)
        {
            TermsOfService.SaveAcceptance();
            var check = new LicenseValidator();
            check.SetLicense(activation);
            var preface = new GameObject("Preface").AddComponent<Preface>();
            var licence = Inactive<LicenseOverlayPanel>("LicenseOverlay");
            Set(licence, "removeActivationsPanel", new GameObject("RemoveActivations"));
            Set(preface, "<LicenseOverlay>k__BackingField", licence);
            Set(preface, "legalOverlay", Inactive<LegalOverlayPanel>("LegalOverlay"));
            Set(preface, "onboardingOverlay", Inactive<OnboardingOverlayPanel>("OnboardingOverlay"));
            licence.Check = check;

            preface.ShowLicenseFlow(check);
            return licence.gameObject.activeSelf;
        }

        [Fact]
        public void LicenceValidator_RefusesAnActivationPastItsGracePeriod()
        {
            Assert.Equal(TimeSpan.FromDays(7), LicenseValidator.GracePeriod);
            // Eight days is past the seven-day grace, and an activation dated a day ahead is
            // refused too; both reopen the licence overlay.
            Assert.True(LicenceOverlayOpensFor(Activation(LicenseActivation.LicenseProduct.Edition3, TimeSpan.FromDays(8))));
            Assert.True(LicenceOverlayOpensFor(Activation(LicenseActivation.LicenseProduct.Edition3, TimeSpan.FromDays(-1))));
            // The activation is deleted afterwards so that none carries over to later tests.
            LicenseActivation.DeleteActivation();
        }

        [Fact]
        public void ExportLimit_HoldsUnlicensedAndFreeMotionsToTheirLength()
        {
            var check = new LicenseValidator();
            var policy = new ExportLimitPolicy(check);
            // With no licence, a motion export is limited to 3 s and monthly exports to 30 s.
            Assert.Equal(TimeSpan.FromSeconds(3), policy.MotionExportLimit);
            Assert.Equal(TimeSpan.FromSeconds(30), policy.MonthlyExportLimit);

            check.SetLicense(Activation(LicenseCatalog.GetLicenseType("free"), TimeSpan.Zero));
            Assert.Equal(TimeSpan.FromSeconds(3), policy.MotionExportLimit);
            // Clearing the licence leaves the validator unlicensed again.
            check.SetLicense(null);
        }
    }
}
