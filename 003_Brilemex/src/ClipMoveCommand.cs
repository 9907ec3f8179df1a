/*
 * Moves one clip between timeline tracks and optionally to a new start frame, as an undoable
 * action. The four factory methods fill in different combinations of source track, destination
 * track and start frame. Execute and Undo both call Apply with the track roles swapped. The old
 * start frame is read when the command is built, so it must be built before the clip's Begin
 * changes.
 */
using System.Linq;

namespace Brilemex
{
    public sealed class ClipMoveCommand : IUndoableAction
    {
        private readonly RuntimeClip clip;
        private readonly int? newBegin;
        private readonly TimelineTrack newTrack;
        private readonly int? oldBegin;
        private readonly TimelineTrack oldTrack;

        /// <summary>
        /// A null track means no removal or no addition on that side.
        /// </summary>
        private ClipMoveCommand(RuntimeClip clip, TimelineTrack oldTrack, TimelineTrack newTrack, int? newBegin)
        {
            this.clip = clip;
            this.oldTrack = oldTrack;
            this.newTrack = newTrack;
            this.newBegin = newBegin;
            // The old Begin is kept only when a new one is given. Otherwise Undo leaves Begin as
            // it is.
            if (newBegin.HasValue)
            {
                this.oldBegin = clip.Begin;
            }
        }

        public static ClipMoveCommand CreateMoveAt(RuntimeClip clip, TimelineTrack track, int begin)
        {
            return new ClipMoveCommand(clip, null, track, begin);
        }

        public static ClipMoveCommand CreateMoveToTrack(RuntimeClip clip, TimelineTrack track)
        {
            return new ClipMoveCommand(clip, null, track, null);
        }

        public static ClipMoveCommand CreateRemoveFromTrack(RuntimeClip clip, TimelineTrack track)
        {
            return new ClipMoveCommand(clip, track, null, null);
        }

        public static ClipMoveCommand CreateMoveFromTo(RuntimeClip clip, TimelineTrack fromTrack, TimelineTrack toTrack, int begin)
        {
            return new ClipMoveCommand(clip, fromTrack, toTrack, begin);
        }

        public void Execute(CurrentProject currentProject)
        {
            Apply(currentProject, clip, newTrack, oldTrack, newBegin);
        }

        public void Undo(CurrentProject currentProject)
        {
            // Example: a command from CreateMoveAt with a begin of 120 adds the clip to the track
            // and sets Begin to 120. Its Undo removes the clip from that track, restores the saved
            // Begin, then deselects the clip.
            Apply(currentProject, clip, oldTrack, newTrack, oldBegin);
        }

        private static void Apply(CurrentProject currentProject, RuntimeClip clip, TimelineTrack addTo, TimelineTrack removeFrom, int? begin)
        {
            // Removing before adding means that when both tracks are the same, the clip ends up on
            // the track once again.
            removeFrom?.RemoveClip(clip);
            addTo?.AddClip(clip);

            if (begin.HasValue)
            {
                clip.Begin = begin.Value;
            }

            // A clip left on no track is dropped from the selection so it is not left selected.
            if (addTo == null && currentProject.ProjectData.SelectedClips.Contains(clip))
            {
                currentProject.ProjectData.RemoveSelectedClip(clip);
            }
        }
    }
}
