/*
 * Drives a Unity timeline view. It builds header and track panels from the playback state, places
 * clip panels and per-clip reach and salient-pose indicators on them, and keeps their pixel
 * positions in step with scrolling and zoom. It also snaps seek times and parses a typed time
 * code. Start wires the scroll rect and input events and registers Reactions, the last of which
 * calls RebuildTracks. RebuildTracks fills the shared Tracks list, which the zoom, scroll and
 * reaction handlers then walk. A stopwatch shared by SetupTriangleLogic and Update shows the
 * buffering triangles after 400 ms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
	public sealed class TimelinePanel : MonoBehaviour
	{
		/// <summary>
		/// Measured in frames and turned into seconds through Playback.FramesToSeconds. It is the
		/// snap tolerance for seeking, and in the reach right-click handler it is both the
		/// half-width of a new interval and its minimum width.
		/// </summary>
		private const int SnapDistance = 15;

		public CurrentProject Project;
		[SerializeField]
		public LayoutElement ScrollLayoutElement;
		public RectTransform LeftReachRect;
		public GameObject TimeMarkerObject;
		public RectTransform RightReachRect;
		public RectTransform HiddenRoot;
		public TimelinePlayback Playback;
		[SerializeField]
		public UITimelineScrollRect ScrollRect;
		[SerializeField]
		public RectTransform ScrollContent;
		[SerializeField]
		public RectTransform TrackContainer;
		[SerializeField]
		private SalientPoseIndicator salientPoseIndicator;
		[FormerlySerializedAs("uiClipPrefab"),SerializeField]
		private ClipPanel clipPanel;
		[SerializeField]
		private TMPro.TMP_InputField timeInput;
		[FormerlySerializedAs("inOutMarkers"),SerializeField]
		private TimelineInOutMarkersPanel inOutMarkersPanel;
		[SerializeField]
		private SalientPoseIndicator pelvisIndicator;
		[SerializeField]
		private GameObject pinkTriangles;
		[SerializeField]
		private RectTransform leftSpace;
		[SerializeField]
		private RectTransform rightSpace;
		[FormerlySerializedAs("reachIntervalPanelPrefab"),FormerlySerializedAs("reachClipPanelPrefab"),FormerlySerializedAs("clipReachPanelPrefab"),FormerlySerializedAs("uiClipReachPrefab"),SerializeField]
		private ReachIntervalIndicator reachClipPanelPrefab;
		[FormerlySerializedAs("reachTrackPrefab"),FormerlySerializedAs("uiTrackReachPrefab"),SerializeField]
		private ReachTrackPanel reachTrackPrefab;
		[SerializeField]
		private SalientPosePlaceholder placeholderPrefab;
		[SerializeField]
		private SalientTrackHeaderPanel salientTrackHeaderPrefab;
		[FormerlySerializedAs("salientTrackPrefab"),SerializeField]
		private SalientTrackPanel salientTrackPrefab;
		[SerializeField]
		private SizeOfTimeline sizeOfTimeline;
		[FormerlySerializedAs("uiTrackHeaderPrefab"),SerializeField]
		private TrackHeaderPanel trackHeaderPrefab;
		[FormerlySerializedAs("uiTrackPrefab"),SerializeField]
		private TrackPanel trackPrefab;
		[SerializeField]
		private UITimelineTimeUnits timeUnits;
		[SerializeField]
		private UITimeMarkers timeMarkers;
		[SerializeField]
		private UITrackHeaderEnd trackHeaderEnd;
		[SerializeField]
		private UITrackHeaderReach trackHeaderReach;
		[SerializeField]
		private RectTransform trackHeadersHolder;

		/// <summary>
		/// Reactions created in Start; OnDestroy disposes all of them and empties the list.
		/// </summary>
		private readonly List<Reaction> subscriptionTokens = new List<Reaction>();
		/// <summary>
		/// One panel per visible state track, in state order, rebuilt from scratch by each
		/// RebuildTracks call.
		/// </summary>
		public readonly List<TrackPanel> Tracks = new List<TrackPanel>();
		/// <summary>
		/// Times how long the current buffering spell has lasted. SetupTriangleLogic restarts or
		/// resets it and Update reads it.
		/// </summary>
		private readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
		/// <summary>
		/// Text the time field held when it was selected, put back by OnEndEdit whenever the edited
		/// text can't be parsed.
		/// </summary>
		private string prevClipTimeInput = "";

		public float SnapOffset
		{
			get
			{
				// Holding the disable-snapping hotkey makes the tolerance 0, so in SnapTime no in,
				// out or clip point can be strictly closer.
				if (!InputHandlers.hkDisableSnapping.GetAnyKey())
					return Playback.FramesToSeconds(SnapDistance);
				return 0f;
			}
		}

		/// <summary>
		/// Builds a clip panel for a take that sits on no track (null track), parented to this
		/// panel. Its width comes from FrameToTime of the take duration, and its height is the
		/// negative parent-canvas height plus the track prefab's height.
		/// </summary>
		public ClipPanel CreateClipPanel([NotNull] PlayableTake take)
		{
			var internalClip = RuntimeClip.CreateFromTake(take, Project.ProjectData.SelectedBrilemex);
			var instance = ClipPanel.New(clipPanel,
				this,
				Playback,
				null,
				this.transform,
				internalClip,
				Project,
				TrackContainer);
			instance.UpdateText();
			var sizeDelta = ((RectTransform)instance.transform).sizeDelta;
			sizeDelta.x = Playback.FrameToTime(take.Duration);
			sizeDelta.y = -((RectTransform)RectTransformExtensions.GetParentCanvas((RectTransform)transform).transform).rect.height +
				((RectTransform)trackPrefab.transform).rect.height;
			((RectTransform)instance.transform).sizeDelta = sizeDelta;
			return instance;
		}

		public Action RebuildTracks()
		{
			// Old headers and track rows are destroyed and the list cleared before anything is
			// rebuilt, so repeated calls never stack duplicates.
			TransformExtensions.DestroyChildren(trackHeadersHolder);
			TransformExtensions.DestroyChildren(TrackContainer);
			Tracks.Clear();
			for (var trackIndex = 0; trackIndex < Playback.State.Tracks.Count; trackIndex++)
			{
				var track = Playback.State.Tracks[trackIndex];
				// Hidden tracks are skipped, so an index into Tracks can differ from the state
				// index used in the header name.
				if (!track.Visible) continue;
				var newTrackHeader = Instantiate(trackHeaderPrefab, trackHeadersHolder);
				newTrackHeader.name = $"TrackHeader ({trackIndex})";
				newTrackHeader.Playback = Playback;
				var newTrack = Instantiate(trackPrefab, TrackContainer);
				newTrackHeader.Track = newTrack;
				newTrack.Selection = track;
				newTrack.HeaderPanel = newTrackHeader;
				newTrack.ActiveProject = Project;
				newTrack.Clips.Clear();
				// Reach rows exist only for expanded tracks, one per ReachTarget from LeftFoot to
				// RightFoot inclusive, looping over the enum's integer values.
				if (track.ReachTracksExpanded)
					for (var trackTarget = ReachTarget.LeftFoot; trackTarget <= ReachTarget.RightFoot; trackTarget++)
					{
						var newTrackHeaderReach = Instantiate(trackHeaderReach, trackHeadersHolder);
						var instanceReach = Instantiate(reachTrackPrefab, TrackContainer);
						// A C# for-loop variable is shared across iterations, so the handler
						// captures this copy; capturing trackTarget would see the value left after
						// the loop.
						var trackIndexForClosure = trackTarget;
						// Right-clicking a reach row adds an interval around the clicked time on
						// the single selected clip. With zero or several clips selected, nothing
						// happens.
						instanceReach.RightClicked += timelineTime =>
						{
							if (Project.ProjectData.SelectedClips.Count != 1) return;
							var clip = Project.ProjectData.SelectedClips[0];
							var clipTime = timelineTime - clip.ClipStartOffsetSeconds;
							var minLeftBound = 0f;
							var minRightBound = clip.TakeDurationSeconds;

							// Finds the free gap around the click: the latest HoldEnd before it
							// and the earliest HoldStart after it. A click inside a hold
							// (HoldStart, HoldEnd] aborts.
							foreach (var segment in clip.ReachTargets[(int)trackIndexForClosure].Intervals)
							{
								if (segment.HoldEnd < clipTime)
									minLeftBound = Math.Max(minLeftBound, segment.HoldEnd);
								if (segment.HoldStart > clipTime)
									minRightBound = Math.Min(minRightBound, segment.HoldStart);
								if (clipTime > segment.HoldStart && clipTime <= segment.HoldEnd) return;
							}

							// Pulls both bounds in by 1 ms so the new interval can't touch its
							// neighbours, and aborts if the gap vanishes.
							minLeftBound += 0.001f;
							minRightBound -= 0.001f;
							if (minLeftBound >= minRightBound) return;

							// Example: if 15 frames is 0.5 s and the click is at 2.0 in the gap
							// [1.801, 4.999], the bounds become 1.801 and 2.5. The width 0.699
							// passes the check below; a gap ending at 2.1 would give 0.299 and
							// abort.
							var leftBound = clipTime - Playback.FramesToSeconds(SnapDistance);
							leftBound = Math.Clamp(leftBound, minLeftBound, minRightBound);

							var rightBound = clipTime + Playback.FramesToSeconds(SnapDistance);
							rightBound = Math.Clamp(rightBound, minLeftBound, minRightBound);

							if (rightBound - leftBound < Playback.FramesToSeconds(SnapDistance)) return;

							// Runs through UndoHistory, with the clip's TransitionDuration passed
							// into the envelope.
							UndoHistory.RunCommand(new ApplyClipIntervalCommand(clip, trackIndexForClosure,
								new EnvelopeBuilder.Envelope(leftBound, rightBound, clip.TransitionDuration, 0f, 0f)));
						};
						// Clips are visited by start time; clips with too few reach targets for
						// this foot are skipped.
						foreach (var reachClip in track.Clips.OrderBy(c => c.BeginSeconds))
						{
							if (reachClip.ReachTargets.Count <= (int)trackTarget) continue;
							instanceReach.IndicatorsByTrack[reachClip] = new List<ReachIntervalIndicator>();
							var reach = reachClip.ReachTargets[(int)trackTarget];
							for (var i = 0; i < reach.Intervals.Count; i++)
							{
								// Only intervals whose fade range overlaps the cropped clip range
								// get an indicator, and each keeps its original index i.
								if (reach.Intervals[i].FadeOutEnd < reachClip.CroppedStartSeconds) continue;
								if (reach.Intervals[i].FadeInStart > reachClip.CroppedEndSeconds) continue;
								instanceReach.IndicatorsByTrack[reachClip].Add(ReachIntervalIndicator.Create(reachClipPanelPrefab, this,
									Playback,
									instanceReach.transform,
									trackTarget,
									i,
									reachClip));
							}

							// Active state follows the selection and overlap rule in
							// CanPlaceClipOverReachClip.
							instanceReach.SetTrackActive(reachClip, CanPlaceClipOverReachClip(reachClip, track));
						}

						newTrack.ReachTracks.Add(instanceReach);
						newTrackHeaderReach.SetReachTarget(trackTarget);
					}

				// A salient row is made for every region from Body to Face even when collapsed;
				// SetVisible below hides the collapsed ones.
				for (var region = SalientRegion.Body; region <= SalientRegion.Face; region++)
				{
					var instanceSalient = Instantiate(salientTrackPrefab, TrackContainer);
					instanceSalient.Project = Project;
					instanceSalient.HeaderPanel = Instantiate(salientTrackHeaderPrefab, trackHeadersHolder);
					instanceSalient.Region = region;
					instanceSalient.Selection = new StateCell<TimelineTrack>(track, null, null);
					instanceSalient.HighlightImage = instanceSalient.gameObject.GetComponent<Image>();
					// Clicks on the salient row go to the parent track's pointer handler.
					instanceSalient.Clicked += newTrack.OnPointerClick;
					foreach (var clip in track.Clips)
					{
						var regionPose = clip.SalientBundle[region];
						instanceSalient.IndicatorsByTrack[clip] = new List<SalientPoseIndicator>();
						instanceSalient.PlaceholdersByTrack[clip] = new List<SalientPosePlaceholder>();
						for (var i = 0; i < regionPose.Poses.Count; i++)
						{
							var pose = regionPose.Poses[i];
							// Poses in the half-open frame range [CroppedStart, CroppedEnd) get
							// indicators; Breakdown poses use the pelvisIndicator prefab.
							if (pose.Frame >= clip.CroppedStart && pose.Frame < clip.CroppedEnd)
								instanceSalient.IndicatorsByTrack[clip].Add(SalientPoseIndicator.Create(
									pose.FrameType == KeyType.Breakdown ? pelvisIndicator : salientPoseIndicator, Playback, instanceSalient.transform, regionPose.Region, i,
									clip));
						}

						// A placeholder appears only when the region has no poses at all, not when
						// every pose is cropped out.
						if (regionPose.Poses.Count == 0)
						{
							instanceSalient.PlaceholdersByTrack[clip].Add(SalientPosePlaceholder.Create(placeholderPrefab,
									Playback,
									instanceSalient.transform,
									clip));
						}

						// Looks for any other clip on the track whose frame range overlaps this
						// one. For example [0,100) and [90,150) overlap, while [0,100) and
						// [100,150) don't.
						var rightClip = track.Clips.FirstOrDefault(c =>
							c.Begin < clip.EndFrame && c.EndFrame > clip.Begin && !ReferenceEquals(clip, c));
						var isOnlySelected = Project.ProjectData.SelectedClips.Count == 1 && Project.ProjectData.SelectedClips[0] == clip;
						// An overlapped clip's pose indicators stay hidden unless it is the only
						// selected clip, the same rule the reaction below reapplies.
						if (!isOnlySelected && rightClip != null)
							instanceSalient.SetTrackVisible(clip, false);
					}

					instanceSalient.HeaderPanel.SetRegionLabel(region);
					instanceSalient.SetVisible(track.IsRegionExpanded(region));
					instanceSalient.RefreshHighlight();
					newTrack.SalientTracks.Add(instanceSalient);
				}

				foreach (var clip in track.Clips)
				{
					var ui = ClipPanel.New(clipPanel,
						this,
						Playback,
						track,
						newTrack.transform,
						clip,
						Project,
						TrackContainer);
					var position = ((RectTransform)ui.transform).anchoredPosition;
					// X position and width are both SecondsToFrames values; OnZoomChanged
					// recomputes them the same way.
					position.x = Playback.SecondsToFrames(clip.BeginSeconds);
					((RectTransform)ui.transform).anchoredPosition = position;
					var sizeDelta = ((RectTransform)ui.transform).sizeDelta;
					sizeDelta.x = Playback.SecondsToFrames(clip.DurationSeconds);
					((RectTransform)ui.transform).sizeDelta = sizeDelta;
					newTrack.Clips.Add(ui);
				}

				newTrackHeader.Initialize();
				Tracks.Add(newTrack);
			}

			// The end header is added after every track's headers, so it sits last.
			Instantiate(trackHeaderEnd, trackHeadersHolder).Playback = Playback;

			HiddenRoot.gameObject.SetActive(false);

			// These reactions are created on each rebuild, and the returned action disposes them.
			// The third recomputes reach activity and salient visibility with the same selection
			// and overlap rule, without rebuilding.
			var subEffects = new[]
			{
				new Reaction(OnInOutChanged, null, null) { DebugName = "Effect (OnInOutChanged)" },
				new Reaction(OnTimeUnitsChanged, null, null) { DebugName = "Effect (OnTimeUnitsChanged)" },
				new Reaction(() =>
				{
					foreach (var trackPanel in Tracks)
					{
						var panelTrack = trackPanel.Selection;
						foreach (var reachTrack in trackPanel.ReachTracks)
						{
							foreach (var clip in panelTrack.Clips)
								reachTrack.SetTrackActive(clip, CanPlaceClipOverReachClip(clip, panelTrack));
						}
					}

					foreach (var trackPanel in Tracks)
					{
						var panelTrack = trackPanel.Selection;
						foreach (var salientTrack in trackPanel.SalientTracks)
						{
							foreach (var clip in panelTrack.Clips)
							{
								var overlappingClip = panelTrack.Clips.FirstOrDefault(c =>
									c.Begin < clip.EndFrame && c.EndFrame > clip.Begin && !ReferenceEquals(clip, c));
								salientTrack.SetTrackVisible(clip,
									Project.ProjectData.SelectedClips.Count == 1 && Project.ProjectData.SelectedClips[0] == clip || overlappingClip == null);
							}
						}
					}
				}, null, null) { DebugName = "Show hide foot lock indicators/Show hide salient pose indicators" },
				new Reaction(OnMarkerChanged, null, null) { DebugName = "Effect (OnMarkerChanged)" },
			};
			return () =>
			{
				foreach (var t in subEffects) t.Dispose();
			};
		}

		/// <summary>
		/// leftSpace gets the playhead position plus the container's scroll offset, in viewport
		/// terms; rightSpace gets the raw content position. OnZoomChanged uses rightSpace as its
		/// default pivot.
		/// </summary>
		public void OnMarkerChanged()
		{
			var position = leftSpace.anchoredPosition;
			position.x = Playback.SecondsToFrames(Playback.State.CurrentTime) +
				TrackContainer.anchoredPosition.x;
			leftSpace.anchoredPosition = position;
			
			var position2 = rightSpace.anchoredPosition;
			position2.x = Playback.SecondsToFrames(Playback.State.CurrentTime);
			rightSpace.anchoredPosition = position2;

			timeInput.text = Project.Avatar.FormatSeconds(Playback.State.CurrentTime);
		}

		private void ResizeTimeline(int frameCount)
		{
			sizeOfTimeline.ResizeToContent(frameCount, Project.Model.Duration);
		}

		private void JumpToAnnotation(FrameAnnotation annotation)
		{
			inOutMarkersPanel.RebuildMarkers(Playback);
			Playback.State.SetCurrentFrame(annotation.Frame);
		}

		private void DrawLine(int frame, [NotNull] Vector2[][] lines)
		{
			var cont = Playback.State.Annotations.FirstOrDefault(c => c.Frame == frame);
			if (cont != null)
			{
				UndoHistory.RunCommand(new SubtitleEditCommand(frame, cont.Lines.ToArray(), lines));
				return;
			}

			UndoHistory.RunCommand(new MarkerCommand(frame, "Drawing", lines));
		}

		/// <summary>
		/// Every ContentMoved listener re-lays out playhead, ruler, clip graphics and in/out rects.
		/// The rebuild Reaction is registered last, after the other wiring.
		/// </summary>
		private void Start()
		{
			var section = ScrollRect.gameObject.AddComponent<ActivateSectionOnClick>();
			section.Section = BrilemexProject.Mode.Takes;
			section.Project = Project;

			ScrollRect.ContentMoved.AddListener(OnMarkerChanged);
			ScrollRect.ContentMoved.AddListener(OnTimeUnitsChanged);
			ScrollRect.ContentMoved.AddListener(RefreshClipGraphics);
			ScrollRect.ContentMoved.AddListener(OnInOutChanged);
			ScrollRect.Scrolled.AddListener(Playback.ZoomBy);
			ScrollRect.DimensionsChanged.AddListener(OnScrollDimensionsChanged);
			subscriptionTokens.Add(new Reaction(SetupTriangleLogic, null, null));

			Playback.ZoomChanged.AddListener(OnZoomChanged);
			timeMarkers.SeekRequested.AddListener(OnSeekRequested);
			timeMarkers.ScrollRect = ScrollRect;
			// The field notifies both InputHandlers and this panel's own OnSelect and OnEndEdit.
			timeInput.onSelect.AddListener(InputHandlers.OnSearchSelected);
			timeInput.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
			timeInput.onSelect.AddListener(OnSelect);
			timeInput.onEndEdit.AddListener(OnEndEdit);
			subscriptionTokens.Add(new Reaction(RebuildTracks, null, null) { DebugName = "Effect (Rebuild)" });
		}

		/// <summary>
		/// True when the clip is the sole selection or no other clip on the track overlaps its
		/// frame range.
		/// </summary>
		private bool CanPlaceClipOverReachClip(RuntimeClip reachClip, TimelineTrack track)
		{
			var isOnlySelected = Project.ProjectData.SelectedClips.Count == 1 && Project.ProjectData.SelectedClips[0] == reachClip;
			var hasOverlappingClip = track.Clips.Any(c =>
				c != reachClip && c.Begin < reachClip.EndFrame && c.EndFrame > reachClip.Begin);
			return isOnlySelected || !hasOverlappingClip;
		}

		/// <summary>
		/// A seek switches the project to Takes mode and stops playback. The marker value passes
		/// through FramesToSeconds before snapping.
		/// </summary>
		private void OnSeekRequested(float time)
		{
			Project.ActiveTake = BrilemexProject.Mode.Takes;
			Playback.State.ShouldPlay = false;
			Playback.State.SetCurrentTime(SnapTime(Playback.FramesToSeconds(time)));
		}

		/// <summary>
		/// Keeps the content under the anchor fixed: offset = anchor * (1 - ratio). Example: anchor
		/// x 200 and zoom 1→2 give ratio 2 and offset -200.
		/// </summary>
		private void OnZoomChanged(float oldZoom, float newZoom, Vector2? pivot)
		{
			var ratio = newZoom / oldZoom;
			// With no pivot, the playhead's rightSpace position is the anchor; y is zeroed so zoom
			// only shifts horizontally.
			var anchor = pivot ?? rightSpace.anchoredPosition;
			anchor.y = 0f;
			var offset = anchor - anchor * ratio;
			// Clamps so the container never scrolls past its start: its x ends at 0 rather than
			// above it.
			if (TrackContainer.anchoredPosition.x + offset.x > 0f)
				offset.x = -TrackContainer.anchoredPosition.x;
			TrackContainer.anchoredPosition += offset;
			ScrollContent.anchoredPosition += offset;
			ScrollRect.UpdateBarSizes();

			// After the shift, every clip panel, reach indicator and salient row is re-laid out
			// for the new scale, then the playhead, in/out and ruler.
			foreach (var trackPanel in Tracks)
			{
				foreach (var panel in trackPanel.Clips)
				{
					var clip = panel.Clip;
					var clipPosition = ((RectTransform)panel.transform).anchoredPosition;
					clipPosition.x = Playback.SecondsToFrames(clip.BeginSeconds);
					((RectTransform)panel.transform).anchoredPosition = clipPosition;

					var sizeDelta = ((RectTransform)panel.transform).sizeDelta;
					sizeDelta.x = Playback.SecondsToFrames(clip.DurationSeconds);
					((RectTransform)panel.transform).sizeDelta = sizeDelta;

					panel.UpdateNamePosition();
					panel.UpdateBlendPosition();
					panel.visualsGraphic.SetVerticesDirty();
				}
			}

			foreach (var trackPanel in Tracks)
			{
				foreach (var reachTrackPanel in trackPanel.ReachTracks)
				{
					foreach (var reachClipIconPanels in reachTrackPanel.IndicatorsByTrack.Values)
					{
						foreach (var reachClipIcon in reachClipIconPanels)
						{
							reachClipIcon.RefreshLayout();
						}
					}
				}
			}

			foreach (var trackPanel in Tracks)
			{
				foreach (var salientTrack in trackPanel.SalientTracks)
				{
					salientTrack.RefreshPoses();
				}
			}

			OnMarkerChanged();
			OnInOutChanged();
			OnTimeUnitsChanged();
		}

		private void OnInOutChanged()
		{
			inOutMarkersPanel.UpdateMarkers(Playback);

			// Each rect is shown only while its point is set. Its width is the point's viewport
			// pixel x, clamped at 0; the out rect takes the negated width.
			LeftReachRect.gameObject.SetActive(Playback.State.In.HasValue);
			if (Playback.State.In is int inFrame)
			{
				var inTime = Playback.Converter.FramesToSeconds(inFrame);
				var width = Playback.SecondsToFrames(inTime) + TrackContainer.anchoredPosition.x;
				width = Math.Max(0f, width);
				LeftReachRect.sizeDelta = new Vector2(width, LeftReachRect.sizeDelta.y);
			}

			RightReachRect.gameObject.SetActive(Playback.State.Out.HasValue);
			if (Playback.State.Out is int outFrame)
			{
				var outTime = Playback.Converter.FramesToSeconds(outFrame);
				var width = Playback.SecondsToFrames(outTime) + TrackContainer.anchoredPosition.x;
				width = Math.Max(0f, width);
				RightReachRect.sizeDelta = new Vector2(-width, RightReachRect.sizeDelta.y);
			}
		}

		private void OnTimeUnitsChanged()
		{
			ScrollRect.UpdateBarSizes();
			// Scroll-driven refreshes pass false, while OnScrollDimensionsChanged passes true.
			timeUnits.RefreshTimeUnits(Playback, false);
		}

		private void OnScrollDimensionsChanged()
		{
			timeUnits.RefreshTimeUnits(Playback, true);
		}

		/// <summary>
		/// Returns the nearest candidate strictly within SnapOffset: the in point, out point, zero,
		/// and every clip's begin and end on all state tracks, hidden ones included. Because the
		/// test is strict, a tie keeps the earlier candidate. Example: tolerance 0.5 and time 3.2,
		/// with In at 3.0 and a clip beginning at 3.3, gives 3.3.
		/// </summary>
		private float SnapTime(float time)
		{
			float? snapped = null;
			var bestDistance = SnapOffset;

			if (Playback.State.In is int inFrame)
			{
				var inTime = Playback.Converter.FramesToSeconds(inFrame);
				if (Math.Abs(inTime - time) < bestDistance)
				{
					snapped = inTime;
					bestDistance = Math.Abs(inTime - time);
				}
			}

			if (Playback.State.Out is int outFrame)
			{
				var outTime = Playback.Converter.FramesToSeconds(outFrame);
				if (Math.Abs(outTime - time) < bestDistance)
				{
					snapped = outTime;
					bestDistance = Math.Abs(outTime - time);
				}
			}

			// Uses time itself as the distance to zero, so any negative time also snaps to 0.
			if (time < bestDistance)
			{
				snapped = 0f;
				bestDistance = time;
			}

			foreach (var track in Playback.State.Tracks)
			{
				foreach (var clip in track.Clips)
				{
					if (Math.Abs(clip.BeginSeconds - time) < bestDistance)
					{
						snapped = clip.BeginSeconds;
						bestDistance = Math.Abs(clip.BeginSeconds - time);
					}

					if (Math.Abs(clip.EndSeconds - time) < bestDistance)
					{
						snapped = clip.EndSeconds;
						bestDistance = Math.Abs(clip.EndSeconds - time);
					}
				}
			}

			return snapped ?? time;
		}

		private void Update()
		{
			// While the loading overlay shows, the triangles never appear. A reset stopwatch reads
			// 0, so they only show after 400 ms of buffering.
			if (LoadingOverlay.IsDisplayed) return;
			if (stopwatch.ElapsedMilliseconds > 400f && !pinkTriangles.activeSelf)
			{
				pinkTriangles.SetActive(true);
			}
		}

		private void RefreshClipGraphics()
		{
			foreach (var trackPanel in Tracks)
			{
				foreach (var panel in trackPanel.Clips)
				{
					// Scrolling changes only what is visible, so marking the vertices dirty is
					// enough; no positions are recomputed.
					panel.visualsGraphic.SetVerticesDirty();
				}
			}
		}

		private void OnDestroy()
		{
			foreach (var subscriptionToken in subscriptionTokens)
			{
				subscriptionToken.Dispose();
			}

			subscriptionTokens.Clear();
		}

		/// <summary>
		/// Runs as a Reaction. Each run while buffering restarts the timer; otherwise the timer is
		/// cleared and the triangles are hidden.
		/// </summary>
		private void SetupTriangleLogic()
		{
			if (Playback.State.Buffering)
			{
				stopwatch.Restart();
				return;
			}

			stopwatch.Reset();
			pinkTriangles.SetActive(false);
		}

		private void OnSelect(string input)
		{
			prevClipTimeInput = input;
		}

		private void OnEndEdit(string input)
		{
			if (string.IsNullOrEmpty(input))
			{
				timeInput.text = prevClipTimeInput;
				return;
			}
			// Expects exactly four colon-separated integers, hh:mm:ss:ff. Empty, malformed or
			// non-numeric text restores the field's earlier value.
			var arr = input.Split(':');
			if (arr.Length != 4)
			{
				timeInput.text = prevClipTimeInput;
				return;
			}

			if (!int.TryParse(arr[0], out var hours) || !int.TryParse(arr[1], out var minutes) ||
				!int.TryParse(arr[2], out var seconds) || !int.TryParse(arr[3], out var frames))
			{
				timeInput.text = prevClipTimeInput;
				return;
			}
			// Example: "00:01:02:05" gives 62 seconds, rounded to frames by Avatar.RoundToFrames,
			// then 5 frames added.
			Playback.State.SetCurrentFrame(Project.Avatar.RoundToFrames(seconds + minutes * 60 + hours * 3600) + frames);
		}
	}
}
