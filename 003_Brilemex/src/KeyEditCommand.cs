/*
 * Records one undoable edit to the keyframe at a single frame of one salient-region track in a
 * clip. The factories capture the keyframe as it is now (type and pose, or null when no keyframe
 * exists) as the old state, and pair it with a new state: a new key type, a new pose with an
 * optional offset, or nothing. Execute applies the new state and Undo applies the old one, both
 * through EditKeyframe. EditKeyframe updates, adds or removes the keyframe, keeps the clip's
 * pose-offset motion in step for the default region, then selects that region and moves the
 * project's current frame to the edited key.
 */
using Brilemex.Serialization;
using System.Linq;

namespace Brilemex
{
    public sealed class KeyEditCommand : IUndoableAction
    {
        /// <summary>
        /// Shared by every instance, so EditKeyframe clears it before each capture.
        /// </summary>
        private static readonly HumanPoseSnapshot scratchSnapshot = new HumanPoseSnapshot();

        private readonly TimelineTrack currentTrack;
        private readonly RuntimeClip currentClip;
        private readonly RuntimeClip.SalientRegionPoses currentClipTrack;
        private readonly int frame;
        private readonly KeyType? oldKeyType;
        private readonly FullHumanPose? oldKeyframeHumanPose;
        private readonly KeyType? newKeyType;
        private readonly FullHumanPose? newKeyframeHumanPose;
        private readonly HumanPoseOffset? oldOffset;
        private readonly HumanPoseOffset? newOffset;

        public static KeyEditCommand CreateWithKeyType(
            RuntimeClip clip, SalientRegion region, int frame, KeyType newType
        )
        {
            var clipTrack = clip.SalientBundle[region];
            // Yields null when no keyframe sits on the frame; the old type is then null, so Undo
            // takes the removal branch.
            var keyframe = clipTrack.Poses.FirstOrDefault(i => i.Frame == frame);
            return new KeyEditCommand(
                clip.Track, clip, clipTrack,
                frame,
                keyframe?.FrameType, keyframe?.EditedPose,
                newType, keyframe?.EditedPose,
                null, null
            );
        }

        public static KeyEditCommand CreateWithPoseOffset(
            RuntimeClip clip, SalientRegion region, int frame, FullHumanPose? pose, HumanPoseOffset? offset = null
        )
        {
            var clipTrack = clip.SalientBundle[region];
            var keyframe = clipTrack.Poses.FirstOrDefault(i => i.Frame == frame);
            HumanPoseOffset? currentOffset = null;
            // The current offset is sampled only when a new offset is supplied and a keyframe and
            // motion already exist; otherwise the old offset stays null and Undo derives it again
            // from the pose.
            if (offset.HasValue && keyframe != null && clip.PoseOffsetMotion != null)
            {
                currentOffset = clip.PoseOffsetMotion.Sample(clip.FrameRate.FramesToSeconds(frame));
            }
            return new KeyEditCommand(
                clip.Track, clip, clipTrack,
                frame,
                keyframe?.FrameType, keyframe?.EditedPose,
                keyframe?.FrameType ?? default(KeyType), pose,
                currentOffset, offset
            );
        }

        public static KeyEditCommand CreateFromClip(
            RuntimeClip clip, SalientRegion region, int frame
        )
        {
            var clipTrack = clip.SalientBundle[region];
            var keyframe = clipTrack.Poses.FirstOrDefault(i => i.Frame == frame);
            return new KeyEditCommand(
                clip.Track, clip, clipTrack,
                frame,
                keyframe?.FrameType, keyframe?.EditedPose,
                null, null,
                null, null
            );
        }

        private KeyEditCommand(
            TimelineTrack track, RuntimeClip clip, RuntimeClip.SalientRegionPoses clipTrack, int clipFrame,
            KeyType? oldType, FullHumanPose? oldEditedPose, KeyType? newType, FullHumanPose? newEditedPose,
            HumanPoseOffset? oldOffset = null, HumanPoseOffset? newOffset = null
        )
        {
            currentTrack = track;
            currentClip = clip;
            currentClipTrack = clipTrack;
            oldKeyType = oldType;
            oldKeyframeHumanPose = oldEditedPose;
            newKeyType = newType;
            newKeyframeHumanPose = newEditedPose;
            frame = clipFrame;
            this.oldOffset = oldOffset;
            this.newOffset = newOffset;
        }

