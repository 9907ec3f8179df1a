/*
 * Captures one DirectShow camera through an ffmpeg child process that writes raw RGB24 frames to
 * stdout. A background thread reads exactly one frame's worth of bytes at a time and copies each
 * complete frame into a shared buffer under a lock, stamped with its arrival time. The caller
 * either uploads the latest frame into a Unity texture with ApplyFrame or takes a copy with
 * GetFrame. The frame buffer is allocated only by StartCapture, so GetFrame expects capture to
 * have been started at least once. SetFormat stops and restarts a running capture so the process,
 * buffer and texture all agree on the new size.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    public sealed class WebcamCapture2
    {
        readonly string machineName;
        double frameRate = 0;
        /// <summary>
        /// Reused by GetFrame across calls, so every caller gets the same array, and the next call
        /// overwrites it.
        /// </summary>
        byte[]? frameCopy = null;
        int height = 0;
        [CanBeNull]
        Process? process = null;
        byte[]? frameBuffer = null;
        /// <summary>
        /// Local time at which the last complete frame finished arriving, set under frameLock.
        /// </summary>
        DateTimeOffset frameTime = default;
        [CanBeNull]
        BinaryReader? reader = null;
        [CanBeNull]
        Thread? captureThread = null;
        int width = 0;
        readonly IReadOnlyList<(int width, int height, double minFrameRate, double maxFrameRate)> formats;
        private Texture2D texture;
        readonly object frameLock = new object();

        public WebcamCapture2(string machineName, IReadOnlyList<(int width, int height, double minFrameRate, double maxFrameRate)> formats)
        {
            this.formats = formats;
            this.machineName = machineName;
            // The first format in the list is the initial one, so the list must not be empty.
            width = formats[0].width;
            height = formats[0].height;
            frameRate = formats[0].maxFrameRate;
            // RGB24 without mipmaps matches ffmpeg's rgb24 output of 3 bytes per pixel, so raw
            // frame bytes can be loaded directly.
            Texture = new Texture2D(width,
                                    height,
                                    TextureFormat.RGB24,
                                    false);
        }

        public IReadOnlyList<(int width, int height, double minFrameRate, double maxFrameRate)> Formats { get => formats; }
        public bool IsRunning { get => captureThread is not null && captureThread.IsAlive; }
        [NotNull]
        public Texture2D Texture { get => texture; private set => texture = value; }

        public (byte[] buffer, DateTimeOffset time) GetFrame()
        {
            DateTimeOffset time;
            lock (frameLock)
            {
                if (frameCopy is null
                    || frameCopy.Length != frameBuffer!.Length)
                {
                    // Allocates the copy again only when the frame size changed, for example after
                    // SetFormat.
                    frameCopy = new byte[frameBuffer!.Length];
                }
                Array.Copy(frameBuffer, frameCopy, frameBuffer!.Length);
                time = frameTime;
            }

            return (frameCopy, time);
        }
        public void SetFormat((int width, int height, double minFrameRate, double maxFrameRate) format)
        {
            // Only the size and the maximum frame rate are compared. The minimum rate is never
            // used.
            if (format.width == width
                && format.height == height
                && format.maxFrameRate == frameRate)
            {
                return;
            }
            // True whenever a thread object exists, even if that thread has already ended because
            // ffmpeg exited.
            bool wasCaptureInProgress = captureThread is not null;
            if (wasCaptureInProgress)
            {
                StopCapture();
            }
            width = format.width;
            height = format.height;
            frameRate = format.maxFrameRate;
            // The texture is resized immediately. The frame buffer is reallocated on the next
            // StartCapture, and until then ApplyFrame rejects the size mismatch.
            Texture.Reinitialize(width, height);
            if (wasCaptureInProgress)
            {
                StartCapture();
            }
        }
        public void StartCapture()
        {
            if (captureThread is not null)
            {
                StopCapture();
            }
            var processInfo = new ProcessStartInfo()
            {
                FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffmpeg.exe"),
            };
            processInfo.ArgumentList.Add("-f");
            processInfo.ArgumentList.Add("dshow");
            processInfo.ArgumentList.Add("-video_size");
            processInfo.ArgumentList.Add($"{width}x{height}");
            processInfo.ArgumentList.Add("-framerate");
            // The rate is floored to a whole number, so 29.97 is sent as 29.
            processInfo.ArgumentList.Add($"{(int)Math.Floor(frameRate)}");
            processInfo.ArgumentList.Add("-i");
            processInfo.ArgumentList.Add("video=" + machineName);
            processInfo.ArgumentList.Add("-f");
            processInfo.ArgumentList.Add("rawvideo");
            processInfo.ArgumentList.Add("-pix_fmt");
            processInfo.ArgumentList.Add("rgb24");
            // "-" sends the raw frames to stdout, which is redirected and read by the capture
            // thread.
            processInfo.ArgumentList.Add("-");
            processInfo.RedirectStandardError = false;
            processInfo.RedirectStandardOutput = true;
            processInfo.RedirectStandardInput = false;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;
            process = Process.Start(processInfo)!;
            reader = new BinaryReader(process.StandardOutput.BaseStream);
            if (frameBuffer is null
                    || frameBuffer.Length != width * height * 3)
            {
                // For 640x480 this is 921600 bytes, one full RGB24 frame.
                frameBuffer = new byte[width * height * 3];
            }
            captureThread = new Thread(CaptureThread)
            {
                IsBackground = true,
            };
            captureThread.Start();
        }

        void CaptureThread()
        {
            // A private buffer lets the blocking reads run without holding the lock. Only the
            // finished copy is locked.
            byte[] buffer;
            lock (frameLock)
            {
                buffer = new byte[frameBuffer!.Length];
            }
            while (true)
            {
                int totalBytesRead = 0;
                int remaining = buffer.Length;
                // Stream reads can return partial frames, so reading repeats until a whole frame
                // is present. A partial frame at end of stream is discarded.
                do
                {
                    int bytesRead = reader!.Read(buffer, totalBytesRead, remaining);
                    if (bytesRead == 0)
                    {
                        // A read of zero bytes means stdout closed, because ffmpeg exited or was
                        // killed, and the thread ends.
                        return;
                    }
                    totalBytesRead += bytesRead;
                    remaining -= bytesRead;
                }
                while (remaining > 0);
                lock (frameLock)
                {
                    frameTime = DateTimeOffset.Now;
                    Array.Copy(buffer, frameBuffer, buffer.Length);
                }                    
            }
        }

        public void StopCapture()
        {
            if (captureThread is null)
            {
                return;
            }

            // Killing ffmpeg must come before Join. Otherwise the thread would stay blocked in
            // Read and Join would never return.
            if (process is not null)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            process?.WaitForExit();
            process = null;
            captureThread.Join();
            captureThread = null;
            // The reader is closed only after the thread has finished, so it is never closed under
            // a read in progress.
            reader?.Close();
            reader = null;
        }

        public DateTimeOffset? ApplyFrame()
        {
            // Returns null when no buffer exists, when the buffer size differs from the current
            // size after SetFormat, or when the capture thread has died.
            if (frameBuffer is null
                || frameBuffer.Length != width * height * 3
                || (captureThread is not null && !captureThread.IsAlive))
            {
                return null;
            }

            DateTimeOffset time;
            lock (frameLock)
            {
                // The load happens under the lock so the capture thread cannot overwrite the
                // buffer midway. Apply then uploads the pixels outside the lock.
                Texture.LoadRawTextureData(frameBuffer);
                time = this.frameTime;
            }
            Texture.Apply();
            return time;
        }
    }
}
