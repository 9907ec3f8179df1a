/*
 * Receives raw RGB24 frames for one device from a DroidcamReceiver, keeps the newest frame in a
 * buffer guarded by a lock, and exposes it as a copy, as a Unity texture, and as raw bytes
 * appended to an output stream. Frame data enters the buffer only through the receiver's
 * FrameReceived handler, while GetData, UpdateTexture and stream writing read it under the same
 * lock. Changing the format disposes the receiver and creates a new one at the matching stream
 * resolution, then resizes the buffer and texture from it. The enabled flag and extrinsics are
 * persisted in PlayerPrefs under keys containing the device identifier.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    public sealed class CameraRecorder : IDisposable, ICameraSource
    {
        private readonly DeviceList.DeviceInfo _device;
        private bool _isRunning;
        private CameraExtrinsics _extrinsics;
        /// <summary>
        /// Output array handed back by GetData; it is reused, so each call overwrites the array
        /// returned by the previous one.
        /// </summary>
        private byte[] _data;
        private bool _isEnabled;
        private bool _writingInProgress;
        /// <summary>
        /// Resolution last applied by SetNewFormat, compared there so that asking for the current
        /// width does not restart the receiver.
        /// </summary>
        private DroidCamNative.StreamResolution _previousFormat;
        /// <summary>
        /// Latest frame in tightly packed RGB24, always Width * Height * 3 bytes for the current
        /// receiver; read and written only under _lock.
        /// </summary>
        [NotNull] private byte[] _arrayWithDataForFile;
        private DateTimeOffset _timestamp;
        [NotNull] private DroidcamReceiver _receiver;
        /// <summary>
        /// True while frames should be appended to _outputStream; set by SetOutputStream and
        /// cleared by FlushStream or by a failed write.
        /// </summary>
        private bool _isDirty;
        private System.IO.Stream? _outputStream;
        private (int, int)? _previousResolution;
        private readonly IReadOnlyList<(int, int, double, double)> _supportedResolutions;
        private Texture2D _texture;
        private readonly object _lock = new object();
        private readonly UnityEvent _externallyVisibleState = new UnityEvent();
        private double _fps = 30;

        public CameraRecorder
        (
            [NotNull] DroidcamReceiver receiver,
            DeviceList.DeviceInfo device
        )
        {
            _receiver = receiver;
            _device = device;
            receiver.FrameReceived.AddListener(OnDataReceived);
            // Sized from the receiver's current resolution at three bytes per pixel, e.g. 640 x
            // 480 x 3 = 921600 bytes for Auto.
            _arrayWithDataForFile = new byte[Width * Height * 3];
            Texture2 = new Texture2D(Width, Height, TextureFormat.RGB24, false);
            // One entry per width that SetNewFormat maps to a stream resolution, each at a fixed
            // 30 fps.
            _supportedResolutions = new List<(int, int, double, double)>
            {
                (640, 480, 30d, 30d),
                (960, 720, 30d, 30d),
                (1280, 720, 30d, 30d),
                (1920, 1080, 30d, 30d)
            };
        }

        public UnityEvent FormatChanged => _externallyVisibleState;

        public IReadOnlyList<(int width, int heigth, double minFramerate, double maxFrameRate)>
            SupportedFormats
            => _supportedResolutions;

        public string DeviceName => _device.DisplayName;
        public string DeviceId => _device.Identifier;

        public CameraExtrinsics Extrinsics2
        {
            get => _extrinsics;
            set
            {
                _extrinsics = value;
                SavedExtrinsics = value;
                FormatChanged.Invoke();
            }
        }

        public double FrameRate
        {
            get => _fps;
            set => _fps = value;
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                WasPreviouslyEnabled2 = value;
            }
        }


        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                // Stopping is always forwarded, but starting only happens on a false-to-true
                // change, so setting true twice does not activate the device again.
                if (!value)
                    StopProcess();
                else if (!_isRunning)
                    StartProcess();
                
                _isRunning = value;
            }
        }

        public CameraExtrinsics? SavedExtrinsics
        {
            get
            {
                // Returns null whenever the stored text does not parse; the setter stores the
                // value's string form, which TryParse must accept.
                if (!CameraExtrinsics.TryParse(
                    PlayerPrefs.GetString($"CameraToRecord/{DeviceId}/PreviousExtrinsics"),
                    out var result))
                    return null;
                return result;
            }

            private set
                => PlayerPrefs.SetString($"CameraToRecord/{DeviceId}/PreviousExtrinsics", $"{value}");
        }

        public (int width, int height)? CustomResolution
        {
            get => _previousResolution;
            set
            {
                _previousResolution = value;

                // Only a non-null value changes the format, and only its width matters to
                // SetNewFormat; FormatChanged is raised in both cases.
                if (value != null)
                {
                    var (width, height) = value.Value;
                    SetNewFormat((width, height, 30, 30));
                }

                FormatChanged.Invoke();
            }
        }

        [NotNull]
        public Texture2D Texture2
        {
            get => _texture;
            private set => _texture = value;
        }

        public bool WasPreviouslyEnabled2
        {
            // Stored as 1 or 0; any nonzero stored value reads as enabled.
            get => PlayerPrefs.GetInt($"CameraToRecord/{DeviceId}/WasPreviouslyEnabled") != 0;
            private set => PlayerPrefs.SetInt($"CameraToRecord/{DeviceId}/WasPreviouslyEnabled",
                value ? 1 : 0);
        }

        private int Height
        {
            get
            {
                // Together with Width this maps Auto, Low, Medium and High to 640x480, 960x720,
                // 1280x720 and 1920x1080.
                return _receiver.Resolution switch
                {
                    DroidCamNative.StreamResolution.Auto => 480,
                    DroidCamNative.StreamResolution.Low => 720,
                    DroidCamNative.StreamResolution.Medium => 720,
                    DroidCamNative.StreamResolution.High => 1080,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
        }

        private int Width
        {
            get
            {
                return _receiver.Resolution switch
                {
                    DroidCamNative.StreamResolution.Auto => 640,
                    DroidCamNative.StreamResolution.Low => 960,
                    DroidCamNative.StreamResolution.Medium => 1280,
                    DroidCamNative.StreamResolution.High => 1920,
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
        }

        public void Dispose() => _receiver.Dispose();

        /// <summary>
        /// Retrieves the latest received data.
        /// </summary>
        public (byte[] data, DateTimeOffset timestamp) GetData()
        {
            // Reallocated only when the resolution has changed, so repeated calls at one
            // resolution reuse the same array.
            if (_data == null || _data.Length != Width * Height * 3)
                _data = new byte[Width * Height * 3];

            lock (_lock)
            {
                // Copying under the lock keeps a frame arriving mid-copy from mixing two frames in
                // the result.
                Array.Copy(_arrayWithDataForFile, _data, _arrayWithDataForFile.Length);
                return (_data, _timestamp);
            }
        }

        public void SetNewFormat(
            (int width, int height, double fps, double minFps) desiredFormat)
        {
            var wasSet = false;
            // Selection uses the width alone: a request for (1280, 720) while the last format was
            // Auto restarts at Medium, while a width that is not listed, or one equal to the
            // current format, leaves everything unchanged.
            if (desiredFormat.width == 640 && _previousFormat != DroidCamNative.StreamResolution.Auto)
            {
                wasSet = true;
                RestartWithResolution(DroidCamNative.StreamResolution.Auto);
            }
            else if (desiredFormat.width == 960 && _previousFormat != DroidCamNative.StreamResolution.Low)
            {
                wasSet = true;
                RestartWithResolution(DroidCamNative.StreamResolution.Low);
            }
            else if (desiredFormat.width == 1280 && _previousFormat != DroidCamNative.StreamResolution.Medium)
            {
                wasSet = true;
                RestartWithResolution(DroidCamNative.StreamResolution.Medium);
            }
            else if (desiredFormat.width == 1920 && _previousFormat != DroidCamNative.StreamResolution.High)
            {
                wasSet = true;
                RestartWithResolution(DroidCamNative.StreamResolution.High);
            }

            if (!wasSet) return;

            // Read back from the receiver rather than the requested value, so later comparisons
            // reflect what was actually created.
            _previousFormat = _receiver.Resolution;
            UpdateTexture();
        }

        public void SetReceiver([NotNull] DroidcamReceiver aReceiver)
        {
            // The handler is moved to the new receiver before the buffer is resized, so frames
            // from the old receiver no longer reach this instance.
            _receiver.FrameReceived.RemoveListener(OnDataReceived);
            _receiver = aReceiver;
            _receiver.FrameReceived.AddListener(OnDataReceived);
            // Resized under the lock so the frame handler and readers never see a buffer of the
            // wrong size for the new Width and Height.
            lock (_lock)
                _arrayWithDataForFile = new byte[Width * Height * 3];

            Texture2.Reinitialize(Width, Height);
        }

        public void StartProcess()
        {
            // Marks writing in progress, which lets UpdateTexture start loading frames.
            _receiver.Activate(_device);
            _writingInProgress = true;
        }

        /// <summary>
        /// Starts writing the received frames to the given stream.
        /// </summary>
        /// <param name="file">The stream to write to.</param>
        public void SetOutputStream(System.IO.Stream file)
        {
            lock (_lock)
            {
                _outputStream = file;
                _isDirty = true;
            }
        }

        public void StopProcess()
        {
            _receiver.Stop();
            _writingInProgress = false;
        }


        /// <summary>
        /// Stops writing the data to the stream and flushes it.
        /// </summary>
        public void FlushStream()
        {
            // Clearing the flag first stops frame handling from writing further frames; requires
            // SetOutputStream to have been called.
            lock (_lock)
            {
                _isDirty = false;
                _outputStream!.Flush();
            }
        }

        /// <summary>
        /// Loads the latest received frame into the texture.
        /// </summary>
        public void UpdateTexture()
        {
            // Before StartProcess, or after StopProcess, the texture keeps its last contents.
            if (!_writingInProgress) return;


            // The raw load happens under the lock so the texture gets a whole frame; Apply, which
            // uploads to the GPU, is left outside it.
            lock (_lock)
            {
                Texture2.LoadRawTextureData(_arrayWithDataForFile);
            }

            Texture2.Apply();
        }

        private void OnDataReceived(
            [NotNull] DroidcamReceiver.FrameInfo frame)
        {
            lock (_lock)
            {
                // Frames whose stride is not three bytes per pixel of this recorder's width are
                // rejected rather than copied.
                if (frame.Stride != Width * 3)
                    throw new NotSupportedException();

                // Copies exactly one frame of Width * Height * 3 bytes from the native pointer,
                // relying on the stride check above.
                Marshal.Copy(frame.FramePointer,
                    _arrayWithDataForFile, 0, Width * Height * 3);


                _timestamp = DateTimeOffset.FromUnixTimeMilliseconds((long)frame.Timestamp);

                if (_timestamp == DateTimeOffset.FromUnixTimeMilliseconds(-62135596800000L) || _timestamp == default)
                    Debug.LogError("Timestamp is zero.");

                // The raw frame bytes are appended with no header, so a file holds consecutive
                // frames of fixed size for the resolution in effect.
                if (_isDirty)
                {
                    try
                    {
                        _outputStream!.Write(_arrayWithDataForFile, 0, _arrayWithDataForFile.Length);
                    }
                    catch (Exception e)
                    {
                        UI.Notification($"Error occured:\n{e}");
                        Debug.LogException(e);
                        // After a failed write no more frames are written until SetOutputStream is
                        // called again.
                        _isDirty = false;
                    }
                }
            }
        }

        private void RestartWithResolution(DroidCamNative.StreamResolution resolution)
        {
            // The old receiver is disposed before the new one is created and wired through
            // SetReceiver, which resizes the buffer and texture; StartProcess comes last so the
            // device is activated only once the buffer has the new size.
            _receiver.Dispose();

            DroidcamReceiver newReceiver =
                new DroidcamReceiver(resolution, DroidCamNative.AudioMode.Off, true);

            newReceiver.GetDeviceList();
            SetReceiver(newReceiver);
            StartProcess();
        }
    }
}
