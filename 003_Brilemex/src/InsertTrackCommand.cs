/*
 * Inserts a timeline track at a given index, and Undo removes it. CreateTrack builds a uniquely
 * named track and a command that appends it.
 */
using JetBrains.Annotations;
using System.Linq;

namespace Brilemex {
    public sealed class InsertTrackCommand : IUndoableAction {
        public InsertTrackCommand(int trackIndex, [NotNull] TimelineTrack track) {
            m_track = track;
            m_trackIndex = trackIndex;
        }

        [NotNull]
        public static InsertTrackCommand CreateTrack([NotNull] TimelineController controller, [NotNull] Timebase timebase, [NotNull] out TimelineTrack track) {
            string name;
            int i = 0;

            // Tries Track 1, Track 2 and so on until a name is unused, so with Track 1 and Track 3
            // present it picks Track 2.
            do {
                i++;
                name = $"Track {i}";
            } while (controller.Tracks.Any(t => t.Name == name));
            track = new TimelineTrack(
                name,
                timebase,
                null,
                true, false,
                true, true, false, false, false, false,
                false);

            // The index equals the current count, so Execute appends the track at the end.
            return new InsertTrackCommand(controller.Tracks.Count, track);
        }

        public void Execute(CurrentProject ctx) => ctx.Model.Tracks.Insert(m_trackIndex, m_track);

        /// <summary>
        /// Removal is by reference, so the track is found even if its index has shifted.
        /// </summary>
        public void Undo(CurrentProject ctx) => ctx.Model.Tracks.Remove(m_track);

        [NotNull] readonly TimelineTrack m_track;
        readonly int m_trackIndex;
    }
}
