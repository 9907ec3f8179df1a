/*
 * Converts a video file to an AVI with an mpeg4 stream, and lists DirectShow cameras and
 * microphones, by running the bundled ffmpeg executable and parsing what it writes to stderr. The
 * conversion runs on the thread pool. It reads stderr line by line to report progress, writes to a
 * temporary file, and moves that file to its final path only after ffmpeg exits with code 0.
 * Device listing runs ffmpeg with a dummy input, reads all of stderr once, and splits the device
 * lines into a video section and an audio section.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Brilemex
{
    public static class FfmpegTools
    {
        /// <summary>
        /// Start converting the input video file to a suitable format. The AVI with an mpeg4 stream can be efficiently loaded as texture data.
        /// </summary>
        static public Task<string> ConvertVideoAsync(string videoPath, string? maybeOutputVideoPath = null, int? maybeFrameCount = null,
            IProgress<float>? progress = null, CancellationToken cancellation = default, Decimal? constantFrameRate = null)
        {
            // Use ffmpeg to convert the video file to an AVI with a mpeg4 stream.
            return Task.Run(async () =>
            {
                // When no output path is given, the name is taken from the input file's name next
                // to it and made unique, so an existing file is never overwritten.
                string outputVideoPath = maybeOutputVideoPath ?? GenerateVideoDataPath(videoPath);

                // The fourth item of the probe result serves as the total frame count, which is
                // the divisor for every progress value reported below.
                int frameCount = maybeFrameCount ?? (await VideoReader.ProbeVideoAsync(videoPath, cancellation).ConfigureAwait(false)).Item4;

                Directory.CreateDirectory(ModuleInstaller.TempModulesPath);
                // The temporary name is a bare GUID with no extension, which is why the container
                // format is forced with -f avi below.
                string temporaryVideoPath = Path.Combine(ModuleInstaller.TempModulesPath, Guid.NewGuid().ToString());
                var processInfo = new ProcessStartInfo()
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffmpeg.exe"),
                    RedirectStandardInput = false,
                    RedirectStandardOutput = false,
                    RedirectStandardError = true,
                };
                processInfo.ArgumentList.Add("-i");
                processInfo.ArgumentList.Add(videoPath);
                processInfo.ArgumentList.Add("-f");
                processInfo.ArgumentList.Add("avi");
                processInfo.ArgumentList.Add("-c:v");
                processInfo.ArgumentList.Add("mpeg4");
                // A high quality setting. Using quality any less looks reticulated / low fidelity.
                // See https://www.reddit.com/r/ffmpeg/comments/q0jkr/convert_h264_to_h263_mpeg4_why_is_h263_40_times/
                processInfo.ArgumentList.Add("-q:v");
                processInfo.ArgumentList.Add("3");
                if (constantFrameRate is Decimal frameRate)
                {
                    // Forces constant-frame-rate output, so ffmpeg duplicates or drops frames to
                    // match the rate given with -r.
                    processInfo.ArgumentList.Add("-fps_mode");
                    processInfo.ArgumentList.Add("cfr");

                    // If the input is VFR, we must set the framerate to avoid the player dropping frames when replaying.
                    processInfo.ArgumentList.Add("-r");
                    // Invariant culture keeps the decimal point a '.', so a value such as 29.97 is
                    // not written as "29,97" on machines with other locale settings.
                    processInfo.ArgumentList.Add(frameRate.ToString(CultureInfo.InvariantCulture));
                }
                processInfo.ArgumentList.Add(temporaryVideoPath);

                using var process = Process.Start(processInfo)!;
                // Cancelling kills ffmpeg, which ends the read loop because the process has
                // exited. Errors from Kill are swallowed, for example when the process has already
                // finished.
                using var cancellationRegistration = cancellation.Register(() => { try { process.Kill(); } catch { } });
                try {
                    while (!process.HasExited)
                    {
                        // We are relying on parsing stderr to detect progress. Stderr must be redirected.
                        // See https://stackoverflow.com/questions/65527132/apply-a-progressbar-to-ffmpeg-to-display-progress-until-the-completion-of-the-fi
                        string? line = await process.StandardError.ReadLineAsync().ConfigureAwait(false);

                        // Example:
                        //frame= 2414 fps=120 q=24.8 size=     131kB time=85.55 bitrate=  12.5kbits/s dup=0 drop=2439 speed= 4.3x elapsed=0:00:19.84

                        if (!string.IsNullOrWhiteSpace(line) && line.StartsWith("frame="))
                        {
                            // Finds the first digit on the line. For "frame= 2414 fps=120 ..."
                            // this is the '2' after the spaces.
                            int startNumberIndex = 0;
                            for (; startNumberIndex < line.Length; startNumberIndex++)
                            {
                                if (char.IsDigit(line[startNumberIndex]))
                                {
                                    break;
                                }
                            }

                            // Extends the run until the first non-digit, so the slice is exactly
                            // "2414" and the later fps number is never reached.
                            int endNumberIndex = startNumberIndex;
                            for (; endNumberIndex < line.Length; endNumberIndex++)
                            {
                                if (!char.IsDigit(line[endNumberIndex]))
                                {
                                    break;
                                }
                            }

                            if (startNumberIndex < endNumberIndex)
                            {
                                if (Int32.TryParse(line[startNumberIndex..endNumberIndex], out int currentFrame))
                                {
                                    // With frameCount 4828 and currentFrame 2414 this reports 0.5.
                                    // Min caps the value at 1 when ffmpeg counts more frames than
                                    // the probe did.
                                    progress?.Report(Math.Min(1.0f, (float)currentFrame / frameCount));
                                }
                            }
                        }
                    }

                    // Runs before the exit-code check, so a killed process raises cancellation
                    // rather than a conversion failure, and the temporary file is never moved.
                    cancellation.ThrowIfCancellationRequested();

                    if (process.ExitCode != 0)
                    {
                        throw new Exception($"Failed to convert video: {process.ExitCode}.");
                    }

                    // The result appears at the output path only as a finished file. A failed or
                    // cancelled run leaves at most the temporary file, which the finally block
                    // removes.
                    File.Move(temporaryVideoPath, outputVideoPath);
                    return outputVideoPath;
                }
                finally
                {
                    try
                    {
                        // After a successful Move the temporary file no longer exists, so this
                        // deletes only leftovers from failed or cancelled runs. Delete errors are
                        // ignored so they cannot hide the real result or exception.
                        if (File.Exists(temporaryVideoPath))
                        {
                            File.Delete(temporaryVideoPath);
                        }
                    }
                    catch { }
                }
            }, cancellation);
        }

        /// <summary>
        /// For "C:\v\clip.mp4" this tries "C:\v\clip.avi", then "C:\v\clip (1).avi", "C:\v\clip
        /// (2).avi" and so on, and returns the first name that does not exist. The check and the
        /// later Move are separate steps.
        /// </summary>
        static string GenerateVideoDataPath(string videoPath)
        {
            videoPath = Path.GetFullPath(videoPath);
            string directory = Path.GetDirectoryName(videoPath)!;
            string filenameWithoutExtension = Path.GetFileNameWithoutExtension(videoPath);
            string outputVideoPath = Path.Combine(directory, filenameWithoutExtension + ".avi");
            int index = 1;
            while (File.Exists(outputVideoPath))
            {
                outputVideoPath = Path.Combine(directory, $"{filenameWithoutExtension} ({index}).avi");
                ++index;
            }
            return outputVideoPath;
        }

        public static (List<CameraCapabilities> cameras, List<LocalizedName> microphones) ListDevices()
        {
            var cameras = new List<CameraCapabilities>();
            var microphones = new List<LocalizedName>();
            var processInfo = new ProcessStartInfo()
            {
                FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffmpeg.exe"),
            };
            // Asks DirectShow for its device list. The "dummy" input is not a real device, so
            // ffmpeg prints the list to stderr and then exits with an error.
            processInfo.ArgumentList.Add("-f");
            processInfo.ArgumentList.Add("dshow");
            processInfo.ArgumentList.Add("-list_devices");
            processInfo.ArgumentList.Add("true");
            processInfo.ArgumentList.Add("-i");
            processInfo.ArgumentList.Add("dummy");
            processInfo.RedirectStandardError = true;
            processInfo.RedirectStandardInput = false;
            processInfo.RedirectStandardOutput = false;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;
            using (var process = Process.Start(processInfo)!)
            {
                // Reading starts before WaitForExit so that ffmpeg is never blocked on a full
                // stderr pipe while this thread waits for it to exit.
                var readTask = process.StandardError.ReadToEndAsync();
                process.WaitForExit();
                string output = readTask.Result;
                // This process is expected to terminate with an error since the input is invalid.
                if (process.ExitCode != 1)
                {
                    // Any exit code other than 1 is logged with the full output, and both lists
                    // are returned empty.
                    UnityEngine.Debug.LogError($"Exit code: {process.ExitCode}\n{output}");
                    return (cameras, microphones);
                }

                string[] lines = output.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                bool foundCameras = false;
                bool foundMicrophones = false;
                var unprocessedCameras = new List<string>();
                var unprocessedMicrophones = new List<string>();
                foreach (string line in lines)
                {
                    // Only lines tagged by the dshow input carry device data. All other ffmpeg
                    // output is ignored.
                    if (line.StartsWith("[dshow @"))
                    {
                        // The lazy pattern strips each "[...] " tag, so "[dshow @ 0000] \"Cam\""
                        // becomes "\"Cam\"".
                        var sanitizedLine = Regex.Replace(line, @"\[.*?\] ", "");
                        // Section headers switch the collecting mode. Lines before the first
                        // header belong to neither list.
                        if (sanitizedLine.StartsWith("DirectShow video devices (some may be both video and audio devices)"))
                        {
                            foundCameras = true;
                            foundMicrophones = false;
                            continue;
                        }
                        else if (sanitizedLine.StartsWith("DirectShow audio devices"))
                        {
                            foundCameras = false;
                            foundMicrophones = true;
                            continue;
                        }
                        if (foundCameras)
                        {
                            unprocessedCameras.Add(sanitizedLine);
                        }
                        if (foundMicrophones)
                        {
                            unprocessedMicrophones.Add(sanitizedLine);
                        }
                    }
                }

                // Devices come in pairs of lines, a name line followed by an alternative-name
                // line, so the index moves by two. A line starting "Could not enumerate " ends the
                // section.
                for (int i = 0; i < unprocessedCameras.Count;)
                {
                    if (unprocessedCameras[i].StartsWith("Could not enumerate "))
                    {
                        break;
                    }
                    // The greedy match keeps the surrounding quotes, and Substring removes them:
                    // "\"USB Cam\" (video)" gives "\"USB Cam\"", then "USB Cam".
                    string machinename = Regex.Match(unprocessedCameras[i], "\"(.+)\"").Value;
                    string alternativename = Regex.Match(unprocessedCameras[i + 1], "\"(.+)\"").Value;
                    machinename = machinename.Substring(1, machinename.Length - 2);
                    alternativename = alternativename.Substring(1, alternativename.Length - 2);
                    var info = new CameraCapabilities(machinename, alternativename);
                    // A camera is listed only if its capabilities object reports at least one
                    // format.
                    if (info.Formats.Count > 0)
                    {
                        cameras.Add(info);
                    }
                    i += 2;
                }
                // Microphones are parsed in the same pairs of lines as cameras, but every pair is
                // kept, with no format check.
                for (int i = 0; i < unprocessedMicrophones.Count;)
                {
                    if (unprocessedMicrophones[i].StartsWith("Could not enumerate "))
                    {
                        break;
                    }
                    string machinename = Regex.Match(unprocessedMicrophones[i], "\"(.+)\"").Value;
                    string alternativename = Regex.Match(unprocessedMicrophones[i + 1], "\"(.+)\"").Value;
                    machinename = machinename.Substring(1, machinename.Length - 2);
                    alternativename = alternativename.Substring(1, alternativename.Length - 2);
                    var info = new LocalizedName(machinename, alternativename);
                    microphones.Add(info);
                    i += 2;
                }

                return (cameras, microphones);
            }
        }
    }
}
