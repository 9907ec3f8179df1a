/*
 * Decides how much motion a user may export and keeps a per-month running total of exported time
 * in PlayerPrefs. The instance side reads the license held by a LicenseValidator and turns it into
 * two optional limits, where null means unlimited. The static TryReserveExportTime only reads the
 * stored total and checks a planned duration against the limits read from project.Controller,
 * showing a dialog when either is exceeded. RecordExportTime is the step that adds the duration
 * and stamps the month, so a check alone never uses up allowance.
 */
using System;
using System.Text;
using UnityEngine;

namespace Brilemex
{
    public sealed class ExportLimitPolicy
    {
        /// <summary>
        /// Each limit property asks this validator again on every read, so a license change takes
        /// effect without building a new policy.
        /// </summary>
        private readonly LicenseValidator licenseValidator;
        public ExportLimitPolicy(LicenseValidator licenseCheck)
        {
            licenseValidator = licenseCheck;
        }

        /// <summary>
        /// Longest single export allowed: 3 seconds unless the license product is Edition2,
        /// Edition3 or Edition4, in which case null means no cap.
        /// </summary>
        public TimeSpan? MotionExportLimit
        {
            get
            {
                if (HasEdition2License() || HasEdition3License() || HasEdition4License())
                {
                    return null;
                }

                return TimeSpan.FromSeconds(3);
            }
        }

        /// <summary>
        /// Total export time allowed per calendar month, 30 seconds without one of the three
        /// editions, otherwise null for no cap.
        /// </summary>
        public TimeSpan? MonthlyExportLimit
        {
            get
            {
                if (HasEdition2License() || HasEdition3License() || HasEdition4License())
                {
                    return null;
                }

                return TimeSpan.FromSeconds(30);
            }
        }

