/*
 * Prepends the bundled x86_64 plugin folder and the installed Android platform tools folder to
 * this process's PATH, once per run. Child processes started afterwards inherit the changed PATH.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
    public static class AndroidToolsPathInitializer
    {
        private static bool _initialized;

        public static void Initialize() => InitializePythonRuntime();
        public static void EnsureInitialized() => InitializePythonRuntime();

        private static void InitializePythonRuntime()
        {
            if (_initialized) return;
            
            var binaryPath = Path.Combine(@Application.dataPath, @"Plugins/x86_64");

            var executablePath = Path.Combine(ModuleInstaller.InstalledModulesPath, "AndroidPlatformTools");
            
            
            var oldPath = Environment.GetEnvironmentVariable("PATH");
            // PATH is split on semicolons, so the check matches only exact entries. If either
            // folder is missing, both are prepended again, which can duplicate the one already
            // present.
            if (oldPath == null || !oldPath.Split(';').Contains(binaryPath) || !oldPath.Split(';').Contains(executablePath))
            {
                Environment.SetEnvironmentVariable("PATH", $"{binaryPath};{executablePath};{oldPath}");
            }
            // The flag is set even when PATH already held both folders.
            _initialized = true;
        }
    }
}
