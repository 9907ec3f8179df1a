/*
 * Connects three buttons to the scene's Recording component and to AppEvents: start, stop, and a
 * transition request. Listeners are added on enable and removed on disable, so a disabled pane
 * ignores clicks, and the start and stop buttons swap visibility so only one shows at a time.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Brilemex
{
    public sealed class RecordingPane : MonoBehaviour
    {
        [SerializeField] private Button recordTransitionButton;
        [SerializeField] private Button startRecordingButton;
        [SerializeField] private Button stopRecordingButton;

        private Recording spontaneousRecordingPane;

        private void Awake()
        {
            // Include lets an inactive Recording be found; if none exists the field stays null.
            spontaneousRecordingPane = FindAnyObjectByType<Recording>(FindObjectsInactive.Include);
        }


        private void OnDisable()
        {
            startRecordingButton.onClick.RemoveListener(OnStartRecording);
            stopRecordingButton.onClick.RemoveListener(OnEndRecording);
            recordTransitionButton.onClick.RemoveListener(OnRecordTransitionPressed);
        }

        private void OnEnable()
        {
            startRecordingButton.onClick.AddListener(OnStartRecording);
            stopRecordingButton.onClick.AddListener(OnEndRecording);
            recordTransitionButton.onClick.AddListener(OnRecordTransitionPressed);
        }

        private void OnStartRecording()
        {
            spontaneousRecordingPane.StartRecording();

            // If the start did not take, the start button stays shown so the user can try again.
            if (!spontaneousRecordingPane.IsStarted)
                return;

            startRecordingButton.gameObject.SetActive(false);
            stopRecordingButton.gameObject.SetActive(true);
        }

        private void OnEndRecording()
        {
            // The buttons revert before FinishRecording runs, so the pane returns to its idle look
            // whatever that call does.
            startRecordingButton.gameObject.SetActive(true);
            stopRecordingButton.gameObject.SetActive(false);

            spontaneousRecordingPane.FinishRecording();
        }

        private void OnRecordTransitionPressed()
        {
            AppEvents.RecordTransitionRequested.Invoke();
        }
    }
}
