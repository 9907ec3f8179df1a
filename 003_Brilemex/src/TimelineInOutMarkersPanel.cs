/*
 * Places timeline overlays along the horizontal axis in time units: an in marker, an out marker, a
 * range bar, and one pooled marker per annotation, each with a tooltip. UpdateMarkers positions
 * and shows or hides the trim markers from State.In and State.Out, then calls RebuildMarkers.
 * RebuildMarkers can also be called on its own to refresh only the annotations.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
	public sealed class TimelineInOutMarkersPanel : MonoBehaviour
	{
		[SerializeField] private RectTransform inPrefab = null!;
		
		[SerializeField] private RectTransform rangeMarker = null!;
		
		[SerializeField] private RectTransform inMarker = null!;
		
		[SerializeField] private RectTransform outMarker = null!;

		[NotNull]
		private readonly List<RectTransform> markers = new();
		
		public void UpdateMarkers([NotNull] TimelinePlayback timeline)
		{
			// A null result means that end of the trim is unset, and its marker is hidden below.
			float? trimStart = timeline.FrameToTimeOrNull(timeline.State.In);
			float? trimEnd = timeline.FrameToTimeOrNull(timeline.State.Out);
			
			if (trimStart is not null)
			{
				float start = trimStart.Value;
		
				RectTransform rangeMarkerRect = rangeMarker;
				if (trimEnd is not null)
				{
					float end = trimEnd.Value;
					// With both ends set, the bar is anchored on the left, so sizeDelta is its
					// plain width. For example, a start of 40 and an end of 100 give a bar at x 40
					// that is 60 wide.
					rangeMarkerRect.anchorMax = new Vector2(0, 0);
					rangeMarkerRect.anchoredPosition = new Vector2(start, rangeMarker.anchoredPosition.y);
					rangeMarkerRect.sizeDelta = new Vector2(end - start, rangeMarker.sizeDelta.y);
				}
				else
				{
					// With only a start set, the right anchor ties the bar to the parent's right
					// edge, and the negative width offset shortens it by start.
					rangeMarkerRect.anchorMax = new Vector2(1, 0);
					rangeMarkerRect.anchoredPosition = new Vector2(start, rangeMarker.anchoredPosition.y);
					rangeMarkerRect.sizeDelta = new Vector2(-start, rangeMarker.sizeDelta.y);
				}
			}
			else if (trimEnd is not null)
			{
				float end = trimEnd.Value;
				// With only an end set, the bar runs from 0 to the end.
				rangeMarker.anchorMax = new Vector2(0, 0);
				rangeMarker.anchoredPosition = new Vector2(0, rangeMarker.anchoredPosition.y);
				rangeMarker.sizeDelta = new Vector2(end, rangeMarker.sizeDelta.y);
			}
			
			if (trimStart is not null)
			{
				float start = trimStart.Value;
				inMarker.anchoredPosition = new Vector2(start, inMarker.anchoredPosition.y);
			}
			
			if (trimEnd is not null)
			{
				float end = trimEnd.Value;
				outMarker.anchoredPosition = new Vector2(end, outMarker.anchoredPosition.y);
			}
			
			inMarker.gameObject.SetActive(trimStart is not null);
			outMarker.gameObject.SetActive(trimEnd is not null);
			rangeMarker.gameObject.SetActive(trimStart is not null || trimEnd is not null);
			
			RebuildMarkers(timeline);
		}
		
		public void RebuildMarkers([NotNull] TimelinePlayback timeline)
		{
			// The loop runs to the larger of the annotation count and the pool size. Markers are
			// created only when missing, and surplus ones are hidden rather than destroyed. For
			// example, 3 annotations with 5 pooled markers hide indexes 3 and 4.
			for (int i = 0; i < timeline.State.Annotations.Count || i < this.markers.Count; i++)
			{
				if (i >= this.markers.Count)
				{
					this.markers.Add(Instantiate(inPrefab, transform));
				}

				if (i >= timeline.State.Annotations.Count)
				{
					this.markers[i].gameObject.SetActive(false);
					continue;
				}
				
				this.markers[i].gameObject.SetActive(true);
				// Each clone must carry an OnHoverPrefabTooltip component, or GetComponent yields
				// null and this assignment throws.
				this.markers[i].GetComponent<OnHoverPrefabTooltip>().tooltipText = timeline.State.Annotations[i].Message;
				this.markers[i].anchoredPosition = new Vector2(timeline.FrameToTime(timeline.State.Annotations[i].Frame), markers[i].anchoredPosition.y);
			}
		}
		
		private void Awake()
		{
          // The template is hidden so it does not appear as a marker itself; its clones are
          // switched on in RebuildMarkers.
          inPrefab.gameObject.SetActive(false);
		}
	}
}
