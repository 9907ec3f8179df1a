/*
 * Binds one preview device to a record toggle and a button, and switches that device in and out of
 * the recording set. SetDevice stores the device and two flags, and it must run before the
 * component is enabled, because OnEnable reads Device straight away. OnEnable restores the toggle
 * and the enabledObjects from Device.InUse. After that, toggle changes call either
 * SelectExternalCamera or StopRecording. Both paths set InUse, show or hide the enabledObjects and
 * fire the CamerasChanged event of the Recording component that Awake finds.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class UICameraToRecord : MonoBehaviour
    {
        public Button RecordButton;

        public Toggle RecordToggle;

        [SerializeField]
        private GameObject[] enabledObjects;

        [SerializeField]
        private TMP_Text managedExternalCamera;

        private bool dontClear = false;

        private Recording recording;

        private bool setBefore = false;

        public PreviewSlot Device { get; private set; }

        public void SetDevice(PreviewSlot device, bool clear = true)
        {
            this.Device = device;
            managedExternalCamera.text = device.HumanName;

            // With the default clear of true, OnEnable turns the device back on if it was enabled
            // before.
            setBefore = clear;

            // dontClear is only ever set to true, so once a VideoStreamEntry has been assigned,
            // the record button keeps its visibility on later calls.
            if (device is VideoStreamEntry)
            {
                dontClear = true;
            }
        }

        public void StopRecording()
        {
            foreach (var item in enabledObjects)
            {
                item.SetActive(false);
            }

            if (!dontClear)
            {
                RecordButton.gameObject.SetActive(false);
            }

            Device.InUse = false;

            recording.CamerasChanged.Invoke();
        }

        private void Awake()
        {
            recording = FindAnyObjectByType<Recording>(FindObjectsInactive.Include);
        }

        private void FFmpegWindow()
        {
            // Runs ffmpeg with the DirectShow device-settings dialog for this device, with "dummy"
            // as the output. The process is waited on before it is disposed.
            using (var process = ChildProcess.Start(
                Path.Combine(
                    ToolPaths.ToolsDirectory,
                    "ffmpeg.exe"),
                new[] { "-f", "dshow", "-show_video_device_dialog", "true", "-i", "video=" + Device.MachineName, "dummy" },
                null,
                false,
                false,
                false,
                null))
            {
                process.WaitForExit();
            }
        }

        private void Toggle_valueChanged(bool arg0)
        {
            // Reads isOn rather than arg0, which carries the same new value.
            if (RecordToggle.isOn)
            {
                SelectExternalCamera();
            }
            else
            {
                StopRecording();
            }
        }

        private void OnDisable()
        {
            // Mirrors OnEnable, so repeated enable and disable cycles do not stack duplicate
            // listeners.
            RecordButton.onClick.RemoveListener(FFmpegWindow);
            RecordToggle.onValueChanged.RemoveListener(Toggle_valueChanged);
        }

        private void OnEnable()
        {
            RecordButton.onClick.AddListener(FFmpegWindow);
            RecordToggle.onValueChanged.AddListener(Toggle_valueChanged);

            foreach (var item in enabledObjects)
            {
                item.SetActive(Device.InUse);
            }

            if (!dontClear)
            {
                RecordButton.gameObject.SetActive(false);
            }


            // SetIsOnWithoutNotify keeps this restore from firing Toggle_valueChanged, which would
            // otherwise rerun Select or Stop.
            RecordToggle.SetIsOnWithoutNotify(Device.InUse);

            // For example, with InUse false, setBefore true and WasPreviouslyEnabled true, the
            // toggle is forced on and the camera is selected again.
            if (setBefore && Device.WasPreviouslyEnabled)
            {
                RecordToggle.SetIsOnWithoutNotify(true);
                SelectExternalCamera();
            }
        }

        private void SelectExternalCamera()
        {
            foreach (var item in enabledObjects)
            {
                item.SetActive(true);
            }

            if (!dontClear)
            {
                RecordButton.gameObject.SetActive(false);
            }

            Device.InUse = true;
            // Previous extrinsics are restored only while a registry instance exists and
            // PreviousExtrinsics is a non-null CalibrationValues.
            if (ModelRegistry.Instance)
            {
                if (Device.PreviousExtrinsics is CalibrationValues previousExtrinsics)
                {
                    Device.Extrinsics = previousExtrinsics;
                }
            }

            recording.CamerasChanged.Invoke();
        }
    }
}