        public void Execute(CurrentProject currentProject) =>
            EditKeyframe(currentProject, newKeyType, newKeyframeHumanPose, newOffset);

        public void Undo(CurrentProject currentProject) =>
            EditKeyframe(currentProject, oldKeyType, oldKeyframeHumanPose, oldOffset);

        /// <summary>
        /// A null type means delete the keyframe on this frame; any other value means set or add it
        /// with pose hp, which may itself be null.
        /// </summary>
        private void EditKeyframe(CurrentProject currentProject, KeyType? type, FullHumanPose? hp, HumanPoseOffset? of)
        {
            var keyframe = currentClipTrack.Poses.FirstOrDefault(i => i.Frame == frame);
            if (type.HasValue)
            {
                KeyType value = type.GetValueOrDefault();
                if (keyframe != null)
                {
                    keyframe.FrameType = value;
                    keyframe.EditedPose = hp;
                }
                else
                {
                    currentClipTrack.AddPose(new PoseKeyframe(frame, value, null) { EditedPose = hp });
                }
                // Only the default region's keys drive the clip-wide pose-offset motion.
                if (currentClipTrack.Region == default(SalientRegion))
                {
                    HumanPoseOffset poseOffset = HumanPoseOffset.Identity;
                    if (currentClip.PoseOffsetMotion == null)
                    {
                        // Built from the times of every default-region key, which already includes
                        // a key just added above.
                        currentClip.PoseOffsetMotion = MotionClip.FromSamples(
                            currentClip.SalientBundle[default(SalientRegion)].Poses
                                .Select(i => currentClip.FrameRate.FramesToSeconds(i.Frame))
                                .ToArray()
                        );
                    }
                    // Offset precedence: an explicit offset, else the difference between the
                    // clip's sampled pose and the edited pose, else Identity when there is no
                    // avatar or no pose.
                    if (of.HasValue)
                    {
                        poseOffset = of.GetValueOrDefault();
                    }
                    else
                    {
                        Brilemex avatar = currentClip.Avatar;
                        if (avatar != null)
                        {
                            HumanoidIkRig rig = avatar.PoseVisualizer;
                            if (hp.HasValue)
                            {
                                FullHumanPose editedPose = hp.GetValueOrDefault();
                                // Captured before ApplyFullPose, which changes the rig; the
                                // reverse order would compare the edited pose with itself.
                                HumanPoseSnapshot capturedPose = rig.CapturePose(currentClip, currentClip.FrameRate.FramesToSeconds(frame), false);
                                rig.ApplyFullPose(editedPose);
                                scratchSnapshot.Clear();
                                scratchSnapshot.CaptureFromAnimator(rig.Animator);
                                // The offset is the change from the clip's pose at this frame to
                                // the edited pose, written into the motion at the same time below.
                                poseOffset = HumanPoseOffset.Difference(capturedPose, scratchSnapshot);
                            }
                        }
                    }
                    currentClip.PoseOffsetMotion.ApplyPose(currentClip.FrameRate.FramesToSeconds(frame), poseOffset);
                    currentClip.UpdateSalientStates();
                }
            }
            else
            {
                if (keyframe != null)
                {
                    currentClipTrack.RemovePose(keyframe);
                    if (currentClipTrack.Region == default(SalientRegion))
                    {
                        // After removal, SetTime is called at the removed key's time, and the
                        // salient states are then refreshed.
                        currentClip.PoseOffsetMotion?.SetTime(currentClip.FrameRate.FramesToSeconds(frame));
                        currentClip.UpdateSalientStates();
                    }
                }
                else
                {
                    throw new UnreachableCodeException();
                }
            }
            currentTrack.SetSalientRegion(currentClipTrack.Region);
            // Converts the clip-local frame to a timeline frame; e.g. frame 10, Begin 100 and
            // CroppedStart 4 give 106.
            int frameValue = frame + currentClip.Begin - currentClip.CroppedStart;
            currentProject.Model.SetCurrentFrame(frameValue);
        }
    }
}
