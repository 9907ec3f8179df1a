/*
 * Swaps the pose keyframes of one salient region on a clip between two stored lists, as an
 * undoable command. Execute applies the new list and Undo the old one, through one shared routine.
 * Both lists are held by reference, so later changes the caller makes to them change what each
 * call applies.
 */
using System.Collections.Generic;

using Brilemex.Serialization;

namespace Brilemex
{
  public sealed class ApplyPosesCommand : IUndoableAction
  {
    private readonly RuntimeClip _clip;
    private readonly List<PoseKeyframe> _newPoses;
    private readonly List<PoseKeyframe> _oldPoses;
    private readonly SalientRegion _region;

    public ApplyPosesCommand
    (
      RuntimeClip clip,
      SalientRegion region,
      List<PoseKeyframe> oldPoses,
      List<PoseKeyframe> newPoses
    )
    {
      _clip = clip;
      _region = region;
      _oldPoses = oldPoses;
      _newPoses = newPoses;
    }

    public void Execute(CurrentProject project) => ApplyPoses(project, _newPoses);
    public void Undo(CurrentProject project) => ApplyPoses(project, _oldPoses);

    /// <summary>
    /// Clears the region's poses before adding, so they are replaced by the given list rather than
    /// appended to. It then refreshes the clip's derived face and salient state, points the track
    /// at this region, and re-seeks the timeline in place so the current frame shows the result.
    /// </summary>
    private void ApplyPoses(CurrentProject project, List<PoseKeyframe> poses)
    {
      RuntimeClip.SalientRegionPoses regionPoses = _clip.SalientBundle[_region];
      regionPoses.ClearPoses();
      regionPoses.AddPoses(poses);

      _clip.RefreshFaceBlendShapes();
      _clip.UpdateSalientStates();
      _clip.Track.SetSalientRegion(_region);

      project.Timeline.SeekCurrentNoAdvance();
    }
  }
}
