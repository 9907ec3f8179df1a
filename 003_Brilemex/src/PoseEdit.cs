using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Brilemex
{
    /// Edit the captured pose: the difference between the captured pose and the displayed pose is
    /// carried into the playback offset, either for every joint or only for the chain of the grabbed
    /// joint. This script contains the pure-data edits it needs — no networking, no camera, no UI.
    public static class PoseEdit
    {
        private const float MinChangedAngle = 0.01f; // degrees: below this a joint doesn't count as changed

        /// The chain a set of grabbed joints selects. Grabbing the spine selects all joints
        /// (null = no projection). A forearm or hand selects its whole arm from the shoulder down,
        /// a lower leg or foot its whole leg, and the head the neck and head. Other joints add nothing.
        public static HashSet<HumanBodyBones> ExpandBones(IEnumerable<HumanBodyBones> bones)
        {
            var chain = new HashSet<HumanBodyBones>();
            foreach (var bone in bones)
            {
                switch (bone)
                {
                    // Spine returns null at once and ignores the other grabbed bones, because null
                    // means no limit and every changed joint is applied.
                    case HumanBodyBones.Spine: return null;
                    case HumanBodyBones.LeftLowerArm: case HumanBodyBones.LeftHand:
                        chain.UnionWith(LeftArmChain); break;
                    case HumanBodyBones.RightLowerArm: case HumanBodyBones.RightHand:
                        chain.UnionWith(RightArmChain); break;
                    case HumanBodyBones.LeftLowerLeg: case HumanBodyBones.LeftFoot:
                        chain.UnionWith(LeftLegChain); break;
                    case HumanBodyBones.RightLowerLeg: case HumanBodyBones.RightFoot:
                        chain.UnionWith(RightLegChain); break;
                    case HumanBodyBones.Head:
                        chain.UnionWith(HeadChain); break;
                }
            }
            // If no grabbed bone selects a chain, this set is empty rather than null, so the edit
            // applies no rotation and reports every change as ignored drift.
            return chain;
        }
        private static readonly HumanBodyBones[] LeftArmChain = { HumanBodyBones.LeftShoulder, HumanBodyBones.LeftUpperArm, HumanBodyBones.LeftLowerArm, HumanBodyBones.LeftHand };
        private static readonly HumanBodyBones[] RightArmChain = { HumanBodyBones.RightShoulder, HumanBodyBones.RightUpperArm, HumanBodyBones.RightLowerArm, HumanBodyBones.RightHand };
        private static readonly HumanBodyBones[] LeftLegChain = { HumanBodyBones.LeftUpperLeg, HumanBodyBones.LeftLowerLeg, HumanBodyBones.LeftFoot };
        private static readonly HumanBodyBones[] RightLegChain = { HumanBodyBones.RightUpperLeg, HumanBodyBones.RightLowerLeg, HumanBodyBones.RightFoot };
        private static readonly HumanBodyBones[] HeadChain = { HumanBodyBones.Neck, HumanBodyBones.Head };

        /// Apply the visual edit. `captured` is the captured pose, `shown` the displayed pose and
        /// `offset` the current playback offset. For every standard joint whose rotation changed by
        /// at least MinChangedAngle, the change is pre-multiplied onto the offset's joint rotation —
        /// unless `chain` is given and the joint lies outside it; such joints are only measured as
        /// ignored drift. With no chain, the hips' position change is carried into the root position
        /// too. `report` describes what changed. Returns the new offset.
        public static HumanPoseOffset ApplyPoseEdit(HumanPoseSnapshot captured, HumanPoseSnapshot shown, HumanPoseOffset offset, HashSet<HumanBodyBones> chain, out string report)
        {
            // Work on a copy so the caller's offset array stays unchanged; only the returned
            // offset carries the edit.
            var rotations = (Quaternion[])offset.JointRotations.Clone();
            var rootPosition = offset.RootPosition;
            // Report what the captured pose MOVED: how many joints changed, the worst one, and the
            // worst drift OUTSIDE the grabbed chain (which the chain deliberately ignored).
            var changedList = new System.Text.StringBuilder();
            int changed = 0;
            float worstChange = 0f;
            float worstOutside = 0f;
            string worstOutsideJoint = "";
            foreach (HumanBodyBones bone in BoneGroups.StandardBones)
            {
                // The enum value indexes the pose arrays, so Rotations and JointRotations must be
                // long enough for every standard bone.
                int i = (int)bone;
                // A joint missing from either pose is skipped entirely: it is neither applied nor
                // counted as drift.
                if (captured.Rotations[i] is Quaternion capturedRotation &&
                    shown.Rotations[i] is Quaternion shownRotation)
                {
                    float angle = Quaternion.Angle(capturedRotation, shownRotation);
                    // This threshold drops numeric jitter, so a rotation that did not change still
                    // reports zero changed joints.
                    if (angle >= MinChangedAngle)
                    {
                        // A joint counts as changed only when it is applied; outside the chain,
                        // only the single largest angle is kept for the report.
                        if (chain == null || chain.Contains(bone))
                        {
                            // The edit: an orientation offset onto the replay pose.
                            rotations[i] = shownRotation * Quaternion.Inverse(capturedRotation) * rotations[i];
                            changed++;
                            worstChange = Mathf.Max(worstChange, angle);
                            // The separator is written before every entry except the first, giving
                            // for example "LeftHand 12.3, LeftLowerArm 4.0".
                            changedList.Append(changed == 1 ? "" : ", ").Append(bone).Append(' ').Append(angle.ToString("0.0"));
                        }
                        else if (angle > worstOutside)
                        {
                            worstOutside = angle;
                            worstOutsideJoint = bone.ToString();
                        }
                    }
                }
            }
            float hipShift = 0f;
            // The hips are only carried over in a whole-body edit; a limb chain never moves the
            // root.
            if (chain == null &&
                captured.Positions[0] is Vector3 capturedHips &&
                shown.Positions[0] is Vector3 shownHips)
            {
                // The hips edit: shift the root by the difference between the two hip positions.
                rootPosition += shownHips - capturedHips;
                hipShift = (shownHips - capturedHips).magnitude; // millimetres, in the report below
            }
            // The report shows one decimal place, for example "2 joint(s) changed (largest 12.3
            // deg)", with the hip shift scaled by 1000 for display.
            report = $"[Pose edit] {changed} joint(s) changed (largest {worstChange:0.0} deg): {changedList}. " +
                $"Hips moved {hipShift * 1000f:0.0} mm. " +
                (worstOutside > 0f
                    ? $"Ignored drift outside the grabbed limb: up to {worstOutside:0.0} deg ({worstOutsideJoint})."
                    : "No drift outside the grabbed limb.");
            return new HumanPoseOffset(rootPosition, rotations);
        }
    }
}
