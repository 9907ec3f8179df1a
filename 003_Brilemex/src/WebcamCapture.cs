/*
 * Runs ffmpeg as a child process that captures a DirectShow video device and streams raw RGB24
 * frames to its standard output, and turns that stream into frames Unity can use. A background
 * thread reads fixed-size frames of width × height × 3 bytes and publishes each complete one, with
 * the time it arrived, into a shared snapshot under _frameLock. On the caller's side, UploadFrame
 * loads the snapshot into the texture and CopyLatestFrame hands out a copy. StartCapture launches
 * the process and thread, StopCapture tears them down, and Reconfigure changes the resolution by
 * stopping, resizing the buffers and restarting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using JetBrains.Annotations;
using UnityEngine;
using System.Threading;

namespace Brilemex
{
    public sealed class WebcamCapture
    {
        private readonly string _machineName;
        private double _fps;
        /// <summary>
        /// Output buffer for CopyLatestFrame, reused between calls.
        /// </summary>
        private byte[] _frame;
        private int _height;
        [CanBeNull]
        private Process _process;
        /// <summary>
        /// Latest complete frame; the capture thread writes it and UploadFrame and CopyLatestFrame
        /// read it, each through _frameLock.
        /// </summary>
        private byte[] _frameSnapshot;
        /// <summary>
        /// Local time at which the snapshot's frame finished reading from ffmpeg, not the moment
        /// the camera captured it.
        /// </summary>
        private DateTimeOffset _timestamp;
        [CanBeNull]
        private BinaryReader _frameReader;
        [CanBeNull]
        private Thread _captureThread;
        private int _width;
        private readonly IReadOnlyList<(int width, int height, double fps, double frameDurationSeconds)> _supportedModes;
        private Texture2D _tex;
        /// <summary>
        /// Guards _frameSnapshot, _timestamp and _frame between the capture thread and callers.
        /// </summary>
        private readonly object _frameLock = new object();

        public WebcamCapture(
            string machineName,
            int width,
            int height,
            float fps)
        {
            _machineName = machineName;
            _width = width;
            _height = height;
            _fps = fps;
            // RGB24 without mipmaps, so its raw data is exactly the 3 bytes per pixel that
            // ffmpeg's rgb24 output delivers, and LoadRawTextureData can take a frame as is.
            _tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        }

        public IReadOnlyList<(int width, int height, double fps, double frameDurationSeconds)> Modes => _supportedModes;
        /// <summary>
        /// True only while the reader thread runs; the thread also ends on its own once ffmpeg's
        /// output ends, even without StopCapture.
        /// </summary>
        public bool IsRunning => _captureThread is { IsAlive: true };

        [NotNull]
        public Texture2D Texture
        {
            get => _tex;
            private set => _tex = value;
        }

        public (byte[] frameBytes, DateTimeOffset timestamp) CopyLatestFrame()
        {
            lock (_frameLock)
            {
                // _frameSnapshot is only allocated by StartCapture or Reconfigure, so calling this
                // before either has allocated it fails.
                if (_frame is null || _frame.Length != _frameSnapshot.Length)
                {
                    // Reallocated only when the frame size changes; the same array is returned on
                    // each call, so the caller's bytes are overwritten by the next call.
                    _frame = new byte[_frameSnapshot.Length];
                }

                Array.Copy(_frameSnapshot, _frame, _frameSnapshot.Length);
                return (_frame, _timestamp);
            }
        }

        public void Reconfigure((int width, int height, double min_fps, double max_fps) mode)
        {
            // Only width, height and max_fps are compared, and a matching mode returns without
            // restarting anything.
            if (mode.width == _width && mode.height == _height && mode.max_fps == _fps)
            {
                return;
            }

            // A thread that exists but has already ended still counts as running here, so capture
            // restarts after the change.
            bool wasRunning = _captureThread is not null;
            if (wasRunning)
            {
                StopCapture();
            }

            _width = mode.width;
            _height = mode.height;
            _fps = mode.max_fps;

            // The texture and the snapshot are resized together because LoadRawTextureData needs
            // the byte count to equal width × height × 3; for example, 1280×720 gives 2764800
            // bytes.
            _tex.Reinitialize(_width, _height);
            lock (_frameLock)
            {
                _frameSnapshot = new byte[_width * _height * 3];
            }

            if (wasRunning)
            {
                StartCapture();
            }
        }

        public void StartCapture()
        {
            if (_captureThread is not null)
            {
                StopCapture();
            }

            var startInfo = new ProcessStartInfo
            {
                FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffmpeg.exe"),
            };
            startInfo.ArgumentList.Add("-f");
            startInfo.ArgumentList.Add("dshow");
            startInfo.ArgumentList.Add("-video_size");
            startInfo.ArgumentList.Add($"{_width}x{_height}");
            startInfo.ArgumentList.Add("-framerate");
            // ffmpeg receives a whole-number rate, so 29.97 becomes 29.
            startInfo.ArgumentList.Add($"{(int)Math.Floor(_fps)}");
            startInfo.ArgumentList.Add("-i");
            // Selects the DirectShow device by the name passed to the constructor.
            startInfo.ArgumentList.Add($"video={_machineName}");
            startInfo.ArgumentList.Add("-f");
            startInfo.ArgumentList.Add("rawvideo");
            startInfo.ArgumentList.Add("-pix_fmt");
            startInfo.ArgumentList.Add("rgb24");
            // An output of "-" sends frames to stdout, which is redirected below and read by the
            // capture thread; stderr is not redirected.
            startInfo.ArgumentList.Add("-");
            startInfo.RedirectStandardError = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardInput = false;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            _process = Process.Start(startInfo);

            _frameReader = new BinaryReader(_process.StandardOutput.BaseStream);

            // The snapshot must exist at the right size before the thread starts, because
            // ProcessCaptureFeed sizes its own buffer from it.
            if (_frameSnapshot is null || _frameSnapshot.Length != _width * _height * 3)
            {
                _frameSnapshot = new byte[_width * _height * 3];
            }

            // A background thread, so a running capture does not keep the application's process
            // alive.
            _captureThread = new Thread(ProcessCaptureFeed) { IsBackground = true };
            _captureThread.Start();
        }

        public void StopCapture()
        {
            if (_captureThread is null)
            {
                return;
            }

            // Killing ffmpeg ends its output, so the blocked Read in ProcessCaptureFeed returns 0
            // and the thread exits. That is why Join comes after the kill, and why the reader is
            // closed only once the thread no longer uses it.
            if (_process is { HasExited: false })
            {
                _process.Kill();
            }

            _process?.WaitForExit();
            _process = null;
            _captureThread.Join();
            _captureThread = null;
            _frameReader?.Close();
            _frameReader = null;
        }

        public DateTimeOffset? UploadFrame()
        {
            // Nothing is uploaded until a frame buffer exists or while a started feed has ended.
            if (_frameSnapshot is null || _captureThread is { IsAlive: false })
            {
                return null;
            }

            DateTimeOffset timestamp;
            lock (_frameLock)
            {
                // Loading under the lock keeps the capture thread from replacing the snapshot
                // mid-copy; Apply, which sends the texture to the GPU, runs outside the lock.
                _tex.LoadRawTextureData(_frameSnapshot);
                timestamp = _timestamp;
            }

            _tex.Apply();
            return timestamp;
        }

        private void ProcessCaptureFeed()
        {
            byte[] frame;
            lock (_frameLock)
            {
                // The frame size is fixed for the thread's lifetime; Reconfigure restarts the
                // thread so that a new size is picked up.
                frame = new byte[_frameSnapshot.Length];
            }

            while (true)
            {
                int bytesRead = 0;
                int remaining = frame.Length;

                // Read may return fewer bytes than requested, so this loop keeps reading until one
                // whole frame has arrived.
                while (remaining > 0)
                {
                    int read = _frameReader.Read(frame, bytesRead, remaining);
                    // A result of 0 means ffmpeg's output has ended; the thread exits, and a
                    // partial frame is never published.
                    if (read == 0)
                    {
                        return;
                    }

                    bytesRead += read;
                    remaining -= read;
                }

                // Copying from the private buffer keeps the lock short, and readers only ever see
                // complete frames.
                lock (_frameLock)
                {
                    _timestamp = DateTimeOffset.Now;
                    Array.Copy(frame, _frameSnapshot, frame.Length);
                }
            }
        }
    }
}
