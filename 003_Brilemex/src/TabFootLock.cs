/*
 * Binds a foot-lock toggle and two sliders to the reach timing of the project's first clip. A
 * slider press snapshots the clip's durations and reach targets, and moves during the drag write
 * preview values straight into the clip. The release then records one undoable ReachTimingAction
 * from that snapshot to the slider values. Value changes outside a drag snapshot and commit at
 * once. Refresh copies clip state back into the controls without raising their events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class TabFootLock : Tab
	{
		[SerializeField]
		private Toggle footLockToggle;
		[SerializeField]
		private CustomSlider2 reachSlider;
		[SerializeField]
		private CustomSlider2 transitionSlider;
		/// <summary>
		/// Looked up in Start, including inactive objects; every handler reads Clip through it, so
		/// they rely on Start having run.
		/// </summary>
		private CurrentProject currentProject;
		/// <summary>
		/// Holds the Reaction built from Refresh so OnDestroy can dispose it.
		/// </summary>
		private readonly List<Reaction> subscriptions = new List<Reaction>();
		/// <summary>
		/// True from a slider press until its release; it decides whether a value change previews
		/// or commits.
		/// </summary>
		private bool isDragging;
		/// <summary>
		/// The pre-edit values passed to the undo command as the old state; during a drag
		/// ApplyPreview has already overwritten them on the clip.
		/// </summary>
		private float originalReachDuration;
		private RuntimeClip.ReachTargetGroup[] originalReachTargets;
		private float originalReleaseDuration;
		private float originalTransitionDuration;

		private RuntimeClip Clip
		{
			get
			{
				// Null when the collection is empty, in which case each handler throws
				// UnreachableCodeException.
				return this.currentProject.ProjectData.P07a6d7e27d41e0dbd67d269fc36560ac07209ac4574e4553d56174dd05a15a85.FirstOrDefault<RuntimeClip>();
			}
		}

		private void OnSliderPressed()
		{
			RuntimeClip clip = Clip;
			if (clip == null)
			{
				throw new UnreachableCodeException();
			}
			this.originalReachDuration = clip.ReachDuration;
			this.originalReleaseDuration = clip.ReleaseDuration;
			this.originalTransitionDuration = clip.TransitionDuration;
			// Holds new groups built from the clip's groups, not the clip's own group objects.
			this.originalReachTargets = clip.ReachTargets.Select((RuntimeClip.ReachTargetGroup target) => new RuntimeClip.ReachTargetGroup(target)).ToArray<RuntimeClip.ReachTargetGroup>();
			this.isDragging = true;
			// Previewing at press makes the clip match the sliders before the first move.
			this.ApplyPreview();
		}

		private void OnSliderValueChanged(float value)
		{
			if (this.isDragging)
			{
				this.ApplyPreview();
				return;
			}
			// A value change outside a drag, such as a keyboard or click step, has no press
			// snapshot, so the current clip state is captured here as the previous state.
			RuntimeClip clip = Clip;
			if (clip == null)
			{
				throw new UnreachableCodeException();
			}
			this.originalReachDuration = clip.ReachDuration;
			this.originalReleaseDuration = clip.ReleaseDuration;
			this.originalTransitionDuration = clip.TransitionDuration;
			this.originalReachTargets = clip.ReachTargets.Select((RuntimeClip.ReachTargetGroup target) => new RuntimeClip.ReachTargetGroup(target)).ToArray<RuntimeClip.ReachTargetGroup>();
			this.CommitChanges();
		}

		private void OnSliderReleased()
		{
			this.isDragging = false;
			this.CommitChanges();
		}

		private void CommitChanges()
		{
			RuntimeClip clip = Clip;
			if (clip == null || this.originalReachTargets == null)
			{
				throw new UnreachableCodeException();
			}
			// The reach slider shows the negated reach duration; for ReachDuration 0.4 Refresh
			// sets it to -0.4, and here -(-0.4) gives 0.4 for both reach and release.
			RuntimeClip.ReachTargetGroup[] reachTargets = clip.BuildReachTargets(this.transitionSlider.value, -this.reachSlider.value, -this.reachSlider.value);
			// Holding both snapshot and new values lets undo restore the state from before the
			// press even though the preview already changed the clip.
			UndoHistory.RunCommand(new ReachTimingAction(Clip, this.originalReachTargets, this.originalTransitionDuration, this.originalReachDuration, this.originalReleaseDuration, reachTargets, this.transitionSlider.value, -this.reachSlider.value, -this.reachSlider.value));
		}

		private void ApplyPreview()
		{
			RuntimeClip clip = Clip;
			if (clip == null)
			{
				throw new UnreachableCodeException();
			}
			RuntimeClip.ReachTargetGroup[] reachTargets = clip.BuildReachTargets(this.transitionSlider.value, -this.reachSlider.value, -this.reachSlider.value);
			clip.TransitionDuration = this.transitionSlider.value;
			clip.ReachDuration = -this.reachSlider.value;
			clip.ReleaseDuration = -this.reachSlider.value;
			// Set on every preview, alongside the duration writes.
			clip.Track.Pa2cec9b400131d7cf61d869c33ca23c235f8e8f7ba78da3c7a8d83a343c3250b = true;
			// The list is emptied and refilled in place rather than replaced with a new list.
			clip.ReachTargets.Clear();
			clip.ReachTargets.AddRange(reachTargets);
		}

		private void Start()
		{
			this.currentProject = UnityEngine.Object.FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
			this.footLockToggle.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(this.OnFootLockToggled));
			this.transitionSlider.PointerPressed += new Action(this.OnSliderPressed);
			this.reachSlider.PointerPressed += new Action(this.OnSliderPressed);
			this.transitionSlider.ValueChanged += new Action<float>(this.OnSliderValueChanged);
			this.reachSlider.ValueChanged += new Action<float>(this.OnSliderValueChanged);
			this.transitionSlider.PointerReleased += new Action(this.OnSliderReleased);
			this.reachSlider.PointerReleased += new Action(this.OnSliderReleased);
			// Kept in the list so the Reaction can be disposed when the tab is destroyed.
			this.subscriptions.Add(new Reaction(new Action(this.Refresh), null, null));
		}

		private void OnDestroy()
		{
			foreach (Reaction subscription in this.subscriptions)
			{
				subscription.Dispose();
			}
			this.subscriptions.Clear();
		}

		private void OnFootLockToggled(bool isOn)
		{
			RuntimeClip clip = Clip;
			if (clip == null)
			{
				throw new UnreachableCodeException();
			}
			// The old state is read from the clip here, since no press snapshot exists; switching
			// off replaces the targets with an empty array while the durations still come from the
			// sliders.
			UndoHistory.RunCommand(new ReachTimingAction(Clip, clip.ReachTargets.Select((RuntimeClip.ReachTargetGroup target) => new RuntimeClip.ReachTargetGroup(target)).ToArray<RuntimeClip.ReachTargetGroup>(), clip.TransitionDuration, clip.ReachDuration, clip.ReleaseDuration, isOn ? clip.BuildReachTargets(this.transitionSlider.value, -this.reachSlider.value, -this.reachSlider.value) : Array.Empty<RuntimeClip.ReachTargetGroup>(), this.transitionSlider.value, -this.reachSlider.value, -this.reachSlider.value));
		}

		private void Refresh()
		{
			if (this.Clip != null)
			{
				// All three controls become interactable only when this nested value is non-null.
				this.footLockToggle.interactable = (this.Clip.Pb30c56aa1523b86b66e958755c7b1ebf68050e442586507adfc9d51bd7c3caa4.P216249d799a52e6b8b095deeec9781cc70f5c3aab7395ae47aeda5f20c3a6eef.Pf23916a684bbf191f518ba1726beb79c9f50d2b59c8a799669822503e8453be1 != null);
				// The without-notify setters stop Refresh from firing OnFootLockToggled or
				// OnSliderValueChanged and recording undo commands.
				this.footLockToggle.SetIsOnWithoutNotify(this.Clip.HasFootLock);
				this.transitionSlider.Interactable = (this.Clip.Pb30c56aa1523b86b66e958755c7b1ebf68050e442586507adfc9d51bd7c3caa4.P216249d799a52e6b8b095deeec9781cc70f5c3aab7395ae47aeda5f20c3a6eef.Pf23916a684bbf191f518ba1726beb79c9f50d2b59c8a799669822503e8453be1 != null);
				this.transitionSlider.SetValueWithoutNotify(this.Clip.TransitionDuration);
				this.reachSlider.Interactable = (this.Clip.Pb30c56aa1523b86b66e958755c7b1ebf68050e442586507adfc9d51bd7c3caa4.P216249d799a52e6b8b095deeec9781cc70f5c3aab7395ae47aeda5f20c3a6eef.Pf23916a684bbf191f518ba1726beb79c9f50d2b59c8a799669822503e8453be1 != null);
				this.reachSlider.SetValueWithoutNotify(-this.Clip.ReachDuration);
			}
		}
	}
}
