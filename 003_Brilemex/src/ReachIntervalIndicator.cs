/*
 * Draws one reach interval of a clip as a bar on the timeline and turns pointer input into edits
 * of that interval. Create connects the instance to its panel, playback, clip, target and index,
 * then ApplySpan lays out the bar and its fade handles from the stored interval. While the pointer
 * hovers, UpdateDragZone picks an edge from the pointer's distance to the four interval times.
 * OnBeginDrag records the press point, and OnDrag builds a proposed interval from the stored one
 * plus the total pointer offset, kept between neighbouring intervals and snapped to markers, the
 * playhead and clip bounds. OnEndDrag checks the result and commits it through UndoHistory, and a
 * right click removes the interval.
 */
using Brilemex.Serialization;

using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Envelope = Brilemex.EnvelopeBuilder.Envelope;
using Object = UnityEngine.Object;

#nullable enable

namespace Brilemex
{
	/// <summary>
	/// Handles left-button drags itself and passes drags with other buttons to the panel's scroll
	/// rect.
	/// </summary>
	public sealed class ReachIntervalIndicator
	    : MonoBehaviour,
	    IBeginDragHandler,
	    IDragHandler,
	    IEndDragHandler,
	    IPointerEnterHandler,
	    IPointerExitHandler,
	    IInitializePotentialDragHandler,
	    IPointerClickHandler,
	    IPointerMoveHandler
	{
	    /// <summary>
	    /// Largest horizontal distance, in the parent's local units, at which the pointer still
	    /// selects an edge in UpdateDragZone.
	    /// </summary>
	    private const float SnapRadius = 7f;
	    /// <summary>
	    /// Minimum hold length in frames. Resizing keeps the hold at least this long, while
	    /// starting a drag and showing the handles need one frame less.
	    /// </summary>
	    private const int MinimumInterval = 15;
	    
	    /// <summary>
	    /// Static and writable, so a change applies to every indicator created afterwards. Create
	    /// uses it for the left foot and SecondaryColor for the right foot.
	    /// </summary>
	    public static Color32 PrimaryColor = new(0, 162, 232, 255);
	    public static Color32 SecondaryColor = new(34, 177, 76, 255);
	    
	    [SerializeField]
	    private Image? rangeStartHandle;
        
	    [SerializeField]
	    private Image? rangeEndHandle;
        
	    [SerializeField]
	    private Image? rangeTopHandle;
        
	    [SerializeField]
	    private Image? rangeBottomHandle;
        
	    /// <summary>
	    /// ApplySpan sets its width from the fade-in length.
	    /// </summary>
	    [SerializeField]
	    private Image? topAndBottomHandlesHandle;
        
	    [SerializeField]
	    private Image? bottomHandlesHandle;
	    
	    /// <summary>
	    /// ApplySpan sets its width from the fade-out length.
	    /// </summary>
	    [SerializeField]
	    private Image? topHandlesHandle;
	    
	    [SerializeField]
	    private NonDrawingGraphic? dragArea;
        
	    [SerializeField]
	    private Texture2D? dragCursor;
	    
	    /// <summary>
	    /// Assigned only in Create. Every member that reads it assumes Create ran first.
	    /// </summary>
	    private RuntimeClip clip = null!;
	    /// <summary>
	    /// Last cursor applied, so Cursor.SetCursor is called only when the cursor actually
	    /// changes.
	    /// </summary>
	    private CursorState cursorState;
	    /// <summary>
	    /// Working interval during a drag. OnBeginDrag sets it from the stored interval, each
	    /// OnDrag step replaces it, and OnEndDrag commits it.
	    /// </summary>
	    private Envelope draggedInterval;
        
	    private bool isDragging;
	    /// <summary>
	    /// Chosen by UpdateDragZone while hovering. OnDrag reads it to decide which interval values
	    /// move.
	    /// </summary>
	    private DragZone dragZone;
        
	    /// <summary>
	    /// Press point in the parent's local space. OnDrag measures the whole offset from here.
	    /// </summary>
	    private Vector2 dragStartPosition;
	    private bool isHovering;
	    /// <summary>
	    /// Position of this indicator's interval within the target's Intervals list.
	    /// </summary>
	    private int reachIndex;
	    private TimelinePanel timelinePanel = null!;
	    private TimelinePlayback timelinePlayback = null!;
	    private ReachTarget reachTarget;
        
	    public RectTransform SelfRect => (RectTransform)transform;
        
	    private Envelope ReachInterval
	    {
	        // Reads the stored interval on each access, so during a drag it still holds the
	        // pre-drag values until the edit is committed.
	        get => clip.ReachTargets[(int)reachTarget].Intervals[reachIndex];
	    }
	    
	    private RectTransform RectTransformParent => (RectTransform)transform.parent;
        
	    public static ReachIntervalIndicator Create(
	        ReachIntervalIndicator instance,
	        TimelinePanel editor,
	        TimelinePlayback timelinePlayback,
	        Transform parent,
	        ReachTarget target,
	        int index,
	        RuntimeClip clip
	    )
	    {
	        ReachIntervalIndicator indicator = Object.Instantiate(instance, parent);

	        indicator.timelinePanel = editor;
	        indicator.timelinePlayback = timelinePlayback;
	        indicator.reachTarget = target;
	        indicator.reachIndex = index;
	        indicator.clip = clip;

	        // Left foot gets PrimaryColor, right foot SecondaryColor, and any other target white.
	        Color color = target switch
	        {
	            ReachTarget.LeftFoot => (Color)PrimaryColor,
	            ReachTarget.RightFoot => (Color)SecondaryColor,
	            _ => indicator.rangeEndHandle!.color = Color.white,
	        };

	        indicator.rangeBottomHandle!.color = color;
	        indicator.rangeStartHandle!.color = color;
	        indicator.rangeEndHandle!.color = color;

	        // Sizes and places the bar before it is returned.
	        indicator.RefreshLayout();

	        return indicator;
	    }
        
	    public void OnBeginDrag(PointerEventData eventData)
	    {
	        // Drags with other buttons go to the panel's scroll rect, so they pan the timeline
	        // instead of editing.
	        if (eventData.button != PointerEventData.InputButton.Left)
	        {
	            timelinePanel.ScrollRect.OnBeginDrag(eventData);
	            return;
	        }
            
	        if (isDragging)
	        {
	            return;
	        }

	        // An interval whose hold is shorter than MinimumInterval − 1 frames cannot be dragged
	        // at all. ApplySpan hides its handles by the same test.
	        float minimumIntervalDuration = timelinePlayback.FramesToSeconds(MinimumInterval - 1);
	        if (ReachInterval.HoldEnd - ReachInterval.HoldStart < minimumIntervalDuration)
	        {
	            return;
	        }
            
	        isDragging = true;

	        // Stops playback so the playhead stays put while the interval is edited.
	        timelinePlayback.State.ShouldPlay = false;
            
	        if (dragZone == DragZone.None)
	        {
	            SetDefaultCursor();
	        }
	        else
	        {
	            SetResizeCursor();
	        }
            
	        // Uses pressPosition, so the offset is measured from where the button went down.
	        RectTransformUtility.ScreenPointToLocalPointInRectangle(
	            RectTransformParent,
	            eventData.pressPosition,
	            eventData.pressEventCamera,
	            out Vector2 localPosition
	        );
            
	        dragStartPosition = localPosition;
	        
	        draggedInterval = ReachInterval;
	    }
        
	    public void OnDrag(PointerEventData eventData)
	    {
	        if (eventData.button != PointerEventData.InputButton.Left)
	        {
	            timelinePanel.ScrollRect.OnDrag(eventData);
	            return;
	        }
            
	        if (!isDragging)
	        {
	            return;
	        }
            
	        // Starts from the last accepted state. If a case leaves it unchanged, the bar stays
	        // where it was.
	        Envelope proposed = draggedInterval;
            
	        RectTransformUtility.ScreenPointToLocalPointInRectangle(
	            RectTransformParent,
	            eventData.position,
	            eventData.pressEventCamera,
	            out Vector2 localPosition
	        );
            
	        // ApplySpan places the bar with SecondsToFrames, so the parent's local x counts
	        // frames, and the x offset becomes seconds here. This is the total offset since the
	        // press, and each case adds it to the stored interval, not to the previous step.
	        float unitDelta = timelinePlayback.FramesToSeconds(localPosition.x - dragStartPosition.x);
	        // Uses the full MinimumInterval here, one frame more than the gate in OnBeginDrag.
	        float minimumIntervalDuration = timelinePlayback.FramesToSeconds(MinimumInterval);
            
	        switch (dragZone)
	        {
	            // Moves the whole interval. The pointer's clip time sorts the other intervals into
	            // those before it and those after it.
	            case DragZone.None:
	            {
	                float time = timelinePlayback.FramesToSeconds(localPosition.x) - clip.ClipStartOffsetSeconds;
                    
	                float xMin = 0f;
	                float xMax = clip.Duration;
                    
	                TrackedList2<Envelope> reachIntervals = clip.ReachTargets[(int)reachTarget].Intervals;
                        
	                for (int i = 0; i < reachIntervals.Count; i++)
	                {
	                    if (i == reachIndex)
	                    {
	                        continue;
	                    }

	                    // An interval that straddles the pointer tightens both limits.
	                    if (reachIntervals[i].FadeInStart < time)
	                    {
	                        xMin = Math.Max(xMin, reachIntervals[i].FadeOutEnd);
	                    }

	                    if (reachIntervals[i].FadeOutEnd > time)
	                    {
	                        xMax = Math.Min(xMax, reachIntervals[i].FadeInStart);
	                    }
	                }

	                // The small margins keep the moved interval strictly inside the gap.
	                xMin += 0.0001f;
	                xMax -= 0.0001f;

	                // The move applies only if the whole interval fits between its neighbours;
	                // otherwise the last accepted position stays. Example: a 2 s interval in a gap
	                // from 3 to 4.5 s never moves.
	                if (ReachInterval.FadeOutEnd - ReachInterval.FadeInStart <= xMax - xMin)
	                {
	                    proposed.FadeInStart = ReachInterval.FadeInStart + unitDelta;
	                    proposed.HoldStart = ReachInterval.HoldStart + unitDelta;
	                    proposed.HoldEnd = ReachInterval.HoldEnd + unitDelta;
	                    proposed.FadeOutEnd = ReachInterval.FadeOutEnd + unitDelta;

	                    proposed = SnapInterval(proposed, xMin, xMax);
	                }

	                break;
	            }
	            // Moves FadeInStart only. It stays between the end of the latest interval that
	            // ends at or before it and HoldStart.
	            case DragZone.StartEdge:
	            {
	                float lower = 0f;
	                foreach (Envelope interval in clip.ReachTargets[(int)reachTarget].Intervals)
	                {
	                    if (interval.FadeOutEnd <= ReachInterval.FadeInStart)
	                    {
	                        lower = Math.Max(lower, interval.FadeOutEnd);
	                    }
	                }

	                float upper = ReachInterval.HoldStart;

	                lower += 0.0001f;
	                upper -= 0.0001f;

	                proposed.FadeInStart = SnapTime(ReachInterval.FadeInStart + unitDelta, lower, upper);

	                break;
	            }
	            // Moves HoldStart and FadeInStart together, so the fade-in length stays fixed. The
	            // lower bound keeps FadeInStart at or above zero and after earlier intervals; the
	            // upper bound keeps the hold at least MinimumInterval frames long.
	            case DragZone.EndEdge:
	            {
	                float fadeInLength = ReachInterval.HoldStart - ReachInterval.FadeInStart;
	                float lower = fadeInLength;
	                foreach (Envelope interval in clip.ReachTargets[(int)reachTarget].Intervals)
	                {
	                    if (interval.FadeOutEnd <= ReachInterval.FadeInStart)
	                    {
	                        lower = Math.Max(lower, interval.FadeOutEnd + fadeInLength);
	                    }
	                }

	                // Example: if FramesToSeconds(15) is 0.5 and HoldEnd is 4, HoldStart can go no
	                // later than about 3.4999.
	                float upper = ReachInterval.HoldEnd - minimumIntervalDuration;

	                lower += 0.0001f;
	                upper -= 0.0001f;

	                proposed.HoldStart = SnapTime(ReachInterval.HoldStart + unitDelta, lower, upper);
	                proposed.FadeInStart = proposed.HoldStart - fadeInLength;

	                break;
	            }
	            // Moves HoldEnd and FadeOutEnd together, keeping the fade-out length. HoldEnd
	            // stays at least HoldStart plus the minimum hold, and FadeOutEnd stops at the clip
	            // end or the next interval's FadeInStart.
	            case DragZone.TopEdge:
	            {
	                float fadeOutLength = ReachInterval.FadeOutEnd - ReachInterval.HoldEnd;
	                float lower = ReachInterval.HoldStart + minimumIntervalDuration;
	                float upper = clip.Duration - fadeOutLength;
	                foreach (Envelope interval in clip.ReachTargets[(int)reachTarget].Intervals)
	                {
	                    if (interval.FadeInStart >= ReachInterval.FadeOutEnd)
	                    {
	                        upper = Math.Min(upper, interval.FadeInStart - fadeOutLength);
	                    }
	                }

	                lower += 0.0001f;
	                upper -= 0.0001f;

	                proposed.HoldEnd = SnapTime(ReachInterval.HoldEnd + unitDelta, lower, upper);
	                proposed.FadeOutEnd = proposed.HoldEnd + fadeOutLength;

	                break;
	            }
	            // Moves FadeOutEnd only, between HoldEnd and either the clip end or the start of
	            // the next interval.
	            case DragZone.BottomEdge:
	            {
	                float lower = ReachInterval.HoldEnd;
	                float upper = clip.Duration;
	                foreach (Envelope interval in clip.ReachTargets[(int)reachTarget].Intervals)
	                {
	                    if (interval.FadeInStart >= ReachInterval.FadeOutEnd)
	                    {
	                        upper = Math.Min(upper, interval.FadeInStart);
	                    }
	                }

	                lower += 0.0001f;
	                upper -= 0.0001f;

	                proposed.FadeOutEnd = SnapTime(ReachInterval.FadeOutEnd + unitDelta, lower, upper);

	                break;
	            }
	            default:
	                throw new UnreachableCodeException();
	        }
            
	        draggedInterval = proposed;
	        
	        // Only the bar moves here; the clip data changes in OnEndDrag.
	        ApplySpan(draggedInterval);
	    }
        
	    public void OnEndDrag(PointerEventData eventData)
	    {
	        if (eventData.button != PointerEventData.InputButton.Left)
	        {
	            timelinePanel.ScrollRect.OnEndDrag(eventData);
	            return;
	        }
            
	        if (!isDragging)
	        {
	            return;
	        }
            
	        isDragging = false;

	        // Hides the snap marker that SnapInterval or SnapTime may have shown.
	        timelinePanel.HiddenRoot.gameObject.SetActive(false);
            
	        // An invalid result is logged and dropped, and RefreshLayout below then returns the
	        // bar to the stored interval.
	        if (IsValidInterval(draggedInterval))
	        {
	            UndoHistory.RunCommand(
	                new IntervalEditAction(
	                    clip,
	                    reachTarget,
	                    reachIndex,
	                    draggedInterval
	                )
	            );
	        }
	        else
	        {
	            Debug.LogError($"Invalid position ({draggedInterval.FadeInStart}, {draggedInterval.HoldStart}, {draggedInterval.HoldEnd}, {draggedInterval.FadeOutEnd})");
	        }
	        
	        // Lays the bar out from the stored interval, which the command may have replaced.
	        RefreshLayout();
	        // Applies the current time to the playback state again after the edit.
	        timelinePlayback.State.SetCurrentTime(timelinePlayback.CurrentTime);
            
	        // Sets the cursor and the enlarged handle from the pointer's final position.
	        UpdateDragZone(eventData.position);
	    }
        
	    public void OnInitializePotentialDrag(PointerEventData eventData)
	    {
	        if (eventData.button != PointerEventData.InputButton.Left)
	        {
	            timelinePanel.ScrollRect.OnInitializePotentialDrag(eventData);
	            return;
	        }
            
	        // Left-button drags start on the first movement instead of waiting for the event
	        // system's drag threshold.
	        eventData.useDragThreshold = false;
	    }

	    public void OnPointerClick(PointerEventData eventData)
	    {
	        // A right click that was not part of a drag removes this interval through an undoable
	        // command.
	        if (eventData.button == PointerEventData.InputButton.Right && !eventData.dragging)
	        {
	            UndoHistory.RunCommand(
	                new RemoveKeyframeCommand(
	                    clip,
	                    reachTarget,
	                    reachIndex
	                )
	            );
	            timelinePlayback.State.SetCurrentTime(timelinePlayback.CurrentTime);
	            
	            SetDefaultCursor();
	        }
	    }
	    
	    public void OnPointerEnter(PointerEventData eventData)
	    {
	        isHovering = true;
	    }
	    
	    public void OnPointerExit(PointerEventData eventData)
	    {
	        isHovering = false;
            
	        if (!isDragging)
	        {
	            SetDefaultCursor();
	        }
	    }
	    
	    public void OnPointerMove(PointerEventData eventData)
	    {
	        // Zone updates are skipped outside the bar, during a drag, or while the left button is
	        // held, so the zone chosen before the press stays fixed.
	        if (!isHovering)
	        {
	            return;
	        }
            
	        if (isDragging)
	        {
	            return;
	        }
            
	        if (Input.GetMouseButton(0))
	        {
	            return;
	        }

	        UpdateDragZone(eventData.position);
	    }
	    
	    public void RefreshLayout()
	    {
	        ApplySpan(ReachInterval);
	    }
	    
	    /// <summary>
	    /// Maps clip-relative seconds to the parent's x. The bar spans the hold, and the two fade
	    /// handles extend by the fade lengths plus 2 units. It takes any interval, so OnDrag can
	    /// show a proposed one without storing it.
	    /// </summary>
	    public void ApplySpan(Envelope interval)
	    {
	        Vector2 position = SelfRect.anchoredPosition;
	        position.x = timelinePlayback.SecondsToFrames(clip.ClipStartOffsetSeconds + interval.HoldStart);
	        SelfRect.anchoredPosition = position;

	        Vector2 size = SelfRect.sizeDelta;
	        size.x = timelinePlayback.SecondsToFrames(interval.HoldEnd - interval.HoldStart);
	        SelfRect.sizeDelta = size;

	        Vector2 fadeInSize = topAndBottomHandlesHandle!.rectTransform.sizeDelta;
	        fadeInSize.x = timelinePlayback.SecondsToFrames(interval.HoldStart - interval.FadeInStart) + 2f;
	        topAndBottomHandlesHandle!.rectTransform.sizeDelta = fadeInSize;

	        Vector2 fadeOutSize = topHandlesHandle!.rectTransform.sizeDelta;
	        fadeOutSize.x = timelinePlayback.SecondsToFrames(interval.FadeOutEnd - interval.HoldEnd) + 2f;
	        topHandlesHandle!.rectTransform.sizeDelta = fadeOutSize;

	        float minimumIntervalDuration = timelinePlayback.FramesToSeconds(MinimumInterval - 1);
	        
	        // Uses the same threshold as OnBeginDrag, so an interval with no visible handles also
	        // accepts no drag.
	        bool canBeDragged = interval.HoldEnd - interval.HoldStart >= minimumIntervalDuration;
	        
	        rangeTopHandle!.gameObject.SetActive(canBeDragged);
	        bottomHandlesHandle!.gameObject.SetActive(canBeDragged);
	        rangeStartHandle!.gameObject.SetActive(canBeDragged);
	        rangeEndHandle!.gameObject.SetActive(canBeDragged);
	    }

	    private void UpdateDragZone(Vector3 position)
	    {
	        float minimumIntervalDuration = timelinePlayback.FramesToSeconds(MinimumInterval - 1);
	        
	        // A hold too short to drag gets no zone and the default cursor.
	        if (ReachInterval.HoldEnd - ReachInterval.HoldStart < minimumIntervalDuration)
	        {
	            dragZone = DragZone.None;
	            SetDefaultCursor();
	            return;
	        }
            
	        // A null camera treats the screen position as lying on a screen-space overlay canvas.
	        RectTransformUtility.ScreenPointToLocalPointInRectangle(
	            RectTransformParent,
	            position,
	            null,
	            out Vector2 localPosition
	        );
            
	        float minimumDistance = float.PositiveInfinity;

	        // Each edge is moved by its inset toward the inside of the interval, and a candidate
	        // closer than the current best and within SnapRadius becomes the zone. Example: with
	        // FadeInStart at x 100, a pointer at x 104 is 1 unit from 105 and picks StartEdge
	        // unless a later edge is strictly closer.
	        void TryZone(float edge, float inset, DragZone zone)
	        {
	            float distance = Mathf.Abs(
	                localPosition.x
	                - (timelinePlayback.SecondsToFrames(clip.ClipStartOffsetSeconds + edge) + inset)
	            );

	            if (distance < minimumDistance && distance < SnapRadius)
	            {
	                dragZone = zone;
	                minimumDistance = distance;
	            }
	        }

	        // Order matters on ties, because the strict comparison keeps the earlier zone.
	        TryZone(ReachInterval.FadeInStart, 5f, DragZone.StartEdge);
	        TryZone(ReachInterval.HoldStart, 6f, DragZone.EndEdge);
	        TryZone(ReachInterval.HoldEnd, -6f, DragZone.TopEdge);
	        TryZone(ReachInterval.FadeOutEnd, -5f, DragZone.BottomEdge);

	        // If no edge was within range, minimumDistance is still infinite, and the zone left
	        // from an earlier hover is cleared here.
	        if (minimumDistance > SnapRadius)
	        {
	            dragZone = DragZone.None;
	        }
	        
	        if (dragZone == DragZone.None)
	        {
	            SetDefaultCursor();
	            return;
	        }
	        
	        SetResizeCursor();
	    }

	    private bool IsValidInterval(Envelope interval)
	    {
	        // The hold must lie within the clip, the phases must be in order, and the span must
	        // not overlap another interval of the same target.
	        return interval.HoldStart >= 0f
	            && interval.HoldEnd <= clip.Duration
	            && interval.HoldStart < interval.HoldEnd
	            && interval.FadeInStart <= interval.HoldStart
	            && interval.FadeOutEnd >= interval.HoldEnd
	            && interval.FadeInStart < interval.FadeOutEnd
	            && !CollidesWithAny(interval.FadeInStart, interval.FadeOutEnd);
	    }
        
	    private void SetDefaultCursor()
	    {
	        if (cursorState != CursorState.Default)
	        {
	            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	            cursorState = CursorState.Default;
	        }

	        // Restores the resting heights of 12, 10, 10 and 12, keeping each width taken from
	        // rangeStartHandle.
	        rangeTopHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, 12f);
	        rangeStartHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, 10f);
	        rangeEndHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, 10f);
	        bottomHandlesHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, 12f);
	    }
        
	    private void SetResizeCursor()
	    {
	        if (cursorState != CursorState.Resize)
	        {
	            // Puts the cursor hotspot at the centre of the texture.
	            Cursor.SetCursor(dragCursor, new Vector2(dragCursor!.width / 2f, dragCursor!.height / 2f), CursorMode.Auto);
	            cursorState = CursorState.Resize;
	        }

	        // The handle paired here with the active zone grows to 18; the others keep their
	        // resting heights.
	        rangeTopHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, dragZone == DragZone.StartEdge ? 18 : 12);
	        rangeStartHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, dragZone == DragZone.EndEdge ? 18 : 10);
	        rangeEndHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, dragZone == DragZone.TopEdge ? 18 : 10);
	        bottomHandlesHandle!.rectTransform.sizeDelta = new Vector2(rangeStartHandle!.rectTransform.sizeDelta.x, dragZone == DragZone.BottomEdge ? 18 : 12);
	    }

	    /// <summary>
	    /// Moves the whole interval, keeping all four phase lengths, so that either HoldStart or
	    /// HoldEnd lands on the nearest snap candidate. It then clamps the result into [min, max].
	    /// min and max are clip-relative, while the snap candidates are timeline seconds, so the
	    /// interval is shifted by ClipStartOffsetSeconds for the snap search and shifted back afterwards.
	    /// </summary>
	    private Envelope SnapInterval(Envelope interval, float min, float max)
	    {
	        // Shifts into timeline seconds so the interval can be compared with markers, the
	        // playhead and clip bounds.
	        interval.FadeInStart += clip.ClipStartOffsetSeconds;
	        interval.HoldStart += clip.ClipStartOffsetSeconds;
	        interval.HoldEnd += clip.ClipStartOffsetSeconds;
	        interval.FadeOutEnd += clip.ClipStartOffsetSeconds;

	        float timelineMin = min + clip.ClipStartOffsetSeconds;
	        float timelineMax = max + clip.ClipStartOffsetSeconds;

	        float? snapTarget = null;
	        bool snapToEnd = false;
	        // Only candidates closer than the panel's SnapOffset count, and each closer one
	        // replaces the previous best.
	        float minimumDistance = timelinePanel.SnapOffset;

	        void TrySnap(float candidate, float edge, bool isEnd)
	        {
	            float distance = Math.Abs(candidate - edge);
	            if (distance < minimumDistance)
	            {
	                snapTarget = candidate;
	                minimumDistance = distance;
	                snapToEnd = isEnd;
	            }
	        }

	        // The In and Out markers are frame numbers, converted to seconds here; either hold
	        // edge may snap to them.
	        int? marker = timelinePlayback.State.In;
	        if (marker.HasValue)
	        {
	            float markerTime = timelinePlayback.Converter.FramesToSeconds(marker.Value);
	            TrySnap(markerTime, interval.HoldStart, false);
	            TrySnap(markerTime, interval.HoldEnd, true);
	        }

	        marker = timelinePlayback.State.Out;
	        if (marker.HasValue)
	        {
	            float markerTime = timelinePlayback.Converter.FramesToSeconds(marker.Value);
	            TrySnap(markerTime, interval.HoldStart, false);
	            TrySnap(markerTime, interval.HoldEnd, true);
	        }

	        // Timeline zero is a candidate for HoldStart only. Its distance is HoldStart's
	        // timeline time itself.
	        if (interval.HoldStart < minimumDistance)
	        {
	            snapTarget = 0f;
	            minimumDistance = interval.HoldStart;
	        }

	        TrySnap(timelinePlayback.State.CurrentTime, interval.HoldStart, false);
	        TrySnap(timelinePlayback.State.CurrentTime, interval.HoldEnd, true);

	        // Every clip's bounds on every track are candidates, including this clip's own.
	        foreach (TimelineTrack track in timelinePlayback.State.Tracks)
	        {
	            foreach (RuntimeClip other in track.Clips)
	            {
	                TrySnap(other.BeginSeconds, interval.HoldStart, false);
	                TrySnap(other.EndSeconds, interval.HoldStart, false);
	                TrySnap(other.BeginSeconds, interval.HoldEnd, true);
	                TrySnap(other.EndSeconds, interval.HoldEnd, true);
	            }
	        }

	        if (snapTarget.HasValue)
	        {
	            float snapped = snapTarget.Value;
	            // Rebuilds the interval around the snapped edge, keeping all phase lengths.
	            // Example: a hold of 2–3 s snapped by its end to 5 gives HoldStart 4 and HoldEnd
	            // 5.
	            float holdStart = snapToEnd ? snapped - (interval.HoldEnd - interval.HoldStart) : snapped;
	            float fadeInStart = holdStart - (interval.HoldStart - interval.FadeInStart);
	            float holdEnd = holdStart + (interval.HoldEnd - interval.HoldStart);
	            float fadeOutEnd = holdStart + (interval.FadeOutEnd - interval.HoldStart);

	            // A snap that would push the interval out of the gap is ignored, and the marker is
	            // hidden.
	            if (fadeInStart >= timelineMin && fadeOutEnd <= timelineMax)
	            {
	                Vector2 markerPosition = timelinePanel.HiddenRoot.anchoredPosition;
	                // The marker's x is the track container's offset plus the snap time in frames.
	                markerPosition.x = ((RectTransform)timelinePanel.TrackContainer.transform).anchoredPosition.x + timelinePlayback.SecondsToFrames(snapped);
	                timelinePanel.HiddenRoot.anchoredPosition = markerPosition;
	                timelinePanel.HiddenRoot.gameObject.SetActive(true);

	                interval.FadeInStart = fadeInStart;
	                interval.HoldStart = holdStart;
	                interval.HoldEnd = holdEnd;
	                interval.FadeOutEnd = fadeOutEnd;
	            }
	            else
	            {
	                timelinePanel.HiddenRoot.gameObject.SetActive(false);
	            }
	        }
	        else
	        {
	            timelinePanel.HiddenRoot.gameObject.SetActive(false);
	        }

	        // Back to clip-relative seconds, the same space as min and max.
	        interval.FadeInStart -= clip.ClipStartOffsetSeconds;
	        interval.HoldStart -= clip.ClipStartOffsetSeconds;
	        interval.HoldEnd -= clip.ClipStartOffsetSeconds;
	        interval.FadeOutEnd -= clip.ClipStartOffsetSeconds;

	        // Clamps FadeInStart into [min, max − total length], pinned to min when that range is
	        // empty, and moves the rest by the same shift. Example: with min 1, max 5 and interval
	        // 0.8/1.0/2.0/2.5, FadeInStart becomes 1.0, the shift is 0.2, and the others become
	        // 1.2, 2.2 and 2.7.
	        float upper = max - (interval.FadeOutEnd - interval.FadeInStart);
	        float clampedFadeInStart = min < upper
	            ? Math.Clamp(interval.FadeInStart, min, upper)
	            : min;
	        float shift = clampedFadeInStart - interval.FadeInStart;

	        // HoldStart gets its own clamp, against max minus the hold plus fade-out length.
	        upper = max - (interval.FadeOutEnd - interval.HoldStart);
	        float clampedHoldStart = min < upper
	            ? Math.Clamp(interval.HoldStart + shift, min, upper)
	            : min;

	        interval.FadeInStart = clampedFadeInStart;
	        interval.HoldStart = clampedHoldStart;
	        interval.HoldEnd += shift;
	        interval.FadeOutEnd += shift;

	        return interval;
	    }

	    /// <summary>
	    /// Snaps one clip-relative time to the nearest candidate within SnapOffset, then clamps it
	    /// into [min, max]. min and max are clip-relative, while the candidates are timeline
	    /// seconds.
	    /// </summary>
	    private float SnapTime(float time, float min, float max)
	    {
	        float timelineTime = clip.ClipStartOffsetSeconds + time;

	        float? snapTarget = null;
	        float minimumDistance = timelinePanel.SnapOffset;

	        void TrySnap(float candidate)
	        {
	            float distance = Math.Abs(candidate - timelineTime);
	            if (distance < minimumDistance)
	            {
	                snapTarget = candidate;
	                minimumDistance = distance;
	            }
	        }

	        int? marker = timelinePlayback.State.In;
	        if (marker.HasValue)
	        {
	            TrySnap(timelinePlayback.Converter.FramesToSeconds(marker.Value));
	        }

	        marker = timelinePlayback.State.Out;
	        if (marker.HasValue)
	        {
	            TrySnap(timelinePlayback.Converter.FramesToSeconds(marker.Value));
	        }

	        // Timeline zero is a candidate. Converted back it becomes −ClipStartOffsetSeconds, so
	        // it is accepted only if that value lies in range.
	        if (timelineTime < minimumDistance)
	        {
	            snapTarget = 0f;
	            minimumDistance = timelineTime;
	        }

	        TrySnap(timelinePlayback.State.CurrentTime);

	        foreach (TimelineTrack track in timelinePlayback.State.Tracks)
	        {
	            foreach (RuntimeClip other in track.Clips)
	            {
	                // This clip's own bounds are skipped here.
	                if (ReferenceEquals(other, clip))
	                {
	                    continue;
	                }

	                TrySnap(other.BeginSeconds);
	                TrySnap(other.EndSeconds);
	            }
	        }

	        // Example: with offset 1, SnapOffset 0.1, time 2.03 and the playhead at 3.0, the
	        // timeline time 3.03 snaps to 3.0, which gives 2.0 if that lies within [min, max].
	        if (snapTarget.HasValue
	            && snapTarget.Value - clip.ClipStartOffsetSeconds >= min
	            && snapTarget.Value - clip.ClipStartOffsetSeconds <= max)
	        {
	            Vector2 markerPosition = timelinePanel.HiddenRoot.anchoredPosition;
	            markerPosition.x = ((RectTransform)timelinePanel.TrackContainer.transform).anchoredPosition.x + timelinePlayback.SecondsToFrames(snapTarget.Value);
	            timelinePanel.HiddenRoot.anchoredPosition = markerPosition;
	            timelinePanel.HiddenRoot.gameObject.SetActive(true);

	            timelineTime = snapTarget.Value;
	        }
	        else
	        {
	            timelinePanel.HiddenRoot.gameObject.SetActive(false);
	        }

	        // An empty or inverted range returns min.
	        return min < max
	            ? Math.Clamp(timelineTime - clip.ClipStartOffsetSeconds, min, max)
	            : min;
	    }

	    /// <summary>
	    /// Returns true if the span overlaps any other interval of the same target, judged on full
	    /// fade-to-fade spans. Endpoints that only touch a neighbour don't count, because IsInside
	    /// is strict.
	    /// </summary>
	    private bool CollidesWithAny(float start, float end)
	    {
	        TrackedList2<Envelope> reachIntervals = clip.ReachTargets[(int)reachTarget].Intervals;
	        for (int i = 0; i < reachIntervals.Count; i++)
	        {
	            if (i == reachIndex)
	            {
	                continue;
	            }
                
	            if (IsInside(start, reachIntervals[i])
	                || IsInside(end, reachIntervals[i])
	                || ContainsRange(start, end, reachIntervals[i]))
	            {
	                return true;
	            }
	        }
            
	        return false;
	    }
        
	    internal static bool IsInside(float a, Envelope b)
	    {
	        // Strictly between, so a time equal to either end is outside.
	        return a > b.FadeInStart && a < b.FadeOutEnd;
	    }
        
	    internal static bool ContainsRange(float a, float c, Envelope b)
	    {
	        // Inclusive on both ends, so a span equal to the other interval's span covers it.
	        return a <= b.FadeInStart && c >= b.FadeOutEnd;
	    }
        
	    /// <summary>
	    /// Tracks which cursor is set, so SetDefaultCursor and SetResizeCursor call
	    /// Cursor.SetCursor only on a change.
	    /// </summary>
	    private enum CursorState
	    {
	        Default = 0,
	        Resize = 1,
	    }
	    
	    /// <summary>
	    /// StartEdge moves FadeInStart, EndEdge HoldStart, TopEdge HoldEnd and BottomEdge
	    /// FadeOutEnd; None moves the whole interval.
	    /// </summary>
	    private enum DragZone
	    {
	        None = 0,
	        StartEdge = 1,
	        EndEdge = 2,
	        TopEdge = 3,
	        BottomEdge = 4,
	    }
	}
}
