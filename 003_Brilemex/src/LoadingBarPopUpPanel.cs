/*
 * Shows a loading panel driven by static LoadingOverlay events. CustomAwake subscribes once;
 * OnLoadingBegan resets and shows the panel and starts a stopwatch; OnProgressUpdated moves the
 * bar and re-estimates the remaining time; EndLoading hides the panel and resets the stopwatch.
 * Update runs every frame while the panel is visible, refreshing the elapsed time and mirroring
 * StatusContext.Label into the message text. The cancel button raises Cancelled and then asks
 * LoadingOverlay to cancel.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brilemex
{
    public sealed class LoadingBarPopUpPanel : MonoBehaviour, IAwakeable
    {
        [SerializeField]
        private Button cancel_Button;

        [SerializeField]
        private GameObject contents_GameObject;

        [SerializeField]
        private TMP_Text elapsedTime_TMPUGUIBehaviour;

        [SerializeField]
        private TMP_Text estimatedRemainingTime_TMPUGUIBehaviour;

        [SerializeField]
        private TMP_Text message_TMPUGUIBehaviour;

        [SerializeField]
        private TMP_Text progress_TMPUGUIBehaviour;

        [SerializeField]
        private Slider progress_Slider;

        [SerializeField]
        private GameObject textElements_GameObject;

        [SerializeField]
        private TMP_Text title_TMPUGUIBehaviour;

        private bool customInitRan;

        /// <summary>
        /// defaultText is the message given when loading starts. altText is the last
        /// StatusContext.Label that Update applied, kept so the text is only rewritten when the
        /// label changes.
        /// </summary>
        private string defaultText,
            altText;

        private readonly Stopwatch elapsedTimeStopwatch = new();

        public TMP_Text TitleText
        {
            get => title_TMPUGUIBehaviour;
            private set => title_TMPUGUIBehaviour = value;
        }

        public event Action Cancelled;

        public void OnLoadingBegan(bool areElementsActive, bool shouldShowContents, [CanBeNull] string messageText)
        {
            textElements_GameObject.SetActive(areElementsActive);
            elapsedTime_TMPUGUIBehaviour.gameObject.SetActive(areElementsActive);
            elapsedTime_TMPUGUIBehaviour.text = "Elapsed time: 00:00:00";
            progress_Slider.value = 0;
            progress_TMPUGUIBehaviour.text = "0%";
            estimatedRemainingTime_TMPUGUIBehaviour.gameObject.SetActive(areElementsActive);
            estimatedRemainingTime_TMPUGUIBehaviour.text = "Estimated remaining time: --:--:--";
            message_TMPUGUIBehaviour.gameObject.SetActive(messageText is not null);
            message_TMPUGUIBehaviour.text = messageText;
            defaultText = messageText;
            // With altText cleared, a null label in the first Update matches it, so messageText
            // stays on screen.
            altText = null;
            StatusContext.Reset();
            contents_GameObject.SetActive(shouldShowContents);
            gameObject.SetActive(true);
            elapsedTimeStopwatch.Start();
        }

        /// <summary>
        /// The guard stops repeated calls from subscribing the handlers more than once; OnDestroy
        /// removes them.
        /// </summary>
        public void CustomAwake()
        {
            if (customInitRan)
            {
                return;
            }

            customInitRan = true;
            LoadingOverlay.LoadingBegan += OnLoadingBegan;
            LoadingOverlay.ProgressUpdated += OnProgressUpdated;
            LoadingOverlay.LoadingFinished += EndLoading;
        }

        public void SetMessage(string newText)
        {
            message_TMPUGUIBehaviour.text = newText;
        }

        public void OnProgressUpdated(float progress)
        {
            // Progress is a 0–1 fraction that the slider and label receive as a percentage, so
            // 0.42 becomes 42 and "42%".
            progress = Mathf.Clamp01(progress);
            progress_Slider.value = progress * 100;
            progress_TMPUGUIBehaviour.text = string.Format("{0:N0}%", progress * 100);
            // Remaining time is the projected total minus the elapsed time. With 30 s elapsed at
            // 0.25, 30 / 0.25 − 30 = 90 s, shown as 00:01:30. At progress 0 the result is
            // infinity, or NaN if no time has passed; TimeSpan.FromSeconds cannot convert either,
            // so the placeholder is shown instead.
            var t = elapsedTimeStopwatch.Elapsed.TotalSeconds / progress - elapsedTimeStopwatch.Elapsed.TotalSeconds;
            if (double.IsNaN(t) || double.IsInfinity(t))
            {
                estimatedRemainingTime_TMPUGUIBehaviour.text = "Estimated remaining time: --:--:--";
                return;
            }

            TimeSpan timeSpan = TimeSpan.FromSeconds(t);
            estimatedRemainingTime_TMPUGUIBehaviour.text = string.Format(
                "Estimated remaining time: {0:hh\\:mm\\:ss}",
                timeSpan
            );
        }

        private void Awake()
        {
            cancel_Button.onClick.AddListener(EmitCancelled);
        }

        private void EmitCancelled()
        {
            Cancelled?.Invoke();
            LoadingOverlay.CancelAny();
        }

        /// <summary>
        /// Stopwatch.Start resumes rather than restarts, so the Reset here is what lets the next
        /// OnLoadingBegan count from zero.
        /// </summary>
        private void EndLoading()
        {
            if ((bool)Settings.LogLoadingBarTime)
            {
                UnityEngine.Debug.Log(elapsedTimeStopwatch.Elapsed);
            }

            gameObject.SetActive(false);
            elapsedTimeStopwatch.Reset();
            StatusContext.Reset();
        }

        private void OnDestroy()
        {
            LoadingOverlay.LoadingBegan -= OnLoadingBegan;
            LoadingOverlay.ProgressUpdated -= OnProgressUpdated;
            LoadingOverlay.LoadingFinished -= EndLoading;
        }

        private void Update()
        {
            // The hh format shows only the hours component, so runs longer than a day drop the
            // days.
            elapsedTime_TMPUGUIBehaviour.text = string.Format("Elapsed time: {0:hh\\:mm\\:ss}", elapsedTimeStopwatch.Elapsed);
            string currentMessage = StatusContext.Label;
            // A message set through SetMessage stays until StatusContext.Label next changes.
            if (currentMessage == altText)
            {
                return;
            }

            altText = currentMessage;
            // A null label falls back to the starting message, and an empty result hides the
            // label.
            message_TMPUGUIBehaviour.text = currentMessage ?? defaultText;
            message_TMPUGUIBehaviour.gameObject.SetActive(!string.IsNullOrEmpty(message_TMPUGUIBehaviour.text));
        }
    }
}
