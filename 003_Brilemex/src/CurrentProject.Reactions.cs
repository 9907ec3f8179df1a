/*
 * Reacts to project state and imports for the current project: scene objects are shown or hidden
 * from the selection and settings, the preview camera switches to a solid green background in
 * green-screen mode, and timeline events are wired to the filter preview. The import coroutines
 * show a loading overlay, wait one frame, then do their work, and report any failure through the
 * overlay logger and the Unity console.
 */
#nullable disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Brilemex
{
	/// <summary>
	/// A MonoBehaviour managing some aspects of the current animation edited in the app (as <see cref="Brilemex"/>).
	/// </summary>
	public sealed partial class CurrentProject : MonoBehaviour
	{
		/// <summary>
		/// Serializable pair of a name and a GameObject, so both can be set in the Unity inspector.
		/// </summary>
		[Serializable]
		public sealed class NamedGameObject
		{
			[SerializeField]
			private string name;
			[SerializeField]
			private GameObject gameObject;

			public string Name {
				get => name;
				set => name = value;
			}

			public GameObject GameObject {
				get => gameObject;
				set => gameObject = value;
			}
		}

		private void BindSession() {
			// The overlay is filled from the stored license before the license is cleared;
			// swapping these calls would fill it with null.
			preface.LicenseOverlay.FillFields(AppSettings.License);
			AppSettings.SetLicense(null);
		}

		private void UpdateToggleObjects() {
			// Both foot-lock circles show only when exactly one clip is selected and that
			// clip has foot lock.
			for (var i = 0; i < 2; ++i)
				FootLockCircles[i].gameObject.SetActive(ProjectData.SelectedClips.Count == 1 && ProjectData.SelectedClips[0].HasFootLock);
		}

		private void ToggleCameraBackground() {
			if ((bool)Settings.EnableGreenScreen) {
				// Green-screen mode removes layer 12 from the culling mask and clears to a solid
				// green; the other branch puts the layer back and restores the skybox.
				PreviewCamera.MainCamera.cullingMask &= ~(1 << 12);
				PreviewCamera.MainCamera.clearFlags = CameraClearFlags.SolidColor;
				PreviewCamera.MainCamera.backgroundColor = new Color32(0, 0xA0, 0, 0xFF);
			}
			else {
				PreviewCamera.MainCamera.cullingMask |= (1 << 12);
				PreviewCamera.MainCamera.clearFlags = CameraClearFlags.Skybox;
			}
		}

		private void RefreshBrilemexVisibility() {
			foreach(var brilemex in ProjectData.Brilemexs) {
				// Only the selected instance shows its pose visualizer, and none do while green
				// screen is on.
				if (ProjectData.SelectedBrilemex == brilemex && !(bool)Settings.EnableGreenScreen)
					brilemex.PoseVisualizer.Enable();
				else
					brilemex.PoseVisualizer.Disable();
			}
		}

		private void ActivateSelectedBrilemex() {
			var shownBrilemex = ProjectData.SelectedTake?.Brilemex;
			// Falls back from the playback take's brilemex to the retarget target, then the
			// first instance; with no instances nothing is activated.
			shownBrilemex ??= ProjectData.SelectedBrilemex ?? ProjectData.Brilemexs.FirstOrDefault();
			foreach (var brilemex in ProjectData.Brilemexs) {
				brilemex.TakeVisualizer.Visuals.gameObject.SetActive(brilemex == shownBrilemex);
			}
		}

		private Action SubscribeTimeline() {
			// The timeline is captured in a local so the returned action unsubscribes from the
			// same timeline even if ProjectData.Timeline is replaced later.
			var timeline = ProjectData.Timeline;
			timeline.Sought += Filter.TriggerPreview;
			timeline.Playback += Filter.TriggerPreview;
			return () => {
				timeline.Sought -= Filter.TriggerPreview;
				timeline.Playback -= Filter.TriggerPreview;
			};
		}

		public IEnumerator ConvertModels(IReadOnlyList<string> paths, IProgress<float> progress, CancellationToken cancellation, Action<IReadOnlyList<string>> convertedCallback) {
			var converted = new string[paths.Count];
			for(var i = 0; i < paths.Count; i++) {
				// Files are converted one after another, and each one's progress is divided by the
				// path count: with 4 paths, a report of 0.5 becomes 0.125.
				var conversion = FfmpegTools.ConvertVideoAsync(paths[i], null, null, new Progress<float>(p => progress.Report(p / paths.Count)), cancellation, null);
				// The task is polled once per frame so the Unity main thread is not blocked.
				while (!conversion.IsCompleted)
					yield return null;
				// Result rethrows if the conversion failed or was cancelled, which ends the
				// coroutine before the callback runs.
				converted[i] = conversion.Result;
			}
			convertedCallback(converted);
		}

		private IEnumerator ImportAudio(string path) {
			using var progressHandle = LoadingOverlay.Display("Importing audio...");
			// Yielding one frame lets the overlay render before the blocking load; the using
			// declaration closes it when the coroutine ends, even after an error.
			yield return null;
			try {
				var takes = ProjectData.Takes;
				var target = ProjectData.SelectedBrilemex;
				var name = Path.GetFileName(path);
				var animationSet = new AnimationSet(Avatar, null, null, null, null, null, null, null);
				animationSet.Audio = new AudioTrack(WavAudio.LoadClipFromFile(path, "", false));
				// The audio is added as a new take for the selected instance, named after the
				// file.
				takes.Add(new PlayableTake(target, name, animationSet, null, true));
			} catch (Exception exception) {
				LoadingOverlay.Logger.ShowError(
					"There was an error importing your audio file.", exception, null
				);
				Debug.LogException(exception);
			}
		}

		private IEnumerator ImportSkybox(string path) {
			using var progressHandle = LoadingOverlay.Display("Importing skybox...");
			yield return null;
			try {
				// Passing null loads the skybox without a depth image.
				AssetImporter.LoadSkybox(path, null);
			} catch (Exception exception) {
				LoadingOverlay.Logger.ShowError(
					"There was an error importing your skybox texture.", exception, null
				);
				Debug.LogException(exception);
			}
		}

		private IEnumerator ImportSkyboxTexture(string pathToTexture, string pathToDepth) {
			using var progressHandle = LoadingOverlay.Display("Importing skybox...");
			yield return null;
			try {
				AssetImporter.LoadSkybox(pathToTexture, pathToDepth);
			} catch (Exception exception) {
				LoadingOverlay.Logger.ShowError(
					"There was an error importing your skybox texture.", exception, null
				);
				Debug.LogException(exception);
			}
		}
	}
}
