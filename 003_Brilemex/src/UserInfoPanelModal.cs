/*
 * Builds the help menu and carries out its entries, which open legal documents and save a
 * diagnostics file for support. Legal documents open either from text files found next to the
 * application or from web pages. Saving gathers system details and the tail of the current and
 * previous Unity logs. It then passes the whole text through DiagnosticsRedactor to replace
 * personal details, writes it to the Desktop or the app's data folder, and highlights it in
 * Explorer. Failures while saving are reported to the user as a notification.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public static class HelpMenu
    {
        /// <summary>
        /// Opens a popup anchored to trailingButton, listing five entries, each paired with the
        /// action it runs.
        /// </summary>
        public static void RefreshLayout(RectTransform trailingButton)
        {
            PopupMenu.Open(trailingButton, true, new (string, Action)[]
            {
                ("Online help", (Action)OnboardingOverlayPanel.OpenDocumentation),
                ("Save diagnostics for support", (Action)SupportDiagnostics.SaveSupportFile),
                ("End User License Agreement", (Action)LegalDocuments.OpenEndUserLicenseAgreement),
                ("Privacy Policy", (Action)LegalDocuments.OpenPrivacyPolicy),
                ("Third-party notices", (Action)LegalDocuments.OpenThirdPartyNotices)
            });
        }

        public static void CloseMenu() => PopupMenu.Close();
    }

    public static class LegalDocuments
    {
        public const string EndUserLicenseAgreementFileName = "EULA.txt";
        public const string PrivacyPolicyFileName = "PRIVACY-POLICY.txt";
        public const string ThirdPartyNoticesFileName = "THIRD-PARTY-NOTICES.txt";

        public const string EndUserLicenseAgreementWebUrl = "https://vendor-site.example/eula";
        public const string PrivacyPolicyWebUrl = "https://vendor-site.example/privacy";

        /// <summary>
        /// In the Unity editor dataPath lies inside the project, so files are looked for in an
        /// Installer folder next to it. In a build, the folder that holds the data folder is used.
        /// </summary>
        private static string ApplicationFolder
        {
            get
            {
                string folder = Path.GetDirectoryName(Application.dataPath) ?? "";
                return Application.isEditor ? Path.Combine(folder, "Installer") : folder;
            }
        }

        /// <summary>
        /// Returns the full path if the file exists there, and null otherwise, so that callers can
        /// choose a fallback.
        /// </summary>
        public static string FoundNextToTheApplication(string fileName)
        {
            string path = Path.Combine(ApplicationFolder, fileName);
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// Gives the EULA text from the local file, or null when that file is absent.
        /// </summary>
        public static string ReadText()
        {
            string path = FoundNextToTheApplication(EndUserLicenseAgreementFileName);
            return path != null ? File.ReadAllText(path) : null;
        }

        public static void Open(string fileName, string fallbackWebUrl = null)
        {
            string path = FoundNextToTheApplication(fileName);
            if (path != null)
                Application.OpenURL("file:///" + path.Replace('\\', '/'));
            else if (fallbackWebUrl != null)
                Application.OpenURL(fallbackWebUrl);
            else
                UI.Notification("Couldn't find " + fileName + " next to Brilemex. Please reinstall.");
        }

        /// <summary>
        /// The EULA and privacy policy always open their web pages, never the local copies.
        /// </summary>
        public static void OpenEndUserLicenseAgreement() => Application.OpenURL(EndUserLicenseAgreementWebUrl);

        public static void OpenPrivacyPolicy() => Application.OpenURL(PrivacyPolicyWebUrl);

        /// <summary>
        /// With no fallback address, a missing notices file ends in the reinstall notification.
        /// </summary>
        public static void OpenThirdPartyNotices() => Open(ThirdPartyNoticesFileName);
    }

    /// <summary>
    /// Saves a snapshot of the diagnostic information Brilemex can see on this computer to a text file
    /// so it can be emailed to support. Nothing is sent automatically - the
    /// user decides whether to attach the file to an email themselves.
    /// </summary>
    public static class SupportDiagnostics
    {
        // Logs can be large, so only the most recent part of each log is included.
        private const int LogTailMaxBytes = 2 * 1024 * 1024;

        /// <summary>
        /// Exceptions from building or writing the file are logged and shown to the user instead of
        /// propagating. The success notice and Explorer follow only a completed write.
        /// </summary>
        public static void SaveSupportFile()
        {
            try
            {
                string savedPath = WriteSupportFile();
                UI.Notification("Saved Brilemex diagnostics to your Desktop. Attach it to your email to support.");
                Debug.Log("Saved support diagnostics (personal details removed).");
                ShowInExplorer(savedPath);
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
                UI.Notification("Couldn't save the diagnostics file: " + exception.Message);
            }
        }

        private static string WriteSupportFile()
        {
            LicenseActivation license = LoadLicense(); // null if the license couldn't be loaded

            // The redactor ignores any of these values that are null or shorter than three
            // characters after trimming, so a missing license simply leaves its details
            // unreplaced.
            var redactor = new DiagnosticsRedactor(
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                Environment.UserName,
                Environment.MachineName,
                license?.Email,
                license?.LicenseKey,
                license?.MachineFingerprint);

            // The whole text, including this header, is redacted only once, just before it is
            // written.
            var builder = new System.Text.StringBuilder();
            builder.AppendLine("BRILEMEX DIAGNOSTICS");
            builder.AppendLine("This file was made on your computer when you chose \"Save diagnostics for support\".");
            builder.AppendLine("Nothing has been sent. Your user name, computer name, email and license key were");
            builder.AppendLine("replaced with placeholders. You can read this file before you send it.");
            builder.AppendLine();
            // The time here is UTC, while the file name below uses local time.
            builder.AppendLine($"Saved (UTC):     {System.DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}");
            builder.AppendLine("Version:         " + Application.version);
            builder.AppendLine("Unity:           " + Application.unityVersion);
            // Prints "none" when no license was loaded or the license has no product.
            builder.AppendLine("License type:    " + (license?.Product?.ToString() ?? "none"));
            builder.AppendLine("Windows:         " + UnityEngine.SystemInfo.operatingSystem);
            builder.AppendLine($"Processor:       {UnityEngine.SystemInfo.processorType} ({UnityEngine.SystemInfo.processorCount} threads)");
            builder.AppendLine($"Memory:          {UnityEngine.SystemInfo.systemMemorySize} MB");
            builder.AppendLine("Graphics card:   " + UnityEngine.SystemInfo.graphicsDeviceName + " (" + UnityEngine.SystemInfo.graphicsDeviceVendor + ")");
            builder.AppendLine($"Graphics memory: {UnityEngine.SystemInfo.graphicsMemorySize} MB");
            builder.AppendLine("Graphics API:    " + UnityEngine.SystemInfo.graphicsDeviceVersion);
            builder.AppendLine($"Screen:          {UnityEngine.Screen.currentResolution.width}x{UnityEngine.Screen.currentResolution.height}");
            builder.AppendLine($"Language:        {UnityEngine.Application.systemLanguage}");

            // When consoleLogPath is empty, no log sections are added at all.
            string logPath = Application.consoleLogPath;
            if (!string.IsNullOrEmpty(logPath))
            {
                // The previous run's log is looked for beside the current one with -prev added to
                // its name, so Player.log gives Player-prev.log.
                string previousRunLog = Path.Combine(Path.GetDirectoryName(logPath) ?? "",
                    Path.GetFileNameWithoutExtension(logPath) + "-prev" + ".log");
                AppendLogTail(builder, "LOG FROM THIS RUN", logPath);
                AppendLogTail(builder, "LOG FROM THE PREVIOUS RUN", previousRunLog);
            }

            // The file goes to the user's Desktop, or to the app's data folder if there is no Desktop.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // Falls back when the Desktop path is empty or names a folder that doesn't exist.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                folder = Application.persistentDataPath;

            // The time has dots in place of colons, since Windows file names can't contain colons.
            string filePath = Path.Combine(folder, $"Brilemex diagnostics {System.DateTime.Now:yyyy-MM-dd HH.mm.ss}.txt");
            // Written as UTF-8 without a byte-order mark.
            File.WriteAllText(filePath, redactor.RedactSupportFileText(builder.ToString()), new System.Text.UTF8Encoding(false));
            return filePath;
        }

        // A failure here doesn't halt the caller, since the license details
        // are nice-to-have for support, but not crucial.
        private static LicenseActivation LoadLicense()
        {
            // Any exception, not only a missing license file, becomes null here.
            try { return LicenseActivation.LoadActivation(); }
            catch { return null; }
        }

        /// <summary>
        /// Adds a titled section; a missing file produces "(none)" under the title instead of an
        /// error.
        /// </summary>
        private static void AppendLogTail(System.Text.StringBuilder builder, string title, string path)
        {
            builder.AppendLine();
            builder.AppendLine("===== " + title + " =====");

            if (!File.Exists(path))
            {
                builder.AppendLine("(none)");
                return;
            }

            // The ReadWrite and Delete sharing flags let the log be read while another process
            // still has it open for writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                if (stream.Length > LogTailMaxBytes)
                {
                    // Seeking 2 MB back from the end keeps only the tail, so the text may begin
                    // partway through a line.
                    stream.Seek(-LogTailMaxBytes, SeekOrigin.End);
                    // Prints the limit in MB: 2 * 1024 * 1024 divided by 1024 * 1024 gives 2.
                    builder.AppendLine($"(Only the last {LogTailMaxBytes / (1024 * 1024)} MB of the log is included.)");
                }

                using (var reader = new StreamReader(stream))
                {
                    builder.Append(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// The path is quoted so that a name with spaces, like the timestamped file name, reaches
        /// Explorer as one argument.
        /// </summary>
        private static void ShowInExplorer(string path)
        {
            try
            {
                // Opens Explorer with the file highlighted, so it can be attached to an email right away.
                System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + path + "\"");
            }
            catch
            {
                // If that somehow isn't possible, at least show the folder.
                Application.OpenURL("file:///" + (Path.GetDirectoryName(path) ?? "").Replace('\\', '/'));
            }
        }
    }
}
