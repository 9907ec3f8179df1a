/*
 * Records and replays humanoid poses as per-bone local positions and rotations. HumanPoseSnapshot
 * holds nullable per-bone values, where null means no data. A snapshot is filled from an Animator
 * or from CurveRetargeter.SamplePose, blended with weights, and written back through
 * ApplyToAnimator. CurveRetargeter keeps one position track and one rotation track per bone slot.
 * It copies keys from those tracks into a BoneSampler's channels for enabled bones, and it can
 * also evaluate them into a snapshot. HumanPoseOffset stores the root translation and per-joint
 * rotations that take one snapshot to another, and it can be chained onto another offset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Joint indices follow HumanBodyBones. The rotation array is a reference, so every copy of
    /// this struct shares it, and ApplyOffset on one copy changes the rotations every copy sees.
    /// </summary>
    public struct HumanPoseOffset
    {
        private readonly Quaternion[] jointRotations;
        private Vector3 rootPosition;

        public HumanPoseOffset(Vector3 rootPositionOffset, Quaternion[] jointRotationOffsets)
        {
            rootPosition = rootPositionOffset;
            jointRotations = jointRotationOffsets;
        }

        public Quaternion[] JointRotations => jointRotations;

        public Vector3 RootPosition
        {
            readonly get => rootPosition;
            set => rootPosition = value;
        }

        public static HumanPoseOffset Difference(
            HumanPoseSnapshot source,
            HumanPoseSnapshot target)
        {
            // Reads index 0 (Hips) with .Value, so it throws when either snapshot has no Hips
            // position. The sign is target minus source, so source plus offset gives the target.
            var rootPositionOffset = target.Positions[0].Value - source.Positions[0].Value;
            // There is one slot for each HumanBodyBones value below LastBone. A slot for a bone
            // skipped below keeps the default Quaternion, whose four components are all zero,
            // which is not the identity rotation.
            var jointRotationOffsets = new Quaternion[(int) HumanBodyBones.LastBone];
            for (var boneIndex = HumanBodyBones.Hips; boneIndex < HumanBodyBones.LastBone; boneIndex++)
            {
                var rotOld = source.Rotations[(int) boneIndex];
                if (!rotOld.HasValue)
                    continue;
                var rotOldNative = rotOld.GetValueOrDefault();
                // Target times the inverse of source is the rotation that, multiplied on the left
                // of the source rotation, gives the target. For example, a source of 90° about Y
                // and a target of 120° about Y give an offset of 30° about Y. Reading .Value
                // throws when the target lacks a rotation that the source has.
                jointRotationOffsets[(int) boneIndex] = target.Rotations[(int) boneIndex].Value * Quaternion.Inverse(rotOldNative);
            }
            return new HumanPoseOffset(rootPositionOffset, jointRotationOffsets);
        }

        public void ApplyOffset(HumanPoseOffset offset)
        {
            // Root positions are added and joint rotations are combined by quaternion
            // multiplication, with the given offset applied after this one.
            RootPosition = RootPosition + offset.RootPosition;
            // The loop runs over this offset's array and indexes the given offset's array, so that
            // array must be at least as long. Elements are overwritten in place.
            for (var i = 0; i < JointRotations.Length; i++)
            {
                JointRotations[i] = offset.JointRotations[i] * JointRotations[i];
            }
        }

        public static HumanPoseOffset Identity => identity;
        /// <summary>
        /// Built once, with a zero root and Quaternion.identity for every joint. Applying it
        /// therefore leaves an offset's values unchanged.
        /// </summary>
        private static readonly HumanPoseOffset identity = new HumanPoseOffset(Vector3.zero, Enumerable.Range(0, (int) HumanBodyBones.LastBone).Select(_ => Quaternion.identity).ToArray());
    }
    /// <summary>
    /// Rig is fixed at construction. enabledBones, boneTracks and rotationTracks are parallel
    /// arrays indexed by bone slot. AddKeys and SamplePose read a bone's tracks only when that
    /// bone's flag is set.
    /// </summary>
    public sealed class CurveRetargeter
    {
        private readonly Quality rig;
        private readonly bool[] enabledBones = new bool[59];
        private readonly PositionCurves[] boneTracks = new PositionCurves[59];
        private readonly RotationCurves[] rotationTracks = new RotationCurves[59];

        public CurveRetargeter(Quality type, CoordinateConvention settings)
        {
            rig = type;
            for (var i = 0; i < EnabledBones.Length; i++)
            {
                EnabledBones[i] = false;
            }
            for (var i = 0; i < RotationTracks.Length; i++)
            {
                // Every rotation track uses ZXY order with the rotation unit and coordinate system
                // from settings. Position tracks use the same coordinate system and the position
                // unit.
                RotationTracks[i] = new RotationCurves(global::Brilemex.Serialization.RotationOrder.ZXY, settings.RotationUnit, settings.CoordinateSystem);
            }
            for (var i = 0; i < BoneTracks.Length; i++)
            {
                BoneTracks[i] = new PositionCurves(settings.PositionUnit, settings.CoordinateSystem);
            }
        }

        public bool[] EnabledBones => enabledBones;

        [JetBrains.Annotations.NotNull]
        [JetBrains.Annotations.ItemNotNull]
        public PositionCurves[] BoneTracks => boneTracks;

        [JetBrains.Annotations.NotNull]
        [JetBrains.Annotations.ItemNotNull]
        public RotationCurves[] RotationTracks => rotationTracks;

        public Quality Rig => rig;

        /// <summary>
        /// Removes no keys. It smooths rotation tangents, resets position tangents and disables
        /// every bone, so IsEmpty can still return false afterwards.
        /// </summary>
        public void Reset()
        {
            for (var j = 0; j < RotationTracks.Length; j++)
            {
                RotationTracks[j].SmoothTangents();
            }
            for (var i = 0; i < BoneTracks.Length; i++)
            {
                BoneTracks[i].ResetTangents();
            }

            for (var i = 0; i < EnabledBones.Length; i++)
            {
                EnabledBones[i] = false;
            }
        }

        /// <summary>
        /// Returns false as soon as any of the three component curves of any rotation or position
        /// track holds a key. The enabled flags play no part in the result.
        /// </summary>
        public bool IsEmpty()
        {
            for (var i = 0; i < RotationTracks.Length; i++)
            {
                for (var j = 0; j < 3; j++)
                {
                    if (RotationTracks[i][j].length > 0)
                        return false;
                }
            }

            for (var i = 0; i < BoneTracks.Length; i++)
            {
                for (var j = 0; j < 3; j++)
                {
                    if (BoneTracks[i][j].length > 0)
                        return false;
                }
            }

            return true;
        }

        public void AddKeys(
            float time, 
            int keyIndex,
            [JetBrains.Annotations.NotNull] BoneSampler sampler)
        {
            // Bones disabled here, or with no bone in the sampler, are skipped. Only the remaining
            // bones are flagged as updated in the sampler.
            for (var i = 0; i < EnabledBones.Length; i++)
            {
                if (!EnabledBones[i])
                    continue;
                if (sampler.Bones[i] == null)
                    continue;
                sampler.BoneUpdatedFlags[i] = true;

                // Slot 0 gets a position key at every key index, but other bones get one only at
                // the first index, so they end up with a single position key. Rotations are copied
                // at every index. keyIndex must be a valid key index in each track that is read.
                if (i == 0 || keyIndex == 0)
                {
                    for (var k = 0; k < 3; k++)
                    {
                        // The key at keyIndex is taken and its time replaced by the given time. It
                        // is then added to the sampler's channel for the same component k.
                        var keyframe = BoneTracks[i][k][keyIndex];
                        keyframe.time = time;
                        sampler.PositionChannels[i][k].AddKey(keyframe);
                    }
                }

                {
                    for (var k = 0; k < 3; k++)
                    {
                        var keyframe = RotationTracks[i][k][keyIndex];
                        keyframe.time = time;
                        sampler.RotationChannels[i][k].AddKey(keyframe);
                    }
                }
            }
        }
        public void SamplePose(float time, HumanPoseSnapshot pose)
        {
            // Only logs the error and still samples, so callers get a pose even for a non-Low
            // rig.
            if (Rig != Quality.Low)
            {
                Debug.LogError("This function only supports Preview animations");
            }
            pose.Clear();
            // Only slots below LastBone are read, so track slots above it are never sampled.
            // Disabled bones stay null, and ApplyToAnimator and LerpBone treat a null entry as no
            // data.
            for (var i = 0; i < (int) HumanBodyBones.LastBone; i++)
            {
                pose.Positions[i] = EnabledBones[i] ? BoneTracks[i].EvaluateAt(time).ToVector3() : default(Vector3?);
                pose.Rotations[i] = EnabledBones[i] ? RotationTracks[i].Evaluate(time).ToQuaternion() : default(Quaternion?);
            }
        }
    }
    /// <summary>
    /// Both arrays are indexed by HumanBodyBones, and a null entry means there is no value for that
    /// bone. The methods below skip null entries rather than writing defaults.
    /// </summary>
    public sealed class HumanPoseSnapshot
    {
        public Vector3?[] Positions => positions;
        public Quaternion?[] Rotations => rotations;

        private readonly Vector3?[] positions = new Vector3?[(int) HumanBodyBones.LastBone];
        private readonly Quaternion?[] rotations = new Quaternion?[(int) HumanBodyBones.LastBone];

        public HumanPoseSnapshot()
        {
            Clear();
        }

        public void Clear()
        {
            for (var i = 0; i < Rotations.Length; i++)
            {
                Rotations[i] = default;
            }
            for (var i = 0; i < Positions.Length; i++)
            {
                Positions[i] = default;
            }
        }

        /// <summary>
        /// Positions and Rotations have the same length, so looping over Positions covers every
        /// bone.
        /// </summary>
        public void BlendFrom(HumanPoseSnapshot other, float weight)
        {
            for (var i = 0; i < Positions.Length; i++)
            {
                BlendBoneFromPose(other, (HumanBodyBones) i, weight);
            }
        }
        /// <summary>
        /// A bone is blended only when the other snapshot has both a position and a rotation for
        /// it. If either one is null, this snapshot is left unchanged for that bone.
        /// </summary>
        public void BlendBoneFromPose(HumanPoseSnapshot other, HumanBodyBones bone, float weight)
        {
            var posOld = other.Positions[(int) bone];
            if (!posOld.HasValue)
                return;
            var posOldNative = posOld.GetValueOrDefault();
            var rotOld = other.Rotations[(int) bone];
            if (!rotOld.HasValue)
                return;
            var rotOldNative = rotOld.GetValueOrDefault();
            LerpBone(new Pose(posOldNative, rotOldNative), bone, weight);
        }

        public void CaptureFromAnimator(Animator animator)
        {
            CaptureBones(animator, BoneGroups.AllBones);
        }
        /// <summary>
        /// When the Animator has no transform for a bone, that bone's rotation becomes null but its
        /// position keeps whatever it held before.
        /// </summary>
        public void CaptureBones(Animator animator, IReadOnlyList<HumanBodyBones> bones)
        {
            foreach (var boneIndex in bones)
            {
                var boneTr = AvatarIKPoseUtility.GetHumanBoneTransform(animator, boneIndex);
                if (boneTr == null)
                {
                    Rotations[(int) boneIndex] = default;
                    continue;
                }
                Rotations[(int) boneIndex] = boneTr.localRotation;
                Positions[(int) boneIndex] = boneTr.localPosition;
            }
        }
        public void BlendBonesFromAnimator(Animator animator, IReadOnlyList<HumanBodyBones> bones, float weight)
        {
            foreach (var boneIndex in bones)
            {
                BlendBoneFromAnimator(animator, boneIndex, weight);
            }
        }
        /// <summary>
        /// Blends toward the bone's current local transform. Does nothing when the Animator maps no
        /// transform to the bone.
        /// </summary>
        public void BlendBoneFromAnimator(Animator animator, HumanBodyBones bone, float weight)
        {
            var boneTr = AvatarIKPoseUtility.GetHumanBoneTransform(animator, bone);
            if (boneTr != null)
            {
                LerpBone(new Pose(boneTr.localPosition, boneTr.localRotation), bone, weight);
            }
        }

        /// <summary>
        /// Each component is interpolated only if this snapshot already has a value, so a null
        /// stays null and blending never fills in missing data. Weight 0 keeps the current value, 1
        /// takes inPose, and 0.25 moves a quarter of the way. Unity's Lerp and Slerp clamp the
        /// weight to the range 0 to 1.
        /// </summary>
        public void LerpBone(Pose inPose, HumanBodyBones bone, float weight)
        {
            var rotOld = Rotations[(int) bone];
            if (rotOld.HasValue)
            {
                var rotOldNative = rotOld.GetValueOrDefault();
                Rotations[(int) bone] = Quaternion.Slerp(rotOldNative, inPose.rotation, weight);
            }

            var posOld = Positions[(int) bone];
            if (posOld.HasValue)
            {
                var posOldNative = posOld.GetValueOrDefault();
                Positions[(int) bone] = Vector3.Lerp(posOldNative, inPose.position, weight);
            }
        }
        /// <summary>
        /// Writes the local rotation and position of each bone that the Animator maps to a
        /// transform. Null entries leave the transform as it is, so a partly filled snapshot
        /// changes only some bones.
        /// </summary>
        public void ApplyToAnimator(Animator animator)
        {
            for (var i = 0; i < (int) HumanBodyBones.LastBone; i++)
            {
                var boneTransform = AvatarIKPoseUtility.GetHumanBoneTransform(animator, (HumanBodyBones) i);
                if (boneTransform == null)
                    continue;
                {
                    var rot = Rotations[i];
                    if (rot.HasValue)
                    {
                        var rotNative = rot.GetValueOrDefault();
                        boneTransform.localRotation = rotNative;
                    }
                }
                {
                    var pos = Positions[i];
                    if (pos.HasValue)
                    {
                        var posNative = pos.GetValueOrDefault();
                        boneTransform.localPosition = posNative;
                    }
                }
            }
        }
    }
}
