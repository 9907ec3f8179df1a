/*
 * Drives a device-setup tab: it lists local webcams and facial-stream audio devices, discovers
 * remote devices on a worker task, lets the user add a remote by IP and port, and keeps recording
 * options in step between UI controls and a shared Recording object. Awake finds the Recording and
 * RecordingFacialStream, sets default toggle states and calls ReloadDevices. ReloadDevices
 * rebuilds the camera rows and the audio dropdown, then restarts the RefreshDevices coroutine,
 * which polls a background DiscoverRemotes task once per frame and adds its results on the main
 * thread. OnEnable and OnDisable attach and detach the listeners, and connection events only set a
 * flag that Update turns into a reload.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Brilemex
{
    public sealed class TabDeviceSetup : MonoBehaviour
    {
        [SerializeField] private GameObject usingVideoCaptureGameObject;

        [SerializeField] private UICameraToRecord uiCameraToRecordPrefab;
        [SerializeField] private Transform uiCameraParent;

        [SerializeField] private Toggle      useMkvVideoToggle;
        /// <summary>
        /// Index 0 means audio enabled and any other index means disabled, as mapped in
        /// OnAudioModeChanged and SyncFromRecording.
        /// </summary>
        [SerializeField] private TMP_Dropdown darkThemeDropdown;
        /// <summary>
        /// Parent for the rows of discovered and manually entered remote connections; ReloadDevices
        /// destroys its children on every reload.
        /// </summary>
        [SerializeField] private Transform   uiMicrophoneParent;
        [SerializeField] private TMP_InputField hostIpInput;
        [SerializeField] private DroidcamLoadingPane dloadStatus;

        [SerializeField] private TMP_InputField hostPortInput;
        [SerializeField] private Button         connectButton;

        [SerializeField] private GameObject           usingIosDevicesHolder;
        [SerializeField] private Toggle               alwaysTopToggle;
        /// <summary>
        /// Drives recording.UseHardwareEncoder, and ReloadDevices may force it off based on the
        /// graphics device name.
        /// </summary>
        [SerializeField] private Toggle               verboseDebugToggle;
        [SerializeField] private GameObject           connectionStatusPanel;
        [SerializeField] private TMP_Text             connectionStatusText;
        [SerializeField] private Toggle               openOnStartToggle;
        [SerializeField] private Button[]             refreshButtons;
        [SerializeField] private TMP_Dropdown         recordingFacialStreamSelectDropdown;
        [SerializeField] private Transform            uiRecordingFacialStreamParent;

        /// <summary>
        /// Kept in the same order as the audio dropdown's options because both are rebuilt in one
        /// loop in ReloadDevices, so a dropdown index selects the matching device here.
        /// </summary>
        private readonly List<AudioDevice> availableFacialStreams =
            new List<AudioDevice>();
        /// <summary>
        /// Handle to the running RefreshDevices coroutine, so ReloadDevices and OnDisable can stop
        /// it; it is cleared only when a refresh succeeds.
        /// </summary>
        private Coroutine              loadAvailableDevices;
        /// <summary>
        /// Non-null while a discovery task is running or has ended without success; while it is
        /// non-null, refreshCancellationToken is its undisposed source, which RefreshDevices and
        /// OnDisable rely on before calling Cancel.
        /// </summary>
        private Task<(DiscoveryResult, List<DeviceScanner>)> refreshTask;
        private Recording              recording;
        private RecordingFacialStream  recStream;
        private CancellationTokenSource refreshCancellationToken;
        /// <summary>
        /// Set by connection events and consumed by Update, so several events in one frame cause a
        /// single reload.
        /// </summary>
        private bool                   shouldRefreshDevicesOnNextTabActivation;

        /// <summary>
        /// Runs one remote discovery without blocking the frame: it cancels and waits out any
        /// earlier task, starts DiscoverRemotes on the thread pool, polls IsCompleted once per
        /// frame, and only then touches Unity objects on the main thread.
        /// </summary>
        private IEnumerator RefreshDevices()
        {
            dloadStatus.StartLoader();
            // A task left behind by a stopped coroutine or a failed run is cancelled and awaited
            // before its source is disposed, so that task never sees a disposed token.
            if (refreshTask != null)
            {
                refreshCancellationToken.Cancel(); // cancel the refresh
                while (!refreshTask.IsCompleted)
                {
                    yield return null;
                }

                refreshCancellationToken.Dispose();
            }

            refreshCancellationToken = new CancellationTokenSource();
            var token = refreshCancellationToken.Token;
            // The token is also passed to StartNew, so a cancel that happens before the task
            // starts ends it as Canceled without running DiscoverRemotes.
            refreshTask = Task.Factory.StartNew(() => DiscoverRemotes(token), token);

            while (!refreshTask.IsCompleted)
            {
                yield return null;
            }

            // Canceled and Faulted tasks take the else branch, report -1 to the loader and leave
            // refreshTask set, so the next run disposes their source.
            if (refreshTask is { Status: TaskStatus.RanToCompletion })
            {
                var (remote, localRemotes) = refreshTask.GetAwaiter().GetResult();
                dloadStatus.StopLoader(remote.Count);
                // DiscoverRemotes returns one scanner per remote entry, so index i pairs them;
                // with 3 remotes, 3 ConnectionRequest entries and 3 rows under uiMicrophoneParent
                // are added.
                for (var i = 0; i < remote.Count; i++)
                {
                    var stream = new ConnectionRequest(localRemotes[i], remote[i]);
                    recording.Cameras.Add(stream);
                    var ui = Instantiate(uiCameraToRecordPrefab, uiMicrophoneParent);
                    ui.SetDevice(stream, true);
                    ui.enabled = true;
                }

                // refreshTask is cleared before the source is disposed, so OnDisable, which checks
                // refreshTask, can no longer call Cancel on the disposed source.
                refreshTask                    = null;
                refreshCancellationToken.Dispose();
                loadAvailableDevices           = null;
            }
            else
            {
                dloadStatus.StopLoader(-1);
            }
        }

        /// <summary>
        /// Worker-thread half of RefreshDevices: one scan lists the remotes, then a new scanner is
        /// created and scanned for each one, so the returned list has exactly remote.Count entries
        /// unless cancellation throws first.
        /// </summary>
        private static (DiscoveryResult, List<DeviceScanner>) DiscoverRemotes(CancellationToken token)
        {
            // Cancellation is checked at the start, after the main scan and after each per-remote
            // scan; throwing with the task's own token marks the task Canceled rather than
            // Faulted.
            if (token.IsCancellationRequested)
            {
                UnityEngine.Debug.Log("ct.IsCancellationRequested at start of task");
                token.ThrowIfCancellationRequested();
            }

            MediaServices.Initialize();
            var rexe = new DeviceScanner(
                                         MediaServices.Tools.Scanner
                                       , MediaServices.Defaults.ScannerOptions
                                       , true);
            var remote = rexe.Scan();

            if (token.IsCancellationRequested)
            {
                UnityEngine.Debug.Log("ct.IsCancellationRequested at mid of task");
                token.ThrowIfCancellationRequested();
            }

            var localRemotes = new List<DeviceScanner>();
            for (var i = 0; i < remote.Count; i++)
            {
                var rexel = new DeviceScanner(MediaServices.Tools.Scanner,
                                              MediaServices.Defaults.ScannerOptions,
                                              true);
                rexel.Scan();
                localRemotes.Add(rexel);
                if (token.IsCancellationRequested)
                {
                    UnityEngine.Debug.Log("ct.IsCancellationRequested as part of task");
                    token.ThrowIfCancellationRequested();
                }
            }

            return (remote, localRemotes);
        }

        /// <summary>
        /// Probes an audio capture device by running the bundled ffmpeg.exe with a dshow input for
        /// zero seconds into a null output; exit code 0 counts as working, and any other code logs
        /// the error text and returns false.
        /// </summary>
        private static bool TestAudioDevice(AudioDevice device)
        {
            string[] aa = { "-y", "-async", "1", "-f", "dshow", "-i", $"audio={device.InputName}", "-t", "0", "-f", "null", "-" };
            var b =
            ChildProcess
               .Start(
                Path.Combine(ToolPaths.BinDirectory, "ffmpeg.exe"),
                aa,
                null,
                false,
                false,
                true,
                null); 
            // Standard error is read asynchronously before waiting for exit, so a full pipe cannot
            // stall the child process while this thread waits.
            var e = b.StandardError.ReadToEndAsync();
            b.WaitUntilExit();
            var f = e.Result;
            if (b.ExitCode != 0)
            {
                UnityEngine.Debug.LogError(f);
                return false;
            }

            return true;
        }

        private void Update()
        {
            // While AppState.IsBlocked, a pending reload stays queued instead of being dropped.
            if (AppState.IsBlocked)
            {
                return;
            }
            if (shouldRefreshDevicesOnNextTabActivation)
            {
                // The flag is cleared only after ReloadDevices returns, so a reload that throws is
                // tried again on the next frame.
                ReloadDevices();
                shouldRefreshDevicesOnNextTabActivation = false;
            }
        }

        /// <summary>
        /// Copies audio mode, the hardware-encoder flag and the audio device from recording into
        /// the controls without raising their events. The audio dropdown keeps its value when no
        /// option text equals the device's display name.
        /// </summary>
        private void SyncFromRecording()
        {
            darkThemeDropdown.SetValueWithoutNotify(recording.IsAudioEnabled ? 0 : 1);
            verboseDebugToggle.SetIsOnWithoutNotify(recording.UseHardwareEncoder);
            for (var i = 0; i < recordingFacialStreamSelectDropdown.options.Count; i++)
            {
                var option = recordingFacialStreamSelectDropdown.options[i];
                if (option.text == recording.AudioDevice.DisplayName)
                {
                    recordingFacialStreamSelectDropdown.SetValueWithoutNotify(i);
                    break;
                }
            }

            // These handlers read their toggles' isOn and ignore the argument, so passing false
            // pushes the toggle state into recording rather than turning options off; Take runs
            // first and Timeline last, and either may switch the camera toggle on.
            OnRecordTakeChanged(false);
            OnRecordCamerasChanged(false);
            OnRecordTimelineChanged(false);
        }

        private void OnAudioModeChanged(int index)
        {
            recording.IsAudioEnabled = index == 0;
        }

        /// <summary>
        /// Removes every listener that OnEnable adds, so listeners are never doubled across enable
        /// cycles.
        /// </summary>
        private void OnDisable()
        {
            foreach (var t in refreshButtons)
            {
                t.onClick.RemoveListener(ReloadDevices);
            }

            recordingFacialStreamSelectDropdown.onValueChanged.RemoveListener(OnAudioDeviceSelected);
            verboseDebugToggle.onValueChanged.RemoveListener(OnHardwareEncoderChanged);
            darkThemeDropdown.onValueChanged.RemoveListener(OnAudioModeChanged);
            openOnStartToggle.onValueChanged.RemoveListener(OnRecordTimelineChanged);
            alwaysTopToggle.onValueChanged.RemoveListener(OnRecordCamerasChanged);
            useMkvVideoToggle.onValueChanged.RemoveListener(OnRecordTakeChanged);
            recording.CamerasChanged.RemoveListener(UpdateSelectionState);
            connectButton.onClick.RemoveListener(OnConnectClicked);
            // Stopping the coroutine mid-wait leaves its loader running, so the loader is stopped
            // here with -1.
            if (loadAvailableDevices != null)
            {
                StopCoroutine(loadAvailableDevices);
                dloadStatus.StopLoader(-1);
            }

            // The task is only cancelled, not awaited; the next RefreshDevices waits for it and
            // disposes its source.
            if (refreshTask != null)
            {
                refreshCancellationToken.Cancel();
            }

            ConnectionNotifier.Connected -= OnConnectionChanged;
            ConnectionNotifier.Disconnected -= OnConnectionChanged;
        }

        /// <summary>
        /// Relies on Awake having set recording, which Unity runs before the first OnEnable of the
        /// same object.
        /// </summary>
        private void OnEnable()
        {
            foreach (var t in refreshButtons)
            {
                t.onClick.AddListener(ReloadDevices);
            }

            recordingFacialStreamSelectDropdown.onValueChanged.AddListener(OnAudioDeviceSelected);
            verboseDebugToggle.onValueChanged.AddListener(OnHardwareEncoderChanged);
            darkThemeDropdown.onValueChanged.AddListener(OnAudioModeChanged);
            openOnStartToggle.onValueChanged.AddListener(OnRecordTimelineChanged);
            alwaysTopToggle.onValueChanged.AddListener(OnRecordCamerasChanged);
            useMkvVideoToggle.onValueChanged.AddListener(OnRecordTakeChanged);
            recording.CamerasChanged.AddListener(UpdateSelectionState);
            connectButton.onClick.AddListener(OnConnectClicked);
            ConnectionNotifier.Connected += OnConnectionChanged;
            ConnectionNotifier.Disconnected += OnConnectionChanged;
            SyncFromRecording();
        }

        /// <summary>
        /// Builds a remote entry from the typed address and port; either parse failure shows a
        /// notification and returns before anything is created. The row goes under
        /// uiMicrophoneParent, so the next ReloadDevices removes it along with the discovered
        /// remotes.
        /// </summary>
        private void OnConnectClicked()
        {
            IPAddress ip;
            try
            {
                ip = IPAddress.Parse(hostIpInput.text);
            }
            catch (System.Exception e)
            {
                UI.Notification("Could not parse ip address:\n" + e.Message);
                return;
            }
            int port;
            try
            {
                port = int.Parse(hostPortInput.text);
            }
            catch (System.Exception e)
            {
                UI.Notification("Could not parse port:\n" + e.Message);
                return;
            }

            // This scanner is created but not scanned, unlike the ones made in DiscoverRemotes.
            var rexe = new DeviceScanner(
                                         MediaServices.Tools.Scanner
                                       , MediaServices.Defaults.ScannerOptions
                                       , true);
            // The address is stored as the parsed IPAddress's text form rather than as the raw
            // input.
            var rn = new DiscoveryResult.EndpointSettings
                     {
                         Address = ip.ToString()
                         , Port = port
                     };

            var stream = new ConnectionRequest(rexe, rn);
            var ui = Instantiate(uiCameraToRecordPrefab, uiMicrophoneParent);
            ui.SetDevice(stream, true);
            ui.enabled = true;
            recording.Cameras.Add(stream);
        }

        /// <summary>
        /// Reads the dropdown's value rather than the index argument and gives the same device to
        /// recording and recStream, which relies on availableFacialStreams matching the order of
        /// the options; an empty dropdown is ignored.
        /// </summary>
        private void OnAudioDeviceSelected(int index)
        {
            if (recordingFacialStreamSelectDropdown.options.Count == 0)
            {
                return;
            }

            recording.AudioDevice =
                availableFacialStreams[recordingFacialStreamSelectDropdown.value];
            recStream.AudioDevice =
                availableFacialStreams[recordingFacialStreamSelectDropdown.value];
        }

        /// <summary>
        /// Reads the toggle rather than the argument, so SyncFromRecording and the forcing code in
        /// the other handlers can call it with any value; it sets both recording.RecordCameras and
        /// its Options copy.
        /// </summary>
        private void OnRecordCamerasChanged(bool value)
        {
            usingIosDevicesHolder.SetActive(alwaysTopToggle.isOn);
            UpdateSelectionState();

            recording.RecordCameras = alwaysTopToggle.isOn;
            recording.Options.RecordCameras = alwaysTopToggle.isOn;
        }

        private void OnHardwareEncoderChanged(bool value)
        {
            recording.UseHardwareEncoder = value;
        }

        private void OnRecordTimelineChanged(bool value)
        {
            connectionStatusPanel.SetActive(openOnStartToggle.isOn);
            UpdateSelectionState();
            // Recording the timeline forces camera recording on. SetIsOnWithoutNotify is used, so
            // OnRecordCamerasChanged is called directly to update usingIosDevicesHolder and
            // recording.RecordCameras.
            if (openOnStartToggle.isOn && !alwaysTopToggle.isOn)
            {
                alwaysTopToggle.SetIsOnWithoutNotify(true);
                OnRecordCamerasChanged(true);
            }
            recording.RecordTimeline = openOnStartToggle.isOn;
            recording.Options.RecordTimeline = openOnStartToggle.isOn;
        }

        private void UpdateSelectionState()
        {
            var anySelected = useMkvVideoToggle.isOn || alwaysTopToggle.isOn || openOnStartToggle.isOn;
            if (useMkvVideoToggle.isOn)
            {
                var inUseCount = 0;
                foreach (var t in recording.Cameras)
                {
                    if (t.InUse)
                    {
                        inUseCount++;
                    }
                }
            }
        }

        private void OnRecordTakeChanged(bool value)
        {
            usingVideoCaptureGameObject.SetActive(useMkvVideoToggle.isOn);
            // Recording a take also forces camera recording on, in the same way as in
            // OnRecordTimelineChanged.
            if (useMkvVideoToggle.isOn && !alwaysTopToggle.isOn)
            {
                alwaysTopToggle.SetIsOnWithoutNotify(true);
                OnRecordCamerasChanged(true);
            }
            // Turning take recording off clears InUse on every camera and raises CamerasChanged
            // once after the loop, so its listeners run a single time.
            if (!useMkvVideoToggle.isOn)
            {
                foreach (var t in recording.Cameras)
                {
                    t.InUse = false;
                }

                recording.CamerasChanged.Invoke();
            }

            UpdateSelectionState();
            // Like the other handlers, it writes both the recording property and its Options, here
            // through SetRecordTake.
            recording.RecordTake = useMkvVideoToggle.isOn;
            recording.Options.SetRecordTake(
                                            useMkvVideoToggle.isOn);
        }
        /// <summary>
        /// Sets defaults without notifying: timeline off, cameras and take on. It activates the
        /// matching objects by hand because no handler runs. These toggle states reach recording
        /// only when OnEnable calls SyncFromRecording.
        /// </summary>
        public void Awake()
        {
            // FindObjectsInactive.Include finds these components even on inactive objects; later
            // methods assume both were found.
            recording  = FindAnyObjectByType<Recording>(FindObjectsInactive.Include);
            recStream = FindAnyObjectByType<RecordingFacialStream>(FindObjectsInactive.Include);
            openOnStartToggle.SetIsOnWithoutNotify(false);
            connectionStatusPanel.SetActive(false);
            alwaysTopToggle.SetIsOnWithoutNotify(true);
            usingIosDevicesHolder.SetActive(true);
            useMkvVideoToggle.SetIsOnWithoutNotify(true);
            usingVideoCaptureGameObject.SetActive(true);
            UpdateSelectionState();
            ReloadDevices();
        }

        /// <summary>
        /// Rebuilds the tab from scratch: status text, webcam rows, the audio dropdown and the
        /// encoder toggle, then restarts remote discovery.
        /// </summary>
        private void ReloadDevices()
        {
            if (!FacialStreamingServer.IsListening)
            {
                connectionStatusText.text = "Failed to bind to port. Connection is currently not possible.";
            }
            else
            {
                var ip = NetworkAddressResolver.GetLocalAddress();
                connectionStatusText.text ="Using the mobile application \"Brilemex Remote\" connect and stream to this ip address: " +  $"{ip}";
            }

            var (webcams, facialStreams) = DeviceQuery.QueryDevices();
            // Each old entry's process is stopped before the list is cleared, because cleared
            // entries are no longer reached by any later loop.
            foreach (var t in recording.Cameras)
            {
                t.StopProcess();
            }

            // Rows from discovery and from OnConnectClicked live under uiMicrophoneParent and are
            // removed here as well.
            TransformExtensions.DestroyChildren(uiCameraParent);
            TransformExtensions.DestroyChildren(uiMicrophoneParent);
            TransformExtensions.DestroyChildren(uiRecordingFacialStreamParent);
            recording.Cameras.Clear();
            foreach (var t in webcams)
            {
                var stream = new VideoStreamEntry();
                stream.Initialize(t);
                recording.Cameras.Add(stream);
                var ui = Instantiate(uiCameraToRecordPrefab, uiCameraParent);
                ui.SetDevice(stream, true);
                ui.enabled = true;
            }

            availableFacialStreams.Clear();
            recordingFacialStreamSelectDropdown.ClearOptions();
            var ee = new List<string>();
            foreach (var t in facialStreams)
            {
                ee.Add(t.DisplayName);
                availableFacialStreams.Add(t);
            }

            recordingFacialStreamSelectDropdown.AddOptions(ee);
            // With no devices the dropdown stays empty and recording keeps its previous
            // AudioDevice.
            if (availableFacialStreams.Count != 0)
            {
                recording.AudioDevice = availableFacialStreams[0];
                recStream.AudioDevice = availableFacialStreams[0];
            }

            var renderer = SystemInfo.graphicsDeviceName;
            // Contains is ordinal and case-sensitive; a name holding neither exact substring
            // forces the toggle off, while a match leaves the user's choice, so this step can turn
            // the encoder off but never on.
            if (!renderer.Contains("Nvidia") && !renderer.Contains("GeForce"))
            {
                verboseDebugToggle.SetIsOnWithoutNotify(false);
            }

            recording.UseHardwareEncoder = verboseDebugToggle.isOn;


            // Only one RefreshDevices coroutine runs at a time; the task of a stopped one is
            // cancelled and awaited by the new run.
            if (loadAvailableDevices != null)
            {
                StopCoroutine(loadAvailableDevices);
            }

            loadAvailableDevices = StartCoroutine(RefreshDevices());
        }

        private void OnConnectionChanged()
        {
            // Only marks a reload; Update performs it on a later frame once the app is not
            // blocked.
            shouldRefreshDevicesOnNextTabActivation = true;
        }
    }
}
