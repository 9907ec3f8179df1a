/*
 * Converts between humanoid bone transforms and IK goal poses expressed in a HumanPose's body
 * frame, and reads or restores an avatar's default skeleton pose. Goal poses are scaled by
 * humanScale, placed by body position and rotation, shifted along the foot's X axis for feet, and
 * corrected by the avatar's post rotation. GetBoneRelativePose undoes those same steps in reverse
 * order. The skeleton helpers match each SkeletonBone to a scene transform by name below the
 * animator and copy its local position, rotation and scale. Axis length and post rotation come
 * from the AvatarInternalAccessors extensions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public static class AvatarIKPoseUtility
    {
        /// <summary>
        /// Converts a body-relative goal pose into world space, using the HumanPose's body position
        /// and rotation as the reference frame.
        /// </summary>
        public static Pose GetIKGoalPose(AvatarIKGoal avatarIKGoal, Animator animator, HumanPose humanPose, Pose initialPose)
        {
            return GetWorldIKGoalPose(avatarIKGoal, animator, humanPose.bodyPosition, humanPose.bodyRotation, initialPose);
        }
		
        public static Pose GetWorldIKGoalPose(AvatarIKGoal avatarIKGoal, Animator animator, Vector3 bodyPosition, Quaternion bodyRotation, Pose initialPose)
        {
            // The private overload returns a pose in the animator's local space, and the next two
            // lines carry it into world space through the animator transform.
            Pose pose = GetIKGoalPose(avatarIKGoal, animator.avatar, animator.humanScale, bodyPosition, bodyRotation, initialPose);
            pose.rotation = animator.transform.rotation * pose.rotation;
            pose.position = animator.transform.TransformPoint(pose.position);
            return pose;
        }

        /// <summary>Get avatar IK goal effector's transform.</summary> 
        public static Pose GetIKPoseForGoal(this Animator animator, AvatarIKGoal avatarIKGoal, HumanPose humanPose)
        {
            Animator animator1 = animator;
            HumanBodyBones humanBodyBones;
            // Each of the four IK goals maps to the bone of the same name, and any other value
            // throws ArgumentException.
            switch (avatarIKGoal)
            {
                case AvatarIKGoal.LeftFoot:
                    humanBodyBones = HumanBodyBones.LeftFoot;
                    break;
                case AvatarIKGoal.RightFoot:
                    humanBodyBones = HumanBodyBones.RightFoot;
                    break;
                case AvatarIKGoal.LeftHand:
                    humanBodyBones = HumanBodyBones.LeftHand;
                    break;
                case AvatarIKGoal.RightHand:
                    humanBodyBones = HumanBodyBones.RightHand;
                    break;
                default:
                    throw new ArgumentException("Invalid effector.", nameof(avatarIKGoal));
            }

            return animator1.GetBoneRelativePose(humanBodyBones, humanPose);
        }

        /// <summary>
        /// Reads the bone's world transform and expresses it in the body frame of humanPose,
        /// reversing GetIKGoalPose. For example, with identity rotations, a bone at (0,1.8,0),
        /// bodyPosition (0,1,0) and humanScale 0.9 gives (0,1.8,0) minus (0,0.9,0), which is
        /// (0,0.9,0), then divided by 0.9 gives (0,1,0).
        /// </summary>
        public static Pose GetBoneRelativePose(this Animator animator, HumanBodyBones humanBodyBone, HumanPose humanPose)
        {
            Transform bone = animator.GetBoneTransform(humanBodyBone);
            Quaternion postQ = animator.avatar.GetPostRotation(humanBodyBone);
            // The post rotation is multiplied on the right, which is the same correction that
            // GetIKGoalPose removes with its inverse.
            var transformedBonePose = new Pose(bone.position, bone.rotation * postQ);

            // Only feet are shifted along their rotated X axis by the avatar's axis length, and
            // GetIKGoalPose subtracts the same offset.
            if (humanBodyBone == HumanBodyBones.LeftFoot || humanBodyBone == HumanBodyBones.RightFoot)
            {
                float lengthX = animator.avatar.GetAxisLength(humanBodyBone);
                var xAxisOffset = new Vector3(lengthX, 0, 0);
                transformedBonePose.position +=
                    (transformedBonePose.rotation * xAxisOffset);
            }

            Quaternion qq = Quaternion.Inverse(humanPose.bodyRotation);
            transformedBonePose.position =
                (qq * (transformedBonePose.position - (humanPose.bodyPosition * animator.humanScale)));
            transformedBonePose.rotation = qq * transformedBonePose.rotation;
            // Because the scale is uniform, dividing after the rotation gives the same result as
            // dividing before it.
            transformedBonePose.position /= animator.humanScale;

            // Rebuilding the rotation from its forward and up axes keeps the orientation and
            // returns a normalized quaternion.
            transformedBonePose.rotation = Quaternion.LookRotation(
                transformedBonePose.rotation * Vector3.forward,
                transformedBonePose.rotation * Vector3.up);

            return transformedBonePose;
        }

        /// <summary>
        /// Gets the bone pose relative to the transform of the animator; not the same coordinate system as the humanPose.
        /// </summary>
        public static Pose GetBonePose(this Animator animator, HumanBodyBones humanBodyBone)
        {
            // Follows the same steps as GetBoneRelativePose up to the foot offset, but skips the
            // conversion into the body frame.
            Transform bone = animator.GetBoneTransform(humanBodyBone);
            Quaternion postQ = animator.avatar.GetPostRotation(humanBodyBone);
            var transformedBonePose = new Pose(bone.position, bone.rotation * postQ);

            if (humanBodyBone == HumanBodyBones.LeftFoot || humanBodyBone == HumanBodyBones.RightFoot)
            {
                float lengthX = animator.avatar.GetAxisLength(humanBodyBone);
                var xAxisOffset = new Vector3(lengthX, 0, 0);
                transformedBonePose.position +=
                    (transformedBonePose.rotation * xAxisOffset);
            }

            return transformedBonePose;
        }
        
        public static (Transform bone, SkeletonBone defaultSkeletonBone)[] GetSkeletonBonePairs(this Animator animator)
        {
            return animator.GetBonePairsForSkeleton(animator.avatar.humanDescription.skeleton);
        }
        
        public static (Transform bone, SkeletonBone defaultSkeletonBone)[] GetBonePairsForSkeleton(
            this Animator animator, IReadOnlyList<SkeletonBone> skeleton)
        {
            // An entry whose transform is not found keeps a null Item1 but still holds its
            // SkeletonBone, and ApplyBonePairs skips such entries.
            var bones = new (Transform, SkeletonBone)[skeleton.Count];
            Transform root = animator.transform;
            for (var i = 0; i < skeleton.Count; i++)
            {
                SkeletonBone bone = skeleton[i];
                bones[i].Item2 = bone;
                // Entry 0 is taken to be the animator's own transform. Every other entry is
                // searched for by name below the root, so with duplicate names the first
                // depth-first match wins.
                Transform transform = i == 0 ? root : FindDeepChild(root, bone.name);
                if (transform == null)
                {
                    Debug.LogError("Failed to find bone " + bone.name);
                    continue;
                }

                bones[i].Item1 = transform;
            }

            return bones;
        }
        
        public static void ApplySkeletonPose(this Animator animator)
        {
            animator.ApplySkeletonBones(animator.avatar.humanDescription.skeleton);
        }
        
        /// <summary>
        /// This overload searches the hierarchy on every call, while GetBonePairsForSkeleton
        /// followed by ApplyBonePairs does the lookup only once.
        /// </summary>
        public static void ApplySkeletonBones(
            this Animator animator, IReadOnlyList<SkeletonBone> skeleton)
        {
            Transform root = animator.transform;
            for (var i = 0; i < skeleton.Count; i++)
            {
                SkeletonBone bone = skeleton[i];
                Transform transform = i == 0 ? root : FindDeepChild(root, bone.name);
                if (transform == null)
                {
                    Debug.LogError("Failed to find bone " + bone.name);
                    continue;
                }

                transform.localPosition = bone.position;
                transform.localRotation = bone.rotation;
                transform.localScale = bone.scale;
            }
        }

        public static void ApplyBonePairs(
            this Animator animator, (Transform, SkeletonBone)[] bones)
        {
            for (var i = 0; i < bones.Length; i++)
            {
                Transform bone = bones[i].Item1;
                // This skips entries that GetBonePairsForSkeleton left unset because their bone
                // was not found.
                if (bone is null)
                    continue;
                SkeletonBone defaultSkeletonBone = bones[i].Item2;
                bone.localPosition = defaultSkeletonBone.position;
                bone.localRotation = defaultSkeletonBone.rotation;
                bone.localScale = defaultSkeletonBone.scale;
            }
        }
        
        /// <summary>
        /// Extension for safely getting a bone transform. Performs a humanoid check because Unity returns transform
        /// instead of null on generic rigs even though its documented may return null.
        /// </summary>
        /// <returns>The transform if this is a humanoid rig and the transform exists. Otherwise null.</returns>
        public static Transform GetHumanBoneTransform(this Animator animator, HumanBodyBones bone)
        {
            // A null avatar or a non-human avatar both return null.
            return animator.avatar?.isHuman == true ? animator.GetBoneTransform(bone) : null;
        }

        /// <summary>
        /// Builds the pose in animator-local space from a body-relative initialPose. For example,
        /// with identity rotation, initialPose.position (0,1,0), humanScale 0.9 and bodyPosition
        /// (0,1,0), the scaled position (0,0.9,0) plus (0,0.9,0) gives (0,1.8,0).
        /// </summary>
        private static Pose GetIKGoalPose(AvatarIKGoal avatarIKGoal, Avatar avatar, float humanScale, Vector3 bodyPosition, Quaternion bodyRotation, Pose initialPose)
        {
            HumanBodyBones humanBoneIKEffector;
            switch (avatarIKGoal)
            {
                case AvatarIKGoal.LeftFoot:
                    humanBoneIKEffector = HumanBodyBones.LeftFoot;
                    break;
                case AvatarIKGoal.RightFoot:
                    humanBoneIKEffector = HumanBodyBones.RightFoot;
                    break;
                case AvatarIKGoal.LeftHand:
                    humanBoneIKEffector = HumanBodyBones.LeftHand;
                    break;
                case AvatarIKGoal.RightHand:
                    humanBoneIKEffector = HumanBodyBones.RightHand;
                    break;
                default:
                    // This throws InvalidOperationException, whereas GetIKPoseForGoal throws
                    // ArgumentException for the same case.
                    throw new System.InvalidOperationException("Invalid effector.");
            }

            initialPose.position *= humanScale;

            // equivalent to initialPose.bodyRotation * initialPose.[limb]rotation)
            initialPose.rotation = bodyRotation * initialPose.rotation;

            initialPose.position =
                (bodyRotation * initialPose.position) + (bodyPosition * humanScale);

            // The foot offset uses the body-rotated rotation before the post rotation is removed,
            // which mirrors the order used in GetBoneRelativePose.
            if (avatarIKGoal is AvatarIKGoal.LeftFoot or AvatarIKGoal.RightFoot)
            {
                float lengthX = avatar.GetAxisLength(humanBoneIKEffector);
                var xAxisOffset = new Vector3(lengthX, 0, 0);
                initialPose.position -= initialPose.rotation * xAxisOffset;
            }

            Quaternion postQ = avatar.GetPostRotation(humanBoneIKEffector);
            // Multiplying by the inverse on the right undoes the post rotation that
            // GetBoneRelativePose multiplied on.
            initialPose.rotation *= Quaternion.Inverse(postQ);

            return initialPose;
        }

        /// <summary>
        /// The search skips parent itself, visits its children in order, and returns null when no
        /// node matches.
        /// </summary>
        private static Transform FindDeepChild(Transform parent, string name)
        {
            for (var i = 0; i < parent.childCount; i++)
            {
                Transform found = FindInHierarchy(parent.GetChild(i), name);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// This is a pre-order depth-first search that checks the node before recursing into its
        /// children.
        /// </summary>
        private static Transform FindInHierarchy(Transform transform, string name)
        {
            if (transform.name == name)
                return transform;

            for (var i = 0; i < transform.childCount; i++)
            {
                Transform found = FindInHierarchy(transform.GetChild(i), name);
                if (found != null)
                    return found;
            }

            return null;
        }
    }
}
