/*
 * Replaces one envelope interval on one reach target track of a clip, and can undo it.
 * UpdateSalientStates runs after each write.
 */
using System.Linq;
using Brilemex.Serialization;

namespace Brilemex
{
	public class IntervalEditAction : IUndoableAction
	{
		readonly RuntimeClip                    Clip;
		readonly ReachTarget                    Track;
		readonly int                            Index;
		readonly EnvelopeBuilder.Envelope       NewInterval, OriginalInterval;
		
		public IntervalEditAction(RuntimeClip clip, ReachTarget trackIndex, int intervalIndex, EnvelopeBuilder.Envelope newInterval)
		{
			Clip             = clip;
			Track            = trackIndex;
			Index            = intervalIndex;
			NewInterval      = newInterval;
			// The original interval is read here, so the action must be built before the interval
			// is changed. If it were built afterward, Undo would put back the edited value.
			OriginalInterval = clip.ReachTargets[(int)trackIndex].Intervals[intervalIndex];
		}
		
		public void Execute(CurrentProject project)
		{
			Clip.Track.ReachTracksExpanded = true;
			// The ReachTarget value, cast to int, selects the track, so a target whose value is 2
			// writes ReachTargets[2].
			Clip.ReachTargets[(int)Track].Intervals[Index] = NewInterval;
			if (!project.ProjectData.SelectedClips.Contains(Clip))
			{
				project.ProjectData.AddClip(Clip); // If edited, always push the clip to the project data
			}
			Clip.UpdateSalientStates();
		}
		
		public void Undo(CurrentProject project)
		{
			Clip.Track.ReachTracksExpanded = true;
			Clip.ReachTargets[(int)Track].Intervals[Index] = OriginalInterval;
			if (!project.ProjectData.SelectedClips.Contains(Clip))
			{
				project.ProjectData.AddClip(Clip);
			}
			Clip.UpdateSalientStates();
		}
	}
}
