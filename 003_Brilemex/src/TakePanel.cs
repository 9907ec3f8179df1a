/*
 * Drives one entry in the takes list: it shows a take's name and selection state, selects the take
 * on click, shows a tooltip for truncated names, and turns a left-button drag into a new timeline
 * clip. Setup must run before any pointer event, because every handler reads the Project, Take,
 * TakesList and Timeline fields it sets. Drags with any other button are passed to the owning
 * TakesPanel.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class TakePanel : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public void Setup(CurrentProject project, PlayableTake take, TakesPanel panel, TimelinePanel timelinePanel)
		{
			Project = project;
			Take = take;
			TakesList = panel;
			Timeline = timelinePanel;
			// The Reaction sets name, background and colors from the take and the project's
			// selected take; its token is kept so OnDestroy can dispose it.
			watchTokens.Add(new Reaction(() =>
			{
				NameText.text = take.Name;
				var videoAsset = take.AnimationBundle.Video;
				// The background shows only for a take with a video whose CalibrationStatus is
				// nonzero; a take without video hides it.
				takeBackground.gameObject.SetActive(videoAsset != null && videoAsset.CalibrationStatus != 0);
				if (take == project.ProjectData.SelectedTake)
				{
					NameText.color = Color.white;
					ownerStrip.color = takeAccentColor;
					highlight.SetActive(true);
				}
				else
				{
					NameText.color = Color.gray;
					ownerStrip.color = takeAccentColorDisabled;
					highlight.SetActive(false);
				}
			}, null, null));
		}

		public void OnDestroy()
		{
			foreach (var watchToken in watchTokens)
				watchToken.Dispose();
			watchTokens.Clear();
		}

		public TextMeshProUGUI NameText;
		[SerializeField] private Image ownerStrip;
		[SerializeField] private GameObject highlight;
		[SerializeField] private Image takeBackground;
		[SerializeField] private Canvas tooltip;
		[SerializeField] private GameObject tooltipTakeHighlight;
		[SerializeField] private Color takeAccentColor;
		[SerializeField] private Image tooltipStrip;
		[SerializeField] private TextMeshProUGUI tooltipName;
		[SerializeField] private Color takeAccentColorDisabled;
		[NonSerialized] public CurrentProject Project;
		[NonSerialized] public PlayableTake Take;
		[NonSerialized] public TakesPanel TakesList;
		[NonSerialized] public TimelinePanel Timeline;
		private readonly List<Reaction> watchTokens = new List<Reaction>();
		private ClipPanel draggedClip;
		private bool draggingClip;

		public void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				TakesList.OnBeginDrag(eventData);
				return;
			}

			// A repeated begin-drag during a clip drag is ignored, so one drag creates one
			// ClipPanel.
			if (draggingClip) return;
			draggingClip = true;
			// The timeline builds a ClipPanel for this take and later drag events are forwarded to
			// it.
			draggedClip = Timeline.CreateClipPanel(Take);
			draggedClip.OnBeginDrag(eventData);
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				TakesList.OnDrag(eventData);
				return;
			}

			if (!draggingClip) return;
			draggedClip.OnDrag(eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				TakesList.OnEndDrag(eventData);
				return;
			}

			if (draggingClip)
			{
				draggingClip = false;
				draggedClip.OnEndDrag(eventData);
				draggedClip = null;
			}
		}

		public void OnPointerClick(PointerEventData _)
		{
			Project.ActiveTake = BrilemexProject.Mode.Timeline;
			Project.ProjectData.SelectedTake = Take;
		}

		public void OnPointerEnter(PointerEventData _)
		{
			NameText.color = Color.white;
			tooltipName.text = NameText.text;
			// The tooltip appears only when the name does not fit, and shows the highlight when
			// this take is selected.
			if (NameText.isTextTruncated)
				tooltip.gameObject.SetActive(true);
			if (highlight.activeSelf)
				tooltipTakeHighlight.SetActive(true);
		}

		public void OnPointerExit(PointerEventData _)
		{
			tooltip.gameObject.SetActive(false);
			tooltipTakeHighlight.SetActive(false);
			// A selected take keeps its white name; others return to the gray Setup gives them.
			if (Project.ProjectData.SelectedTake != Take)
				NameText.color = Color.gray;
		}
	}
}
