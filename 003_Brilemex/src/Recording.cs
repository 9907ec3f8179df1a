/*
 * Runs a recording session that can capture camera video through external ffmpeg processes and
 * facial tracking data from a streaming server. StartRecording checks what is selected, calls
 * OpenWebcams to launch one ffmpeg process per in-use camera, resets the face tracks, stores the
 * start time and raises the fixed-update rate. While IsStarted is true, each face packet poses the
 * avatar's eyes and blend shapes and adds keys to the tracks, timed from the start.
 * FinishRecording saves the captured data as a take, starts a coroutine that stops and waits for
 * the ffmpeg processes, restores Time.fixedDeltaTime and raises RecordingStopped. UnityEvents
 * announce each state change and each change to the options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    /// <summary>
    /// Manages recording of video sources.
    /// </summary>
    public sealed class Recording : MonoBehaviour
    {
        /// <summary>
        /// Supplies the current avatar (Current), Settings, TakeRepository and take numbering;
        /// starting and face capture do nothing while Current is null.
        /// </summary>
        [SerializeField] private CurrentProject BrilemexSource;
        /// <summary>
        /// Its PacketReceived event is subscribed in OnEnable and removed in OnDisable, so face
        /// frames arrive only while this component is enabled.
        /// </summary>
        [SerializeField] private FacialStreamingServer FacialStreamingServer;
        [SerializeField] private TakePlayback TakePlayback;

        [SerializeField] private TimelinePlayback Timeline;

        /// <summary>
        /// True from StartRecording until FinishRecording sets recordingStartTime back to null;
        /// StopRecording alone does not make it false.
        /// </summary>
        public bool IsStarted => recordingStartTime.HasValue;

        /// <summary>
        /// The global:: qualifier is needed because the nested enum RecordingState below would
        /// otherwise hide the options type of the same name.
        /// </summary>
        public global::Brilemex.RecordingState Options => options;

        public bool RecordCameras { get; set; }

        public bool RecordTake { get; set; }

        public bool RecordTimeline { get; set; }

        public AudioDevice AudioDevice { get; set; }

        public bool IsAudioEnabled { get; set; } = true;

        public bool UseHardwareEncoder { get; set; }

        /// <summary>
        /// Only entries with InUse set are recorded, and an entry's index in this list becomes the
        /// two-digit prefix of its video file name.
        /// </summary>
        public List<PreviewSlot> Cameras = new List<PreviewSlot>();

        /// <summary>
        /// Holds one session per ffmpeg process started by OpenWebcams; it is cleared at the start
        /// of OpenWebcams and after the encoding coroutine succeeds.
        /// </summary>
        private readonly List<RecordingSession> activeVideoRecordings = new List<RecordingSession>();

        /// <summary>
        /// StartRecording rebuilds this with one curve for each index from 0 to 51, and
        /// OnFacePacketReceived indexes it directly, so every one of those keys must exist.
        /// </summary>
        private Dictionary<FaceBlendShape, AnimationCurve>
            recordedFaceBlendShapes = new Dictionary<FaceBlendShape, AnimationCurve>();

        /// <summary>
        /// Created once and never replaced, so the object handed out through Options keeps
        /// reflecting later toggles.
        /// </summary>
        private readonly global::Brilemex.RecordingState options =
            new global::Brilemex.RecordingState(false, false, false);

        /// <summary>
        /// The pose and rotation tracks are recreated by StartRecording only when CaptureData is
        /// set, then packed into a BlendShapeFrame by FinishRecording.
        /// </summary>
        private PoseTrack recordedRootPose;
        private PoseTrack recordedHeadPose;
        private RotationTrack recordedLeftEye;
        /// <summary>
        /// Holds the Time.fixedDeltaTime that StartRecording saved before changing it;
        /// FinishRecording writes it back.
        /// </summary>
        private float timeSampleSincePreviousFixedUpdateStarted;
        /// <summary>
        /// Time.timeAsDouble at StartRecording, or null when nothing is running; face packet times
        /// are offsets from this value.
        /// </summary>
        private double? recordingStartTime;
        private RotationTrack recordedRightEye;

        /// <summary>
        /// This field uses the nested enum, not the options type exposed through Options.
        /// </summary>
        private RecordingState RecordingStatus = RecordingState.Idle;

        [NonSerialized]
        public readonly UnityEvent RecordingStopped = new UnityEvent();

        [NonSerialized]
        public readonly UnityEvent RecordingStarted = new UnityEvent();

        [NonSerialized]
        public readonly UnityEvent RecordingStopping = new UnityEvent();

        [NonSerialized]
        public readonly UnityEvent RecordingAborted = new UnityEvent();

        [NonSerialized]
        public readonly UnityEvent OptionsChanged = new UnityEvent();

        [NonSerialized]
        public readonly UnityEvent CamerasChanged = new UnityEvent();

        public RecordingState State
        {
            get => RecordingStatus;
            private set => RecordingStatus = value;
        }

        /// <summary>
        /// Stops any playback and announces that recording is stopping.
        /// </summary>
        public void StopRecording()
        {
            // Sets the state to Ready but neither clears recordingStartTime nor calls
            // FinishRecording, so IsStarted is still true after this returns.
            if (Timeline.IsPlaying)
                Timeline.PausePlaying();
            
            if (TakePlayback.IsPlaying)
                TakePlayback.Play();

            // Raised before the status changes, so listeners still read the previous State.
            RecordingStopping.Invoke();
            RecordingStatus = RecordingState.Ready;
        }

        /// <summary>
        /// If we are recording or playing, stops all recording/playing.
        /// If idle, does nothing.
        /// </summary>
        public void CancelRecording()
        {
            // Returning early while Idle keeps RecordingAborted from firing again after an earlier
            // cancel.
            if (RecordingStatus == RecordingState.Idle)
                return;

            if (IsStarted)
            {
                // Finishing first means captured face data is still stored as a take and the
                // ffmpeg processes are stopped; FinishRecording sets Ready, which the assignment
                // below replaces with Idle.
                FinishRecording();
            }

            if (Timeline.IsPlaying)
            {
                Timeline.PausePlaying();
            }

            if (TakePlayback.IsPlaying)
            {
                TakePlayback.Play();
            }

            RecordingStatus = RecordingState.Idle;
            RecordingAborted.Invoke();
        }

        /// <summary>
        /// Called every fixed update.
        /// </summary>
        public void FixedUpdate()
        {
            // Returns early unless recording has started and an avatar is loaded.
            if (!IsStarted)
                return;

            if (!recordingStartTime.HasValue)
                return;

            if (BrilemexSource.Current == null)
                return;

            var currentRecordingTime = Time.fixedTimeAsDouble;
            var timelineTime = Timeline.PlaybackTime;
        }

        /// <summary>
        /// Sets whether the preview is enabled.
        /// </summary>
        /// <param name="isPinned"></param>
        public void SetPreview(bool isPinned)
        {
            // Options is changed in place, and OptionsChanged tells listeners to read it again.
            Options.Preview = isPinned;
            
            OptionsChanged.Invoke();
        }

        /// <summary>
        /// Starts recording with the selected options.
        /// </summary>
        public void StartRecording()
        {
            Brilemex current = BrilemexSource.Current;
            if (current == null)
                return;

            // At least one of the five switches must be on; with all of them off a warning is
            // shown and nothing else changes.
            if (!RecordTake && !RecordTimeline && !RecordCameras && !Options.CaptureData && !Options.Preview)
            {
                AppEvents.Dialogs.ShowWarning("Nothing selected for recording.", null, null);
                return;
            }

            if (RecordTake)
            {
                // OpenWebcams shows its own warning on failure, so returning here leaves the state
                // and start time untouched.
                if (!OpenWebcams())
                    return;
            }

            if (Options.CaptureData)
            {
                recordedFaceBlendShapes = new Dictionary<FaceBlendShape, AnimationCurve>();
                // Creates one empty curve for each of the 52 indices that face packets fill.
                for (FaceBlendShape i = 0; (int)i < 52; i++)
                {
                    recordedFaceBlendShapes[i] = new AnimationCurve();
                }

                recordedHeadPose = new PoseTrack();
                recordedRootPose = new PoseTrack();
                recordedLeftEye = new RotationTrack();
                recordedRightEye = new RotationTrack();

                if (Options.Preview)
                {
                    // Selects the audio input by AudioDevice.HumanName, so AudioDevice must be set
                    // when CaptureData and Preview are both on.
                    current.AudioCapture.SetInputDevice(AudioDevice.HumanName);
                }
            }

            recordingStartTime = Time.timeAsDouble;
            // Saves the old step before the next statement replaces it; reversing the two would
            // lose the value FinishRecording restores.
            timeSampleSincePreviousFixedUpdateStarted = Time.fixedDeltaTime;

            // So that we get the highest quality record, independent of our actual framerate.
            Time.fixedDeltaTime =
                1f / BrilemexSource.Settings.AsSimulationUpdatesPerSecond();

            // Recording2 is the only value assigned while a recording runs.
            RecordingStatus = RecordingState.Recording2;
            RecordingStarted.Invoke();
        }

        /// <summary>
        /// Stops recording.
        /// </summary>
        public void FinishRecording()
        {
            if (Timeline.IsPlaying)
            {
                Timeline.PausePlaying();
            }

            if (Options.CaptureData)
            {
                // Builds the take from the project settings, the audio recording and a
                // BlendShapeFrame of all five tracks; every other slot is null.
                TakeWriter info = new TakeWriter(BrilemexSource.Settings, null,
                    BrilemexSource.Current.AudioCapture.GetRecording(), null, null, null, null, null, null,
                    new BlendShapeFrame(recordedFaceBlendShapes, recordedHeadPose, recordedRootPose,
                        recordedLeftEye, recordedRightEye),
                    null, null, null, null);

                // The name comes from GetNextTakeNumber; if it returns 4, the take is stored as
                // "Take 4".
                BrilemexSource.TakeRepository.StoreTake(
                    new TakeListItem(BrilemexSource.Current,
                        $"Take {BrilemexSource.GetNextTakeNumber()}", info, null));
            }

            if (RecordTake)
            {
                // The coroutine finishes over later frames, so this method returns before the
                // video files are complete.
                StartCoroutine(EncodeActiveRecordingsCoroutine());
            }

            // Without this restore the simulation keeps running at the recording rate after the
            // session ends.
            Time.fixedDeltaTime = timeSampleSincePreviousFixedUpdateStarted;
            // Clearing the start time makes IsStarted false, which stops face packets from being
            // recorded.
            recordingStartTime = null;
            RecordingStatus = RecordingState.Ready;
            RecordingStopped.Invoke();
        }

        /// <summary>
        /// Toggles the preview.
        /// </summary>
        public void TogglePreview()
        {
            // Flips Preview in place; listeners re-read Options on OptionsChanged.
            Options.Preview = !Options.Preview;
            OptionsChanged.Invoke();
        }

        /// <summary>
        /// Toggles capturing facial data.
        /// </summary>
        public void ToggleCaptureData()
        {
            // Flips CaptureData, which decides whether face packets are recorded and whether a
            // take is stored on finish.
            Options.CaptureData = !Options.CaptureData;
            OptionsChanged.Invoke();
        }

        /// <summary>
        /// Runs ffmpeg to open the device as DirectShow audio with zero duration (-t 0) and discard
        /// the output (-f null -), so the exit code alone shows whether the device opened; it
        /// blocks the caller until ffmpeg exits.
        /// </summary>
        private static bool CheckMicrophoneWorks(AudioDevice mic)
        {
            string[] audioArgs = new[]
                {"-y", "-async", "1", "-f", "dshow", "-i", $"audio={mic.Path}", "-t", "0", "-f", "null", "-"};
            ChildProcess ffmpeg = ChildProcess.BeginFfmpegProcess(
                Path.Combine(ToolPaths.PackageFolder, "ffmpeg.exe"), audioArgs, null, false, false, true,
                null);
            // Reading stderr starts before WaitForExit so a full pipe cannot stall ffmpeg while
            // this thread waits.
            Task<string> standardError = ffmpeg.StandardError.ReadToEndAsync();
            ffmpeg.WaitForExit();
            string errorResult = standardError.Result;
            if (ffmpeg.ExitCode != 0)
            {
                Debug.LogError(errorResult);
                return false;
            }

            return true;
        }

        private void OnApplicationQuit()
        {
            // Stops every running ffmpeg recording, then each camera's own process, disposing the
            // ones that are ConnectionRequest instances.
            foreach (RecordingSession activeRecording in activeVideoRecordings)
            {
                activeRecording.Process.StopRecording();
            }

            foreach (PreviewSlot source in Cameras)
            {
                source.StopProcess();

                if (source is ConnectionRequest connection)
                    connection.Dispose();
            }
        }

        private void OnDisable()
        {
            FacialStreamingServer.PacketReceived.RemoveListener(OnFacePacketReceived);
        }

        private void OnEnable()
        {
            FacialStreamingServer.PacketReceived.AddListener(OnFacePacketReceived);
        }

        private void OnFacePacketReceived(FacialStreamingServer.FacialFrame data)
        {
            if (!IsStarted)
                return;

            if (!Options.CaptureData)
                return;

            Brilemex capture = BrilemexSource.Current;

            if (capture == null)
                return;

            // The IsStarted check above guarantees the start time has a value, so .Value is safe
            // below; a start of 10.0 and a fixed time of 12.5 give 2.5.
            double? time = Time.fixedTime - recordingStartTime;

            Transform leftEye = capture.SceneReferences.Animator.GetBoneTransform(HumanBodyBones.LeftEye);
            Transform rightEye = capture.SceneReferences.Animator.GetBoneTransform(HumanBodyBones.RightEye);

            if (leftEye != null)
            {
                // Negating y and z and then inverting gives, for a unit quaternion, (-x, y, z, w);
                // that rotation is applied to the eye bone directly.
                Quaternion rot = Quaternion.Inverse(new Quaternion(data.leftEye.x, -data.leftEye.y, -data.leftEye.z,
                    data.leftEye.w));
                leftEye.localRotation = rot;
            }

            if (rightEye != null)
            {
                Quaternion rot = Quaternion.Inverse(new Quaternion(data.rightEye.x, -data.rightEye.y,
                    -data.rightEye.z, data.rightEye.w));
                rightEye.localRotation = rot;
            }

            // Each index both drives the live face at weight 1 and adds a key to its curve, so
            // data.faceBlendShapes must have at least 52 entries.
            for (FaceBlendShape i = 0; (int)i < 52; i++)
            {
                capture.SceneReferences.LogicalFace.SetValue(i, data.faceBlendShapes[(int)i], 1);
                BlendShapeSampler.AddKey(recordedFaceBlendShapes[i], (float)time.Value, data.faceBlendShapes[(int)i]);
            }

            // The raw packet values are recorded, not the converted eye rotations applied to the
            // bones above.
            recordedHeadPose.Add((float)time.Value, data.headPose);
            recordedRootPose.Add((float)time.Value, data.rootPose);
            recordedLeftEye.Add((float)time.Value, data.leftEye);
            recordedRightEye.Add((float)time.Value, data.rightEye);
        }

        /// <summary>
        /// Removes every character that is not a letter, digit, space, dash, underscore or dot;
        /// "Cam #1 (HD)" becomes "Cam 1 HD".
        /// </summary>
        private string MangleName(string name)
        {
            return Regex.Replace(name,
                @"[^a-zA-Z0-9 \-_.]", // Whitelist Alphanumeric and dash
                "");
        }

        /// <summary>
        /// Checks the cameras, their calibration and the microphone, then creates a timestamped
        /// output folder and starts one ffmpeg process per in-use camera, returning false after a
        /// warning if any check fails.
        /// </summary>
        private bool OpenWebcams()
        {
            // Stays true only if no camera is marked InUse.
            bool exit = true;
            foreach (PreviewSlot camera in Cameras)
            {
                if (camera.InUse)
                {
                    exit = false;
                }
            }

            if (exit)
            {
                AppEvents.Dialogs.ShowWarning("No selected cameras to record", null, null);
                return false;
            }

            foreach (PreviewSlot source in Cameras)
            {
                if (source.InUse)
                {
                    // A default CalibrationValues marks a camera without position calibration,
                    // which blocks the whole recording.
                    if (source.Extrinsics == default(CalibrationValues))
                    {
                        AppEvents.Dialogs.ShowWarning(
                            $"Camera \"{source.HumanName}\" does not have position calibration values.", null, null);
                        return false;
                    }
                }
            }

            // The microphone is only tested when audio is enabled, and AudioDevice must then be
            // set.
            if (IsAudioEnabled && !CheckMicrophoneWorks(AudioDevice))
            {
                AppEvents.Dialogs.ShowWarning(
                    "Failed to record audio from " + AudioDevice.HumanName + ".", null, null);
                return false;
            }

            // Output goes to Documents/Brilemex/<timestamp>, falling back to persistentDataPath
            // when the Documents path is blank.
            string assetPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (string.IsNullOrWhiteSpace(assetPath))
                assetPath = Application.persistentDataPath;

            assetPath = Path.Combine(assetPath, "Brilemex");
            if (!Directory.Exists(assetPath))
            {
                Directory.CreateDirectory(assetPath);
            }

            // Then we add the date as a name
            assetPath = Path.Combine(assetPath, DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss"));
            // Create a directory for the current take
            Directory.CreateDirectory(assetPath);

            // These counters place the preview windows in a grid three columns wide.
            int numWindowsPerSide = 0;
            int numWindowsPerVertical = 0;

            // Make all windows 640 px wide and 360 px tall
            int windowWidth = 640;
            int windowHeight = 360;

            activeVideoRecordings.Clear();
            for (int i = 0; i < Cameras.Count; i++)
            {
                PreviewSlot source = Cameras[i];
                if (source.InUse)
                {
                    // Offset windows by 20 px each and wrap around every 3 windows to avoid overlapping
                    int x = 20 * (numWindowsPerSide + 1) + (numWindowsPerSide % 3) * windowWidth;
                    // With three windows already placed, the counters are 3 and 1, so the fourth
                    // window lands at x = 20*4 + 0*640 = 80 and y = 40*2 + 1*360 = 440.
                    int y = 40 * (numWindowsPerVertical + 1) + (numWindowsPerVertical % 3) * windowHeight;

                    // Check if we would go off-screen, then center the new window
                    if (Screen.width - x < 20 || Screen.height - y < 40)
                    {
                        // When the grid position falls too close to the screen edge, the window is
                        // centred instead.
                        x = (Screen.width - windowWidth) / 2;
                        y = (Screen.height - windowHeight) / 2;
                    }

                    // Every third window starts a new row.
                    numWindowsPerSide++;
                    if (numWindowsPerSide % 3 == 0)
                        numWindowsPerVertical++;

                    // For index 2 and the name "Cam #1" this gives "02 - Cam 1 ", and the file
                    // becomes "02 - Cam 1 .mp4" with the trailing space kept.
                    string n = $"{i:00} - {MangleName(source.HumanName)} ";
                    string outputFilePath = Path.Combine(assetPath, n + ".mp4");

                    // One DirectShow input carries both the video device and, when enabled, the
                    // microphone.
                    string inputString = "video=" + source.MachineName;

                    if (IsAudioEnabled)
                        inputString += ":audio=" + AudioDevice.Path;
                    // Resolution is nullable and read with .Value, so every in-use source must
                    // have one set.
                    int resolutionX = source.Resolution.Value.Item1;
                    int resolutionY = source.Resolution.Value.Item2;

                    List<string> args = new List<string>();
                    // VideoStreamEntry devices are read by ffmpeg through DirectShow; every other
                    // source is piped in as raw rgb24 frames on standard input ("-i -").
                    if (source is VideoStreamEntry)
                    {
                        args.AddRange(new[]
                        {
                            "-y", "-async", "1", "-f", "dshow", "-video_size", $"{resolutionX}x{resolutionY}",
                            "-framerate", source.FPS.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            "-i", inputString
                        });
                    }
                    else
                    {
                        args.AddRange(new[]
                        {
                            "-y", "-f", "rawvideo", "-pix_fmt", "rgb24", "-video_size", $"{resolutionX}x{resolutionY}",
                            "-framerate", source.FPS.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            "-i", "-"
                        });
                    }

                    // Chooses a hardware H.264 encoder with fixed rate settings or the libx264
                    // software encoder at its fastest preset.
                    if (UseHardwareEncoder)
                    {
                        args.AddRange(new[]
                        {
                            "-c:v", "h264_nvenc", "-preset:v", "p2", "-tune:v", "hq",
                            "-b:v", "5M", "-bufsize", "5M",
                            "-maxrate", "10M",
                            "-qmin", "0",
                            "-g", "250",
                            "-bf", "3",
                            "-b_ref_mode", "middle",
                            "-temporal-aq", "1",
                            "-rc-lookahead", "20",
                            "-i_qfactor", "0.75",
                            "-b_qfactor", "1.1"
                        });
                    }
                    else
                    {
                        args.AddRange(new[]
                        {
                            "-c:v", "libx264",
                            "-preset", "ultrafast"
                        });
                    }

                    // The file output comes first; the optional preview below is a second ffmpeg
                    // output.
                    args.AddRange(new[]
                    {
                        "-pix_fmt", "yuv420p",
                        outputFilePath
                    });

                    // Adds an SDL window output placed at the computed x and y, but only for
                    // DirectShow devices and only when live preview is not shown in a separate
                    // window.
                    if (!ModelRegistry.ShowLivePreviewInSeparateWindow && source is VideoStreamEntry)
                    {
                        // Preview
                        args.AddRange(new[]
                        {
                            "-f", "sdl2",
                            "-pix_fmt", "yuv420p",
                            "-window_size", $"{windowWidth}x{windowHeight}",
                            "-window_x", x.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            "-window_y", y.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            "-window_enable_quit", "0",
                            "Preview - " + source.HumanName
                        });
                    }

                    // Preview is switched off for DirectShow devices while ffmpeg holds them; the
                    // coroutine switches it back on after ffmpeg exits.
                    if (source is VideoStreamEntry)
                        source.Previewing = false;

                    string ffmpegPath =
                        Path.Combine(ToolPaths.PackageFolder, "ffmpeg.exe");

                    ChildProcess ffmpeg = ChildProcess.BeginFfmpegProcess(ffmpegPath, args, null,
                        true,
                        true, true, null);
                    // Both streams are read asynchronously and their results are only read in the
                    // coroutine after the process exits.
                    Task<string> stdOut = ffmpeg.StandardOutput.ReadToEndAsync();
                    Task<string> stdErr = ffmpeg.StandardError.ReadToEndAsync();

                    if (source is ConnectionRequest connection)
                    {
                        // A ConnectionRequest writes its frames into ffmpeg's standard input,
                        // which matches the raw rgb24 input chosen above.
                        connection.InsertHighQualityReferenceIntoRecording(ffmpeg.StandardInput.BaseStream);
                    }

                    // The command line is kept, one argument per line, so a failed encode can log
                    // exactly what was run.
                    RecordingSession recording = new RecordingSession(ffmpeg,
                        ffmpegPath + '\n' + string.Join("\n", args),
                        outputFilePath, source, stdOut, stdErr);
                    activeVideoRecordings.Add(recording);
                }
            }

            return true;
        }

        /// <summary>
        /// Asks each running ffmpeg to stop, then waits for each in list order, one frame at a
        /// time, checking exit codes.
        /// </summary>
        private IEnumerator EncodeActiveRecordingsCoroutine()
        {
            string[] videoPaths = new string[activeVideoRecordings.Count];
            PreviewSlot[] sources = new PreviewSlot[activeVideoRecordings.Count];

            foreach (RecordingSession rec in activeVideoRecordings)
            {
                if (!rec.Process.HasExited())
                {
                    // A ConnectionRequest is asked to stop feeding frames; other sources get
                    // ffmpeg's interactive quit key "q"; standard input is closed in both cases.
                    if (rec.Camera is ConnectionRequest connection)
                        connection.RequestStop();
                    else
                        rec.Process.StandardInput.Write("q");

                    rec.Process.StandardInput.Close();
                }
            }

            for (int i = 0; i < activeVideoRecordings.Count; i++)
            {
                RecordingSession mov = activeVideoRecordings[i];
                ChildProcess ffmpeg = mov.Process;

                // Polls once per frame so the main thread never blocks on the process.
                while (!ffmpeg.HasExited())
                {
                    yield return null;
                }

                string errorResult = mov.ErrorTask.Result;
                string outputResult = mov.OutputTask.Result;

                // On the first non-zero exit code the error is logged and shown, every process in
                // the list is disposed and the coroutine ends without clearing the list.
                if (ffmpeg.ExitCode != 0)
                {
                    Debug.LogError(
                        $"Failed to record video with path \"{activeVideoRecordings[i].OutputFilePath}\" " +
                        $"Exit code: {ffmpeg.ExitCode}\n{errorResult}\n{outputResult}");
                    Debug.LogError(activeVideoRecordings[i].CommandLine);

                    AppEvents.Dialogs.ShowError(
                        $"Failed to record video with path \"{activeVideoRecordings[i].OutputFilePath}\"",
                        $"Exit code: {ffmpeg.ExitCode}\n{errorResult}\n{outputResult}", "Error", null);

                    foreach (RecordingSession invalid in activeVideoRecordings)
                    {
                        invalid.Process.Dispose();
                    }

                    yield break;
                }

                videoPaths[i] = activeVideoRecordings[i].OutputFilePath;
                sources[i] = activeVideoRecordings[i].Camera;

                // Restores the preview that OpenWebcams switched off for this device.
                if (mov.Camera is VideoStreamEntry)
                {
                    mov.Camera.Previewing = true;
                }
            }

            // Reached only when every process exited with code 0; disposes them all and empties
            // the list for the next session.
            foreach (RecordingSession err in activeVideoRecordings)
            {
                err.Process.Dispose();
            }

            activeVideoRecordings.Clear();
        }

        /// <summary>
        /// Ties one ffmpeg process to its camera, output path, command line and pending stdout and
        /// stderr reads.
        /// </summary>
        private struct RecordingSession
        {
            public RecordingSession(ChildProcess process, string commandLine, string outputFilePath,
                PreviewSlot cameraToRecord, Task<string> standardOutputTask, Task<string> standardErrorTask)
            {
                CommandLine = commandLine;
                Process = process;
                OutputFilePath = outputFilePath;
                Camera = cameraToRecord;
                OutputTask = standardOutputTask;
                ErrorTask = standardErrorTask;
            }

            public PreviewSlot Camera { get; }

            public string CommandLine { get; }

            public string OutputFilePath { get; }

            public ChildProcess Process { get; }

            public Task<string> ErrorTask { get; }

            public Task<string> OutputTask { get; }
        }

        /// <summary>
        /// Idle is the state before any start and after CancelRecording, Ready after a stop or
        /// finish, and Recording2 while running.
        /// </summary>
        public enum RecordingState
        {
            Idle = 0,
            Ready = 1,
            Recording2 = 2,
        }
    }
}
