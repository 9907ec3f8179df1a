/*
 * Brings the local module folder in line with a fixed list of downloadable modules and records
 * what is installed in a small JSON settings file. InstallModulesAsync loads that record, applies
 * any per-module override and first deletes files for every module that must be reinstalled or
 * removed. It then downloads each missing module as a zip, resuming partial files with HTTP range
 * requests, extracts it under the Installed folder and saves the record after each module.
 * HasModulesToInstall uses the same NeedsInstall and NeedsRemoval checks without changing
 * anything, and RunInstaller blocks on the async install.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public static class ModuleInstaller
    {
        /// <summary>
        /// One downloadable module: where its zip is fetched from, which paths it owns under the
        /// Installed folder and whether it should be absent instead of installed. The version is a
        /// delegate, so it is evaluated on each use and can depend on runtime state.
        /// </summary>
        private sealed record ModuleDefinition
        {
            public string[] FilesAndDirectories { get; init; }
            
            /// <summary>
            /// Built on each access from the current Version2 result. For example, name "detect0"
            /// with version "2" gives the path modules/detect0/2.zip under the host.
            /// </summary>
            public Uri RemoteUri => new(Hosts.Modules + '/' + "modules" + '/' + Name2 + '/' + Version2() + ".zip");
            
            /// <summary>
            /// Subfolder of the Installed folder that archive entries are extracted into; "."
            /// extracts straight into the Installed folder.
            /// </summary>
            public string ExtractToDirectory { get; init; }
            
            public string HumanName { get; init; }

            public string Name2 { get; init; }
            
            /// <summary>
            /// When true the module is never downloaded, and any installed copy is deleted and
            /// dropped from the settings record.
            /// </summary>
            public bool Removed { get; init; }

            public Func<string> Version2 { get; init; }

            public ModuleDefinition(string ExtractToDirectory, string HumanName, string Name, string[] FilesAndDirectories, Func<string> Version, bool Removed = false)
            {
                this.FilesAndDirectories = FilesAndDirectories;
                this.ExtractToDirectory = ExtractToDirectory;
                this.HumanName = HumanName;
                Name2 = Name;
                this.Removed = Removed;
                Version2 = Version;
            }
            
            /// <summary>
            /// Positional deconstruction in the same order as the constructor parameters.
            /// </summary>
            public void Deconstruct(out string ExtractToDirectory, out string HumanName, out string Name, out string[] FilesAndDirectories, out Func<string> Version, out bool Removed)
            {
                ExtractToDirectory = this.ExtractToDirectory;
                HumanName = this.HumanName;
                Name = Name2;
                FilesAndDirectories = this.FilesAndDirectories;
                Version = Version2;
                Removed = this.Removed;
            }
        }

        /// <summary>
        /// In-memory form of the Modules.settings file: one name and version pair per installed
        /// module.
        /// </summary>
        private sealed class ModuleSettings
        {
            public sealed class InstalledModule
            {
                public string Name { get; set; } = "";
                public string Version { get; set; } = "";
            }

            public List<InstalledModule> InstalledModules { get; } = new();

            /// <summary>
            /// Reads the file with JSON DOM parsing and returns an empty record if the file is
            /// missing. Any failure, such as malformed JSON or a missing property, is logged and
            /// also yields an empty record, so every non-removed module then counts as needing
            /// installation.
            /// </summary>
            public static ModuleSettings Load(string path)
            {
                try
                {
                    var settings = new ModuleSettings();

                    if (File.Exists(path))
                    {
                        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        var document = JsonDocument.Parse(stream);
                        var modules = document.RootElement.GetProperty(nameof(InstalledModules)).EnumerateArray();
                        foreach (var module in modules)
                        {
                            settings.InstalledModules.Add(new InstalledModule
                            {
                                Name = module.GetProperty(nameof(InstalledModule.Name)).GetString()!,
                                Version = module.GetProperty(nameof(InstalledModule.Version)).GetString()!
                            });
                        }
                    }

                    return settings;
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    return new ModuleSettings();
                }
            }

            /// <summary>
            /// Returns false for removed modules whatever is recorded. A non-removed module needs
            /// installing unless a record has both the same name and the same current version. For
            /// example, a record of detect0 version 1 against a definition version of 2 returns
            /// true.
            /// </summary>
            public bool NeedsInstall(ModuleDefinition definition)
            {
                foreach (var module in InstalledModules)
                {
                    if (module.Name == definition.Name2 && module.Version == definition.Version2() && !definition.Removed)
                    {
                        return false;
                    }
                }
                
                return !definition.Removed;
            }

            /// <summary>
            /// True only for a removed module that still has a record under its name, whatever the
            /// recorded version.
            /// </summary>
            public bool NeedsRemoval(ModuleDefinition definition)
            {
                return definition.Removed && InstalledModules.Any(m => m.Name == definition.Name2);
            }

            /// <summary>
            /// Overwrites the whole file. It writes the same property names that Load reads, so a
            /// saved file loads back unchanged.
            /// </summary>
            public void Save(string path)
            {
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                }

                using var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                using var writer = new Utf8JsonWriter(stream);
                
                writer.WriteStartObject();
                writer.WriteStartArray(nameof(InstalledModules));
                foreach (var module in InstalledModules)
                {
                    writer.WriteStartObject();
                    writer.WriteString("Name", module.Name);
                    writer.WriteString("Version", module.Version);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
        }

        /// <summary>
        /// Same folder as installedFolder in InstallModulesAsync; the deletion pass uses this
        /// property and extraction uses the local variable.
        /// </summary>
        public static string InstalledModulesPath => Path.Combine(Paths.PersistentDataPath, "Modules", "Installed");

        public static string TempModulesPath => Path.Combine(Paths.PersistentDataPath, "Modules", "Temp");
        
        /// <summary>
        /// Master module list, processed in this order. Entries marked true in the last argument
        /// are only ever cleaned up. Paths listed here are deleted from the Installed folder before
        /// a reinstall, so they must cover what the module's zip extracts.
        /// </summary>
        private static readonly ModuleDefinition[] Definitions =
        {
            new ModuleDefinition(
                ".",
                "Aldatia Model (Legacy)",
                "aldatia", 
                new[] { "Aldatia.model" }, 
                () => "6",
                true),
            
            new ModuleDefinition(
                ".",
                "Aldatia Model (S0)",
                "aldatia0",
                new[] { "Aldatia0.model" },
                () => "1",
                true),
            
            new ModuleDefinition(
                ".",
                "Aldatia Model (S1)",
                "aldatia1",
                new[] { "Aldatia1.model" },
                () => "1",
                true),
            
            new ModuleDefinition(
                ".",
                "Aldatia Model (S2)",
                "aldatia2",
                new[] { "Aldatia2.model" },
                () => "1",
                true),
            
            new ModuleDefinition(
                ".",
                "Aldatia Model (S3)",
                "aldatia3",
                new[] { "Aldatia3.model" },
                () => "3",
                true),
            
            new ModuleDefinition(
                ".",
                "Detect Model (S0)",
                "detect0",
                new[] { "Detect0.model" },
                () => "2",
                false),

            new ModuleDefinition(
                ".",
                "Detect Model (S1)",
                "detect1",
                new[] { "Detect1.model" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Detect Model (S2)",
                "detect2",
                new[] { "Detect2.model" },
                () => "2",
                false),

            new ModuleDefinition(
                ".",
                "Detect Model (S3)",
                "detect3",
                new[] { "Detect3.model" },
                () => "1", 
                true),

            new ModuleDefinition(
                ".",
                "Detect Model (S4)",
                "detect4",
                new[] { "Detect4.model" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Blendface Model",
                "blendface",
                new[] { "Blendface.model" },
                () => "1",
                false),

            new ModuleDefinition(
                ".",
                "Rectify Model",
                "rectify",
                new[] { "Rectify.model" },
                () => "2",
                true),
            
            new ModuleDefinition(
                ".",
                "Harmony Model",
                "harmony",
                new[] { "Harmony.model" },
                () => "1",
                true),
            
            new ModuleDefinition(
                ".",
                "Harmony 2 Model",
                "harmony2",
                new[] { "Harmony2" },
                () => "1",
                false),

            new ModuleDefinition(
                ".",
                "Grip Model",
                "grip",
                new[] { "Grip.model" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Mitt Model",
                "mitt",
                new[] { "Mitt.model" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Anchor Model",
                "anchor",
                new[] { "Anchor.model" },
                () => "1",
                true),
            
            new ModuleDefinition(
                ".",
                "Anchor Feature Model",
                "anchor-feature",
                new[] { "AnchorFeature.model", "AnchorFeature.data" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Video Components",
                "video",
                new[]
                {
                    "avcodec-62.dll",
                    "avdevice-62.dll",
                    "avfilter-11.dll",
                    "avformat-62.dll",
                    "avutil-60.dll",
                    "ffmpeg.exe",
                    "ffprobe.exe",
                    "swresample-6.dll",
                    "swscale-9.dll",
                    "avcodec-58.dll",
                    "avdevice-58.dll",
                    "avfilter-7.dll",
                    "avformat-58.dll",
                    "avutil-56.dll",
                    "ffplay.exe",
                    "postproc-55.dll",
                    "swresample-3.dll",
                    "swscale-5.dll",
                },
                () => "2",
                false),

            new ModuleDefinition(
                ".",
                "Stick Model",
                "stick-lite",
                new[] { "StickLite.model" },
                () => "1",
                false),

            new ModuleDefinition(
                ".",
                "Optical Model",
                "optical",
                new[] { "Optical.model" },
                () => "1",
                true),

            new ModuleDefinition(
                "Python",
                "ML Components",
                "python",
                new []{ "Python", "Numba" },
                () => $"5-{CudaVersionResolver.GetCudaVersion()}",
                false),
            
            new ModuleDefinition(
                "Geppetto3",
                "Geppetto V3 (SAM 3D Body)",
                "geppetto3",
                new []{ "Geppetto3"},
                () => "1",
                false),

            new ModuleDefinition(
                ".",
                "Crayon Model",
                "crayon",
                new[] { "Crayon.model" },
                () => "1",
                false),

            new ModuleDefinition(
                ".",
                "Compass Model (S0)",
                "compass0",
                new[] { "Compass0.model" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Compass Model (S1)",
                "compass1",
                new[] { "Compass1.model" },
                () => "1",
                true),

            new ModuleDefinition(
                ".",
                "Compass Model (S2)",
                "compass2",
                new[] { "Compass2.model" },
                () => "1",
                false),
        };

        /// <summary>
        /// Progress reports pair a message with a fraction from 0 to 1. For each module, 75% of its
        /// share goes to downloading and 25% to extraction. Failures throw out of the returned task
        /// with the module's human-readable name in the message.
        /// </summary>
        public static Task InstallModulesAsync(IProgress<(string, float)> progress = null, CancellationToken cancel = default)
        {
            // Read once on the calling thread before the work starts, so changing the setting
            // during a run has no effect on that run.
            var deleteAfterInstallation = Settings.DeleteModulesAfterInstallation.Value;

            return Task.Run(async () =>
            {
                var message = "Initializing...";
                var root = Path.Combine(Paths.PersistentDataPath, "Modules");
                var downloadsFolder = Path.Combine(root, "Downloading");
                var installedFolder = Path.Combine(root, "Installed");
                var settingsPath = Path.Combine(root, "Modules.settings");

                progress?.Report((message, 0f));

                var client = new HttpClient();
                var settings = ModuleSettings.Load(settingsPath);

                // Overrides are resolved once, so all passes below see the same version and
                // Removed values.
                var defs = Definitions.Select(GetApplicableDefinition).ToArray();

                // queued counts only modules to download and is the divisor for all progress
                // fractions. Progress inside the loops is reported only when at least one module
                // is queued, so that divisor is never zero there.
                var queued = 0;
                var installed = 0;
                
                foreach (var definition in defs)
                {
                    if (settings.NeedsInstall(definition))
                    {
                        queued += 1;
                    }
                }
                
                Directory.CreateDirectory(root);
                Directory.CreateDirectory(downloadsFolder);
                Directory.CreateDirectory(installedFolder);

                // Cleanup pass, which finishes before any download starts. The record is dropped
                // and saved before files are deleted, so if a deletion fails or the run is
                // cancelled, the module is no longer recorded and the next run retries it.
                for (var i = 0; i < defs.Length; i += 1)
                {
                    var definition = defs[i];
                    
                    if (settings.NeedsInstall(definition) || settings.NeedsRemoval(definition))
                    {
                        settings.InstalledModules.RemoveAll(m => m.Name == definition.Name2);
                        settings.Save(settingsPath);
                        
                        foreach (var file in definition.FilesAndDirectories)
                        {
                            var target = Path.Combine(InstalledModulesPath, file);
                            try
                            {
                                if (Directory.Exists(target))
                                {
                                    Directory.Delete(target, true);
                                }
                                else if (File.Exists(target))
                                {
                                    File.Delete(target);
                                }
                            }
                            catch (Exception exception)
                            {
                                throw new Exception($"Failed to extract {definition.HumanName}: Unable to delete {target}.", exception);
                            }

                            cancel.ThrowIfCancellationRequested();
                        }
                    }
                }
                
                // i is the module's index in the full list, so the message shows that index and
                // not a count of queued modules.
                for (var i = 0; i < defs.Length; i += 1)
                {
                    if (settings.NeedsInstall(defs[i]))
                    {
                        message = $"Downloading module {i}/{defs.Length}...";
                        progress?.Report((message, installed / (float)queued));

                        Debug.Log($"Querying {defs[i].Name2}...");

                        // A HEAD request gets the archive size up front; the download loop
                        // compares the local file length with it.
                        var request = new HttpRequestMessage(HttpMethod.Head, defs[i].RemoteUri);
                        request.Headers.Referrer = new Uri("https://portal.example/");

                        var response = await TaskExtensions.WithCancellation(client.SendAsync(request, cancel), cancel).ConfigureAwait(false);

                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            throw new Exception($"Failed to query {defs[i].HumanName}: {response.StatusCode}.");
                        }

                        // Requires the server to send Content-Length; without it this throws and
                        // stops the install.
                        var remoteLength = response.Content.Headers.ContentLength!.Value;

                        Debug.Log($"Downloading {defs[i].Name2}...");

                        // The local name includes the version, so a partial file left from an
                        // older version is never resumed as part of a newer one.
                        var path = Path.Combine(downloadsFolder, $"{defs[i].Name2}-{defs[i].Version2()}.zip");
                        
                        if (!File.Exists(path))
                        {
                            // An empty file gives a starting length of 0, so the first range
                            // requested is bytes 0 to remoteLength - 1.
                            File.Create(path).Dispose();
                        }

                        var fileInfo = new FileInfo(path);

                        // Repeats until the file reaches the remote size, so each interrupted
                        // transfer resumes from the bytes already on disk.
                        while (fileInfo.Length < remoteLength)
                        {
                            var message2 = new HttpRequestMessage(HttpMethod.Get, defs[i].RemoteUri);
                            message2.Headers.Referrer = new Uri("https://portal.example/");
                            message2.Headers.Range = new RangeHeaderValue(fileInfo.Length, remoteLength - 1);

                            var response2 = await TaskExtensions.WithCancellation(client.SendAsync(message2, HttpCompletionOption.ResponseHeadersRead, cancel), cancel).ConfigureAwait(false);

                            FileMode mode;
                            // 206 means the server honoured the range and the bytes are appended.
                            // A 200 carries the whole file from the start, so the local file is
                            // truncated first to avoid duplicating the existing prefix.
                            switch (response2.StatusCode)
                            {
                                case HttpStatusCode.OK:
                                    mode = FileMode.Truncate;
                                    break;
                                
                                case HttpStatusCode.PartialContent:
                                    mode = FileMode.Append;
                                    break;
                                    
                                default:
                                    throw new Exception($"Failed to download {defs[i].HumanName}: {response2.ReasonPhrase}.");
                            }

                            using (var file = fileInfo.Open(mode, FileAccess.Write, FileShare.None))
                            {
                                var writeTask = TaskExtensions.WithCancellation2(response2.Content.CopyToAsync(file), cancel);

                                // Polls about every 33 ms so progress updates during a long copy.
                                // Example: queued 4, installed 1, half the file on disk gives (1 +
                                // 0.5 * 0.75) / 4 = 0.34375.
                                while (!writeTask.IsCompleted)
                                {
                                    await Task.WhenAny(writeTask, Task.Delay(33, cancel)).ConfigureAwait(false);
                                    progress?.Report((message, (installed + (file.Position / (float)remoteLength) * 0.75f) / queued));
                                }

                                await writeTask.ConfigureAwait(false);
                            }

                            // FileInfo caches Length. Without the refresh the loop condition would
                            // keep using the old size and request the same range again.
                            fileInfo.Refresh();
                        }

                        Debug.Log($"Installing {defs[i].Name2}...");

                        using (var file2 = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                        using (var archive = new ZipArchive(file2))
                        {
                            // Extraction fraction example: queued 4, installed 1, entry 2 of 8
                            // gives (1 + 0.75 + 0.25 * 0.25) / 4 = 0.453125.
                            for (var j = 0; j < archive.Entries.Count; j += 1)
                            {
                                using var download = archive.Entries[j].Open();
                                var destination = Path.Combine(installedFolder, defs[i].ExtractToDirectory, archive.Entries[j].FullName);
                                // The trailing separator keeps the prefix test from matching a
                                // sibling folder whose name only starts with the same text, such
                                // as a folder named InstalledX next to Installed.
                                var destDir = Path.GetFullPath(installedFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                                
                                // check for "zip slip"
                                if (!Path.GetFullPath(destination).StartsWith(destDir, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw new Exception($"Failed to install {defs[i].HumanName}: the download contains an unsafe file name ({archive.Entries[j].FullName}). Please contact support.");
                                }
                                
                                var directory = Path.GetDirectoryName(destination);

                                // Archives may list files without separate directory entries, so
                                // each parent folder is created on demand.
                                if (directory != null && !Directory.Exists(directory))
                                {
                                    Directory.CreateDirectory(directory);
                                }

                                if (IsDirectoryEntry(archive.Entries[j]))
                                {
                                    Directory.CreateDirectory(destination);
                                }
                                else
                                {
                                    // ReSharper disable once UseAwaitUsing
                                    using var file3 = new FileStream(destination, FileMode.Create);
                                    // Unix-mode example: external attributes of 0x81ED0000 shift
                                    // to 0x81ED, and masking with 0xFFF keeps 0x1ED, which is
                                    // octal 755.
                                    await TaskExtensions.WithCancellation2(download.CopyToAsync(file3, cancel), cancel).ConfigureAwait(false);
                                    // The entry's Unix mode (the high half of its external attributes) is kept, so an installed program stays executable.
                                    if (!OperatingSystem.IsWindows() && archive.Entries[j].ExternalAttributes >> 16 is var unixMode and not 0) File.SetUnixFileMode(file3.SafeFileHandle, (UnixFileMode)(unixMode & 0xFFF));
                                }

                                progress?.Report((message, (installed + 0.75f + (j / (float)archive.Entries.Count) * 0.25f) / queued));

                                cancel.ThrowIfCancellationRequested();
                            }
                        }

                        // The module is recorded only after every entry is extracted, and the
                        // record is saved at once. A crash partway through leaves the module
                        // unrecorded, so the next run deletes and reinstalls it.
                        settings.InstalledModules.Add(new ModuleSettings.InstalledModule
                        {
                            Name = defs[i].Name2,
                            Version = defs[i].Version2()
                        });
                        
                        settings.Save(settingsPath);

                        installed += 1;
                        progress?.Report((message, installed / (float)queued));

                        Debug.Log($"Installed {defs[i].Name2}.");

                        // When the zip is kept, a later reinstall of the same version finds the
                        // file already at full length and skips the download loop.
                        if (deleteAfterInstallation)
                        {
                            try
                            {
                                fileInfo.Delete();
                            }
                            catch (Exception exception)
                            {
                                Debug.LogException(exception);
                            }
                        }
                        
                        cancel.ThrowIfCancellationRequested();
                    }
                }

                // Removes the whole Downloading folder, including partial files of modules that
                // were not installed in this run.
                if (deleteAfterInstallation)
                {
                    try
                    {
                        Directory.Delete(downloadsFolder, true);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }, cancel);
        }

        /// <summary>
        /// Synchronous entry point. It initializes paths and then blocks until installation ends;
        /// GetResult rethrows the task's exception directly instead of wrapping it.
        /// </summary>
        [UsedImplicitly]
        public static void RunInstaller()
        {
            Paths.Initialize();
            
            InstallModulesAsync(null, default).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Reads the settings from the Modules folder under the given root, in the same layout
        /// InstallModulesAsync uses under the persistent data path. It returns as soon as one
        /// module needs installing or removal.
        /// </summary>
        public static bool HasModulesToInstall(string portableDataPath)
        {
            var settings = ModuleSettings.Load(
                Path.Combine(
                    Path.Combine(
                        portableDataPath,
                        "Modules"),
                    "Modules.settings"));
                
            foreach (var definition in Definitions)
            {
                var applicable = GetApplicableDefinition(definition);
                
                if (settings.NeedsInstall(applicable) || settings.NeedsRemoval(applicable))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Zip entries whose full name ends in a slash or backslash are directories; for example,
        /// "Python/lib/" returns true.
        /// </summary>
        internal static bool IsDirectoryEntry(ZipArchiveEntry entry)
        {
            return entry.FullName.Last() == '\\' || entry.FullName.Last() == '/';
        }

        /// <summary>
        /// With no override for the module's name, the shared definition is returned as is.
        /// Otherwise a copy is made through a record with-expression, and each field the override
        /// leaves null keeps the shared definition's value.
        /// </summary>
        static ModuleDefinition GetApplicableDefinition(ModuleDefinition global)
        {
            if (Hosts.GetModuleOverride(global.Name2) is not { } @override)
            {
                return global;
            }

            return global with
            {
                Version2 = @override.Version is not null ? () => @override.Version : global.Version2,
                Removed = @override.Removed ?? global.Removed
            };
        }
    }
}
