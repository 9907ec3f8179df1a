/*
 * Swaps a clip's reach targets between a snapshot of copies taken at construction and a set
 * rebuilt from the clip's current transition, reach and release durations. Execute and Undo differ
 * only in which set they load, and both expand the track's reach tracks.
 */
using System.Linq;

namespace Brilemex
{
    public class ReplaceClipStatesCommand : IUndoableAction
    {
        private readonly RuntimeClip clip;

        private readonly RuntimeClip.ReachTargetGroup[] newTargets, oldTargets;

        public ReplaceClipStatesCommand(RuntimeClip clip)
        {
            this.clip = clip;
            this.oldTargets = clip.ReachTargets.Select(x => new RuntimeClip.ReachTargetGroup(x)).ToArray();
            this.newTargets = clip.BuildReachTargets(
                clip.TransitionDuration,
                clip.ReachDuration,
                clip.ReleaseDuration);
        }

        public void Execute(CurrentProject currentProject)
        {
            clip.Track.ReachTracksExpanded = true;
            clip.ReachTargets.Clear();
            clip.ReachTargets.AddRange(newTargets);

            // A clip missing from SelectedClips is passed to ProjectData.AddClip.
            if (!currentProject.ProjectData.SelectedClips.Contains(clip))
            {
                currentProject.ProjectData.AddClip(clip);
            }
        }

        public void Undo(CurrentProject currentProject)
        {
            clip.Track.ReachTracksExpanded = true;
            clip.ReachTargets.Clear();
            clip.ReachTargets.AddRange(oldTargets);

            if (!currentProject.ProjectData.SelectedClips.Contains(clip))
            {
                currentProject.ProjectData.AddClip(clip);
            }
        }
    }
}
