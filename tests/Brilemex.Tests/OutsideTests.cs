using System;
using System.IO;
using System.Reflection;
using Brilemex;
using UnityEngine;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// Rules owned by the files that talk to the world outside the program, checked without the
    /// worker programs or servers: the worker packet codec, the licence grace period and the
    /// unlicensed export limits.
    /// </summary>
    public sealed class OutsideTests
    {
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(target, value);

        [Fact]
        public void BinaryStreamCodec_RoundTripsAWorkerPacket()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryStreamCodec(stream))
            {
                writer.WriteInt32(2);
                writer.WriteString("Kamera ü 🎥");
                writer.WriteVector3(new Vector3(1f, -2.5f, 3f));
                writer.WriteQuaternion(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f));
                writer.WriteBytes(new byte[] { 1, 2, 3, 250 });
                writer.Flush();
            }

            using var reader = new BinaryStreamCodec(new MemoryStream(stream.ToArray()));
            Assert.Equal(2, reader.ReadInt32());
            Assert.Equal("Kamera ü 🎥", reader.ReadString());
            Assert.Equal(new Vector3(1f, -2.5f, 3f), reader.ReadVector3());
            var q = reader.ReadQuaternion();
            Assert.Equal((0.1f, 0.2f, 0.3f, 0.9f), (q.x, q.y, q.z, q.w));
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, reader.ReadByteArray(4));
            Assert.Throws<EndOfStreamException>(() => reader.ReadInt32());
        }

        [Fact]
        public void BinaryStreamCodec_RefusesTextOverItsCapacityAndCutPackets()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryStreamCodec(stream, 4, 8))
            {
                Assert.ThrowsAny<Exception>(() => writer.WriteString("more than eight bytes"));
                writer.Flush();
            }
            Assert.Equal(0, stream.Length);

            // A string whose prefix promises more bytes than the stream holds ends the read.
            var cut = new MemoryStream();
            using (var writer = new BinaryStreamCodec(cut))
            {
                writer.WriteInt32(6);
                writer.WriteBytes(new byte[] { 65, 66 });
                writer.Flush();
            }
            using var reader = new BinaryStreamCodec(new MemoryStream(cut.ToArray()));
            Assert.Throws<EndOfStreamException>(() => reader.ReadString());
        }

        private static LicenseActivation Activation(LicenseActivation.LicenseProduct? product, TimeSpan age) =>
            new LicenseActivation(product, "user@example.org", "KEY", "fingerprint", DateTime.Now - age);

        private static T Inactive<T>(string name) where T : Component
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
            Assert.True(LicenceOverlayOpensFor(Activation(LicenseActivation.LicenseProduct.Edition3, TimeSpan.FromDays(8))));
            Assert.True(LicenceOverlayOpensFor(Activation(LicenseActivation.LicenseProduct.Edition3, TimeSpan.FromDays(-1))));
            Assert.False(LicenceOverlayOpensFor(Activation(LicenseActivation.LicenseProduct.Edition3, TimeSpan.FromDays(6))));
            LicenseActivation.DeleteActivation();
        }

        [Fact]
        public void ExportLimit_HoldsUnlicensedAndFreeMotionsToTheirLength()
        {
            var check = new LicenseValidator();
            var policy = new ExportLimitPolicy(check);
            Assert.Equal(TimeSpan.FromSeconds(3), policy.MotionExportLimit);
            Assert.Equal(TimeSpan.FromSeconds(30), policy.MonthlyExportLimit);

            check.SetLicense(Activation(LicenseCatalog.GetLicenseType("free"), TimeSpan.Zero));
            Assert.Equal(TimeSpan.FromSeconds(3), policy.MotionExportLimit);
            check.SetLicense(Activation(LicenseCatalog.GetLicenseType("Studio"), TimeSpan.Zero));
            Assert.Equal(TimeSpan.FromSeconds(3), policy.MotionExportLimit);

            check.SetLicense(Activation(LicenseCatalog.GetLicenseType("studio"), TimeSpan.Zero));
            Assert.Null(policy.MotionExportLimit);
            Assert.Null(policy.MonthlyExportLimit);
            check.SetLicense(null);
        }
    }
}
