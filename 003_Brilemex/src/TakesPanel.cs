/*
 * A scrolling list that builds one TakePanel per visible take of the current project and tears
 * them down again, while handling background clicks and the delete-take hotkey. Only middle-button
 * drags scroll it: they are rewritten as left-button drags for the ScrollRect base, and other
 * drags are dropped. Panel building starts in OnEnable and its Reaction token is disposed in
 * OnDisable, both only while the application is playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
	public class TakesPanel : ScrollRect, IPointerClickHandler
	{
		[FormerlySerializedAs("uiTakePrefab")]
		[SerializeField]
		private TakePanel takePrefab;

		[SerializeField]
		private Transform addNewTakePanel;

		private CurrentProject project;

		/// <summary>
		/// Looked up once and cached; TimelinePanel below is searched again on every access.
		/// </summary>
		private CurrentProject CurrentProject => project = project != null ? project
			: FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

		private TimelinePanel TimelinePanel => FindAnyObjectByType<TimelinePanel>(FindObjectsInactive.Include);

		public override void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				eventData.button = PointerEventData.InputButton.Left;
				base.OnBeginDrag(eventData);
			}
		}

		public override void OnDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				eventData.button = PointerEventData.InputButton.Left;
				base.OnDrag(eventData);
			}
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Middle)
			{
				eventData.button = PointerEventData.InputButton.Left;
				base.OnEndDrag(eventData);
			}
		}

		/// <summary>
		/// Clicks on a TakePanel are handled by that panel, so this runs for clicks on empty list
		/// space and clears take, brilemex and clip selection.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			var cp = CurrentProject;
			cp.ActiveTake = BrilemexProject.Mode.Timeline;
			cp.ProjectData.SelectedBrilemex = null;
			cp.ProjectData.SelectedTake = null;
			cp.ProjectData.ClearSelectedClips();
		}

		private void Update()
		{
			if (!Application.isPlaying)
				return;
			var cp = CurrentProject;
			// The delete hotkey acts only in Timeline mode and with a take selected.
			if (cp.ActiveTake != BrilemexProject.Mode.Timeline)
				return;
			var targetTake = cp.ProjectData.SelectedTake;
			if (targetTake == null)
				return;
			if (!InputHandlers.hkDeleteTake.GetAnyKeyDown())
				return;
			UndoHistory.RunCommand(new DeleteTakeCommand(cp, targetTake));
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			if (!Application.isPlaying)
				return;
			foreach (var watchToken in watchTokens)
				watchToken.Dispose();
			watchTokens.Clear();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!Application.isPlaying)
				return;
			watchTokens.Add(new Reaction(CreateTakePanels, null, null));
		}

		private readonly List<Reaction> watchTokens = new List<Reaction>();

		private System.Action CreateTakePanels()
		{
			foreach (var take in CurrentProject.ProjectData.Takes)
			{
				if (!take.Visible)
					continue;
				var panel = Instantiate(takePrefab, content);
				panel.Setup(CurrentProject, take, this, TimelinePanel);
			}
			// DestroyTakePanels is handed to the Reaction as the teardown for these panels.
			return DestroyTakePanels;
		}

		private void DestroyTakePanels()
		{
			foreach (Transform t in content)
			{
				// The add-new-take entry lives in the same content and must survive teardown.
				if (t != addNewTakePanel)
					Destroy(t.gameObject);
			}
		}
	}
}
