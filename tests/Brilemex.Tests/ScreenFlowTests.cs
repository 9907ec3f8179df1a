/*
 * Checks in-process the task runner and its loading overlay, the export tab's bindings to its
 * settings, and the licence overlay's start-up flow. StepTask is a task driven by hand: its
 * counters and flags record which runner calls reached it, so the effect of each Tick can be
 * asserted. The UI tests create inactive game objects, fill their private fields through
 * reflection, and then activate them, so the components start with every part already wired.
 * Settings and LoadingOverlay are static, so the threshold test restores its setting and the
 * culture in a finally block.
 */
using System;
using System.Globalization;
using System.Reflection;
using Brilemex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// The window's flows: the task runner behind the loading overlay, a settings toggle and the
    /// licence overlay.
    /// </summary>
    public sealed class ScreenFlowTests
    {
        private sealed class StepTask : ILoadingTask
        {
            public int Updates;
            public bool Done, Disposed, Cancelled;
            public bool Cancellable;
            /// <summary>
            /// Finished is never raised here; the runner's next Tick notices the end of the task
            /// when Done is set, through HasFinished.
            /// </summary>
            public event Action Finished;
            public bool HasFinished => Done;
            public void Update() => Updates++;
            public void Dispose() => Disposed = true;
            public bool SupportsCancellation => Cancellable;
            public void Cancel() => Cancelled = true;
        }

        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(target, value);

        /// <summary>
        /// The object is deactivated before the component is added, so the component's start-up
        /// code waits until the test has set its fields and activated it.
        /// </summary>
        private static T Inactive<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        [Fact]
        public void TaskRunner_RunsOneForegroundTaskUnderTheOverlay_ThenTheQueuedOne()
        {
            var runner = new TaskRunner();
            var first = new StepTask();
            var queued = new StepTask();

            // Starting a task shows the overlay at once; a second StartTask while a task runs
            // throws, while EnqueueTask leaves the task waiting for the slot.
            runner.StartTask(first);
            Assert.True(LoadingOverlay.IsDisplayed);
            Assert.Throws<InvalidOperationException>(() => runner.StartTask(new StepTask()));
            runner.EnqueueTask(queued);

            runner.Tick();
            Assert.Equal(0, first.Updates); // the first tick only arms the task
            runner.Tick();
            Assert.Equal(1, first.Updates);

            // Once HasFinished is true, a single Tick disposes the finished task and starts the
            // queued one.
            first.Done = true;
            runner.Tick();
            Assert.True(first.Disposed);
            Assert.True(runner.IsTaskRunning); // the queued task took the free slot

            queued.Done = true;
            // With nothing left in the queue, the Tick that finishes this task also hides the
            // overlay.
            runner.Tick();
            Assert.True(queued.Disposed);
            Assert.False(runner.IsTaskRunning);
            Assert.False(LoadingOverlay.IsDisplayed);
        }

        [Fact]
        public void OverlayCancel_CancelsTheRunningTask()
        {
            var runner = new TaskRunner();
            var task = new StepTask { Cancellable = true };
            runner.StartTask(task);

            // The overlay's cancel reaches this task because it supports cancellation, and the one
            // call both cancels and disposes it.
            LoadingOverlay.CancelAny();

            Assert.True(task.Cancelled);
            Assert.True(task.Disposed);
            Assert.False(runner.IsTaskRunning);
            Assert.False(LoadingOverlay.IsDisplayed);
            // CancelTask without an argument throws when no task is running.
            Assert.Throws<InvalidOperationException>(() => runner.CancelTask());
        }

        [Fact]
        public void ExportTabToggle_WritesItsSetting()
        {
            var tab = Inactive<TabExport>("Export");
            // All six toggles and the two threshold parts are filled in before the tab is
            // activated.
            foreach (var field in new[] { "_exportClipsAsSeparateAnimations", "_includeMesh", "_keyframeReduction", "_exportOnlyPoses", "_exportStartWithTPose", "_exportWithOriginBasedOnFirstFrame" })
                Set(tab, field, new GameObject(field).AddComponent<Toggle>());
            Set(tab, "_keyframeReductionThreshold", new GameObject("Threshold").AddComponent<TMP_InputField>());
            Set(tab, "_keyframeReductionThresholdParent", new GameObject("ThresholdParent"));
            // The toggle is read back through reflection so the test can switch it the way a user
            // would.
            var includeMesh = (Toggle)typeof(TabExport).GetField("_includeMesh", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(tab);
            // The setting is true before the tab is activated, so the checked toggle shows that
            // the tab read the value from Settings.
            Settings.IncludeMeshOnExport.Value = true;

            tab.gameObject.SetActive(true);
            Assert.True(includeMesh.isOn); // the tab shows the stored value

            // Setting isOn raises the toggle's change event, and the setting follows it at once in
            // both directions.
            includeMesh.isOn = false;
            Assert.False(Settings.IncludeMeshOnExport.Value);
            includeMesh.isOn = true;
            Assert.True(Settings.IncludeMeshOnExport.Value);
        }

        [Fact]
        public void LicenceOverlay_OpensWhenNoActivationIsStored()
        {
            // With the terms accepted and no activation stored, the flow should open only the
            // licence overlay and not the legal or onboarding ones.
            TermsOfService.SaveAcceptance();
            LicenseActivation.DeleteActivation();
            var preface = new GameObject("Preface").AddComponent<Preface>();
            var licence = Inactive<LicenseOverlayPanel>("LicenseOverlay");
            Set(licence, "removeActivationsPanel", new GameObject("RemoveActivations"));
            var legal = Inactive<LegalOverlayPanel>("LegalOverlay");
            var onboarding = Inactive<OnboardingOverlayPanel>("OnboardingOverlay");
            // The licence overlay is placed in the backing field of the preface's LicenseOverlay
            // property.
            Set(preface, "<LicenseOverlay>k__BackingField", licence);
            Set(preface, "legalOverlay", legal);
            Set(preface, "onboardingOverlay", onboarding);
            var check = new LicenseValidator();
            // The overlay and the flow share one validator, so its null License shows that no
            // activation was loaded.
            licence.Check = check;

            preface.ShowLicenseFlow(check);

            Assert.Null(check.License);
            Assert.True(licence.gameObject.activeSelf);
            Assert.False(legal.gameObject.activeSelf);
            Assert.False(onboarding.gameObject.activeSelf);
        }

        [Fact]
        public void CancellingTheRunningTaskByName_FreesTheSlotAndClosesTheOverlay()
        {
            // A clip takes its own fitting task off the runner this way, also when it is the one running.
            var runner = new TaskRunner();
            var task = new StepTask();
            runner.StartTask(task);

            // Cancelling by naming the task works while it runs even though Cancellable is false,
            // and it frees the slot and hides the overlay.
            runner.CancelTask(task);

            Assert.True(task.Disposed);
            Assert.False(runner.IsTaskRunning);
            Assert.False(LoadingOverlay.IsDisplayed);
        }

        [Fact]
        public void ExportThresholdKeepsItsValueUnderACommaCulture()
        {
            var tab = Inactive<TabExport>("Export");
            foreach (var field in new[] { "_exportClipsAsSeparateAnimations", "_includeMesh", "_keyframeReduction", "_exportOnlyPoses", "_exportStartWithTPose", "_exportWithOriginBasedOnFirstFrame" })
                Set(tab, field, new GameObject(field).AddComponent<Toggle>());
            var threshold = new GameObject("Threshold").AddComponent<TMP_InputField>();
            Set(tab, "_keyframeReductionThreshold", threshold);
            Set(tab, "_keyframeReductionThresholdParent", new GameObject("ThresholdParent"));
            // The setting and the culture are saved first, so the finally block can restore both
            // for later tests.
            var before = Settings.KeyframeReductionThresholdOnExport.Value;
            var culture = CultureInfo.CurrentCulture;
            // German formatting uses a comma as the decimal separator and a dot to group digits,
            // so parsing "0.25" with the current culture would give 25.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Settings.KeyframeReductionThresholdOnExport.Value = 0.25f;
                tab.gameObject.SetActive(true);
                // The field shows "0.25"; ending the edit keeps it.
                typeof(TabExport).GetMethod("OnKeyframeReductionThresholdEndEdit", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(tab, new object[] { threshold.text });
                Assert.Equal(0.25f, Settings.KeyframeReductionThresholdOnExport.Value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                Settings.KeyframeReductionThresholdOnExport.Value = before;
            }
        }
    }
}
