/*
 * Shows host announcements in a two-button dialog and, at startup, sets up the command loop,
 * license flow, update check and reactions before showing the first pending announcement.
 * ShowAnnouncement places announcement buttons into the dialog's cancel (left) and ok (right)
 * slots. Each button's handler opens a URL, dismisses the announcement or quits the application.
 * Dismissing buttons call ShowPendingAnnouncement, so queued announcements appear one after
 * another.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        private void ShowAnnouncement(Hosts.Announcement announcement)
        {
            var buttons = announcement.Buttons;
            // The dialog has two slots, so with more than two buttons only the first and last are
            // kept. For example, buttons [A, B, C, D] become [A, D], with A on the left and D on
            // the right.
            if (buttons.Length > 2)
            {
                Debug.LogWarning($"Hosts: announcement '{announcement.Id}' has {buttons.Length} buttons; only the first and last render in the current dialog.");
                buttons = new[] { buttons[0], buttons[buttons.Length - 1] };
            }

            string okText, cancelText;
            Action onOk, onCancel;
            bool okCloses, cancelCloses;
            // A single button takes the ok slot, and the cancel slot gets empty text and a handler
            // that does nothing.
            if (buttons.Length == 1)
            {
                var target = buttons[0];
                okText = GetButtonLabel(target);
                okCloses = ClosesDialog(target);
                // The lambda passes okCloses as showNext, so a button that keeps the dialog open
                // does not move on to the next announcement.
                onOk = () => HandleButtonAction(announcement, target, okCloses);
                cancelText = "";
                onCancel = () => { };
                cancelCloses = true;
            }
            else
            {
                var left = buttons[0];
                var right = buttons[1];
                cancelText = GetButtonLabel(left);
                cancelCloses = ClosesDialog(left);
                onCancel = () => HandleButtonAction(announcement, left, cancelCloses);
                okText = GetButtonLabel(right);
                okCloses = ClosesDialog(right);
                onOk = () => HandleButtonAction(announcement, right, okCloses);
            }

            FlatUi.Notifications.DialogPanel.Show(announcement.Body, FormatMessage(announcement.Severity, announcement.Title), okText, onOk, cancelText, onCancel, null, okCloses, cancelCloses);
        }

        private static string FormatMessage(Hosts.AnnouncementSeverity severity, string title)
        {
            switch (severity)
            {
                case Hosts.AnnouncementSeverity.Warning:
                    return "⚠ " + title;
                case Hosts.AnnouncementSeverity.Critical:
                    return "⛔ " + title;
                default:
                    return title;
            }
        }

        private static string GetButtonLabel(Hosts.AnnouncementButton button)
        {
            return button.Text;
        }

        private static bool ClosesDialog(Hosts.AnnouncementButton button)
        {
            // Only OpenUrl leaves the dialog open, so the user can follow the link and still
            // choose another button afterwards.
            return button.Action != Hosts.ButtonAction.OpenUrl;
        }

        private void HandleButtonAction(Hosts.Announcement announcement, Hosts.AnnouncementButton button, bool showNext)
        {
            switch (button.Action)
            {
                case Hosts.ButtonAction.OpenUrl:
                    if (!string.IsNullOrEmpty(button.Url))
                    {
                        Application.OpenURL(button.Url);
                    }
                    // This returns before the showNext check, so opening a URL neither dismisses
                    // the announcement nor shows the next one. An empty or null Url does nothing.
                    return;
                case Hosts.ButtonAction.DismissForever:
                    Hosts.DismissAnnouncementForever(announcement.Id);
                    break;
                case Hosts.ButtonAction.Exit:
                    Application.Quit();
                    // Quitting returns without showing the next announcement.
                    return;
                // Any action without its own case is treated as a one-time dismissal.
                case Hosts.ButtonAction.DismissOnce:
                default:
                    Hosts.DismissAnnouncementOnce(announcement.Id);
                    break;
            }

            if (showNext)
            {
                ShowPendingAnnouncement();
            }
        }

        private IEnumerator Start()
        {
            var currentVersion = $"Brilemex Version: {Application.version}";
            Debug.Log(currentVersion);

            var commandLine = new CommandLine();
            StartCoroutine(commandLine.CreateCommandLoop(this, Environment.GetCommandLineArgs()));

            FlatUi.Menu.Settings.DeactivateLicensePressed += BindSession;
            AppSettings.Changed += FlatUi.Menu.Settings.SetLicense;
            preface.LicenseOverlay.Check = AppSettings;
            preface.ShowLicenseFlow(AppSettings);

            StartCoroutine(UpdateChecker.CheckForUpdates(FlatUi.Notifications.UpdateAvailablePanel.ShowUpdateInfo, Debug.LogException));

            Disposables.Add(new Reaction(SubscribeTimeline, null, null));
            Disposables.Add(new Reaction(UpdateToggleObjects, null, null));
            Disposables.Add(new Reaction(ToggleCameraBackground, null, null));
            Disposables.Add(new Reaction(RefreshBrilemexVisibility, null, null));
            Disposables.Add(new Reaction(ActivateSelectedBrilemex, null, null));

            Overlay = new CameraCapture();

            // Pending announcements are requested only after Hosts has finished initializing.
            yield return Hosts.WaitForInitialize();
            ShowPendingAnnouncement();
        }
    }
}
