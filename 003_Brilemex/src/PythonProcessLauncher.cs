using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    /// <summary>
    /// Provides utilities for running commands and processes.
    /// </summary>
    public static class PythonProcessLauncher
    {
        /// <summary>
        /// One start info per thread, reused across calls; every field set below is reset on each
        /// call so a previous call's settings do not leak into the next.
        /// </summary>
        [ThreadStatic]
        private static ProcessStartInfo _startInfo;

        public static void LogErrorOutput(Task<string> task)
        {
            if (!string.IsNullOrWhiteSpace(task.Result))
            {
                Debug.LogError(task.Result);
            }
        }

        /// <summary>
        /// Start a process using ProcessStartInfo and return the process.
        /// </summary>
        /// <param name="arguments">The command line arguments with which to invoke the script.</param>
        /// <param name="environmentVariables">The environment variables to add to the process environment. (Default: none)</param>
        /// <param name="redirectInput">Whether to enable stdin redirection. (Default: false)</param>
        /// <param name="redirectOutput">Whether to enable stdout redirection. (Default: false)</param>
        /// <param name="redirectError">Whether to enable stderr redirection. (Default: false)</param>
        /// <param name="workingDirectory">The directory in which the process will be started. (Default: current directory)</param>
        public static Process RunForceModule([NotNull] string arguments,
            [CanBeNull] System.Collections.Generic.IDictionary<string, string> environmentVariables = null,
            bool redirectInput = false, bool redirectOutput = false, bool redirectError = false,[CanBeNull] string workingDirectory = null)
        {
            // Set Python environment variables.
            var usrBin = Path.Combine(ModuleInstaller.InstalledModulesPath, "Python");
            
            // In the editor "Force" is relative to the current directory; in a build it sits next
            // to the data folder, e.g. "C:\App\App_Data" gives "C:\App\Force".
            string applicationPath;
            if (Application.isEditor)
            {
                applicationPath = "Force";
            }
            else
            {
                var appDir = Path.GetDirectoryName(Application.dataPath);
                applicationPath = Path.Combine(appDir, "Force");
            }
            _startInfo ??= new ProcessStartInfo();
            _startInfo.CreateNoWindow = true;
            _startInfo.UseShellExecute = false;
            // Ref: https://stackoverflow.com/a/2858222
            _startInfo.EnvironmentVariables.Clear();
            {
                foreach (System.Collections.DictionaryEntry environmentVariable in Environment.GetEnvironmentVariables())
                {
                    // Copies this process's environment, including the PATH prepended by
                    // AndroidToolsPathInitializer, after clearing entries left by an earlier call.
                    _startInfo.EnvironmentVariables.Add((string) environmentVariable.Key, (string) environmentVariable.Value);
                }
            }


            if (environmentVariables != null)
            {
                foreach (var kv in environmentVariables)
                {
                    // Caller values overwrite inherited ones with the same name.
                    _startInfo.EnvironmentVariables[kv.Key] = kv.Value;
                }
            }

            _startInfo.RedirectStandardInput = redirectInput;
            _startInfo.RedirectStandardOutput = redirectOutput;
            _startInfo.RedirectStandardError = redirectError;

            // An empty working directory makes the child start in this process's current
            // directory.
            string externalWorkingDirectory = workingDirectory ?? "";
            
            _startInfo.WorkingDirectory = externalWorkingDirectory;
            _startInfo.ArgumentList.Clear();

            // NUMBA_CACHE_DIR is always forced, overriding any caller value, unlike the matplotlib
            // settings below which only fill gaps.
            Directory.CreateDirectory(Path.Combine(ModuleInstaller.InstalledModulesPath, "Numba"));
            _startInfo.EnvironmentVariables["NUMBA_CACHE_DIR"] = Path.Combine(ModuleInstaller.InstalledModulesPath, "Numba");

            string matplotlibConfigDir = Path.Combine(ModuleInstaller.InstalledModulesPath, "Matplotlib");
            Directory.CreateDirectory(matplotlibConfigDir);
            if (!_startInfo.EnvironmentVariables.ContainsKey("MPLCONFIGDIR"))
            {
                _startInfo.EnvironmentVariables["MPLCONFIGDIR"] = matplotlibConfigDir;
            }
            if (!_startInfo.EnvironmentVariables.ContainsKey("MPLBACKEND"))
            {
                // Agg renders without a display, so plotting does not try to open windows from a
                // windowless child.
                _startInfo.EnvironmentVariables["MPLBACKEND"] = "Agg";
            }

            RemoveOldMatplotlibTempDirectories();

            // The Force folder and its Library, Scripts and bin subfolders go first so their DLLs
            // and tools win over anything already on PATH.
            _startInfo.EnvironmentVariables["PATH"] = JoinPath(Path.GetFullPath(applicationPath)) + ";" + (_startInfo.EnvironmentVariables.ContainsKey("PATH") ? _startInfo.EnvironmentVariables["PATH"] : Environment.GetEnvironmentVariable("PATH"));

            // Every subfolder of Force\modules is put on PYTHONPATH ahead of existing entries;
            // this throws if the modules folder is missing.
            var modulesDirectory = Directory.GetDirectories(Path.Combine(applicationPath, "modules"));
            _startInfo.EnvironmentVariables["PYTHONPATH"] = string.Join(";", modulesDirectory.Select(Path.GetFullPath)) + ";" + (_startInfo.EnvironmentVariables.ContainsKey("PYTHONPATH") ? _startInfo.EnvironmentVariables["PYTHONPATH"] : Environment.GetEnvironmentVariable("PYTHONPATH"));
            
            _startInfo.FileName = Path.Combine(usrBin, "python");
            // The editor runs the source script while builds ship only the compiled .pyc.
            _startInfo.ArgumentList.Add(Path.GetFullPath(Path.Combine(applicationPath, "modules", "force",
                Application.isEditor ? "force.py" : "force.pyc")));
            // Each space-separated argument reaches the script as its own argv entry.
            foreach (var argument in arguments.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                _startInfo.ArgumentList.Add(argument);

            // Start process and return handle
            return Process.Start(_startInfo);
        }

        private static bool _removedOldMatplotlibTempDirectories = false;

        /// <summary>
        /// Some matplotlib invocations that we use on another user's system create a temp directory right there in
        /// the cwd, even if you try to configure matplotlib to store it in installation cache.
        ///
        /// https://github.com/matplotlib/matplotlib/blob/7b967eb4bed62fffc7534c09cc75615d40b1910f/lib/matplotlib/_afm.py#L314
        ///
        /// Because of this, we're deleting old matplotlib temp directories after 1 invocation per application run.
        /// </summary>
        private static void RemoveOldMatplotlibTempDirectories()
        {
            // The flag is set before cleanup runs, so a failed cleanup is not retried later in the
            // run.
            if (_removedOldMatplotlibTempDirectories) return;
            _removedOldMatplotlibTempDirectories = true;
            
            try
            {
                var validMatplotlibTempDirectoryRegex = new Regex("^matplotlib-[A-Za-z0-9_]{8}$");
                var allMatplotlibTempDirectories =
                    Directory.GetDirectories(ModuleInstaller.InstalledModulesPath, "matplotlib-*");
                foreach (var matplotlibTempDirectory in allMatplotlibTempDirectories)
                {
                    bool isMatchingFolderName =
                        validMatplotlibTempDirectoryRegex.IsMatch(Path.GetFileName(matplotlibTempDirectory));
                    // Folders written to within the last day are kept since a running Python
                    // process may still be using them.
                    bool isNotRecent =
                        DateTime.UtcNow - Directory.GetLastWriteTimeUtc(matplotlibTempDirectory) >=
                        TimeSpan.FromDays(1);
                    if (isMatchingFolderName && isNotRecent)
                    {
                        try
                        {
                            // Locked or protected folders are skipped silently so one failure does
                            // not stop the rest.
                            Directory.Delete(matplotlibTempDirectory, true);
                        }
                        catch (IOException)
                        {
                        }
                        catch (UnauthorizedAccessException)
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Couldn't clean up old matplotlib temp folders: " + e.Message);
            }
        }

        /// <summary>
        /// For "C:\App\Force" this yields
        /// "C:\App\Force;C:\App\Force\Library\mingw-w64\bin;...;C:\App\Force\bin", without a
        /// trailing separator.
        /// </summary>
        static string JoinPath(string a) => string.Join(";", new[] {a,
            Path.Combine(a, @"Library\mingw-w64\bin"),
            Path.Combine(a, @"Library\usr\bin"),
            Path.Combine(a, @"Library\bin"),
            Path.Combine(a, @"Scripts"),
            Path.Combine(a, @"bin"),});
    }
}
