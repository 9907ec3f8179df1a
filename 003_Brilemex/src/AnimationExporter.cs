/*
 * Exports the timeline's animation for one rig to a model-format file and writes WAV audio beside
 * it. ExportAnimation, or the ExportInOutRange → ShowExportDialog → OnExportPathChosen route,
 * starts ExportAnimationCoroutine as a layout task. That coroutine picks a rig and lets
 * SetupExportAnimation record pose samples, write the animation and merge take audio. It then runs
 * ExportClips, which uses ffprobe and ffmpeg to cut each in-range video clip's audio into numbered
 * WAV files. ExtractTakeAudio reuses the same ffmpeg step to load a take's video audio into the
 * take, and clipsToExport is one static list shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Brilemex.Serialization;
using TriLibCore.SFB;
using UnityEngine;

namespace Brilemex
{
	public sealed class AnimationExporter
	{
		/// <summary>
		/// Label shown for the file filter in the save dialog.
		/// </summary>
		private const string AnimationFilterName = "Brilemex animation";

		private readonly CurrentProject project;
		public Brilemex SelectedRig { get => rig.Value; set => rig.Value = value; }

		/// <summary>
		/// Backing cell for SelectedRig; the property reads and writes through it.
		/// </summary>
		private readonly StateCell<Brilemex> rig = new(null, null, "Exporting.SelectedRig");


		public AnimationExporter(CurrentProject currentProject) => project = currentProject;

		/// <summary>Extracts the audio of the take's source video and attaches it to the take.</summary>
		public static IEnumerator ExtractTakeAudio(PlayableTake take)
		{
			var videoAnimation = take.AnimationBundle.Video;
			// The temporary file is deleted in the finally block whether loading succeeds or
			// throws.
			var tmpPath = Path.GetTempFileName();
			try
			{
				// Cuts audio from 0 s to the take's bundle frame in seconds; if that end passes
				// the given duration, DumpAudio pads the rest with silence.
				yield return DumpAudio(videoAnimation, 0f, take.Playable.FramesToSeconds(take.BundleFrame), videoAnimation.Duration, tmpPath);
				yield return WavAudio.LoadClipFromFileAsync(
					tmpPath,
					audio => take.AnimationBundle.Audio = new AudioTrack(audio),
					"",
					false
				);
			}
			finally
			{
				File.Delete(tmpPath);
			}
		}

		public void ExportAnimation(string path)
		{
			// With no rigs, a default model is imported through the undo history so the later
			// Brilemexs[0] lookup has an entry.
			if (project.ProjectData.Brilemexs.Count == 0)
			{
				UndoHistory.RunCommand(
					new ImportModelCommand(project.ProjectData.Brilemexs.Count, BrilemexModelType.Default, Brilemex.PrimePath, false));
			}

			project.Layout.StartTask(new CoroutineRunner2(
				ExportAnimationCoroutine(path),
				"Exporting to " + Path.GetFileName(path) + "...",
				null,
				null,
				false
			));
		}

		/// <summary>Opens the export dialog if any clip lies between the in and out points.</summary>
		public void ExportInOutRange()
		{
			var state = project.Timeline.State;
			int inFrame = state.In.GetValueOrDefault();
			// A missing In means frame 0 and a missing Out means the full duration, so In null and
			// Out 120 give the range [0, 120).
			int outFrame = state.Out ?? state.Duration;

			// Half-open overlap test: a clip spanning 100–150 with In 150 and Out 200 fails,
			// because 150 < 150 is false.
			if (state.Tracks
				.SelectMany(t => t.Clips)
				.Any(c => c.Begin < outFrame && inFrame < c.EndFrame))
			{
				ShowExportDialog();
				return;
			}
			UI.Notification("No clips within in and out.");
		}

		private static bool HasAudioStream(VideoAnimationAsset videoAnimation)
		{
			// A missing source file counts as having no audio and starts no process.
			if (!File.Exists(videoAnimation.Path)) return false;

			ProcessStartInfo startInfo = new()
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				FileName = Path.Combine(ModuleInstaller.InstalledModulesPath, "ffprobe.exe"),
				RedirectStandardInput = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			startInfo.ArgumentList.Add("-i");
			startInfo.ArgumentList.Add(Path.GetFullPath(videoAnimation.Path));
			startInfo.ArgumentList.Add("-show_streams");
			// Only audio streams are listed and only errors are logged, so stdout is non-empty
			// exactly when an audio stream exists.
			startInfo.ArgumentList.Add("-select_streams");
			startInfo.ArgumentList.Add("a");
			startInfo.ArgumentList.Add("-loglevel");
			startInfo.ArgumentList.Add("error");

			using (var process = Process.Start(startInfo))
			{
				// Both pipes are drained asynchronously before waiting, so a full output buffer
				// cannot stall the child process.
				var outputTask = process.StandardOutput.ReadToEndAsync();
				var errorTask = process.StandardError.ReadToEndAsync();
				// Waits at most one second; the .Result calls then block until both streams close.
				process.WaitForExit(1000);
				var output = outputTask.Result;
				var error = errorTask.Result;
				if (process.ExitCode != 0)
				{
					throw new Exception($"To read video metadata: {process.ExitCode}\n" + error + "\n" + output);
				}
				return !string.IsNullOrWhiteSpace(output);
			}
		}

		private static IEnumerator DumpAudio(VideoAnimationAsset videoAnimation, float from, float to, float duration, string audioPath)
		{
			// Makes sure the temporary folder exists before ffmpeg writes into it.
			Directory.CreateDirectory(ModuleInstaller.TempModulesPath);

			// A GUID name keeps concurrent dumps from clashing over one temporary file.
			string tmpPath = Path.Combine(
				ModuleInstaller.TempModulesPath,
				Guid.NewGuid().ToString() + ".wav");

			ProcessStartInfo startInfo = new()
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				FileName = Path.Combine(
					ModuleInstaller.InstalledModulesPath,
					"ffmpeg.exe"
				),
				RedirectStandardInput = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			// Lets ffmpeg overwrite the output without prompting.
			startInfo.ArgumentList.Add("-y");
			startInfo.ArgumentList.Add(
				"-i");
			startInfo.ArgumentList.Add(
				videoAnimation.Path);
			// Corresponds to a negative start value.
			if (from < 0f)
			{
				// Example: from −0.5 and to 2 add a 500 ms delay filter, then become from 0 and to
				// 2.5.
				startInfo.ArgumentList.Add("-af");
				startInfo.ArgumentList.Add(
					FormattableString.Invariant($"adelay=delays={-from*1000f}:all=true"));
				to += -from;
				from = 0f;
			}
			// Corresponds to an end value larger than the animation.
			if (to > duration)
			{
				// Example: to 12 with duration 10 adds 2 s of padding and clamps to to 10.
				startInfo.ArgumentList.Add("-af");
				startInfo.ArgumentList.Add(
					FormattableString.Invariant($"apad=pad_dur={to - duration}s"));
				to = duration;
			}

			// -ss and -to come after the input, so they trim the decoded output.
			startInfo.ArgumentList.Add(
				"-ss");
			startInfo.ArgumentList.Add(
				DurationToString(from));
			startInfo.ArgumentList.Add(
				"-to");
			startInfo.ArgumentList.Add(
				DurationToString(to));
			startInfo.ArgumentList.Add(
				"-f");
			startInfo.ArgumentList.Add(
				"wav");
			startInfo.ArgumentList.Add(
				tmpPath);

			try
			{
				using (var process = Process.Start(startInfo))
				{
					var outputTask = process.StandardOutput.ReadToEndAsync();
					var errorTask = process.StandardError.ReadToEndAsync();
					// Polls once per frame so the Unity coroutine never blocks while ffmpeg runs.
					while (!process.HasExited)
					{
						yield return null;
					}
					var output = outputTask.Result;
					var error = errorTask.Result;
					if (process.ExitCode != 0)
					{
						throw new Exception($"Failed to extract audio: {process.ExitCode}\n" + error + "\n" + output);
					}

					// The result reaches audioPath only after a zero exit code, and any existing
					// file there is overwritten.
					File.Copy(tmpPath, audioPath, true);
				}
			}
			finally
			{
				// Cleanup failures are swallowed so they cannot replace an exception thrown by the
				// ffmpeg step.
				try
				{
					File.Delete(tmpPath);
				}
				catch
				{
				}
			}
		}

		/// <summary>Writes the audio of every video clip between the in and out points next to the exported animation.</summary>
		private static IEnumerator ExportClips(BrilemexProject project, string folderPath, string name)
		{
			var timeline = project.Timeline;
			// The list is static, so it is reset on every run.
			clipsToExport.Clear();
			foreach (TimelineTrack track in timeline.Tracks)
			{
				if (!track.Sampling) continue;
				foreach (RuntimeClip clip in track.Clips)
				{
					// A clip qualifies when its end reaches the In frame, it begins before Out and
					// its take has a video.
					if (clip.EndFrame >= timeline.In.GetValueOrDefault()
						&& clip.Begin < (timeline.Out ?? timeline.Duration)
						&& clip.Take.AnimationBundle.Video != null)
					{
						clipsToExport.Add(clip);
					}
				}
			}

			if (clipsToExport.Count == 0) yield break;

			int min = timeline.In.GetValueOrDefault();
			int max = timeline.Out ?? timeline.Duration;
			UnityEngine.Debug.Log($"Exporting videos inside: [{min}, {max})");

			for (int i = 0; i < clipsToExport.Count; i++)
			{
				var c = clipsToExport[i];
				var v = c.Take.AnimationBundle.Video;
				if (v == null) continue;

				// Frames, converted to seconds together with the other bounds below.
				int duration = v.Duration;

				// Maps the range start into source-video frames: with min 50, Begin 40 and
				// CroppedStart 10, 50 − 40 + 10 = 20.
				int bInFrames = Math.Max(min, c.Begin);
				bInFrames -= c.Begin;
				bInFrames += c.CroppedStart;

				// Same mapping for the end: with max 200, EndFrame 100, Begin 40 and CroppedStart
				// 10, the result is 70, then it is capped at CroppedEnd.
				int eInFrames = Mathf.Min(max, c.EndFrame);
				eInFrames -= c.Begin;
				eInFrames += c.CroppedStart;

				if (eInFrames > c.CroppedEnd) eInFrames = c.CroppedEnd;

				// An empty range or a video without audio is skipped; HasAudioStream throws if
				// ffprobe exits with an error.
				if (bInFrames >= eInFrames || !HasAudioStream(v)) continue;

				// The suffix is the index in clipsToExport, so skipped clips leave gaps in the
				// numbering.
				var audioFilePath = Path.Combine(
					folderPath,
					string.Format("{0}_{1}.wav", name, i)
				);
				yield return DumpAudio(v,
					timeline.FrameRate.FramesToSeconds(bInFrames),
					timeline.FrameRate.FramesToSeconds(eInFrames),
					timeline.FrameRate.FramesToSeconds(duration),
					audioFilePath);
			}
		}

		/// <param name="seconds">Clip duration in seconds</param>
		private static string DurationToString(float seconds)
		{
			// Example: 75.25 s formats as 00:01:15.250; whole days fall outside the Hours field.
			var t = TimeSpan.FromSeconds(seconds);

			return FormattableString.Invariant(
				$"{t.Hours:D2}:{t.Minutes:D2}:{t.Seconds:D2}.{t.Milliseconds:D3}");
		}

		private IEnumerator ExportAnimationCoroutine(string path)
		{
			// With zero or one rig, index 0 is used; otherwise the selected rig is used, falling
			// back to the first.
			var brilemex = project.ProjectData.Brilemexs.Count <= 1
				? project.ProjectData.Brilemexs[0]
				: project.Selection.SelectedRig ?? project.ProjectData.Brilemexs[0];

			// Audio clips are written only when setup reports success.
			if(!SetupExportAnimation(brilemex, project.Timeline, path)) yield break;

			yield return ExportClips(project.ProjectData, Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));

			UI.Notification("Exported animation to " + path);
		}

		private bool SetupExportAnimation(
			Brilemex brilemex,
			TimelinePlayback playback,
			string animationPath)
		{
			if(string.IsNullOrEmpty(animationPath)) return false;
			// Saved so the playhead is put back after sampling.
			var currentTime = playback.State.CurrentTime;

			try
			{
				List<PoseSample> samples = new();
				List<RuntimeClip> animatedClips = new();
				List<RuntimeClip> audioClips = new();

				foreach (TimelineTrack track in playback.State.Tracks)
				{
					if (!track.Sampling) continue;
					foreach (RuntimeClip clip in track.Clips)
					{
						if (clip.EndFrame >= playback.State.In.GetValueOrDefault()
							&& clip.Begin < (playback.State.Out ?? playback.State.Duration))
						{
							if (clip.Take.AnimationBundle.Body != null)
							{
								animatedClips.Add(clip);
							}
							if (clip.Take.AnimationBundle.Audio != null)
							{
								audioClips.Add(clip);
							}
						}
					}
				}

				if (!(bool)Settings.ExportStartWithTPose)
				{
					samples.Add(PoseSample.CaptureTPose(brilemex, playback.Converter));
				}

				// Either one sample per animated clip, or one relative recording of the whole
				// timeline.
				if ((bool)Settings.ExportClipsAsSeparateAnimations)
				{
					foreach (var clip in animatedClips)
					{
						samples.Add(PoseSample.RecordClip(brilemex, playback, clip));
					}
				}
				else
				{
					samples.Add(PoseSample.RecordRelative(brilemex, playback));
				}

				string modelPath = brilemex.ResolveModelPath();

				// A built-in rig whose model path cannot be resolved stops the export with a
				// notification.
				if (brilemex.ModelType == BrilemexModelType.Builtin && modelPath == null)
				{
					UI.Notification("The built-in character " + brilemex.FileName + " is not exportable.");
					return false;
				}

				// Check the file exists.
				if(!File.Exists(modelPath))
				{
					// ModelPath is reset to the bare file name before the relink error is shown.
					brilemex.ModelPath = brilemex.FileName;

					LoadingOverlay.Logger.ShowError("File not found: " + modelPath + ". Please relink in Rigs>Highlighted path", null, null);
					return false;
				}
				if(playback.State.Duration <= 0) return false;

				// Sums every sample's duration in seconds for the export-time quota.
				var totalDuration = TimeSpan.FromSeconds(samples.Sum(v => v.Duration));

				// Time is reserved before export and recorded only after the export succeeds.
				if(!ExportLimitPolicy.TryReserveExportTime(project, totalDuration)) return false;

				// The exporter is chosen by the format of the rig's file name.
				ModelFormat.FromFileName(brilemex.FileName).Exporter.Export(
					samples, modelPath, animationPath);

				// Export WAV.
				if(audioClips.Count != 0)
				{
					// Merged audio shares the animation's name, with .wav as the extension.
					var wavPath = Path.ChangeExtension(animationPath, ".wav");
					AudioClipMerger.ExportMerged(playback.State, audioClips, wavPath);
				}

				ExportLimitPolicy.RecordExportTime(project, totalDuration);
			}
			catch(ExportException ex)
			{
				// After an ExportException is reported, control falls through to return true, so
				// the caller still exports clips and shows the success notice.
				LoadingOverlay.Logger.ShowError("An error occurred during export.", ex, null);
				UnityEngine.Debug.LogException(ex);
			}
			playback.State.SetCurrentTime(currentTime);
			return true;
		}

		private void ShowExportDialog()
		{
			if (project.ProjectData.Brilemexs.Count == 0)
			{
				UndoHistory.RunCommand(
					new ImportModelCommand(project.ProjectData.Brilemexs.Count, BrilemexModelType.Default, Brilemex.PrimePath, false));
			}
			Brilemex brilemex;
			if (project.ProjectData.Brilemexs.Count <= 1)
			{
				brilemex = project.ProjectData.Brilemexs[0];
			}
			else
			{
				brilemex = project.Selection.SelectedRig ?? project.ProjectData.Brilemexs[0];
			}
			project.ShowSaveFileDialog(
				"Export Animation",
				AnimationFilterName,
				new ExtensionFilter[] { ModelFormat.FromFileName(brilemex.FileName).ExtensionFilter },
				"",
				OnExportPathChosen,
				null
			);
		}

		/// <summary>
		/// Static, so every exporter instance shares this working list.
		/// </summary>
		private static readonly List<RuntimeClip> clipsToExport = new();

		private void OnExportPathChosen(string path)
		{
			// Runs the same export coroutine as ExportAnimation, labelled with the chosen file
			// name.
			project.Layout.StartTask(new CoroutineRunner2(
				ExportAnimationCoroutine(path),
				"Exporting to " + Path.GetFileName(path) + "...",
				null,
				null,
				false
			));
		}
	}
}
