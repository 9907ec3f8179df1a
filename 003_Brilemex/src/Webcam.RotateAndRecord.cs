using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed partial class Webcam
    {
        private bool _isRecording;

        private void OnRotateAnticlockwiseClicked()
        {
            // The mirror of OnRotateClockwiseClicked: a quarter turn the other way, with the same
            // fit for upright and sideways pictures.
            _rawImage.rectTransform.localRotation = Quaternion.Euler(0, 0, _rawImage.rectTransform.localRotation.eulerAngles.z + 90f);
            var angle = Mathf.Abs(_rawImage.rectTransform.localRotation.eulerAngles.z);
            if (angle == 0 || angle == 180)
            {
                _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.FitInParent;
                return;
            }

            _aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
            var component = _rawImage.transform.parent.GetComponent<RectTransform>();
            _rawImage.rectTransform.sizeDelta = new Vector2(component.sizeDelta.y, 1);
        }

        /// <summary>
        /// The preview has no recorder of its own (recording runs through CameraCapture); the
        /// record button only switches the view's record marker between its start and stop colours.
        /// </summary>
        private void OnRecordClicked()
        {
            _isRecording = !_isRecording;
            recordBackground.color = _isRecording ? recordingBackgroundStopColor : recordingBackgroundStartColor;
        }

        private void RecordingStartCallback() => OnRecordClicked();

        // The timer, recording settings and audio buttons have nothing behind them in this view.
        private void OnRecordingTimerClicked() { }

        private void RecordingSettingCallback() { }

        private void OnAudioButtonClick() { }
    }
}