        public static bool TryReserveExportTime(CurrentProject project, TimeSpan duration)
        {
            TimeSpan exportedThisMonth = TimeSpan.Parse(PlayerPrefs.GetString("Permissions/SecondsExportedThisMonth", "00:00:00"), System.Globalization.DateTimeFormatInfo.InvariantInfo);
            DateTimeOffset lastExportedDate = DateTimeOffset.ParseExact(PlayerPrefs.GetString("Permissions/LastExportedDate", "0001-01-01T00:00:00.0000000+00:00"), "O", System.Globalization.CultureInfo.InvariantCulture);
            // The month is judged by the license's LastValidated time when a license exists, and
            // by the system UTC clock only when it does not.
            DateTime now = (project.AppSettings.License != null
                ? project.AppSettings.License.LastValidated
                : DateTime.UtcNow);
            // A stored date from another year or month drops the old total, and the default year-1
            // date never matches, so a first export starts from zero. Example: 25 s stored this
            // month plus 7.6 s gives 32.6 s, truncated to 32 s.
            TimeSpan totalThisMonth = TruncateToSeconds(
                lastExportedDate.Year == now.Year && lastExportedDate.Month == now.Month ?
                    exportedThisMonth + duration :
                    duration);

            // Either limit alone refuses the export. Continuing the example, 32 s > 30 s fails the
            // monthly check, and 7.6 s truncates to 7 s > 3 s, failing the motion check too; 3.9 s
            // would truncate to 3 s and pass the motion check.
            if (
                (project.Controller.MonthlyExportLimit is { } monthlyLimit
                 && totalThisMonth > monthlyLimit)
                || (project.Controller.MotionExportLimit is { } motionLimit
                 && TruncateToSeconds(duration) > motionLimit))
            {
                StringBuilder message = new StringBuilder(
                    "Exporting " + FormatDuration(duration) + " would exceed your usage limit of:"
                );

                // The message lists every limit that is set, not only the one that was exceeded.
                if (project.Controller.MotionExportLimit is { } motionLimitValue)
                    message.Append("\n - " + FormatDuration(motionLimitValue) + " per motion.");
                if (project.Controller.MonthlyExportLimit is { } monthlyLimitValue)
                    message.Append("\n - " + FormatDuration(monthlyLimitValue) + " per month.\n   " + FormatDuration(exportedThisMonth) + " has been exported this month.");

                project.ShowMessageDialog(
                    "Usage Limit Exceeded",
                    message.ToString(),
                    "Buy License",
                    () => { Application.OpenURL("https://shop.example/redirect-to-buy-license"); },
                    "Cancel",
                    null,
                    null
                );

                // The refusal is returned straight away; the dialog's buttons run later and do not
                // change this result.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a finished export to the stored monthly total and stamps the month it was counted
        /// in, using the same rollover rule as TryReserveExportTime.
        /// </summary>
        public static void RecordExportTime(CurrentProject project, TimeSpan duration)
        {
            TimeSpan exportedThisMonth = TimeSpan.ParseExact(PlayerPrefs.GetString("Permissions/SecondsExportedThisMonth", "00:00:00"), "c", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            DateTimeOffset lastExportedDate = DateTimeOffset.ParseExact(PlayerPrefs.GetString("Permissions/LastExportedDate", "0001-01-01T00:00:00.0000000+00:00"), "O", System.Globalization.CultureInfo.InvariantCulture);
            DateTime now = (project.AppSettings.License != null
                ? project.AppSettings.License.LastValidated
                : DateTime.UtcNow);
            // Unlike the check, the stored total keeps fractions of a second, so they still add up
            // across exports.
            TimeSpan total = lastExportedDate.Year == now.Year && lastExportedDate.Month == now.Month ? exportedThisMonth + duration : duration;
            // The invariant "c" format matches the ParseExact call above, so the value reads back
            // the same way on any locale.
            PlayerPrefs.SetString("Permissions/SecondsExportedThisMonth", total.ToString("c", System.Globalization.DateTimeFormatInfo.InvariantInfo));
            // The "O" round-trip format is what the ParseExact calls expect when they read this
            // key back.
            PlayerPrefs.SetString("Permissions/LastExportedDate", now.ToString("O", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// Drops any fraction, so 3.9 s becomes 3 s; the limits therefore compare whole seconds
        /// only.
        /// </summary>
        private static TimeSpan TruncateToSeconds(TimeSpan value)
        {
            return TimeSpan.FromSeconds(Math.Floor(value.TotalSeconds));
        }

        /// <summary>
        /// Builds text such as "1 hour 1 minute 5 seconds" from the nonzero parts, adding an "s"
        /// only to counts above one; for example, 90 s gives "1 minute 30 seconds".
        /// </summary>
        private static string FormatDuration(TimeSpan value)
        {
            StringBuilder sb = new StringBuilder();

            if (value.Days > 0)
            {
                if (sb.Length > 0) sb.Append(" ");
                sb.Append(value.Days).Append(" day");
                if (value.Days > 1) sb.Append("s");
            }

            if (value.Hours > 0)
            {
                if (sb.Length > 0) sb.Append(" ");
                sb.Append(value.Hours).Append(" hour");
                if (value.Hours > 1) sb.Append("s");
            }

            if (value.Minutes > 0)
            {
                if (sb.Length > 0) sb.Append(" ");
                sb.Append(value.Minutes).Append(" minute");
                if (value.Minutes > 1) sb.Append("s");
            }

            // Under one second the seconds part is still written so the text is never empty: 0.5 s
            // becomes "0 seconds", and the plural rule also counts zero.
            if (value.Seconds > 0 || value.TotalSeconds < 1)
            {
                if (sb.Length > 0) sb.Append(" ");
                sb.Append(value.Seconds).Append(" second");
                if (value.Seconds > 1 || value.Seconds == 0) sb.Append("s");
            }

            return sb.ToString();
        }

        /// <summary>
        /// All three edition checks return false when no license is loaded, which leaves the
        /// default limits in force.
        /// </summary>
        private bool HasEdition4License()
        {
            return licenseValidator.License is { } license
                && license.Product == LicenseActivation.LicenseProduct.Edition4;
        }

        private bool HasEdition2License()
        {
            return licenseValidator.License is { } license
                && license.Product == LicenseActivation.LicenseProduct.Edition2;
        }


        private bool HasEdition3License()
        {
            return licenseValidator.License is { } license
                && license.Product == LicenseActivation.LicenseProduct.Edition3;
        }
    }
}
