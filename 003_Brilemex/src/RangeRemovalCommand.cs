/*
 * Removes the frames between a start and end point from every unlocked track as one undoable step,
 * either leaving a gap or, in ripple mode, closing it by pulling later clips left. The constructor
 * checks each clip against the range once and stores child trim and move commands. Execute runs
 * them forward and Undo runs them backward. In ripple mode, both also move the playhead to match
 * the shortened or restored timeline.
 */
using System.Collections.Generic;

namespace Brilemex
{
    public sealed class RangeRemovalCommand : IUndoableAction
    {
        /// <summary>
        /// Takes the range from the timeline's in and out marks, defaulting to frame 0 and the full
        /// duration when either is unset; the gap is left in place.
        /// </summary>
        public static RangeRemovalCommand CreateRemoval(CurrentProject project)
        {
            CurrentProject target = project;
            bool ripple = false;
            int? bound = project.Timeline.State.In;
            int from = bound.GetValueOrDefault();
            bound = project.Timeline.State.Out;
            return new RangeRemovalCommand(target, ripple, from, bound.HasValue ? bound.GetValueOrDefault() : project.Timeline.State.Duration);
        }

        /// <summary>
        /// Uses the same range as CreateRemoval, but later clips shift left to close the gap.
        /// </summary>
        public static RangeRemovalCommand CreateRippleRemoval(CurrentProject project)
        {
            CurrentProject target = project;
            bool ripple = true;
            int? bound = project.Timeline.State.In;
            int from = bound.GetValueOrDefault();
            bound = project.Timeline.State.Out;
            return new RangeRemovalCommand(target, ripple, from, bound.HasValue ? bound.GetValueOrDefault() : project.Timeline.State.Duration);
        }

        private readonly bool _ripple;

        private readonly int _from;

        private readonly int _to;

        /// <summary>
        /// Saved only when the playhead frame was inside the range (both ends inclusive) at
        /// construction; ripple Undo returns to it.
        /// </summary>
        private readonly float? _restoreTime;

        private readonly List<IUndoableAction> _actions = new List<IUndoableAction>();

        private int RemovedLength
        {
            get => _to - _from;
        }

        public RangeRemovalCommand(CurrentProject currentProject, bool ripple, int from, int to)
        {
            _ripple = ripple;
            _from = from;
            _to = to;
            _restoreTime = ((currentProject.Timeline.State.CurrentFrame < from) || (currentProject.Timeline.State.CurrentFrame > to)) ? (float?)null : currentProject.Timeline.State.CurrentTime;
            foreach (TimelineTrack track in currentProject.Timeline.State.Tracks)
            {
                if (!track.Locked)
                {
                    foreach (RuntimeClip clip in (IEnumerable<RuntimeClip>)track.Clips)
                    {
                        // The checks form one else-if chain, so each clip gets at most one case;
                        // clips wholly before from get no action.
                        if ((clip.Begin >= from) && (clip.EndFrame <= to))
                        {
                            _actions.Add(ClipMoveCommand.CreateRemoveFromTrack(clip, track));
                        }
                        else if ((clip.Begin >= from) && (clip.Begin < to))
                        {
                            int newBegin = to;
                            // Moves the crop start by the frames cut off the front, e.g. Begin 10,
                            // CroppedStart 0, to 15 gives 5.
                            int croppedStart = clip.CroppedStart - (clip.Begin - newBegin);
                            _actions.Add(new ClipTrimCommand(clip, ripple ? from : newBegin, croppedStart, null));
                        }
                        else if ((clip.EndFrame > from) && (clip.EndFrame <= to))
                        {
                            // Begin 0, Duration 20, from 12 keeps 12 frames and subtracts 8 from
                            // CroppedEnd.
                            int keptLength = from - clip.Begin;
                            int croppedEnd = clip.CroppedEnd - (clip.Duration - keptLength);
                            _actions.Add(new ClipTrimCommand(clip, null, null, croppedEnd));
                        }
                        else if ((clip.Begin < from) && (clip.EndFrame > to))
                        {
                            int keptLength = from - clip.Begin;
                            int croppedEnd = clip.CroppedEnd - (clip.Duration - keptLength);
                            _actions.Add(new ClipTrimCommand(clip, null, null, croppedEnd));
                            // A clip spanning the whole range is split: the trimmed original keeps
                            // the head, and this copy, cropped to start at to, becomes the tail
                            // placed at to or, when rippling, at from.
                            RuntimeClip tail = new RuntimeClip(clip){Begin = ripple ? from : to, CroppedStart = clip.CroppedStart - (clip.Begin - to)};
                            _actions.Add(ClipMoveCommand.CreateMoveToTrack(tail, track));
                        }
                        else if (ripple && (clip.Begin >= to))
                        {
                            // Example: removing 10 to 30 moves a clip at 40 to 20.
                            _actions.Add(ClipMoveCommand.CreateMoveFromTo(clip, track, track, clip.Begin - RemovedLength));
                        }
                    }
                }
            }
            // Added last, so the in/out range is cleared after all clip changes and restored first
            // on undo.
            _actions.Add(SetTimelineRangeCommand.CreateRange(currentProject.Timeline.State, null, null));
        }

        public void Execute(CurrentProject project)
        {
            TimelinePlayback playback = project.Timeline;
            Timebase timebase = playback.Converter;
            for (int index = 0; index < _actions.Count; index++)
            {
                _actions[index].Execute(project);
            }
            if (_ripple)
            {
                // A playhead inside the removed span lands on from; one past it moves back by the
                // removed length, keeping it on the same content.
                if ((playback.State.CurrentTime >= timebase.FramesToSeconds(_from)) && (playback.State.CurrentTime <= timebase.FramesToSeconds(_to)))
                {
                    playback.State.SetCurrentFrame(_from);
                }
                else if (playback.State.CurrentTime > timebase.FramesToSeconds(_to))
                {
                    playback.State.SetCurrentTime(playback.State.CurrentTime - timebase.FramesToSeconds(RemovedLength));
                }
            }
        }

        public void Undo(CurrentProject project)
        {
            TimelinePlayback playback = project.Timeline;
            for (int index = _actions.Count - 1; index >= 0; index--)
            {
                _actions[index].Undo(project);
            }
            if (_ripple)
            {
                // A playhead that started in range returns to its saved time; otherwise one at or
                // after from is pushed forward by the removed length, reversing Execute's shift.
                if(_restoreTime is float time)playback.State.SetCurrentTime(time);
                else if (playback.State.CurrentTime >= playback.Converter.FramesToSeconds(_from))
                {
                    playback.State.SetCurrentTime(playback.State.CurrentTime + playback.Converter.FramesToSeconds(RemovedLength));
                }
            }
        }
    }
}
