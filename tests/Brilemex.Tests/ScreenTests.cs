/*
 * These xUnit tests check rules of the player's own window without loading a scene. They call
 * static helpers directly (InputHandlers hotkey labels and IsSuspended,
 * ErrorPanel.ExplainException, UI.Notification, ReactiveGraph). Where a test needs Unity
 * components, it builds GameObjects in code and sets their private serialized fields through
 * reflection. Some state outlives a single test: PlayerPrefs, the static IsSuspended flag and the
 * UI.Notification subscribers. Each test that depends on that state resets it itself.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Brilemex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// The window's own rules: hotkey labels, the error panel's explanations and the one-time
    /// welcome overlay.
    /// </summary>
    public sealed class ScreenTests
    {
        [Fact]
        public void HotkeyLabel_ListsModifiersInFixedOrder_AndNamesDigitsPlainly()
        {
            // CTRL is listed before SHIFT whichever order the binding declares them.
            Assert.Equal("CTRL + SHIFT + Z", InputHandlers.hkRedo.GetKeysPrimary());
            Assert.Equal("CTRL + SHIFT + S", InputHandlers.hkSaveAs.GetKeysPrimary());
            // A digit key shows as the bare digit.
            Assert.Equal("1", InputHandlers.hkFace.GetKeysPrimary());
            // Arrow keys show as arrow symbols.
            Assert.Equal("←", InputHandlers.hkPreviousFrame.GetKeysPrimary());
        }

        [Fact]
        public void ErrorPanel_ExplainsKnownFailures_AndShortensTheRest()
        {
            // The CUDA message sits inside an AggregateException, so the explanation is taken from
            // the inner exception.
            var gpu = new AggregateException(new InvalidOperationException("CUDA error: out of memory"));
            Assert.StartsWith("Your graphics card ran out of memory", ErrorPanel.ExplainException(gpu));

            // The wrapped FileNotFoundException has "gone" as its message and "model.onnx" as its
            // FileName; the explanation uses the FileName.
            var missing = new TargetInvocationException(new FileNotFoundException("gone", "model.onnx"));
            Assert.Equal("A file Brilemex needs couldn't be found: model.onnx", ErrorPanel.ExplainException(missing));

            // The text is longer than the limit, so it is cut to exactly 300 characters, and those
            // include the trailing "...".
            var longMessage = ErrorPanel.ExplainException(new Exception("\n  " + new string('x', 400) + "\nsecond line"));
            Assert.Equal(300, longMessage.Length);
            Assert.EndsWith("...", longMessage);
        }

        [Fact]
        public void WelcomeOverlay_ShowsUntilClosedOnce()
        {
            // Clears the key that records that the overlay was seen, so a run that closed it
            // before does not hide it now.
            PlayerPrefs.DeleteKey("Shown/" + IntegrityChecker.IntegrityResult.Welcome);
            OnboardingOverlayPanel NewOverlay(out Button close)
            {
                var go = new GameObject("OnboardingOverlay");
                // The object is deactivated before the component is added, so Unity holds back
                // Awake until closeButton has been set.
                go.SetActive(false);
                var overlay = go.AddComponent<OnboardingOverlayPanel>();
                close = new GameObject("Close").AddComponent<Button>();
                // closeButton is private, so it is set here the way the inspector would set it.
                typeof(OnboardingOverlayPanel).GetField("closeButton", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(overlay, close);
                return overlay;
            }

            var first = NewOverlay(out var closeButton);
            first.ShowIfNotSeen();
            Assert.True(first.gameObject.activeSelf);

            closeButton.onClick.Invoke();
            Assert.False(first.gameObject.activeSelf);

            // This is a new instance, so the "seen" state must come from PlayerPrefs and not from
            // the first overlay.
            var second = NewOverlay(out _);
            second.ShowIfNotSeen();
            Assert.False(second.gameObject.activeSelf);
        }

        [Fact]
        public void NotificationPanel_HearsNoNotificationOnceDestroyed()
        {
            var go = new GameObject("DisappearingTextPopUpPanel");
            go.SetActive(false);
            var panel = go.AddComponent<DisappearingTextPopUpPanel>();
            var text = new GameObject("Text").AddComponent<TMPro.TextMeshProUGUI>();
            typeof(DisappearingTextPopUpPanel).GetField("Text", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(panel, text);
            typeof(DisappearingTextPopUpPanel).GetField("DoneButton", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(panel, new GameObject("Done").AddComponent<Button>());
            // CustomAwake is called by hand because the object stays inactive; after it, the panel
            // takes notifications, as the "Saved" check at the end shows.
            panel.CustomAwake();

            UI.Notification("Saved");
            // DestroyImmediate removes the panel at once instead of at the end of the frame.
            UnityEngine.Object.DestroyImmediate(go); // e.g. its scene is left
            UI.Notification("Exported");
            Assert.Equal("Saved", text.text);
        }

        [Fact]
        public async Task EnteringAnotherFieldAsTheLastEditEndsKeepsShortcutsPaused()
        {
            InputHandlers.IsSuspended = true; // one field's edit ends: shortcuts come back shortly
            InputHandlers.IsSuspended = false; // the next field is entered before they do
            // The wait outlasts the delayed return of shortcuts from the first edit, and the flag
            // must still read false afterwards.
            await Task.Delay(500);
            Assert.False(InputHandlers.IsSuspended); // it reads true while shortcuts are on
            // Leaves the static flag set to true for tests that run after this one.
            InputHandlers.IsSuspended = true;
        }

        [Fact]
        public void ACellWhoseGetterThrowsLeavesNoTrackerBehind()
        {
            var graph = new ReactiveGraph();
            Assert.Throws<InvalidOperationException>(() => new DerivedCell<int>(() => throw new InvalidOperationException(), graph: graph));
            // Even though the getter threw, the tracker pushed while it ran has been popped again.
            Assert.Empty(graph.TrackerStack);
        }
    }
}
