/*
 * Runs one shared loading overlay and exposes static UnityEvents that let UI panels signal each
 * other. Display sets IsDisplayed, registers an optional cancel action, raises LoadingBegan and
 * returns the single shared handle. Callers report progress through that handle and dispose it to
 * clear IsDisplayed and raise LoadingFinished. CancelAny raises the private LoadingCancelled
 * event, which reaches only actions registered through the handle. A startup hook records when the
 * application starts quitting.
 */
namespace Brilemex
{
	using System;
	using JetBrains.Annotations;
	using UnityEngine;
	using UnityEngine.Events;





	public static partial class LoadingOverlay
	{
		[CanBeNull] private static ErrorPanel errorPanelInstance;
		/// <summary>
		/// The arguments are othersLoaded, whether a cancel action was given, and the wait message,
		/// which may be null.
		/// </summary>
		public static event System.Action<bool, bool, string>? LoadingBegan;
		public static event System.Action? LoadingFinished;
		public static event System.Action<float>? ProgressUpdated;
		private static event System.Action? LoadingCancelled;
		private static bool isDisplayed;

		public static ErrorPanel Logger => errorPanelInstance ??
				UnityEngine.Object.FindAnyObjectByType<NotificationsAndPrompts>()!.ErrorPanel;
		public static UnityEvent onUnlockFps => unlockFps;
		public static UnityEvent onLockFps => lockFps;
		public static UnityEvent onSelectionPressed => selectionPressed;
		public static UnityEvent onHideGizmosSelected => hideGizmosSelected;
		public static UnityEvent onShowAllGizmos => showAllGizmos;
		public static UnityEvent<string> onSaveScreenshotTo => saveScreenshotTo;
		public static bool IsDisplayed
		{
			get => isDisplayed;
			private set => isDisplayed = value;
		}


		/// The default is "Please wait...".
		public static ImportProgressHandle Display(
			[NotNull] string waitMessage = "Please wait...")
			=> Display(false, null, waitMessage);


		/// Set the default action to null to disable cancel.
		public static ImportProgressHandle Display(bool othersLoaded = false,
			[CanBeNull] Action def = null, // defaultCancel
			[CanBeNull] string waitMessage = null)
		{
			// Every call returns the same processHandle instance, so overlapping displays share
			// one handle and the first Dispose hides the overlay for all of them.
			IsDisplayed = true;
			// A null def registers nothing, and LoadingBegan then reports false for cancel.
			processHandle.AddCancelAction(def);
			LoadingBegan?.Invoke(othersLoaded, def != null, waitMessage);
			return processHandle;
		}


		/// <summary>
		/// Same as Display with othersLoaded set to true.
		/// </summary>
		public static ImportProgressHandle DisplayCancel(
			[CanBeNull] Action def = null, [CanBeNull] string message = null)
			=> Display(true, def, message);


		/// <summary>
		/// Only runs the registered cancel actions and does not itself dispose the handle, so the
		/// overlay stays displayed until something disposes it.
		/// </summary>
		public static void CancelAny() => LoadingCancelled?.Invoke();
		[NotNull] private static readonly
		LoadingProcessHandle processHandle = new();
		private static readonly UnityEvent unlockFps = new(),
			lockFps = new(),
			selectionPressed = new(),
			hideGizmosSelected = new(),
			showAllGizmos = new();
		private static readonly UnityEvent<string> saveScreenshotTo = new();
		public static readonly UnityEvent OnBoneMappingsChanged = new(),
			OnBoneMappingPresetsChanged = new(),
			ConfigurePoseRipping = new(),
			onImportButtonClick = new(),
			onPanelClose = new(),
			LoadBrilemexBrowseAnims = new(),
			AnimFileSelected = new(),
			SavePreview_Accepted = new(),
			RenameTakePopUpOpened = new();
		public static readonly UnityEvent<string> SavePreview_InputFieldValueChanged = new(),
			CopyToBuffer = new();

		/// <summary>
		/// Set once the application starts quitting, so panels stop starting work.
		/// </summary>
		public static bool SkipCoroutinesOnQuit { get; private set; }

		/// <summary>
		/// Subscribed at startup so SkipCoroutinesOnQuit turns true as soon as Application.quitting
		/// fires.
		/// </summary>
		[RuntimeInitializeOnLoadMethod]
		private static void WatchQuitting() => Application.quitting += () => SkipCoroutinesOnQuit = true;

		/// <summary>
		/// What Display hands out: disposing it ends the overlay, Report passes progress to views.
		/// </summary>
		public abstract class ImportProgressHandle : IDisposable, IProgress<float>
		{
			public abstract void Dispose();
			public abstract void Report(float value);
			public abstract void AddCancelAction([CanBeNull] Action action);
		}
		private sealed class LoadingProcessHandle : ImportProgressHandle, IDisposable, IProgress<float>
		{
			[CanBeNull] private Action? cleanup;


			public override void Dispose()
			{
				// Unsubscribing the stored action keeps a later CancelAny from running it after
				// this load has ended.
				if (cleanup != null)
				{
					LoadingCancelled -= cleanup;
					cleanup = null;
				}
				IsDisplayed = false;
				LoadingFinished?.Invoke();
			}

			public override void Report(float value)
				=> ProgressUpdated?.Invoke(value);

			public override void AddCancelAction([CanBeNull] Action action)
			{
				if (action != null)
				{
					// cleanup holds the most recently added action, which is the one Dispose
					// removes.
					cleanup = action;
					LoadingCancelled += action;
				}
			}

		}
	}
}
