using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Brilemex
{
    /// <summary>
    /// Replaces personal details (file paths and names, computer name, license email, license key)
    /// with placeholders before the file is saved, so a saved file can be emailed to support
    /// without sending those details as well. Pure logic, no Unity dependencies.
    /// </summary>
    public sealed class DiagnosticsRedactor
    {
        private static readonly Regex EmailAddress = new Regex(
            @"[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}");

        /// <summary>
        /// Group 1 keeps the drive and "Users" part. Only the next path segment, which is up to the
        /// next slash or a character not allowed in file names, becomes &lt;user&gt;. For example,
        /// "D:\Users\alice\x" becomes "D:\Users\&lt;user&gt;\x".
        /// </summary>
        private static readonly Regex OtherUserProfileFolder = new Regex(
            @"([A-Za-z]:[\\/]+Users[\\/]+)[^\\/\r\n:*?""<>|]+",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Each of these is null when the value is too short to replace safely. The matching pass
        /// is then skipped.
        /// </summary>
        private readonly string homeFolder;
        private readonly string userName;
        private readonly string computerName;
        private readonly List<(string Find, string Replace)> replacements = new List<(string Find, string Replace)>();

        /// <param name="homeFolder">The user's profile folder, e.g. C:\Users\someone.</param>
        /// <param name="userName">The user's name. Really <c>Environment.UserName</c> from the machine the app is running on.</param>
        /// <param name="computerName">The computer's name. Really <c>Environment.MachineName</c> from the machine the app is running on.</param>
        /// <param name="licenseEmail">The email on the license. May be null.</param>
        /// <param name="licenseKey">The license key. May be null.</param>
        /// <param name="machineId">The ID of this computer sent along with the license. May be null.</param>
        public DiagnosticsRedactor(string homeFolder, string userName, string computerName, string licenseEmail,
            string licenseKey, string machineId)
        {
            AddReplacement(licenseKey, "<license key>");
            AddReplacement(machineId, "<machine id>");
            AddReplacement(licenseEmail, "<license email>");

            // Trailing slashes are trimmed so that "C:\Users\someone\" also matches
            // "C:\Users\someone" when it is followed by a different separator or by nothing.
            this.homeFolder = HasSomethingToReplace(homeFolder) ? homeFolder.TrimEnd('\\', '/') : null;
            this.userName = HasSomethingToReplace(userName) ? userName : null;
            this.computerName = HasSomethingToReplace(computerName) ? computerName : null;
        }

        /// <summary>
        /// Returns the text with personal details replaced with placeholders.
        /// A detail that couldn't be recognised goes through unchanged.
        /// </summary>
        public string RedactSupportFileText(string text)
        {
            // The license and machine details are replaced anywhere they appear,
            // including in log history from an earlier session.
            foreach (var (Find, Replace) in replacements)
            {
                // Escaped so that dots or plus signs in a license key or email are matched
                // literally, and matched case-insensitively. These replacements run before the
                // profile-folder and user-name passes so that a key or email containing the user
                // name is replaced whole.
                text = Regex.Replace(text, Regex.Escape(Find), Replace, RegexOptions.IgnoreCase);
            }

            // The user's own profile folder, written with either kind of slash.
            if (homeFolder != null)
            {
                // Logs may write the same folder with back slashes, forward slashes or a mix. The
                // two normalised forms cover the uniform spellings, but a mixed spelling is only
                // matched if it equals the original.
                foreach (var variant in new[]
                         {
                             homeFolder,
                             homeFolder.Replace('\\', '/'),
                             homeFolder.Replace('/', '\\')
                         })
                {
                    // This runs before the whole-word user-name pass, so the profile path becomes
                    // %USERPROFILE% rather than "C:\Users\<user>".
                    text = Regex.Replace(text, Regex.Escape(variant), "%USERPROFILE%", RegexOptions.IgnoreCase);
                }
            }

            // Anyone else's profile - e.g. if the user ran Brilemex as another account.
            text = OtherUserProfileFolder.Replace(text, "$1<user>");

            if (userName != null)
            {
                text = ReplaceWholeWord(text, userName, "<user>");
            }

            if (computerName != null)
            {
                text = ReplaceWholeWord(text, computerName, "<computer>");
            }

            // Anything email-shaped that wasn't one of the details above.
            return EmailAddress.Replace(text, "<email>");
        }

        private void AddReplacement(string find, string replace)
        {
            if (HasSomethingToReplace(find))
            {
                // The value is trimmed before storing, so padding around a key still matches its
                // bare occurrences in the text.
                replacements.Add((find.Trim(), replace));
            }
        }

        // Very short details are skipped, because replacing a two-letter name would
        // damage almost everything in the file.
        private static bool HasSomethingToReplace(string value) => value != null && value.Trim().Length >= 3;

        /// <summary>
        /// The lookarounds stop "bob" from matching inside "bobcat" or "bob2", while "bob.txt" and
        /// "\bob\" still match. Only ASCII letters and digits count as word characters here.
        /// </summary>
        private static string ReplaceWholeWord(string value, string find, string replace) =>
            Regex.Replace(value, "(?<![A-Za-z0-9])" + Regex.Escape(find) + "(?![A-Za-z0-9])", replace, RegexOptions.IgnoreCase);
    }
}
