/*
 * Records humanoid animation into per-bone curves and takes single-pose snapshots. PoseFrame2
 * captures a muscle-space pose at a given time, plus the poses of the four limb IK goals.
 * BoneSampler holds one rotation curve set and one position curve set per humanoid bone.
 * SampleBones adds keys for the listed bones and flags them, and GetMaxChannelLength uses those
 * flags to find the longest curve. ResetChannels adjusts the tangents and clears the flags, so
 * afterwards only newly sampled bones count.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{

    /// <summary>
    /// All values are set once in the constructor and exposed through get-only properties.
    /// </summary>
    public sealed class PoseFrame2
    {
        public PoseFrame2(
            float time,
            HumanPose pose,
            Pose leftHand,
            Pose rightHand,
            Pose leftFoot,
            Pose rightFoot)
        {
            Time = time;
            HumanPose = pose;
            LeftHandPose = leftHand;
            RightHandPose = rightHand;
            LeftFootPose = leftFoot;
            RightFootPose = rightFoot;
        }
        public Pose LeftFootPose { get; }
        public Pose LeftHandPose { get; }
        public HumanPose HumanPose { get; }
        public Pose RightFootPose { get; }
        public Pose RightHandPose { get; }
        public float Time { get; }

        /// <summary>
        /// Reads the handler's current pose into a new HumanPose passed by ref, then hands it to
        /// Create for the IK goals.
        /// </summary>
        [NotNull]
        public static PoseFrame2 Capture(float time, [NotNull] HumanPoseHandler poseHandler, [NotNull] Animator animator)
        {
            var pose = new HumanPose();
            poseHandler.GetHumanPose(ref pose);
            return Create(time, animator, pose);
        }

        /// <summary>
        /// All four limb goals are computed from the same animator and pose, so the frame's IK
        /// poses agree with its HumanPose.
        /// </summary>
        [NotNull]
        public static PoseFrame2 Create(float time, [NotNull] Animator animator, HumanPose pose)
            => new PoseFrame2(
                time,
                pose,
                leftHand: AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.LeftHand, pose),
                rightHand: AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.RightHand, pose),
                leftFoot: AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.LeftFoot, pose),
                rightFoot: AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.RightFoot, pose));
    }


    public sealed class BoneSampler
    {

        /// <summary>The bone transforms in <see cref="HumanBodyBones"/> order (for a total of 55 bones).</summary>
        readonly IReadOnlyList<Transform> bones;

        /// <summary>Indicates which bones have been sampled since the last <see cref="ResetChannels"/>.</summary>
        ///
        /// <remarks>
        /// This array is reset to false for every bone by <see cref="ResetChannels"/>,
        /// then set to true for each bone which gets sampled by <see cref="SampleBones"/>.
        /// Only the flagged bones are taken into account by <see cref="GetMaxChannelLength"/>.
        /// </remarks>
        ///
        readonly bool[] hasChanged = new bool[HumanTrait.BoneCount];

        /// <summary>The rotation curves of the bones in <see cref="HumanBodyBones"/> order (for a total of 55 bones).</summary>
        readonly RotationCurves[] rotations = new RotationCurves[HumanTrait.BoneCount];

        /// <summary>The position curves of the bones in <see cref="HumanBodyBones"/> order (for a total of 55 bones).</summary>
        readonly PositionCurves[] positions = new PositionCurves[HumanTrait.BoneCount];

        /// <summary>
        /// Every channel is built for ZXY radians or centimeters in Blender coordinates; samples
        /// added later are tagged with their own unit and coordinate system.
        /// </summary>
        public BoneSampler(Animator animator)
        {
            for (int i = 0; i < rotations.Length; i++)
                rotations[i] = new RotationCurves(RotationOrder.ZXY, RotationUnit.Radians, CoordinateSystem.Blender);
            for (int i = 0; i < positions.Length; i++)
                positions[i] = new PositionCurves(PositionUnit.Centimeter, CoordinateSystem.Blender);

            // Index i is cast to HumanBodyBones, so entries follow that enum's order; bones the
            // avatar does not map come back as null.
            var boneTransforms = new Transform[HumanTrait.BoneCount];
            for (int i = 0; i < boneTransforms.Length; i++)
                boneTransforms[i] = animator.GetBoneTransform((HumanBodyBones)i);

            bones = boneTransforms;
        }

        public IReadOnlyList<Transform> Bones => bones;

        /// <summary>
        /// Returns the live array rather than a copy, so writes through it change which bones
        /// GetMaxChannelLength considers.
        /// </summary>
        public bool[] BoneUpdatedFlags => hasChanged;
        public RotationCurves[] RotationChannels => rotations;
        public PositionCurves[] PositionChannels => positions;

        /// <summary>
        /// Builds a sampler whose curves start with the retargeter's keys; tracks are matched to
        /// channels by the same bone index.
        /// </summary>
        public static BoneSampler Create(Animator animator, CurveRetargeter retargeter)
        {
            var sampler = new BoneSampler(animator);

            for (int i = 0; i < sampler.RotationChannels.Length; i++)
                sampler.RotationChannels[i].CopyKeysFrom(retargeter.RotationTracks[i]);

            for (int i = 0; i < sampler.PositionChannels.Length; i++)
                sampler.PositionChannels[i].CopyKeysFrom(retargeter.BoneTracks[i]);

            // A fresh sampler's flags are all false, so the OR makes each flag equal the
            // retargeter's EnabledBones entry; GetMaxChannelLength can then count those bones
            // before any sampling.
            for (int i = 0; i < sampler.BoneUpdatedFlags.Length; i++)
                sampler.BoneUpdatedFlags[i] = sampler.BoneUpdatedFlags[i] || retargeter.EnabledBones[i];

            return sampler;
        }

        public void Sample(float time, HumanoidIkRig rig)
        {
            SampleBones(time, rig, BoneGroups.AllBones);
        }

        /// <summary>
        /// Bones are looked up through rig.Animator on every call, not taken from the cached Bones
        /// list.
        /// </summary>
        public void SampleBones(
            float time,
            HumanoidIkRig rig,
            IReadOnlyList<HumanBodyBones> boneList)
        {
            foreach (var bone in boneList)
            {
                var transform = rig.Animator.GetBoneTransform(bone);

                // A bone the avatar lacks is skipped, and its flag is left unchanged.
                if (transform == null) continue;

                // localPosition is in meters and Unity coordinates; the vector is tagged that way,
                // while the channel was created for centimeters in Blender coordinates.
                positions[(int)bone].AddSample(time, new PositionVector(transform.localPosition, PositionUnit.Meter, CoordinateSystem.Unity));
                // With a RotationMapper, the bone's offset is removed first; otherwise the raw
                // local rotation is used. The Euler result is then put in ZXY order and radians to
                // match how the channel was constructed.
                rotations[(int)bone].SetSample(time, RotationOffsetTable.QuaternionToEuler(rig.RotationMapper?.RemoveBoneOffset(transform.localRotation, bone) ?? transform.localRotation).ChangeOrder(RotationOrder.ZXY).ChangeUnit(RotationUnit.Radians));
                hasChanged[(int)bone] = true;
            }
        }

        /// <summary>
        /// Rotation tangents are smoothed and position tangents are reset, then every flag is
        /// cleared.
        /// </summary>
        public void ResetChannels()
        {
            for (int i = 0; i < rotations.Length; i++)
                rotations[i].SmoothTangents();
            for (int i = 0; i < positions.Length; i++)
                positions[i].ResetTangents();

            for (int i = 0; i < hasChanged.Length; i++)
                hasChanged[i] = false;
        }

        /// <summary>
        /// Returns the largest length among the three position and three rotation component curves
        /// of flagged bones, or 0 when no bone is flagged. For example, one flagged bone with
        /// position curves of length 4 and rotation curves of length 6 gives 6.
        /// </summary>
        public int GetMaxChannelLength()
        {
            var max = 0;

            for (var i = 0; i < hasChanged.Length; i++)
            {
                if (!hasChanged[i]) continue;

                for (var b = 0; b < 3; b++)
                    max = System.Math.Max(max, positions[i][b].length);
                for (var b = 0; b < 3; b++)
                    max = System.Math.Max(max, rotations[i][b].length);
            }

            return max;
        }
    }
}
