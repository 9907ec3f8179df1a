/*
 * Undoable action that hides one timeline track, identified by its position, and makes it visible
 * again on undo.
 */
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class DisableTrackCommand : IUndoableAction
    {
        private readonly int _trackIndex;

        public DisableTrackCommand(int trackIndex)
        {
            _trackIndex = trackIndex;
        }

        public static DisableTrackCommand ForTrack([NotNull] TimelineController timeline, [NotNull] TimelineTrack track)
        {
            // Stores the track's position in the timeline's track list, not the track itself, and
            // Execute and Undo later look it up by that position in project.Model.Tracks.
            return new DisableTrackCommand(timeline.Tracks.IndexOf(track));
        }

        public void Execute(CurrentProject project)
        {
            project.Model.Tracks[_trackIndex].Visible = false;
        }

        public void Undo(CurrentProject project)
        {
            // Undo always sets Visible to true, whatever the track's visibility was before
            // Execute.
            project.Model.Tracks[_trackIndex].Visible = true;
        }
    }
}
