/*
 * Checks for a usable GPU, installs any pending modules with a progress bar, then loads the "Main"
 * scene or shows an error and quits. Awake finds the child panels and checks GPU compute
 * capability. Start is a coroutine: it waits for host initialization and then either goes straight
 * to the scene change or runs the async install while polling its progress. The scene change first
 * asks a child process to check the GPU, and loads "Main" only on a clean reply. Each failure path
 * ends in Application.Quit once the error panel is dismissed or hidden.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brilemex
{
	public sealed class ModulesRoot : MonoBehaviour
	{
		private const string kNoInternetConnectionTitle = "No internet connection";

		private const string kPleaseCheckYouInternetConnection =
			"Please check your internet connection to install Brilemex.\n\nThen open Brilemex again.";

		[SerializeField] private LoadingBarPopUpPanel _LoadingBarPopUpPanelPrefab;

		[SerializeField] private ErrorPanel _ErrorPanel;

		private static void Close() { Application.Quit(); }

		private void Awake()
		{
			// Both panels are looked up among children, including inactive ones, and replace any
			// serialized references.
			_ErrorPanel = GetComponentInChildren<ErrorPanel>(true);

			_LoadingBarPopUpPanelPrefab = GetComponentInChildren<LoadingBarPopUpPanel>(true);

			if (!CudaVersionResolver.QueryComputeCapability().HasValue) {
				_ErrorPanel.Show("Unable to find a supported NVIDIA GPU. Please make sure that your computer has an NVIDIA GPU installed, and that the latest driver version is installed. The latest NVIDIA driver version can be found at: http://www.nvidia.com/Download/index.aspx",
					"",
					"Unsupported GPU",
					Close);
			}
		}

		private void NavigateToMainScene()
		{
			bool success;
			string output;

			try {
				// Runs the "cuda" module in a child process, whose stdout reply is a boolean
				// followed by a length-prefixed string in BinaryReader format.
				using var process = PythonProcessLauncher.RunForceModule("cuda", null, false, true, true, null);
				// Stderr is read in the background and logged only when it is not blank.
				_ = process.StandardError.ReadToEndAsync().ContinueWith(t =>
				{
					if (!string.IsNullOrWhiteSpace(t.Result)) {
						Debug.Log(t.Result);
					}
				});

				using var reader = new BinaryReader(process.StandardOutput.BaseStream);
				success = reader.ReadBoolean();
				output = reader.ReadString();
			}
			catch (Exception e) {
				Debug.LogException(e);
				_ErrorPanel.ShowException(e, Close);

				return;
			}

			// Any non-blank output counts as failure even when success is true, and that output
			// becomes the error detail.
			if (!success || !string.IsNullOrWhiteSpace(output)) {
				Debug.LogWarning((success, output));
				_ErrorPanel.Show("Unable to find a supported NVIDIA GPU. Please make sure that your computer has an NVIDIA GPU installed, and that the latest driver version is installed. The latest NVIDIA driver version can be found at: http://www.nvidia.com/Download/index.aspx",
					output,
					"Unsupported GPU",
					Close);

				return;
			}

			SceneManager.LoadScene("Main");
		}

		private IEnumerator Start()
		{
			float progress = 0f;
			string message = "Initializing...";

			_LoadingBarPopUpPanelPrefab.TitleText.text = "Downloading";
			_LoadingBarPopUpPanelPrefab.OnLoadingBegan(true, true, message);
			_LoadingBarPopUpPanelPrefab.Cancelled += Close;

			yield return Hosts.WaitForInitialize();

			if (!ModuleInstaller.HasModulesToInstall(Application.persistentDataPath)) {
				NavigateToMainScene();

				yield break;
			}

			// The progress callback only stores the latest values in the locals; the loop below
			// copies them to the bar once per second, so the bar can lag by up to a second.
			var task = ModuleInstaller.InstallModulesAsync(new Progress<(string message, float progress)>(p =>
				{
					progress = p.progress;
					message = p.message;
				}),
				default);

			var waitFor1Second = new WaitForSeconds(1f);

			while (!task.IsCompleted) {
				_LoadingBarPopUpPanelPrefab.SetMessage(message);
				_LoadingBarPopUpPanelPrefab.OnProgressUpdated(progress);

				yield return waitFor1Second;
			}

			if (task.IsCompletedSuccessfully) {
				NavigateToMainScene();
			}
			else {
				if (task.IsCanceled || HadNoInternet(task.Exception)) {
					Debug.LogWarning($"Modules: couldn't reach the download server. {task.Exception}");
					_ErrorPanel.Show(kPleaseCheckYouInternetConnection,
						task.Exception?.ToString() ?? "The download timed out.",
						kNoInternetConnectionTitle,
						null);
				}
				else {
					Debug.LogException(task.Exception);
					_ErrorPanel.ShowException(task.Exception, null);
				}

				// Both branches pass a null callback, so the coroutine waits until the panel
				// object is hidden and then quits.
				while (_ErrorPanel.gameObject.activeSelf) {
					yield return null;
				}

				Close();
			}
		}

		/// <summary>
		/// Walks the InnerException chain. An AggregateException ends the walk: the result is true
		/// if any of its inner exceptions qualifies by recursion, and false otherwise. For example,
		/// an AggregateException holding a SocketException gives true.
		/// </summary>
		private static bool HadNoInternet(Exception e)
		{
			for (; e != null; e = e.InnerException) {
				if (e is AggregateException ae) {
					foreach (var aggregateE in ae.InnerExceptions) {
						if (HadNoInternet(aggregateE)) {
							return true;
						}
					}

					return false;
				}

				if (e is
					HttpRequestException or
					SocketException or
					WebException or
					TimeoutException or
					OperationCanceledException) {
					return true;
				}
			}

			return false;
		}
	}
}
