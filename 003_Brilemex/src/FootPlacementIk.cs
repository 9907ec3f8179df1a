/*
 * Places both feet on the ground during a humanoid pose by running full-body IK toward planted
 * foot targets. ApplyFootIk reads left- and right-foot contact envelopes, estimates a hip offset
 * that brings each foot's tip to height zero, and merges the two into one offset weighted by how
 * strongly each foot is planted. It then builds a target pose per foot, re-poses the rig and
 * solves. Many helpers re-pose the shared rig at other times while sampling, so each caller
 * re-applies the pose it needs before reading bones or solving.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex.Serialization;
using RootMotion.FinalIK;
using UnityEngine;

namespace Brilemex
{
    public sealed class FootPlacementIk
    {
        /// <summary>
        /// Rig that supplies the animator, the IK component and pose application; every sampling
        /// step changes its bone transforms.
        /// </summary>
        private readonly HumanoidIkRig human;

        private static bool DipHips => true;

        /// <summary>
        /// Chooses whether a planted foot also blends its rotation toward the target or keeps the
        /// animated rotation.
        /// </summary>
        private static bool InterpolateFootRotation => (bool)Settings.LockFootTwist;

        public FootPlacementIk([NotNull] HumanoidIkRig human)
        {
            this.human = human;
        }

        private Animator animator => human.Animator;

        private FullBodyBipedIK ik => human.FullBodyIk;

        public void ApplyFootIk([NotNull] IAnimationTrack track, [NotNull] IPoseFrame frame,
            [NotNull, ItemNotNull] IReadOnlyList<RuntimeClip.ReachTargetGroup> groups, float time)
        {
            // Stays null when no group targets that foot; if several do, the last one in the list
            // wins.
            IReadOnlyList<EnvelopeBuilder.Envelope> importantLeft = null;
            IReadOnlyList<EnvelopeBuilder.Envelope> importantRight = null;

            foreach (RuntimeClip.ReachTargetGroup group in groups)
            {
                if (group.Target == ReachTarget.LeftFoot) importantLeft = group.Intervals;
                else if (group.Target == ReachTarget.RightFoot) importantRight = group.Intervals;
            }

            // Without envelopes for both feet the frame is posed as animated and no IK runs.
            if (importantLeft == null || importantRight == null)
            {
                human.ApplyPoseFrame(track, time, frame);
                return;
            }

            (float predL, float crL) = InternalGetCrouchBlend(track, frame, time, HumanBodyBones.LeftFoot, importantLeft);
            (float predR, float crR) = InternalGetCrouchBlend(track, frame, time, HumanBodyBones.RightFoot, importantRight);

            // Avoid division by zero if both weights are zero.
            float factor = crL + crR == 0 ? 0f : (predL * crL + predR * crR) / (crL + crR);

            // Both targets use the same merged offset, so they are measured against the hip height
            // the solve will use.
            Pose l = GetTruePose(track, frame, time, HumanBodyBones.LeftFoot, importantLeft, factor);
            Pose r = GetTruePose(track, frame, time, HumanBodyBones.RightFoot, importantRight, factor);

            // GetTruePose leaves the rig posed at other sample times, so the frame is re-applied
            // at the current time before solving.
            ApplyPose(track, frame, time, factor);
            SolveToPoses(l, r);
        }

        /// <summary>
        /// Returns the first envelope active at the given time, or null if none is.
        /// </summary>
        private static EnvelopeBuilder.Envelope? FindActive(float time, [NotNull] IReadOnlyList<EnvelopeBuilder.Envelope> series)
        {
            foreach (EnvelopeBuilder.Envelope envelope in series)
            {
                if (envelope.IsActiveAt(time)) return envelope;
            }

            return null;
        }

        private static Pose AnimatorNoCrouch([NotNull] Animator anim, HumanBodyBones bones)
        {
            Transform bone = anim.GetBoneTransform(bones);
            return new Pose(bone.position, bone.rotation);
        }

        /// <summary>
        /// Poses the rig at the envelope's hold start and hold end with no hip offset, averages the
        /// two bone poses, and returns minus the height of the bone's axis tip. Example: an
        /// averaged tip at y = -0.05 gives 0.05, enough to raise the hips until the tip reaches
        /// zero.
        /// </summary>
        private float GetLowestRelativeCrouchDip([NotNull] IAnimationTrack track, [NotNull] IPoseFrame frame, HumanBodyBones bone, EnvelopeBuilder.Envelope state)
        {
            ApplyPose(track, frame, state.HoldStart, 0f);
            Pose height = AnimatorNoCrouch(animator, bone);
            ApplyPose(track, frame, state.HoldEnd, 0f);
            Pose crouchHeight = AnimatorNoCrouch(animator, bone);
            Pose av = new Pose(
                Vector3.Lerp(height.position, crouchHeight.position, 0.5f),
                Quaternion.Slerp(height.rotation, crouchHeight.rotation, 0.5f));

            return -CrouchTruePose(bone, av).y;
        }

        /// <summary>
        /// Finds the latest envelope that finished fading out at or before the time and the
        /// earliest that starts fading in at or after it; envelopes spanning the time are ignored.
        /// </summary>
        private static (EnvelopeBuilder.Envelope? lower, EnvelopeBuilder.Envelope? zero) FindBestLostestFootPair(float time, [NotNull] IReadOnlyList<EnvelopeBuilder.Envelope> series)
        {
            EnvelopeBuilder.Envelope? lower = null;
            EnvelopeBuilder.Envelope? zero = null;
            foreach (EnvelopeBuilder.Envelope foot in series)
            {
                if (foot.FadeOutEnd <= time)
                {
                    if (!lower.HasValue || foot.FadeOutEnd > lower.Value.FadeOutEnd) lower = foot;
                }
                else if (foot.FadeInStart >= time)
                {
                    if (!zero.HasValue || foot.FadeInStart < zero.Value.FadeInStart) zero = foot;
                }
            }
            return (lower, zero);
        }

        /// <summary>
        /// Returns a hip offset estimate and the weight it carries in the merge. While an envelope
        /// is active the weight is its value at the time. In a gap between two envelopes the offset
        /// is interpolated across the gap with full weight. Example: fade-out ends at 2, next
        /// fade-in starts at 4, time 3 gives a blend of 0.5.
        /// </summary>
        private (float pred, float cr) InternalGetCrouchBlend([NotNull] IAnimationTrack track, [NotNull] IPoseFrame frame, float time, HumanBodyBones bone, [NotNull] IReadOnlyList<EnvelopeBuilder.Envelope> states)
        {
            float pred = 0f;
            float cr = 0f;

            EnvelopeBuilder.Envelope? active = FindActive(time, states);

            if (active.HasValue)
            {
                EnvelopeBuilder.Envelope bestLowest = active.Value;
                if ((bool)Settings.LerpGroundOffset)
                {
                    pred = GetLowestRelativeCrouchDip(track, frame, bone, bestLowest);
                }
                cr = bestLowest.Evaluate(time);
            }
            else if ((bool)Settings.LerpGroundOffset)
            {
                var (before, after) = FindBestLostestFootPair(time, states);
                if (before.HasValue && after.HasValue)
                {
                    float startDip = GetLowestRelativeCrouchDip(track, frame, bone, before.Value);
                    float endDip = GetLowestRelativeCrouchDip(track, frame, bone, after.Value);
                    float blend = (time - before.Value.FadeOutEnd) / (after.Value.FadeInStart - before.Value.FadeOutEnd);
                    pred = Mathf.Lerp(startDip, endDip, blend);
                    cr = 1f;
                }
            }

            return (pred, cr);
        }

        private void SolveToPoses(Pose l, Pose r)
        {
            // Effectors get full weight and the solver runs once with ten iterations; weight and
            // iterations are then set back to zero, so IK acts only during this call.
            ik.solver.iterations = 10;
            ik.solver.leftFootEffector.position = l.position;
            ik.solver.leftFootEffector.rotation = l.rotation;
            ik.solver.leftFootEffector.positionWeight = 1;
            ik.solver.leftFootEffector.rotationWeight = 1;

            ik.solver.rightFootEffector.position = r.position;
            ik.solver.rightFootEffector.rotation = r.rotation;
            ik.solver.rightFootEffector.positionWeight = 1;
            ik.solver.rightFootEffector.rotationWeight = 1;

            ik.solver.IKPositionWeight = 1f;
            ik.UpdateSolverExternal();
            ik.solver.IKPositionWeight = 0f;
            ik.solver.iterations = 0;
        }

        /// <summary>
        /// Returns the axis tip of the bone as currently posed.
        /// </summary>
        private Vector3 TrueCrouchHeight(HumanBodyBones human)
        {
            Transform t = animator.GetBoneTransform(human);
            return CrouchTruePose(human, new Pose(t.position, t.rotation));
        }

        /// <summary>
        /// Turns the bone by the avatar's post rotation and moves along its local x axis by the
        /// avatar's axis length. Example: length 0.1 with identity rotation gives position plus
        /// (0.1, 0, 0).
        /// </summary>
        private Vector3 CrouchTruePose(HumanBodyBones bone, Pose rot)
        {
            Quaternion rest = AvatarInternalAccessors.GetPostRotation(animator.avatar, bone);
            Pose offsetRot = new Pose(rot.position, rot.rotation * rest);
            float amt = AvatarInternalAccessors.GetAxisLength(animator.avatar, bone);
            Vector3 add = new Vector3(amt, 0, 0);
            offsetRot.position += offsetRot.rotation * add;
            return offsetRot.position;
        }

        /// <summary>
        /// For an active envelope, the target is the average of the bone poses at hold start and
        /// hold end. It is blended toward from the pose at the current time by the envelope's
        /// value. Otherwise the bone pose at the current time is returned unchanged.
        /// </summary>
        private Pose GetTruePose([NotNull] IAnimationTrack track, [NotNull] IPoseFrame frame, float time, HumanBodyBones bone, [NotNull] IReadOnlyList<EnvelopeBuilder.Envelope> series, float dip)
        {
            EnvelopeBuilder.Envelope? active = FindActive(time, series);
            if (active.HasValue)
            {
                EnvelopeBuilder.Envelope best = active.Value;
                ApplyPose(track, frame, time, dip);
                Pose height = AnimatorNoCrouch(animator, bone);
                ApplyPose(track, frame, best.HoldStart, dip);
                Pose holdStart = AnimatorNoCrouch(animator, bone);
                ApplyPose(track, frame, best.HoldEnd, dip);
                Pose holdEnd = AnimatorNoCrouch(animator, bone);

                Pose ikL = new Pose(
                    Vector3.Lerp(holdStart.position, holdEnd.position, 0.5f),
                    Quaternion.Slerp(holdStart.rotation, holdEnd.rotation, 0.5f));
                if ((bool)Settings.LerpGroundOffset)
                {
                    // Sets the target's height so its axis tip lands at zero. Example: position y
                    // 0.15 with tip y 0.05 becomes y 0.10.
                    ikL.position = new Vector3(ikL.position.x, ikL.position.y - CrouchTruePose(bone, ikL).y, ikL.position.z);
                }
                if ((bool)Settings.ForceFeetFlat)
                {
                    // Turns the target so the direction from the bone to its axis tip points
                    // straight down.
                    Quaternion headRot = Quaternion.FromToRotation(CrouchTruePose(bone, ikL) - ikL.position, Vector3.down);
                    ikL.rotation = headRot * ikL.rotation;
                }

                float t = best.Evaluate(time);
                return new Pose(
                    DipHips ? Vector3.Lerp(height.position, ikL.position, t) : height.position,
                    InterpolateFootRotation ? Quaternion.Slerp(height.rotation, ikL.rotation, t) : height.rotation);
            }
            ApplyPose(track, frame, time, dip);
            return AnimatorNoCrouch(animator, bone);
        }

        private void ApplyPose([NotNull] IAnimationTrack track, [NotNull] IPoseFrame frame, float time, float groundOffset)
        {
            human.ApplyPoseFrame(track, time, frame);
            if ((bool)Settings.LerpGroundOffset)
            {
                // The offset moves the hips in world space after the frame is applied, so it sums
                // with nothing from earlier calls.
                animator.GetBoneTransform(HumanBodyBones.Hips).position += Vector3.up * groundOffset;
            }
        }
    }
}
