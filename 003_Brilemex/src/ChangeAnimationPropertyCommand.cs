/*
 * Three undoable edits to a RuntimeClip. Each one stores the before and after values it was built
 * with, so Execute writes the new values and Undo writes the old ones without reading the current
 * state. ReachTimingAction swaps the durations and the reach target groups together as one step.
 * ClipOffsetAction swaps the position offset, and BoneOffsetAction swaps the floor rotation or one
 * bone's pose offset for one puppet.
 */
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
	public sealed class ReachTimingAction : IUndoableAction
	{
		readonly RuntimeClip                      Target;
		readonly RuntimeClip.ReachTargetGroup[]   OldReachTracks;
		readonly float                            OldTransitionDuration;
		readonly float                            OldReachDuration;
		readonly float                            OldReleaseDuration;
		readonly RuntimeClip.ReachTargetGroup[]   NewReachTracks;
		readonly float                            NewTransitionDuration;
		readonly float                            NewReachDuration;
		readonly float                            NewReleaseDuration;
		
		public ReachTimingAction(RuntimeClip clip,
		                         RuntimeClip.ReachTargetGroup[] oldReachTracks, float oldTransitionDuration, float oldReachDuration, float oldReleaseDuration,
		                         RuntimeClip.ReachTargetGroup[] newReachTracks, float newTransitionDuration, float newReachDuration, float newReleaseDuration)
		{
			Target = clip;
			OldTransitionDuration = oldTransitionDuration;
			OldReachDuration      = oldReachDuration;
			OldReleaseDuration    = oldReleaseDuration;
			OldReachTracks = oldReachTracks;
			NewTransitionDuration = newTransitionDuration;
			NewReachDuration      = newReachDuration;
			NewReleaseDuration    = newReleaseDuration;
			NewReachTracks        = newReachTracks;
		}
		
		public void Execute(CurrentProject project)
		{
			// Execute and Undo both set the reach tracks to expanded, and Undo does not restore
			// the earlier expanded state.
			Target.Track.ReachTracksExpanded = true;
			Target.TransitionDuration        = NewTransitionDuration;
			Target.ReachDuration             = NewReachDuration;
			Target.ReleaseDuration           = NewReleaseDuration;
			// Clear followed by AddRange replaces the whole list, so ReachTargets ends up holding
			// exactly the elements of NewReachTracks in their order, whatever it held before.
			Target.ReachTargets.Clear();
			Target.ReachTargets.AddRange(NewReachTracks);
			// The clip is added to the project data only when SelectedClips does not already
			// contain it, so repeated Execute and Undo calls do not add it again.
			if (!project.ProjectData.SelectedClips.Contains(Target))
			{
				project.ProjectData.AddClip(Target);
			}
		}
		
		public void Undo(CurrentProject project)
		{
			Target.Track.ReachTracksExpanded = true;
			Target.TransitionDuration        = OldTransitionDuration;
			Target.ReachDuration             = OldReachDuration;
			Target.ReleaseDuration           = OldReleaseDuration;
			Target.ReachTargets.Clear();
			Target.ReachTargets.AddRange(OldReachTracks);
			if (!project.ProjectData.SelectedClips.Contains(Target))
			{
				project.ProjectData.AddClip(Target);
			}
		}
	}
	
	public sealed class ClipOffsetAction : IUndoableAction
	{
		readonly RuntimeClip Target;
		readonly Vector3     Old, New;
		
		public ClipOffsetAction(RuntimeClip clip, Vector3 oldOffset, Vector3 newOffset)
		{
			Target = clip;
			Old    = oldOffset;
			New    = newOffset;
		}
		
		public void Execute(CurrentProject project)
		{
			Target.PositionOffset = New;
		}
		
		public void Undo(CurrentProject project)
		{
			Target.PositionOffset = Old;
		}
	}
	
	public sealed class BoneOffsetAction : IUndoableAction
	{
		readonly RuntimeClip     Target;
		readonly Brilemex      Puppet;
		readonly bool            Floor;
		readonly HumanBodyBones? Bone;
		readonly Rotation        Old, New;
		
		public BoneOffsetAction(RuntimeClip clip, Brilemex brilemex, bool floor, HumanBodyBones? maybeBone, Rotation oldOffset, Rotation newOffset)
		{
			Target = clip;
			Puppet = brilemex;
			Floor  = floor;
			Bone   = maybeBone;
			Old    = oldOffset;
			New    = newOffset;
		}
		
		public void Execute(CurrentProject project)
		{
			Apply(New);
		}
		
		public void Undo(CurrentProject project)
		{
			Apply(Old);
		}
		
		/// <summary>
		/// Floor takes precedence: when it is set, the offset goes to RotationOffset as a Vector3
		/// and Bone is ignored. Without Floor and without a Bone, nothing changes.
		/// </summary>
		void Apply(Rotation offset)
		{
			if (Floor)
			{
				Target.RotationOffset = offset.ToVector3();
				return;
			}
			if (Bone.HasValue)
			{
				// The bone's enum value is the array index, so a bone whose value is 5 writes slot
				// 5 of this puppet's offsets.
				Target.AvatarPoseOffsets[Puppet][(int)Bone.Value] = offset;
			}
		}
	}
}
