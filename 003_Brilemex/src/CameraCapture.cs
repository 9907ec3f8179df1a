/*
 * Wraps a native capture object from the Brilemex.Engine library: it picks a webcam format, hands
 * camera intrinsics and distortion to the native side, pulls RGB24 frames into a Unity texture
 * each tick, and drives a puppet rig from the tracked skeleton. Each native call takes the
 * NativeRuntime.ErrorRead header and returns true on failure, after which the pending error is
 * rethrown through takeException. The usual order is construct, list devices, SetSource, then
 * ProcessFrame once per frame. Recording runs StartRecording, then SaveRecording, whose coroutine
 * waits on the native recording state, converts the file and adds it to the project as a take.
 * Calibration is kept per camera through the stored camera key bytes.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Brilemex.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex {

/// <summary>
/// Owns an unmanaged block, sized by cap_sizeof, that the native capture lives in. Dispose or the
/// finalizer destroys the native object and frees the block, and the disposed flag set there makes
/// most methods throw ObjectDisposedException afterwards.
/// </summary>
public sealed unsafe class CameraCapture : IDisposable {
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  static extern ulong cap_sizeof();
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_create(nint err, nint capture, ref NativeCaptureConfig config);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_destroy(nint err, nint capture);

  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_webcams(nint err, nint capture, [Out] WebcamProfileList[] buffer, int bufferMax, out int count);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_microphones(nint err, nint capture, [Out] MicrophoneInfo[] buffer, int bufferMax, out int count);

  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_clear_source(nint err, nint capture);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_set_source_webcam(nint err, nint capture, [In] ref WebcamProfileList camera, [In] ref WebcamProfile format, [In] nint microphone, [In] double[] camera_matrix, [In] double[] camera_pose);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_set_source_webcam(nint err, nint capture, [In] ref WebcamProfileList camera, [In] ref WebcamProfile format, [In] ref MicrophoneInfo microphone, [In] double[] camera_matrix, [In] double[] camera_pose);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_set_source_file(nint err, nint capture, nint path, double* camera_matrix, double* camera_pose);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_set_camera_parameters(nint err, nint capture, double[] camera_matrix, double[] camera_pose);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_set_upper_body_mode(nint err, nint capture, [MarshalAs(UnmanagedType.U1)] bool upper_body_mode);

  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_recording_start(nint err, nint capture);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_recording_stop(nint err, nint capture, out nint path);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_recording(nint err, nint capture, [MarshalAs(UnmanagedType.U1)] out bool is_full);

  /// <summary>
  /// The managed side gives keypoints room for 42×2 doubles and confidence room for 42×3 doubles,
  /// and reads them only when got_frame comes back true.
  /// </summary>
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_get_latest_frame_rgb24(nint err, nint capture, [Out] byte* bytes, int length, [MarshalAs(UnmanagedType.U1)] out bool got_frame, [Out] double* keypoints, [Out] double* confidence);

  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_width(nint err, nint capture, out int width);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_height(nint err, nint capture, out int height);

  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  [return: MarshalAs(UnmanagedType.U1)]
  static extern bool cap_get_enable_tracking_visualization(nint capture);
  [DllImport("Brilemex.Engine", CallingConvention = CallingConvention.Cdecl)]
  static extern void cap_set_enable_tracking_visualization(nint capture, [MarshalAs(UnmanagedType.U1)] bool visualization);

  private readonly IntPtr _capture;

  public IntPtr NativeHandle {get => this._capture;}

  public Texture2D TargetTexture {get;}

  /// <summary>
  /// Setting this only updates the state cell; the native side keeps its parameters until SetSource
  /// or ApplyCalibration pushes new ones.
  /// </summary>
  public VideoCalibrationStatus CalibrationStatus {
    get => this._cameraCalibrated.Value;
    set => this._cameraCalibrated.Value = value;
  }

  public Matrix3x4 CameraMatrix {get; private set;}
  public CameraExtrinsics Distortion {get; private set;}

  public bool TrackingVisualization {
    get => cap_get_enable_tracking_visualization(this._capture);
    set => cap_set_enable_tracking_visualization(this._capture, value);
  }

  public bool ShouldRecord {
    get => this._shouldRecord.Value;
    set => this._shouldRecord.Value = value;
  }
  public bool IsRecording {
    get => this._recording.Value;
    set => this._recording.Value = value;
  }

  public Stopwatch FrameTimer {get;} = new Stopwatch();

  public int Countdown {
    get => this._countdown.Value;
    set => this._countdown.Value = value;
  }

  private bool _recordingActive;
  public bool FollowLookAtPoint {get; set;}
  public float Sensitivity {get; set;}
  public bool IsRecordingActive {get => this._recordingActive; private set => this._recordingActive = value;}

  /// <summary>
  /// Changes are refused while a recording is requested or running. The native mode is set before
  /// the cell, so a failing native call throws and leaves the stored value unchanged.
  /// </summary>
  public bool UpperBodyMode {
    get => this._upperBodyMode.Value;
    set {
      if(this.ShouldRecord || this.IsRecording) {
        throw new InvalidOperationException();
      }
      this.setUpperBodyMode(value);
      this._upperBodyMode.Value = value;
    }
  }

  private bool disposed;

  /// <summary>
  /// Holds the key bytes of the webcam the current calibration belongs to. SetSource compares them
  /// with the selected camera's keyBytes and resets calibration when they differ or when this is
  /// null.
  /// </summary>
  private byte[] _calibrationId = null;

  private readonly StateCell<VideoCalibrationStatus> _cameraCalibrated = new StateCell<VideoCalibrationStatus>(default, null, "Capture.CalibrationStatus");

  /// <summary>
  /// This RGB24 frame buffer is handed back to callers and reallocated only when width*height*3
  /// changes, so an array returned earlier is overwritten by the next frame.
  /// </summary>
  private byte[] _outputBuffer = Array.Empty<byte>();

  /// <summary>
  /// These hold the row-major 3x3 intrinsics and up to 16 distortion values in the flat layout the
  /// native calls read. SetSource and ApplyCalibration copy new values in here before calling
  /// native code, so a distortion longer than 16 would overrun.
  /// </summary>
  readonly double[] _projectionMatrix = new double[3 * 3];
  readonly double[] _poseMatrix = new double[4 * 4];
  /// <summary>
  /// These are native tracker outputs for 42 landmarks, with 2 and 3 doubles per landmark, matching
  /// the stride of the read loops in GetLatestFrameRgb.
  /// </summary>
  readonly double[] _keypointsBuffer = new double[42 * 2];
  readonly double[] _keypointsConfidenceBuffer = new double[42 * 3];

  /// <summary>
  /// At most 64 devices are reported. The spans returned by GetWebcamProfiles and GetMicrophones
  /// view these arrays directly, so their contents change on the next call.
  /// </summary>
  readonly WebcamProfileList[] _cameraBuffer = new WebcamProfileList[64];
  readonly MicrophoneInfo[] _microphoneBuffer = new MicrophoneInfo[64];

  private readonly PuppetRig _rig = new PuppetRig();

  private FullHumanPose _fullCapturePose;

  private readonly LandmarkOneEuroFilter[] _cameraSmoothingFilters;

  private readonly StateCell<bool> _shouldRecord = new StateCell<bool>(false, null, "Capture.ShouldRecord");

  private readonly StateCell<bool> _recording = new StateCell<bool>(false, null, "Capture.Recording");

  private readonly StateCell<int> _countdown = new StateCell<int>(-1, null, "Project.Countdown");

  private readonly StateCell<bool> _upperBodyMode = new StateCell<bool>(false, null, "Capture.UpperBodyMode");

  private readonly LiveBodyTracker _bodyTracker = new LiveBodyTracker();
  private readonly Reaction _visualizationReaction;
  private readonly HumanPoseSnapshot _poseSnapshot = new HumanPoseSnapshot();

  /// <summary>
  /// The sequential layout mirrors the native device record: two 1024-byte fields, a fixed block of
  /// 256 formats, and count, the number of leading formats that are valid.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct WebcamProfileList {
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
    public byte[] names1024A;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
    public byte[] keyBytes;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public WebcamProfile[] profiles;
    public int count;

    /// <summary>
    /// Picks the format whose pixel area is closest to 1280×720 (921,600 pixels). For example, a
    /// 1920×1080 format differs by 1,152,000 and loses to an exact 1280×720 format, which differs
    /// by 0.
    /// </summary>
    public WebcamProfile GetBestProfile() {
      WebcamProfile? best = null;

      for(int i = 0; i < count; i++) {
        WebcamProfile current = this.profiles[i];

        if(best == null) {
          best = current;
          continue;
        }

        // The long cast makes the area a long, so large dimensions cannot wrap as a uint product
        // and the difference can be negative before Math.Abs.
        var diffCurrent = Math.Abs((long) current.Width * current.Height - 1280 * 720);
        var diffBest = Math.Abs((long) best.Value.Width * best.Value.Height - 1280 * 720);

        // On equal distance, the later format wins only when its frame rate is more than 0.5 fps
        // higher. Given two 1280×720 formats at 30 and 60 fps, the 60 fps one is kept.
        if(diffCurrent < diffBest || (diffCurrent == diffBest && current.IsBetterThan(best.Value))) {
          best = current;
        }
      }

      // Only reached when count is zero or negative, so the loop never ran.
      if(!best.HasValue) {
        throw new Exception("Unable to find a supported webcam profile");
      }

      return best.Value;
    }

    public string ToDescriptionString() {
      var builder = new System.Text.StringBuilder();
      for(int i = 0; i < this.count; i++) {
        builder.Append("\n  ").Append(profiles[i].Describe());
      }
      return builder.ToString();
    }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct WebcamProfile {
    public uint Width;
    public uint Height;
    public long timePerFrame100ns;
    public int pixelFormat;
    public int codecId;

    public override string ToString() {
      return $"width: {this.Width}, height: {this.Height}, time_per_frame_100ns: {this.timePerFrame100ns}, pixel_format: {this.pixelFormat}, codec_id: {this.codecId}";
    }

    /// <summary>
    /// timePerFrame100ns is in 100-nanosecond units, so 333,333 gives 1e7/333,333 ≈ 30 fps. A zero
    /// or negative interval reports 0 instead of dividing.
    /// </summary>
    public double FramesPerSecond {
      get {
        if(this.timePerFrame100ns <= 0) {
          return 0;
        }
        return 1e7 / this.timePerFrame100ns;
      }
    }

    /// <summary>
    /// Because of the 0.5 margin, near-equal rates such as 30 and 30.3 do not count as better, so
    /// GetBestProfile keeps the earlier-listed format.
    /// </summary>
    public bool IsBetterThan(WebcamProfile other) {
      return this.FramesPerSecond > other.FramesPerSecond + 0.5;
    }

    /// <summary>
    /// Labels codec ids 7 and 13 with the texts shown and falls back to the raw id for any other
    /// value; the frame rate is rounded to whole numbers by F0.
    /// </summary>
    public string Describe() {
      var type = this.codecId == 7
        ? "MJPEG (compressed)"
        : this.codecId == 13
          ? $"uncompressed (pixel format {this.pixelFormat})"
          : $"codec {this.codecId}"
        ;
      return $"{this.Width} x {this.Height}, {this.FramesPerSecond:F0} pictures per second, {type}";
    }
  }

  [StructLayout(LayoutKind.Sequential)]
  public struct MicrophoneInfo {
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
    public byte[] deviceNameBytes;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
    public byte[] deviceIdBytes;
  }

  /// <summary>
  /// The constructor passes zero for both handles and fills the two pointers with the pinned
  /// projection and pose arrays.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  private struct NativeCaptureConfig {
    public nint sourceHandle;
    public nint auxHandle;
    public nint matrixPointer;
    public nint distortionPointer;
  }

  /// <summary>
  /// Allocates the native block first, because cap_create builds the capture inside it. The
  /// texture, the reaction and the 42 smoothing filters are created only after native creation has
  /// succeeded.
  /// </summary>
  public CameraCapture() {
    this._capture = Marshal.AllocCoTaskMem((int) cap_sizeof());

    // Starts with intrinsics derived from a 1920×1080 frame and default distortion. SetSource
    // replaces these with values from the chosen format or the stored calibration.
    var cameraMatrix = Matrix3x4.FromFrameSize(1920, 1080);
    var distortion = CameraExtrinsics.Default;
    for(int y = 0; y < 3; y++) {
      for(int x = 0; x < 3; x++) {
        this._projectionMatrix[y * 3 + x] = cameraMatrix[y, x];
      }
    }
    for(int i = 0; i < distortion.Length; i++) {
      this._poseMatrix[i] = distortion[i];
    }
    this.CameraMatrix = cameraMatrix;
    this.Distortion = distortion;

    // The arrays are pinned only for the duration of the cap_create call; the pointers in config
    // are not valid outside these fixed blocks.
    fixed(double* fixedProjectionMatrix = this._projectionMatrix) {
      fixed(double* fixedPoseMatrix = this._poseMatrix) {
        NativeCaptureConfig config = new NativeCaptureConfig {
          sourceHandle = IntPtr.Zero,
          auxHandle = IntPtr.Zero,
          matrixPointer = (nint) fixedProjectionMatrix,
          distortionPointer = (nint) fixedPoseMatrix
        };

        if(cap_create(NativeRuntime.ErrorRead.header, this._capture, ref config)) {
          throw NativeRuntime.ErrorRead.takeException();
        }
      }
    }

    // The initial 1280×720 size is a placeholder; ProcessFrame reinitializes the texture whenever
    // the frame size differs.
    this.TargetTexture = new Texture2D(1280, 720, TextureFormat.RGB24, false) {
      name = "CaptureTarget",
    };

    // Wraps updateTrackingVisualization in a Reaction, which Dispose disposes later.
    this._visualizationReaction = new Reaction(this.updateTrackingVisualization, null, null);

    this._cameraSmoothingFilters = new LandmarkOneEuroFilter[42];
    for(int i = 0; i < this._cameraSmoothingFilters.Length; i++) {
      // All 42 filters share the same settings, and ProcessFrame indexes them by landmark.
      this._cameraSmoothingFilters[i] = new LandmarkOneEuroFilter(30f, 0.9f, 0.6f, 1f);
    }
  }

  /// <summary>
  /// Asks the native side to fill the shared camera buffer and returns a span over the first count
  /// entries. The span aliases _cameraBuffer and is overwritten by the next call.
  /// </summary>
  public Span<WebcamProfileList> GetWebcamProfiles() {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_webcams(NativeRuntime.ErrorRead.header, this._capture, this._cameraBuffer, this._cameraBuffer.Length, out int count)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    return new Span<WebcamProfileList>(this._cameraBuffer, 0, count);
  }

  /// <summary>
  /// Works like GetWebcamProfiles, but over the shared microphone buffer.
  /// </summary>
  public Span<MicrophoneInfo> GetMicrophones() {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_microphones(NativeRuntime.ErrorRead.header, this._capture, this._microphoneBuffer, this._microphoneBuffer.Length, out int count)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    return new Span<MicrophoneInfo>(this._microphoneBuffer, 0, count);
  }

  public void ClearSource() {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_clear_source(NativeRuntime.ErrorRead.header, this._capture)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    this.IsRecordingActive = false;
  }

  /// <summary>
  /// With a camera, selects its best format, decides the intrinsics, and opens the webcam with or
  /// without a microphone. With a null camera, clears the source instead. IsRecordingActive ends up
  /// true only after a webcam source is set.
  /// </summary>
  public void SetSource(WebcamProfileList? camera, MicrophoneInfo? microphone) {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(camera.HasValue) {
      var selectedCamera = camera.Value;
      // Switching to a different camera, or having no stored camera key, drops the calibration, so
      // the matrices below are rebuilt from the format size.
      if(this._calibrationId == null || !this._calibrationId.SequenceEqual(selectedCamera.keyBytes)) {
        this.ResetCalibration();
      }
      var format = selectedCamera.GetBestProfile();
      Debug.Log($"Webcam format in use: {format.Describe()}. Formats the webcam offers:{selectedCamera.ToDescriptionString()}");
      // While not calibrated, intrinsics come from the chosen format size, for example 1280×720.
      // Otherwise the calibrated CameraMatrix and Distortion are reused unchanged.
      var cameraMatrix =
        this.CalibrationStatus == VideoCalibrationStatus.NotCalibrated
          ? Matrix3x4.FromFrameSize(format.Width, format.Height)
          : this.CameraMatrix;
      var distortion =
        this.CalibrationStatus == VideoCalibrationStatus.NotCalibrated
          ? CameraExtrinsics.Default
          : this.Distortion;
      for(int i = 0; i < 3; i++) {
        for(int j = 0; j < 3; j++) {
          this._projectionMatrix[i * 3 + j] = cameraMatrix[i, j];
        }
      }
      for(int i = 0; i < distortion.Length; i++) {
        this._poseMatrix[i] = distortion[i];
      }
      this.CameraMatrix = cameraMatrix;
      this.Distortion = distortion;

      bool failed;
      if(microphone.HasValue) {
        var selectedMicrophone = microphone.Value;
        failed = cap_set_source_webcam(NativeRuntime.ErrorRead.header, this._capture, ref selectedCamera, ref format, ref selectedMicrophone, this._projectionMatrix, this._poseMatrix);
      } else {
        // Without a microphone, the IntPtr overload passes a zero pointer in place of a
        // MicrophoneInfo.
        failed = cap_set_source_webcam(NativeRuntime.ErrorRead.header, this._capture, ref selectedCamera, ref format, IntPtr.Zero, this._projectionMatrix, this._poseMatrix);
      }

      if(failed) {
        throw NativeRuntime.ErrorRead.takeException();
      }

      this.IsRecordingActive = true;
      return;
    }

    // A null camera falls through to the same clearing as ClearSource.
    if(cap_clear_source(NativeRuntime.ErrorRead.header, this._capture)) {
      throw NativeRuntime.ErrorRead.takeException();
    }
    this.IsRecordingActive = false;
  }

  public void StartRecording() {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_recording_start(NativeRuntime.ErrorRead.header, this._capture)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    // ShouldRecord is set only after the native start succeeds; a failure throws with the flag
    // unchanged.
    this.ShouldRecord = true;
  }

  /// <summary>
  /// Stops the native recording and, when it yields a file path, starts a cancellable background
  /// task with progress that runs SaveVideo.
  /// </summary>
  public void SaveRecording(CurrentProject project) {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    IntPtr output;
    if(cap_recording_stop(NativeRuntime.ErrorRead.header, this._capture, out output)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    this.ShouldRecord = false;
    // The native side returns the path as a UTF-8 C string. A null pointer gives a null string,
    // which is reported to the user and stops here, with no task started.
    var path = Marshal.PtrToStringUTF8(output);

    if(path == null) {
      UI.Notification("No video produced.");
      return;
    }

    var cancellation = new CancellationTokenSource();
    var progress = new Progress<float>();
    project.Layout.StartTask(new CoroutineRunner2(SaveVideo(project, path, progress, cancellation.Token), "Saving video...", progress, cancellation, false));
  }

  /// <summary>
  /// Returns the native is_full flag as is. ProcessFrame stores it in IsRecording, and SaveVideo
  /// keeps waiting while it is true.
  /// </summary>
  public bool PollRecordingComplete() {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_recording(NativeRuntime.ErrorRead.header, this._capture, out bool full)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    return full;
  }

  /// <summary>
  /// Reads the current frame size, fills the reusable RGB24 buffer, and returns a pose either from
  /// the native tracker or from the managed LiveBodyTracker. A zero width or height returns the old
  /// buffer and no pose, without touching native frame data.
  /// </summary>
  public unsafe (int width, int height, byte[] bytes, (Skeleton img, Skeleton cropped)? pose) GetLatestFrameRgb() {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_width(NativeRuntime.ErrorRead.header, this._capture, out int width)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    if(cap_height(NativeRuntime.ErrorRead.header, this._capture, out int height)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    if(width == 0 || height == 0) {
      return (width, height, this._outputBuffer, null);
    }

    // Each pixel takes 3 bytes, so a 1280×720 frame needs 2,764,800 bytes. The buffer is replaced
    // only when that size changes.
    if(this._outputBuffer.Length != width * height * 3) {
      this._outputBuffer = new byte[width * height * 3];
    }
    bool gotFrame;
    fixed(double* keypoints = this._keypointsBuffer)
    fixed(double* confidence = this._keypointsConfidenceBuffer)
    fixed(byte* bytes = this._outputBuffer) {
      if(cap_get_latest_frame_rgb24(NativeRuntime.ErrorRead.header, this._capture, bytes, this._outputBuffer.Length, out gotFrame, keypoints, confidence)) {
        throw NativeRuntime.ErrorRead.takeException();
      }
    }

    // When the native side supplied keypoints, the first skeleton takes 2D points at stride 2 with
    // z = 0, and the second takes 3D points at stride 3. Every landmark gets visibility 1.
    if(gotFrame) {
      var outputPose = default(Skeleton);
      for(int i = 0; i < 42; i++) {
        outputPose[i] = new Landmark {
          Position = new Vector3(
            (float) this._keypointsBuffer[i * 2],
            (float) this._keypointsBuffer[i * 2 + 1],
            0f
          ),
          Visibility = 1f,
        };
      }
      var outputPoseCropped = default(Skeleton);
      for(int i = 0; i < 42; i++) {
        outputPoseCropped[i] = new Landmark {
          Position = new Vector3(
            (float) this._keypointsConfidenceBuffer[i * 3],
            (float) this._keypointsConfidenceBuffer[i * 3 + 1],
            (float) this._keypointsConfidenceBuffer[i * 3 + 2]
          ),
          Visibility = 1f,
        };
      }
      // The second skeleton passes through NegationHelper.InvertAll before it is returned as the
      // cropped pose.
      return (width, height, this._outputBuffer, (outputPose, NegationHelper.InvertAll(outputPoseCropped)));
    }

    // These fallbacks apply when calibration has been reset: a matrix whose Cell00 is not positive
    // is replaced by one derived from the frame size, and distortion that fails IsValid is
    // replaced by the default.
    var cameraMatrix = this.CameraMatrix.Cell00 > 0 ? this.CameraMatrix : Matrix3x4.FromFrameSize(width, height);
    var distortion = this.Distortion.IsValid() ? this.Distortion : CameraExtrinsics.Default;
    // The frame goes to the managed tracker only when PerformanceMonitor.RecordCameraFrame returns
    // true.
    if(PerformanceMonitor.RecordCameraFrame(this._outputBuffer, width * height * 3)) {
      this._bodyTracker.SubmitFrame(width, height, this._outputBuffer, cameraMatrix, distortion);
    }

    // LatestPose is whatever the tracker last produced, which may belong to an earlier frame than
    // the returned pixels.
    return (width, height, this._outputBuffer, this._bodyTracker.LatestPose);
  }

  public int GetWidth() {
    if(cap_width(NativeRuntime.ErrorRead.header, this._capture, out int width)) {
      throw NativeRuntime.ErrorRead.takeException();
    }
    return width;
  }

  public int GetHeight() {
    if(cap_height(NativeRuntime.ErrorRead.header, this._capture, out int height)) {
      throw NativeRuntime.ErrorRead.takeException();
    }
    return height;
  }

  /// <summary>
  /// Per-frame driver. It refreshes IsRecording, copies the latest frame into TargetTexture while
  /// timing the read and the upload, then smooths the cropped skeleton and applies it to the rig
  /// and the visualizer. A null brilemex still updates the texture but skips all pose work.
  /// </summary>
  public void ProcessFrame(Brilemex brilemex) {
    this.IsRecording = this.PollRecordingComplete();
    var readTimer = Stopwatch.StartNew();
    var (width, height, bytes, pose) = this.GetLatestFrameRgb();
    var readTime = readTimer.Elapsed.TotalMilliseconds;
    if(width == 0 || height == 0) {
      return;
    }

    var sw = Stopwatch.StartNew();
    // Reinitialize runs only on a size change, so SetPixelData always receives a buffer of exactly
    // width*height*3 bytes for an RGB24 texture.
    if(this.TargetTexture.width != width || this.TargetTexture.height != height) {
      this.TargetTexture.Reinitialize(width, height, TextureFormat.RGB24, false);
    }
    this.TargetTexture.SetPixelData(bytes, 0, 0);
    this.TargetTexture.Apply();
    PerformanceMonitor.RecordScreenUpdate(readTime, sw.Elapsed.TotalMilliseconds, Time.unscaledDeltaTime);
    PerformanceMonitor.LogAndReset();

    if(pose.HasValue) {
      var skeleton = pose.Value.cropped;
      if(brilemex != null) {
        // Each landmark is filtered with the estimated body scale and unscaled time, so smoothing
        // is independent of Time.timeScale.
        if((bool) Settings.SmoothBody) {
          var bodyScale = BodyProportionFilter.EstimateBodyScale(skeleton);
          // One filter per landmark index, created for 42 entries, so skeleton.Count must not
          // exceed 42.
          for(int i = 0; i < skeleton.Count; i++) {
            skeleton[i] = this._cameraSmoothingFilters[i].Filter(skeleton[i], bodyScale, Time.unscaledTime);
          }
        }

        // The order matters here: snapshot the default pose, apply the tracked skeleton, capture
        // only the upper-body bones (without hips), reset to default, then apply the snapshot. The
        // result is the default pose with the tracked upper-body bones on top.
        if(this.UpperBodyMode) {
          this._rig.ApplyTargets(Skeleton.Default);
          this._poseSnapshot.CaptureFromAnimator(this._rig.RigAnimator);
          this._rig.ApplyTargets(skeleton);
          this._poseSnapshot.CaptureBones(this._rig.RigAnimator, BoneGroups.UpperBodyNoHips);
          this._rig.ApplyTargets(Skeleton.Default);
          this._poseSnapshot.ApplyToAnimator(this._rig.RigAnimator);
        } else {
          this._rig.ApplyTargets(skeleton);
        }

        // The rig's current pose is read into the reused _fullCapturePose before it is handed to
        // the visualizer.
        this._rig.ReadPose(ref this._fullCapturePose);
        brilemex.PoseVisualizer.ApplyFullPose(this._fullCapturePose);
      }
    }
  }

  /// <summary>
  /// Pushes the new intrinsics and distortion to the native side first. Only after that succeeds
  /// does it store them, together with the calibration's camera key and status, so a failed call
  /// leaves the managed calibration as it was.
  /// </summary>
  public void ApplyCalibration(VideoCalibrationStatus status, Matrix3x4 camera, CameraExtrinsics distortion, byte[] calibrationId) {
    if(this.disposed) {
      throw new ObjectDisposedException("Aldatia");
    }

    for(int i = 0; i < 3; i++) {
      for(int j = 0; j < 3; j++) {
        this._projectionMatrix[i * 3 + j] = camera[i, j];
      }
    }
    for (int i = 0; i < distortion.Length; i++) {
      this._poseMatrix[i] = distortion[i];
    }

    if(cap_set_camera_parameters(NativeRuntime.ErrorRead.header, this._capture, this._projectionMatrix, this._poseMatrix)) {
      throw NativeRuntime.ErrorRead.takeException();
    }

    this.CameraMatrix = camera;
    this.Distortion = distortion;
    this._calibrationId = calibrationId;
    this.CalibrationStatus = status;
  }

  //This sets all camera calibration information back to defaults.
  public void ResetCalibration() {
    // Only managed state changes here. The next SetSource sees NotCalibrated and rebuilds the
    // native parameters from the chosen format size.
    this.CalibrationStatus = VideoCalibrationStatus.NotCalibrated;
    this.CameraMatrix = default;
    this.Distortion = default;
    this._calibrationId = null;
  }

  private void setUpperBodyMode(bool upperBodyMode) {
    if(this.disposed) {
      throw new ObjectDisposedException("Capture");
    }

    if(cap_set_upper_body_mode(NativeRuntime.ErrorRead.header, this._capture, upperBodyMode)) {
      throw NativeRuntime.ErrorRead.takeException();
    }
  }

  /// <summary>
  /// The disposed flag makes this run once, so Dispose followed by the finalizer, or a second
  /// Dispose, never frees the block twice. A failed native destroy is logged rather than thrown.
  /// </summary>
  void disposeInternal() {
    if(this.disposed) {
      return;
    }

    if(cap_destroy(NativeRuntime.ErrorRead.header, this._capture)) {
      Debug.LogException(NativeRuntime.ErrorRead.takeException());
    }
    // The block is freed even when cap_destroy reported an error.
    Marshal.FreeCoTaskMem(this._capture);
    this.disposed = true;
  }

  /// <summary>
  /// Releases the native capture, the body tracker and the reaction, then destroys the texture.
  /// SuppressFinalize runs last, so a throw before it leaves the finalizer to call disposeInternal.
  /// </summary>
  public void Dispose() {
    this.disposeInternal();
    this._bodyTracker.Dispose();
    this._visualizationReaction.Dispose();

    try {
      if(this.TargetTexture != null) {
        // Object.Destroy is used in play mode; outside it, only DestroyImmediate works. A
        // UnityException from either is swallowed so SuppressFinalize still runs.
        if(Application.isPlaying) {
          UnityEngine.Object.Destroy(this.TargetTexture);
        } else {
          UnityEngine.Object.DestroyImmediate(this.TargetTexture);
        }
      }
    } catch(UnityException) {

    }

    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Managed objects such as the texture and the tracker are not touched here; only the native
  /// object and its block are released.
  /// </summary>
  ~CameraCapture() {
    this.disposeInternal();
  }

  void updateTrackingVisualization() {
    this.TrackingVisualization = (bool) Settings.EnableRealtimeDebugVisualization;
  }

  /// <summary>
  /// Runs as a coroutine. It waits on the native recording state, probes the file, converts it with
  /// progress and cancellation, adds the result as a take, and deletes the original file. Async
  /// work is awaited by yielding each frame until the task completes.
  /// </summary>
  internal static IEnumerator SaveVideo(CurrentProject project, string path, IProgress<float> progress, CancellationToken cancellation) {
    var timer = Stopwatch.StartNew();
    var wait = new WaitForSecondsRealtime(0.1f);
    // Polls every 0.1 s of real time while the native flag stays true, and throws a
    // TimeoutException once more than one minute has passed.
    while(project.Overlay.PollRecordingComplete()) {
      if(timer.Elapsed.TotalMinutes > 1) {
        throw new TimeoutException("Failed to save recording.");
      }
      yield return wait;
    }
    project.Overlay.IsRecording = false;

    var probe = VideoReader.ProbeVideoAsync(path, cancellation);
    while(!probe.IsCompleted) {
      yield return null;
    }
    // Width, height and frame rate come from the original file, while the frame count is taken
    // again from the converted output below.
    var (width, height, frameRate, frameCount) = probe.Result;

    var conversion = FfmpegTools.ConvertVideoAsync(path, null, frameCount, progress, cancellation, frameRate);
    while(!conversion.IsCompleted) {
      yield return null;
    }

    var convertedProbe = VideoReader.ProbeVideoAsync(conversion.Result, cancellation);
    while(!convertedProbe.IsCompleted) {
      yield return null;
    }
    frameCount = convertedProbe.Result.Item4;

    // The take is attached to the selected Brilemex, or to the project's first one when none is
    // selected; with an empty list, FirstOrDefault passes null.
    var take = project.ProjectData.AddTake(
      conversion.Result,
      width,
      height,
      new Timebase(frameRate),
      frameCount,
      project.ProjectData.SelectedBrilemex ?? project.ProjectData.Brilemexs.FirstOrDefault()
    );
    // Calibration is copied into the take only when the capture is calibrated; otherwise the take
    // keeps the video defaults.
    if(project.Overlay.CalibrationStatus != VideoCalibrationStatus.NotCalibrated) {
      take.AnimationBundle.Video.CalibrationStatus = project.Overlay.CalibrationStatus;
      take.AnimationBundle.Video.Intrinsics = project.Overlay.CameraMatrix;
      take.AnimationBundle.Video.Extrinsics = project.Overlay.Distortion;
    }
    project.ProjectData.SelectedTake = take;
    // Only the original recording is deleted; the converted file referenced by the take stays.
    File.Delete(path);
  }
}

}
