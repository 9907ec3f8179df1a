/*
 * Sets a track's audio sampling flag, holding the track by its position rather than by reference.
 */
using JetBrains.Annotations;

namespace Brilemex
{
    public sealed class TrackSamplingCommand : IUndoableAction
    {
        private readonly bool samplingAudio;
        private readonly int trackIndex;

        public TrackSamplingCommand(int trackIndex, bool samplingAudio)
        {
            this.trackIndex = trackIndex;
            this.samplingAudio = samplingAudio;
        }

        public static TrackSamplingCommand Create([NotNull] TimelineController controller, [NotNull] TimelineTrack track)
        {
            // The index comes from controller.Tracks but is applied to Model.Tracks, so both lists
            // must share one order.
            return new TrackSamplingCommand(controller.Tracks.IndexOf(track), !track.SamplingAudio);
        }

        public void Execute(CurrentProject currentProject)
        {
            currentProject.Model.Tracks[trackIndex].SamplingAudio = samplingAudio;
        }

        public void Undo(CurrentProject currentProject)
        {
            // Undo writes the inverse flag, which is the prior value because Create built the
            // command by flipping the track's flag.
            currentProject.Model.Tracks[trackIndex].SamplingAudio = !samplingAudio;
        }
    }
}
