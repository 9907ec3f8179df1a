/*
 * Builds one undoable step that places a take on the timeline as a new clip. The constructor does
 * all the planning. It picks the take and creates the clip, then settles on an insert frame and a
 * target track. To choose the track it follows one of three strategies: ripple, topmost free
 * track, or first track with room. It queues sub-actions for clip moves and, when no track
 * qualifies, for adding a track. Execute replays that queue and can link the new clip with clips
 * it overlaps, and Undo replays it backwards and clears the links.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brilemex
{
    public sealed class TakeInsertCommand : IUndoableAction
    {
        /// <summary>
        /// Left null when the constructor returns early for lack of a take; the queue is then empty
        /// and Execute and Undo do nothing.
        /// </summary>
        private readonly RuntimeClip clipWithTake;

        private readonly bool groupWithClipsUnderneath;
        private readonly int clipInsertFrame;

        /// <summary>
        /// Filled only by the constructor. Any track insertion is queued before the placement of
        /// the new clip, so the track exists when the clip is moved onto it.
        /// </summary>
        private readonly List<IUndoableAction> subOperations = new();

        public TakeInsertCommand(
            CurrentProject currentProject,
            TimelinePlayback timelinePlayback,
            bool ripple = false,
            PlayableTake desiredTake = null,
            int desiredInsertPosition = -1,
            bool forcePlaceOnTopTrack = false,
            bool groupWithClipsUnderneath = false)
        {
            if (desiredTake == null)
            {
                // With no explicit take, the pending drag-and-drop take is used; it is cleared at
                // the end of the constructor, so a second command built the same way finds
                // nothing.
                if (currentProject.ProjectData.TakeDragDropWaiting == null)
                {
                    // Nothing to add.
                    return;
                }

                desiredTake = currentProject.ProjectData.TakeDragDropWaiting;
            }

            this.groupWithClipsUnderneath = groupWithClipsUnderneath;
            clipWithTake = RuntimeClip.CreateFromTake(
                desiredTake,
                currentProject.ProjectData.Brilemexs.FirstOrDefault());
            // Any non-negative position is honoured, including 0; the default -1 falls back to the
            // playhead frame.
            clipInsertFrame = desiredInsertPosition >= 0 ? desiredInsertPosition : timelinePlayback.State.CurrentFrame;
            TimelineTrack addClipOnTrack = null;
            // Ripple targets the first unlocked, visible track and pushes later clips on every
            // such track right by the new clip's duration, e.g. inserting 50 frames at 100 moves a
            // clip at 100 to 150 but leaves one at 90 alone.
            if (ripple)
            {
                var firstNonLockedTrack = currentProject.Model.Tracks.FirstOrDefault(c => c is { Locked: false, Visible: true });
                if (firstNonLockedTrack != null)
                {
                    addClipOnTrack = firstNonLockedTrack;
                }

                foreach (var nonLockedTrack in currentProject.Model.Tracks)
                {
                    if (nonLockedTrack is not { Locked: false, Visible: true }) continue;

                    foreach (var clipWithTakeInTrack in nonLockedTrack.Clips)
                    {
                        if (clipWithTakeInTrack.Begin < clipInsertFrame) continue;

                        var clipInDestInFrame = clipWithTakeInTrack.Begin + clipWithTake.Duration;

                        subOperations.Add(ClipMoveCommand.CreateMoveFromTo(clipWithTakeInTrack, clipWithTakeInTrack.Track, clipWithTakeInTrack.Track, clipInDestInFrame));
                    }
                }
            }
            else if (forcePlaceOnTopTrack)
            {
                var rangeStartFrame = clipInsertFrame;
                var rangeEndFrame = rangeStartFrame + clipWithTake.Duration;

                // Walk down from the top track, keeping the last non-locked track reached
                // before one with a range conflict
                for (int i = currentProject.Model.Tracks.Count - 1; i >= 0; i--)
                {
                    var trackToTest = currentProject.Model.Tracks[i];

                    if (trackToTest is not { Locked: false, Visible: true }) continue;

                    // skip check if there's nothing in it
                    if (trackToTest.Clips.Count == 0)
                    {
                        addClipOnTrack = trackToTest;
                        continue;
                    }

                    // check for ranges on the track already existing there
                    bool hasRangeConflict = false;
                    foreach (var clipWithTakeInTrack in trackToTest.Clips)
                    {
                        // if the clip bounds would overlay with this...
                        if (clipWithTakeInTrack.EndFrame >= rangeStartFrame &&
                            clipWithTakeInTrack.Begin <= rangeEndFrame)
                        {
                            hasRangeConflict = true;
                            break;
                        }
                    }

                    if (hasRangeConflict) break;

                    addClipOnTrack = trackToTest;
                }
            }
            else // find first track that has space in the frame bounds the take would be spawned at
            {
                // Tracks are tried in list order and the first unlocked, visible one whose range
                // passes IsRangeFree is taken.
                foreach (var trackToTest in currentProject.Model.Tracks)
                {
                    if (trackToTest is not { Locked: false, Visible: true }) continue;

                    if (CanFitOnTrack(clipWithTake, trackToTest, clipInsertFrame, currentProject))
                    {
                        addClipOnTrack = trackToTest;
                        break;
                    }
                }
            }

            // The out parameter hands back the track that the queued insertion will add, so the
            // placement below can target it.
            if (addClipOnTrack == null)
            {
                subOperations.Add(InsertTrackCommand.CreateTrack(currentProject.Model,
                    currentProject.Avatar, out addClipOnTrack));
            }

            subOperations.Add(ClipMoveCommand.CreateMoveAt(clipWithTake, addClipOnTrack, clipInsertFrame));

            // clear dragdropwaiting after taken.
            currentProject.ProjectData.TakeDragDropWaiting = null;
        }

        /// <summary>
        /// Returns true if the clip fits on the specified track when starting at the specified frame.
        /// </summary>
        /// <param name="clipWithTake">Clip being used for checking range, reads its Duration</param>
        /// <param name="trackToTest">Track being tested</param>
        /// <param name="startFrame">Start of range</param>
        /// <param name="currentProject">CurrentProject object, used to ignore transient drag/drop clips</param>
        /// <returns>Whether range is open</returns>
        public static bool CanFitOnTrack(RuntimeClip clipWithTake, TimelineTrack trackToTest, int startFrame, CurrentProject currentProject)
        {
            return IsRangeFree(clipWithTake, trackToTest, startFrame, startFrame + clipWithTake.Duration, currentProject);
        }

        /// <summary>
        /// Scans the track's other clips with inclusive bounds and returns false when a clip lies
        /// wholly in the range or wraps it, when two clips start or two clips end inside it, or
        /// when a clip starting inside begins at or before one ending inside. For example, in range
        /// 100–150, clips 80–140 and 120–200 fail because 120 &lt;= 140.
        /// </summary>
        public static bool IsRangeFree(RuntimeClip clipWithTake, TimelineTrack trackToTest, int startFrame, int endFrame, CurrentProject currentProject)
        {
            // A zero or negative span is never free, so CanFitOnTrack with a zero-duration clip
            // returns false.
            var durationWithBuffer = endFrame - startFrame;

            // cannot have no duration
            if (durationWithBuffer <= 0)
            {
                return false;
            }

            int? clipInInsideRange = null;
            int? clipOutInsideRange = null;

            foreach (var clip in trackToTest.Clips)
            {
                // Ignore clip being drag/dropped
                if (ReferenceEquals(clip, clipWithTake)) continue;

                // Ignore even if in same position, as it is a transient clip over the top of the user adding one
                if (currentProject.ProjectData.TakeDragDropTransientClipWithTakes.Contains(clip)) continue;

                var clipIn = clip.Begin;
                var clipOut = clip.EndFrame;

                // if clip inside
                if (IsFrameInRange(clipIn, startFrame, endFrame) && IsFrameInRange(clipOut, startFrame, endFrame))
                {
                    return false;
                }

                // if range inside clip
                if (IsFrameInRange(startFrame, clipIn, clipOut) && IsFrameInRange(endFrame, clipIn, clipOut))
                {
                    return false;
                }

                // if a clip starts inside the range...
                if (IsFrameInRange(clipIn, startFrame, endFrame))
                {
                    if (clipInInsideRange.HasValue)
                    {
                        return false;
                    }

                    clipInInsideRange = clipIn;
                }
                // if a clip ends inside the range...
                else if (IsFrameInRange(clipOut, startFrame, endFrame))
                {
                    if (clipOutInsideRange.HasValue)
                    {
                        return false;
                    }

                    clipOutInsideRange = clipOut;
                }

                // if the next clip starts before the previous clip ends...
                if (clipInInsideRange.HasValue && clipOutInsideRange.HasValue && clipInInsideRange.Value <= clipOutInsideRange.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the queued sub-actions in construction order, then optionally links the new clip
        /// with the clips it overlaps.
        /// </summary>
        public void Execute(CurrentProject currentProject)
        {
            foreach(var op in subOperations)
            {
                op.Execute(currentProject);
            }

            if (groupWithClipsUnderneath)
            {
                var clipsToGroupWith = new List<RuntimeClip> { clipWithTake };
                float clipOutFrame = clipInsertFrame + clipWithTake.Duration;
                foreach (var track in currentProject.Model.Tracks)
                {
                    if (track == null || track.Locked || !track.Visible) continue;
                    foreach (var clip in track.Clips)
                    {
                        // The comparisons are strict, so for an insert at 100 with duration 50 a
                        // clip spanning 120–180 is grouped, but one starting exactly at 150 is
                        // not. A clip covering the whole span from before to after it is not
                        // grouped either.
                        if ((clipInsertFrame < clip.Begin && clip.Begin < clipOutFrame) ||
                            (clipInsertFrame < clip.EndFrame && clip.EndFrame < clipOutFrame))
                        {
                            clipsToGroupWith.Add(clip);
                        }
                    }
                }
                currentProject.Model.LinkClips(clipsToGroupWith);
            }

        }
        public void Undo(CurrentProject currentProject)
        {
            // Reverse order undoes the clip placement before any track insertion it depended on.
            for (int i = subOperations.Count - 1; i >= 0; i--)
            {
                subOperations[i].Undo(currentProject);
            }

            if (groupWithClipsUnderneath)
            {
                // Links are cleared through the new clip's neighbour set, which Execute's
                // LinkClips call built.
                currentProject.Model.ClearLinks(clipWithTake.NeighborClips);
            }
        }

        /// <summary>
        /// Inclusive at both ends, so a frame equal to start or end counts as inside.
        /// </summary>
        private static bool IsFrameInRange(int frame, int start, int end)
        {
            return frame >= start && frame <= end;
        }
    }
}
