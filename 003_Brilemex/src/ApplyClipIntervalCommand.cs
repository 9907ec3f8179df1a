/*
 * Replaces the interval list of one reach target on a clip as an undoable step, adding one
 * envelope to the intervals already there. The old array and the merged array are both built once
 * in the constructor. Execute and Undo then only copy one of them in and never recompute it.
 */
using Brilemex.Serialization;
using System.Linq;

namespace Brilemex {
    public class ApplyClipIntervalCommand : IUndoableAction {
        public ApplyClipIntervalCommand(RuntimeClip clip, ReachTarget trackIndex, EnvelopeBuilder.Envelope interval) {
            m_reachTarget = trackIndex;
            m_clip = clip;

            // ToArray takes a snapshot, so later edits to the live list do not change what Undo
            // restores.
            m_oldIntervals = clip.ReachTargets[(int)trackIndex].Intervals.ToArray();
            m_newIntervals = m_oldIntervals.Append(interval).ToArray();
            EnvelopeBuilder.ResolveOverlaps(m_newIntervals, clip.Duration);
        }

        public void Execute(CurrentProject ctx) {
            m_clip.Track.ReachTracksExpanded = true;

            // Clear then AddRange refills the same list object rather than assigning a new one,
            // and Undo repeats these steps with the old array.
            m_clip.ReachTargets[(int)m_reachTarget].Intervals.Clear();
            m_clip.ReachTargets[(int)m_reachTarget].Intervals.AddRange(m_newIntervals);

            if (!ctx.ProjectData.SelectedClips.Contains(m_clip)) {
                ctx.ProjectData.AddClip(m_clip);
            }

            m_clip.UpdateSalientStates();
        }

        public void Undo(CurrentProject ctx) {
            m_clip.Track.ReachTracksExpanded = true;

            m_clip.ReachTargets[(int)m_reachTarget].Intervals.Clear();
            m_clip.ReachTargets[(int)m_reachTarget].Intervals.AddRange(m_oldIntervals);

            if (!ctx.ProjectData.SelectedClips.Contains(m_clip)) {
                ctx.ProjectData.AddClip(m_clip);
            }

            m_clip.UpdateSalientStates();
        }

        readonly RuntimeClip m_clip;
        readonly ReachTarget m_reachTarget;
        readonly EnvelopeBuilder.Envelope[] m_oldIntervals;
        readonly EnvelopeBuilder.Envelope[] m_newIntervals;
    }
}
