/*
 * Runs the program against a local Hosts.Server that serves a temporary folder and is reached
 * through BRILEMEX_HOSTS: the first-start module install, the manifest fetch, licence activation
 * and the update check. Each test instance gets its own folder and port, and Dispose stops the
 * server and deletes the folder. The first-start and manifest tests launch a whole player with the
 * hosts variable set. The licence and update tests run in this process instead: WithHosts sets the
 * variable and rebuilds Hosts' private static manifest, so the in-process code reads the new hosts
 * and later tests get fresh defaults back. Set and Inactive come from OutsideLicenceTests through
 * the static import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Brilemex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Brilemex.Tests.OutsideLicenceTests;

namespace Brilemex.Tests
{
    /// <summary>
    /// The hosts the program reaches through BRILEMEX_HOSTS, against the servers' stand-in (stubs/Hosts): the first
    /// scene's module install, the licence activation it refuses, the update check and the manifest.
    /// </summary>
    public sealed class HostsTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per instance keeps parallel test classes apart; the tests edit the
        /// server's content here, such as modules/crayon/1.zip and updates.json.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brilemex-hosts-" + Guid.NewGuid());
        private readonly global::Hosts.Server server;

        /// <summary>
        /// The server starts in the constructor, so every test begins with a fresh server on its
        /// own port.
        /// </summary>
        public HostsTests() => server = new global::Hosts.Server(folder, FreePort());

        public void Dispose()
        {
            server.Dispose();
            // A failed delete leaves the temporary folder behind instead of failing the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Binding port 0 makes the OS pick an unused loopback port; the listener is stopped again
        /// so the caller can bind that port itself.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The player started with no first scene named, the servers' stand-in as its hosts.</summary>
        private PlayerTests Player(string hosts)
        {
            var player = new PlayerTests();
            player.Variables["BRILEMEX_FIRST_SCENE"] = null;
            player.Variables["BRILEMEX_HOSTS"] = hosts;
            return player;
        }

        /// <summary>Runs the step with the program's hosts as BRILEMEX_HOSTS sets them (the manifest's defaults made
        /// anew), then puts the unset defaults back.</summary>
        private void WithHosts(Action step)
        {
            // The null-forgiving operator turns a missing or renamed field into an immediate
            // exception. Activator.CreateInstance needs the field's type to have a parameterless
            // constructor.
            var manifest = typeof(Hosts).GetField("manifest", BindingFlags.NonPublic | BindingFlags.Static)!;
            var defaults = manifest.FieldType;
            Environment.SetEnvironmentVariable("BRILEMEX_HOSTS", server.Url);
            try
            {
                // The new instance is made after the variable is set, so the rebuilt defaults are
                // built with server.Url in place.
                manifest.SetValue(null, Activator.CreateInstance(defaults));
                step();
            }
            finally
            {
                // This runs in finally, so even a failing step clears the variable and leaves
                // freshly built defaults for later tests in the process.
                Environment.SetEnvironmentVariable("BRILEMEX_HOSTS", null);
                manifest.SetValue(null, Activator.CreateInstance(defaults));
            }
        }

        /// <summary>Runs a coroutine to its end, waiting out its yield instructions.</summary>
        private static void RunToEnd(IEnumerator routine)
        {
            // Each yielded CustomYieldInstruction is polled every 10 ms until keepWaiting turns
            // false. Any other yield, including null, is passed over at once.
            while (routine.MoveNext())
                while (routine.Current is CustomYieldInstruction wait && wait.keepWaiting) Thread.Sleep(10);
        }

        [Fact]
        public void FirstStart_InstallsTheServersModulesAndLoadsMain_FromTheServerStartedAgainOnItsFolder()
        {
            // The first server is stopped and a second is started on the same folder with a new
            // port, so the install must work from a folder a server has already used.
            server.Dispose();
            using var again = new global::Hosts.Server(folder, FreePort());
            using var player = Player(again.Url);
            var (_, output) = player.Run("Brilemex Version");
            Assert.Contains("Installed compass2.", output);
            Assert.Contains("Brilemex Version", output); // Main's CurrentProject has started
            // These Contains checks depend on compact JSON with no spaces around the colon.
            var settings = File.ReadAllText(player.File(Path.Combine("data", "PersistentData", "Modules", "Modules.settings")));
            // All ten modules must appear in the settings file, not only the last one installed.
            foreach (var module in new[] { "detect0", "detect2", "blendface", "harmony2", "video", "stick-lite", "python", "geppetto3", "crayon", "compass2" })
                Assert.Contains($"\"Name\":\"{module}\"", settings);
            Assert.Contains("\"Version\":\"5-12.8\"", settings); // the GPU stand-in's compute capability 8.6
            var ffprobe = player.File(Path.Combine("data", "PersistentData", "Modules", "Installed", "ffprobe.exe"));
            // File.GetUnixFileMode is not supported on Windows, so this check assumes a Unix-like
            // system.
            Assert.True(File.GetUnixFileMode(ffprobe).HasFlag(UnixFileMode.UserExecute)); // the zip's mode is kept
        }

        [Fact]
        public void FirstStart_AModuleTheServerLacksIsReported_AndOkQuits()
        {
            // With crayon's archive removed, the server answers NotFound for that module. The
            // install then stops with the error, and Main never starts.
            File.Delete(Path.Combine(folder, "modules", "crayon", "1.zip"));
            using var player = Player(server.Url);
            var (code, output) = player.Run(null);
            Assert.Equal(0, code); // the end of input pressed OK
            Assert.Contains("[Error] Failed to query Crayon Model: NotFound.", output);
            Assert.DoesNotContain("Brilemex Version", output);
        }

        [Fact]
        public void FirstStart_WithTheServerDownShowsNoInternetConnection()
        {
            // A port that has just been freed has no listener, so every request to these hosts
            // fails to connect.
            using var player = Player($"http://127.0.0.1:{FreePort()}");
            var (code, output) = player.Run(null);
            Assert.Equal(0, code);
            Assert.Contains("[No internet connection] Please check your internet connection to install Brilemex.", output);
        }

        [Fact]
        public void Manifest_TheServersAnswerIsRejected_AndTheDefaultsStay()
        {
            using var player = new PlayerTests();
            player.Variables["BRILEMEX_HOSTS"] = server.Url;
            var (_, output) = player.Run("Up to date.");
            // The server has no manifest to give, so the fetch fails with 404.
            Assert.Contains($"Hosts: fetch {server.Url}/manifest failed", output);
            Assert.Contains("404", output);
            Assert.Contains("Up to date.", output); // the update check reached the server: its default host stayed
            var state = File.ReadAllText(player.File(Path.Combine("data", "PersistentData", "Hosts.state")));
            // This matches indented JSON, with a space after the colon.
            Assert.Contains("\"manifest\": \"\"", state); // no manifest kept
        }

        [Fact]
        public void Licence_AgreeOpensTheLicenceOverlay_ValidateShowsTheServersRefusal_AndNothingIsActivated()
        {
            // Acceptance and activation persist between tests, so both are cleared to make the
            // flow start at the legal overlay.
            TermsOfService.ClearAcceptance();
            LicenseActivation.DeleteActivation();
            var preface = new GameObject("Preface").AddComponent<Preface>();
            var legal = Inactive<LegalOverlayPanel>("LegalOverlay");
            var agree = new GameObject("agree").AddComponent<Button>();
            var decline = new GameObject("decline").AddComponent<Button>();
            Set(legal, "agree", agree);
            Set(legal, "decline", decline);
            var licence = Inactive<LicenseOverlayPanel>("LicenseOverlay");
            var validate = new GameObject("validateButton").AddComponent<Button>();
            var status = new GameObject("statusValue").AddComponent<TextMeshProUGUI>();
            var email = new GameObject("nameField").AddComponent<TMP_InputField>();
            var key = new GameObject("licenseKeyField").AddComponent<TMP_InputField>();
            Set(licence, "validateButton", validate);
            Set(licence, "statusValue", status);
            Set(licence, "nameField", email);
            Set(licence, "licenseKeyField", key);
            Set(licence, "removeActivationsPanel", new GameObject("RemoveActivations"));
            Set(licence, "machineList", new GameObject("MachineList").transform);
            Set(licence, "removeActivationsCancelButton", new GameObject("Cancel").AddComponent<Button>());
            Set(preface, "<LicenseOverlay>k__BackingField", licence);
            Set(preface, "legalOverlay", legal);
            Set(preface, "onboardingOverlay", Inactive<OnboardingOverlayPanel>("OnboardingOverlay"));
            var check = new LicenseValidator();
            licence.Check = check;

            WithHosts(() =>
            {
                // With the terms not yet accepted, only the legal overlay is shown.
                preface.ShowLicenseFlow(check);
                Assert.True(legal.gameObject.activeSelf);
                Assert.False(licence.gameObject.activeSelf);

                agree.onClick.Invoke();
                Assert.True(TermsOfService.IsAccepted());
                Assert.False(legal.gameObject.activeSelf);
                Assert.True(licence.gameObject.activeSelf);

                // The licence overlay has only just become active, so one frame is needed for its
                // Start to run.
                PlayerLoop.RunFrame(); // the overlay's Start hooks up Validate
                email.text = "user@example.org";
                key.text = "KEY-1234";
                validate.onClick.Invoke();
                Assert.Equal("Verifying...", status.text);
                Assert.False(validate.interactable);
                // Verification runs asynchronously. Frames are pumped for up to 500 rounds of
                // about 10 ms each, and the loop stays inside WithHosts so the reply comes from
                // this server.
                for (var i = 0; i < 500 && status.text == "Verifying..."; i++) { PlayerLoop.RunFrame(); Thread.Sleep(10); }
            });

            // After the refusal, the overlay stays open with its inputs enabled again, no licence
            // is held, and no activation file is written.
            Assert.Equal(global::Hosts.Server.Refusal, status.text);
            Assert.True(validate.interactable && email.interactable && key.interactable);
            Assert.True(licence.gameObject.activeSelf);
            Assert.Null(check.License);
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Activation.license")));
            // Acceptance is cleared again so that later tests start without the terms accepted.
            TermsOfService.ClearAcceptance();
        }

        [Fact]
        public void Licence_DeclineQuits()
        {
            TermsOfService.ClearAcceptance();
            var legal = Inactive<LegalOverlayPanel>("LegalOverlay");
            var decline = new GameObject("decline").AddComponent<Button>();
            Set(legal, "agree", new GameObject("agree").AddComponent<Button>());
            Set(legal, "decline", decline);
            legal.gameObject.SetActive(true);
            var quits = 0;
            // Returning false from wantsToQuit cancels the quit, and the counter records how many
            // times a quit was requested.
            Func<bool> refuse = () => { quits++; return false; }; // the test process stays
            Application.wantsToQuit += refuse;
            try
            {
                decline.onClick.Invoke();
                PlayerLoop.RunFrame();
            }
            finally { Application.wantsToQuit -= refuse; }
            // Exactly one quit request is expected, and declining must not save acceptance.
            Assert.Equal(1, quits);
            Assert.False(TermsOfService.IsAccepted());
        }

        [Fact]
        public void UpdateCheck_ANewerVersionShowsThePanelWithItsChangelog_NoThanksHidesIt_TheSameVersionIsUpToDate()
        {
            var panel = Inactive<UpdateAvailablePanel>("UpdateAvailablePanel");
            var noThanks = new GameObject("noThanks").AddComponent<Button>();
            var changelog = new GameObject("changelog").AddComponent<TextMeshProUGUI>();
            Set(panel, "noThanks", noThanks);
            Set(panel, "updateNow", new GameObject("updateNow").AddComponent<Button>());
            Set(panel, "changelog", changelog);
            Set(panel, "scroll", new GameObject("scroll").AddComponent<ScrollRect>());
            var logged = new List<string>();
            // The threaded log event also catches messages logged off the main thread.
            Application.LogCallback log = (message, _, _) => logged.Add(message);
            Application.logMessageReceivedThreaded += log;
            try
            {
                WithHosts(() =>
                {
                    // Errors are rethrown so that a failed check fails the test. The server's
                    // default answer is the same version, so the panel stays hidden.
                    RunToEnd(UpdateChecker.CheckForUpdates(panel.ShowUpdateInfo, e => throw e));
                    Assert.False(panel.gameObject.activeSelf);
                    Assert.Contains("Up to date.", logged);

                    // A newer version number with a changelog now makes the second check show the
                    // panel.
                    File.WriteAllText(Path.Combine(folder, "updates.json"),
                        "{\"version\": [1, 1, 0], \"link\": \"https://downloads.example\", \"changelog\": \"Faster tracking.\"}");
                    RunToEnd(UpdateChecker.CheckForUpdates(panel.ShowUpdateInfo, e => throw e));
                });
            }
            finally { Application.logMessageReceivedThreaded -= log; }
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("Faster tracking.", changelog.text);
            noThanks.onClick.Invoke();
            Assert.False(panel.gameObject.activeSelf);
        }
    }
}
