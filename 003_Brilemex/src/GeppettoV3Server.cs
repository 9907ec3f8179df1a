/*
 * Keeps at most one idle geppetto3 Python worker process alive between uses, so a later request
 * can skip the startup cost. Acquire takes the kept server out under a shared lock and reuses it
 * only if its start key matches, it has been idle under 540 seconds and its process still runs;
 * otherwise it kills that server and starts a new one. Release restarts the idle timer and makes
 * the server the kept one, killing whichever was kept before. Prewarm builds a server on a worker
 * thread and releases it straight away, so the next Acquire finds it ready.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex {
    internal sealed class GeppettoV3Server {
        private readonly Process process;
        public BinaryStreamCodec Stream { get; }
        private readonly StringBuilder errors = new StringBuilder();
        /// <summary>
        /// True only when Acquire handed back a reused server; a freshly started server leaves it
        /// false.
        /// </summary>
        public bool Warm { get; private set; }
        /// <summary>
        /// Restarted by Release, so Elapsed measures how long the server has sat unused.
        /// </summary>
        private readonly Stopwatch idle = new Stopwatch();
        /// <summary>
        /// Start key from construction, compared in Acquire to decide whether the kept server still
        /// fits.
        /// </summary>
        private readonly string key;
        private GeppettoV3Server(string root, string key) {
            this.key = key;
            var environment = new Dictionary<string, string> { ["BRILEMEX_GEPPETTO3_ROOT"] = root };
            string harmonyModel = HarmonyRepairer.ResolveModelPath();
            if (harmonyModel != null) environment["BRILEMEX_HARMONY_MODEL"] = harmonyModel;
            this.process = PythonProcessLauncher.RunForceModule("geppetto3", environment, true, true, true, ModuleInstaller.InstalledModulesPath);
            // Reading stderr without a handler can fill its pipe and block the server after a long export.
            process.ErrorDataReceived += (_, line) => {
                if (line.Data is null) return;
                lock (errors) {
                    // Past 200000 characters the older half is dropped, e.g. at 200001 characters
                    // the first 100000 go, keeping the newest lines.
                    if (errors.Length > MAX_ERROR_CHARACTERS) errors.Remove(0, errors.Length / 2);
                    errors.AppendLine(line.Data);
                }
            };
            // Asynchronous reading starts only after the handler is attached, so no line is
            // missed.
            process.BeginErrorReadLine();
            // The codec reads from the child's stdout and writes to its stdin.
            this.Stream = new BinaryStreamCodec(process.StandardOutput.BaseStream, process.StandardInput.BaseStream, 1024, 314572800);
        }
        /// <summary>
        /// Guards both kept and prewarming.
        /// </summary>
        private static readonly object gate = new object();
        private static GeppettoV3Server kept;
        private static bool prewarming;
        private const double MAX_IDLE_SECONDS = 540;
        private const int MAX_ERROR_CHARACTERS = 200000;
        public static GeppettoV3Server Acquire(string root) {
            string key = StartKey(root);
            GeppettoV3Server server;
            // Emptying kept under the lock means two callers never receive the same instance.
            lock (gate) { server = kept; kept = null; }
            if (server is not null) {
                if (server.key == key && server.idle.Elapsed.TotalSeconds < MAX_IDLE_SECONDS && !server.process.HasExited) {
                    server.Warm = true;
                    // Cleared so Errors reports only output from this use.
                    lock (server.errors) server.errors.Clear();
                    return server;
                }
                server.Kill();
            }

            return new GeppettoV3Server(root, key);
        }

        public static void Prewarm() {
            GeppettoV3Server stale = null;
            try {
                if (!Application.isPlaying) return;
                lock (gate) {
                    // Only one prewarm runs at a time; a second call returns while the flag is
                    // set.
                    if (prewarming) return;
                    if (kept is not null) {
                        // A live kept server under the idle limit needs no replacement; a stale
                        // one is taken out here and killed on the worker thread.
                        if (!kept.process.HasExited && kept.idle.Elapsed.TotalSeconds < MAX_IDLE_SECONDS) return;
                        stale = kept;
                        kept = null;
                    }

                    prewarming = true;
                }
            } catch (Exception) {
                return;
            }

            Task.Run(() => {
                try {
                    stale?.Kill();
                    // Any PRELOAD value other than 1 skips the prewarm.
                    if (ExperimentConfig.ReadIntSetting("PRELOAD", 1) != 1) return;
                    string root = BodyTracker.FindInstallRoot();
                    if (root is null) return;

                    new GeppettoV3Server(root, StartKey(root)).Release();
                } catch (Exception ex) {
                    Debug.LogWarning("Couldn't start loading the body tracking model ahead of time: " + ex.Message);
                } finally {
                    // Runs on early returns and failures too, so a later Prewarm is not blocked
                    // forever.
                    lock (gate) prewarming = false;
                }
            });
        }

        public void Release() {
            this.idle.Restart();
            GeppettoV3Server stale;
            lock (gate) {
                stale = kept;
                kept = this;
            }
            // Killing outside the lock keeps the wait for process exit from holding other callers.
            stale?.Kill();
        }

        /// <summary>
        /// Errors from a process that is already gone or cannot be stopped are ignored, and the
        /// process object is disposed afterwards.
        /// </summary>
        public void Kill() {
            try {
                if (!this.process.HasExited) this.process.Kill();
                if (this.process.WaitForExit(2000)) this.process.WaitForExit();
            } catch (InvalidOperationException) {
            } catch (System.ComponentModel.Win32Exception) {
            }
            this.process.Dispose();
        }

        public string Errors { get { lock (errors) return errors.ToString(); } }

        public static void KillKept() {
            GeppettoV3Server stale;
            lock (gate) { stale = kept; kept = null; }
            stale?.Kill();
        }

        [RuntimeInitializeOnLoadMethod]
        private static void StopWhenBrilemexQuits() {
            // Removing before adding leaves a single subscription even if this runs more than
            // once.
            Application.quitting -= KillKept;
            Application.quitting += KillKept;
        }

        /// <summary>
        /// Joins the install root, model path, both cache files' text and the quality variable with
        /// newlines; changing any of them makes Acquire discard the kept server.
        /// </summary>
        private static string StartKey(string root) {
            string cache = Path.Combine(ModuleInstaller.InstalledModulesPath, "Geppetto3Cache");
            return root + "\n" + HarmonyRepairer.ResolveModelPath() + "\n" + ReadOrEmpty(Path.Combine(cache, "experiments.txt")) + "\n" + ReadOrEmpty(Path.Combine(cache, "profile.txt")) + "\n" + Environment.GetEnvironmentVariable("BRILEMEX_GEPPETTO3_QUALITY");
        }
        /// <summary>
        /// A missing or unreadable file counts as empty text.
        /// </summary>
        private static string ReadOrEmpty(string path) { try { return File.Exists(path) ? File.ReadAllText(path) : ""; } catch (IOException) { return ""; } catch (UnauthorizedAccessException) { return ""; } }
    }
}
