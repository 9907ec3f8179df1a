/*
 * Sets a track's lock flag by index, and Undo writes back the opposite flag. FromTrack builds the
 * command that toggles the track's current state.
 */
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class TrackLockCommand : IUndoableAction
    {
        private readonly bool locked;
        private readonly int trackIndex;

        public TrackLockCommand(int trackIndex, bool locked)
        {
            this.trackIndex = trackIndex;
            this.locked = locked;
        }

        public static TrackLockCommand FromTrack([NotNull] TimelineController timeline, [NotNull] TimelineTrack track)
        {
            // The index is taken when the command is built, and the flag is the inverse of the
            // track's current lock state.
            return new TrackLockCommand(timeline.Tracks.IndexOf(track), !track.Locked);
        }

        public void Execute(CurrentProject currentProject)
        {
            currentProject.Model.Tracks[trackIndex].Locked = locked;
        }

        public void Undo(CurrentProject currentProject)
        {
            currentProject.Model.Tracks[trackIndex].Locked = !locked;
        }
    }
}
