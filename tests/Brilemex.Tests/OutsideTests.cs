/*
 * Checks four parts that face the outside world without running worker programs or servers: the
 * binary packet codec, the licence activation file, the catalog's product-code lookup, and a
 * facial UDP server that starts after an earlier one is destroyed. Each codec test writes through
 * one codec into a MemoryStream, then reads a copy of those bytes through a second codec. The
 * activation and server tests rely on the shared data folder and on the static IsBound state,
 * which is why parallel runs are turned off for the whole assembly.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Brilemex;
using UnityEngine;
using Xunit;

// The engine stand-in's scene, PlayerPrefs and persistent data folder are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brilemex.Tests
{
    /// <summary>
    /// Rules owned by the files that talk to the world outside the program, checked without the
    /// worker programs or servers: the worker packet codec and the licence activation file.
    /// </summary>
    public sealed class OutsideTests
    {
        [Fact]
        public void BinaryStreamCodec_RoundTripsAWorkerPacket()
        {
            // ToArray still works on a MemoryStream after it has been closed, so the written bytes
            // can be copied out after the writer's using block ends.
            var stream = new MemoryStream();
            using (var writer = new BinaryStreamCodec(stream))
            {
                writer.WriteInt32(2);
                // The text mixes an accented letter with an emoji from outside the Basic
                // Multilingual Plane, so the round trip has to carry multi-byte characters and a
                // surrogate pair.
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
            // The components are compared as a tuple, so the check is on the stored values
            // themselves and not on the quaternion type's own equality.
            Assert.Equal((0.1f, 0.2f, 0.3f, 0.9f), (q.x, q.y, q.z, q.w));
            // The caller supplies the length here because WriteBytes adds no prefix of its own, as
            // the cut-packet test below shows.
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, reader.ReadByteArray(4));
            // Every written byte has now been read, so one more read must throw at the end of the
            // stream instead of returning zero.
            Assert.Throws<EndOfStreamException>(() => reader.ReadInt32());
        }

        [Fact]
        public void BinaryStreamCodec_RefusesTextOverItsCapacityAndCutPackets()
        {
            var stream = new MemoryStream();
            // The second limit, 8, caps the string's byte length: the 21-byte ASCII text below is
            // over it and is refused.
            using (var writer = new BinaryStreamCodec(stream, 4, 8))
            {
                Assert.Throws<FormatException>(() => writer.WriteString("more than eight bytes"));
                writer.Flush();
            }
            // Even after Flush the stream stays empty, so a refused string leaves nothing behind,
            // not even its length prefix.
            Assert.Empty(stream.ToArray());

            // A string whose prefix promises more bytes than the stream holds ends the read.
            var cut = new MemoryStream();
            using (var writer = new BinaryStreamCodec(cut))
            {
                // Six is written as a bare string prefix and only two bytes follow, so ReadString
                // has to throw instead of returning a short string.
                writer.WriteInt32(6);
                writer.WriteBytes(new byte[] { 65, 66 });
                writer.Flush();
            }
            using var reader = new BinaryStreamCodec(new MemoryStream(cut.ToArray()));
            Assert.Throws<EndOfStreamException>(() => reader.ReadString());
        }

        [Fact]
        public void LicenceActivation_FileKeepsTheValidationTimeAndRefusesAForeignHeader()
        {
            // The time carries milliseconds plus 4567 extra ticks in UTC, so equality after
            // loading shows the file keeps full tick precision and the UTC kind.
            var activation = new LicenseActivation(LicenseActivation.LicenseProduct.Edition2, "user@example.org", "KEY",
                "fingerprint", new DateTime(2026, 11, 3, 10, 20, 30, 123, DateTimeKind.Utc).AddTicks(4567));
            LicenseActivation.SaveActivation(activation);
            var loaded = LicenseActivation.LoadActivation();
            Assert.Equal(activation.LastValidated, loaded.LastValidated);
            Assert.Equal(DateTimeKind.Utc, loaded.LastValidated.Kind);
            Assert.Equal(LicenseActivation.LicenseProduct.Edition2, loaded.Product);
            Assert.Equal(("user@example.org", "KEY", "fingerprint"), (loaded.Email, loaded.LicenseKey, loaded.MachineFingerprint));

            // This is the file LoadActivation reads, as the null result after changing its first
            // line shows.
            var path = Path.Combine(Application.persistentDataPath, "Activation.license");
            var lines = File.ReadAllLines(path);
            // A header other than the expected one makes LoadActivation return null instead of
            // throwing.
            lines[0] = "BRILEMEX LICENSE ACTIVATION V1";
            File.WriteAllLines(path, lines);
            Assert.Null(LicenseActivation.LoadActivation());
            LicenseActivation.DeleteActivation();
            Assert.Null(LicenseActivation.LoadActivation());
        }

        [Fact]
        public void LicenceCatalog_CountsUnknownProductCodesAsFree()
        {
            Assert.Equal(LicenseActivation.LicenseProduct.Edition3, LicenseCatalog.GetLicenseType("studio"));
            Assert.Equal(LicenseActivation.LicenseProduct.Edition1, LicenseCatalog.GetLicenseType("free"));
            // The lookup is case-sensitive: "Studio" does not match "studio", so it falls back to
            // Edition1, the same result as "free".
            Assert.Equal(LicenseActivation.LicenseProduct.Edition1, LicenseCatalog.GetLicenseType("Studio"));
        }

        [Fact]
        public void AFacialServerStartedAfterTheFirstIsDestroyed_AnswersAHeartbeat()
        {
            // As on a scene reload: the first server binds the port, is destroyed, and a new one starts.
            var first = new GameObject("Facial").AddComponent<FacialStreamingServer>();
            // IsBound is checked only after a frame has run, because binding happens in that
            // frame.
            PlayerLoop.RunFrame();
            Assert.True(FacialStreamingServer.IsBound);
            // DestroyImmediate tears the first server down within this call, so the second server
            // starts right after the port is released.
            UnityEngine.Object.DestroyImmediate(first.gameObject);
            var second = new GameObject("Facial").AddComponent<FacialStreamingServer>();
            PlayerLoop.RunFrame();

            // Port 0 lets the system pick any free local port for the test client.
            using var phone = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            phone.Send(new byte[] { 0 }, 1, new IPEndPoint(IPAddress.Loopback, 12601)); // a heartbeat
            // Polls up to 50 times, each time sleeping 10 ms and running a frame so the server can
            // read the heartbeat and reply, and stops as soon as a reply is waiting.
            for (var frame = 0; frame < 50 && phone.Available == 0; frame++)
            {
                System.Threading.Thread.Sleep(10);
                PlayerLoop.RunFrame();
            }
            // The server is destroyed before the assertion, so its port is released whatever the
            // assertion's result.
            UnityEngine.Object.DestroyImmediate(second.gameObject);
            // Available counts the bytes waiting, so a value of 1 means exactly one one-byte reply
            // arrived.
            Assert.Equal(1, phone.Available); // the Idle reply
        }
    }
}
