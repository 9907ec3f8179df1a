/*
 * Asks the bundled ffmpeg executable to list DirectShow options for one video device, parses the
 * reported size and frame-rate ranges, and keeps those matching 1080p or 720p dimensions. The
 * constructor runs this probe once, so creating a CameraCapabilities blocks until the ffmpeg
 * process exits, and the list is then exposed through Formats. When nothing usable is found, an
 * error is shown to the user and an empty list is still returned.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brilemex
{
	public struct CameraCapabilities
	{
		/// <summary>
		/// Null in a default-constructed struct, since only the two-argument constructor fills it.
		/// </summary>
		private readonly System.Collections.Generic.List<(int width, int height, double minFps, double maxFps)> formats;
		private readonly string humanName;
		private readonly string machineName;

		public CameraCapabilities(string humanName, string machineName)
		{
			this.humanName = humanName;
			this.machineName = machineName;
			formats = GetFormats(humanName, machineName);
		}
		
		public readonly System.Collections.Generic.List<(int width, int height, double minFps, double maxFps)> Formats => formats;
		public readonly string HumanName => humanName;
		public readonly string MachineName => machineName;

		private static System.Collections.Generic.List<(int width, int height, double minFps, double maxFps)>
			GetFormats(string humanName, string machineName)
		{
			var availableResolutions =
				new System.Collections.Generic.List<(int width, int height, double minFps, double maxFps)>();

			var startInfo = new ProcessStartInfo
			{
				FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffmpeg.exe"),
			};

			startInfo.ArgumentList.Add("-f");
			startInfo.ArgumentList.Add("dshow");

			startInfo.ArgumentList.Add("-list_options");
			startInfo.ArgumentList.Add("true");

			// The device is addressed by its machine name as video=<name>; the human name is used
			// only in messages.
			startInfo.ArgumentList.Add("-i");
			startInfo.ArgumentList.Add($"video={machineName}");

			// Only standard error is redirected, and it is the stream parsed below for the option
			// listing.
			startInfo.RedirectStandardError = true;
			startInfo.RedirectStandardInput = false;
			startInfo.RedirectStandardOutput = false;
			startInfo.UseShellExecute = false;
			startInfo.CreateNoWindow = true;

			using (var process = Process.Start(startInfo))
			{
				// Reading starts before WaitForExit so ffmpeg cannot stall on a full stderr pipe
				// while this thread waits for it to exit.
				var errorReadTask = process.StandardError.ReadToEndAsync();
				process.WaitForExit();

				var result = errorReadTask.Result;
				UnityEngine.Debug.Log(result);
				var lines = result.Split(new[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);
				foreach (var line in lines)
				{
					if (line.StartsWith("[dshow @"))
					{
						// Group 2 is the pixel format or codec, groups 3-5 the minimum size and
						// fps, and groups 6-8 the maximum size and fps; lines in any other layout
						// are ignored.
						var regex = Regex.Match(line,
							@"\[dshow @ \w+]   (pixel_format|vcodec)=(.+)  min s=(\d+)x(\d+) fps=([\d\.]+) max s=(\d+)x(\d+) fps=([\d\.]+)");
						if (regex.Success)
						{
							var pixelFormat = regex.Groups[2].Value;
							var width = int.Parse(regex.Groups[3].Value);
							var height = int.Parse(regex.Groups[4].Value);
							var minFps = double.Parse(regex.Groups[5].Value, CultureInfo.InvariantCulture);

							var width2 = int.Parse(regex.Groups[6].Value);
							var height2 = int.Parse(regex.Groups[7].Value);
							var maxFps = double.Parse(regex.Groups[8].Value, CultureInfo.InvariantCulture);

							// Entries whose minimum and maximum sizes differ describe a range
							// rather than one size, so they are skipped.
							if (width != width2 || height != height2)
							{
								Debug.LogWarning("Unsupported video capture format: " + line);
								continue;
							}

							// Other pixel formats only trigger a warning and are still kept.
							if (pixelFormat.Trim() != "yuv420p")
							{
								Debug.LogWarning("Potentially incompatible video format: " + line);
							}

							// Only add resolutions that are of interest.
							if ((width != 1920 && width != 1280) || (height != 1080 && height != 720))
							{
								// Reached when the width is neither 1920 nor 1280, or the height
								// is neither 1080 nor 720; the two are tested separately, so
								// 1920x720 would pass.
								Debug.LogWarning("Currently unwanted video capture format: " + line);
								continue;
							}

							// We need to check if the resolution is already in the list.
							var exists = false;
							// The pixel format is not stored, so the same size and fps reported
							// under two formats collapses into one entry.
							foreach (var (w, h, minF, maxF) in availableResolutions)
							{
								if (w == width && h == height && minF == minFps && maxF == maxFps)
								{
									exists = true;
									break;
								}
							}

							if (!exists)
							{
								availableResolutions.Add((width, height, minFps, maxFps));
							}
						}
					}
				}

				// Sort the resolutions by frame rate, then by pixel count.
				availableResolutions.Sort((a, b) => (int)b.maxFps - (int)a.maxFps);
				// This pixel-count sort runs last and decides the final order: 1920x1080 (2073600
				// pixels) comes before 1280x720 (921600). The fps comparator above truncates to
				// int, so 29.97 and 29 compare equal.
				availableResolutions.Sort((a, b) => (b.width * b.height) - (a.width * a.height));
				
				// An empty list is returned rather than null, after the user-facing error.
				if (availableResolutions.Count == 0)
				{
					Debug.Log($"Camera \"{humanName}\" does not contain valid resolution formats.");
					LoadingOverlay.Logger.ShowError("Camera \"" + humanName + "\" does not contain valid resolution formats.\n Cameras need to support 1080p or 720p for use in Brilemex.", null, null);
				}

				return availableResolutions;
			}
		}
	}
}
