/*
 * Builds Unity humanoid avatars from a rig skeleton: a SkeletonBone array plus a parent-index
 * array, created either from an Animator's existing human description or from every Transform
 * under a GameObject. A builder keeps an unscaled bone array and a working copy. BuildAvatar
 * refills the working copy using the current Scale, adjusts the foot limits when that setting is
 * on, and passes the result to AvatarBuilder. WeightedClip is a separate immutable value pairing a
 * clip with a time and a blend value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Immutable value; the constructor is the only place its three fields are set.
    /// </summary>
    public readonly struct WeightedClip
    {
        /// <summary>
        /// The clip used by this description.
        /// </summary>
        public RuntimeClip Clip => clip;
        private readonly RuntimeClip clip;
        public float Time => time;
        private readonly float time;
        public float Blend => blend;
        private readonly float blend;

        public WeightedClip(RuntimeClip clip, float time, float blend)
        {
            this.clip = clip;
            this.time = time;
            this.blend = blend;
        }
    }
    
    /// <summary>
    /// Holds one skeleton's bones and parent links, and can build an Avatar from them repeatedly as
    /// Scale changes.
    /// </summary>
    public sealed class HumanoidAvatarBuilder
    {
        public event Action ScaleChanged;

        public static HumanoidAvatarBuilder CreateFromAnimator(Animator animator, float scale = 1f)
        {
            if (!animator.isHuman)
            {
                // Only humanoid avatars carry the human bone mapping that is copied below.
                throw new ArgumentException(null, nameof(animator));
            }
            var humanDescription = animator.avatar.humanDescription;
            var gameObject = animator.gameObject;
            var rootTransforms = gameObject.GetComponentsInChildren<Transform>(true);
            // Maps each transform name to the name of its parent. When names repeat, only the
            // first transform with that name counts; a root with no parent maps to null.
            var parentNames = rootTransforms
                .GroupBy(t => t.name)
                .ToDictionary(g => g.Key, g => g.First().parent?.name);
            var rigBones = humanDescription.skeleton.ToArray();
            // Bone 0 is taken as the root (-1). Any other bone gets the skeleton index of its
            // parent's name, or -1 if that name is not in the skeleton. Example: [Root, Hips,
            // Spine] with Spine under Hips gives [-1, 0, 1]. A bone missing from the hierarchy
            // throws KeyNotFoundException.
            var rootMap = rigBones
                .Select((rigBone, i) =>
                {
                    var parentName = parentNames[rigBone.name];
                    return i == 0
                        ? -1
                        : Array.FindIndex(rigBones, c => c.name == parentName);
                })
                .ToArray();
            var rig = new HumanoidAvatarBuilder(gameObject, rigBones, rootMap, scale);
            rig.HumanBones.AddRange(humanDescription.human);
            return rig;
        }

        public static HumanoidAvatarBuilder CreateFromHierarchy(GameObject gameObject, float scale = 1f)
        {
            var rigBones = gameObject
                .GetComponentsInChildren<Transform>(true)
                .Select(t => new SkeletonBone
                {
                    name = t.name,
                    position = t.localPosition,
                    rotation = t.localRotation,
                    scale = t.localScale
                })
                .ToArray();
            // The same ordered query runs again so that index i here matches rigBones[i]. The
            // object's own transform comes first, so index 0 is the root and has no parent to
            // read.
            var rootMap = gameObject
                .GetComponentsInChildren<Transform>(true)
                .Select((t, i) => i == 0
                    ? -1
                    : Array.FindIndex(rigBones, b => b.name == t.parent.name))
                .ToArray();
            return new HumanoidAvatarBuilder(gameObject, rigBones, rootMap, scale);
        }

        /// <summary>
        /// The human-to-rig bone mapping; it stays empty for builders made by CreateFromHierarchy
        /// unless a caller fills it.
        /// </summary>
        private readonly List<HumanBone> humanBones = new List<HumanBone>();
        private readonly IReadOnlyList<SkeletonBone> rigBones;
        private readonly SkeletonBone[] rigBonesUnscaled;
        private readonly SkeletonBone[] rigBonesScaled;
        private readonly int[] rootMap;
        private readonly GameObject originalRoot;
        private float scale;

        public HumanoidAvatarBuilder(GameObject root, SkeletonBone[] rigBones, int[] parentOf, float scale = 1f)
        {
            originalRoot = root;
            this.rigBones = rigBones.ToArray();
            // Keeps the caller's array itself, while the other two fields get their own copies.
            this.rigBonesUnscaled = rigBones;
            this.rigBonesScaled = rigBones.ToArray();
            this.rootMap = parentOf;
            this.scale = scale;
        }

        public List<HumanBone> HumanBones => humanBones;
        public IReadOnlyList<SkeletonBone> SkeletonBones => rigBones;
        public SkeletonBone[] RigBones => this.rigBonesUnscaled;
        public SkeletonBone[] WorkingBones => this.rigBonesScaled;
        public int[] ParentIndices => rootMap;
        public GameObject Root => originalRoot;
        public float Scale
        {
            get => scale;
            set
            {
                if (value != scale)
                {
                    scale = value;
                    ScaleChanged?.Invoke();
                }
            }
        }

        public Avatar BuildAvatar()
        {
            // SkeletonBone is a struct, so edits to bone leave the unscaled array unchanged. Only
            // bones whose parent is index 0 are scaled. Example: with Scale 2, such a bone at
            // (0,1,0) lands at (0,2,0) in the working array.
            for (int i = 0; i < rigBonesUnscaled.Length; i++)
            {
                var bone = rigBonesUnscaled[i];
                if (rootMap[i] == 0)
                {
                    bone.position *= Scale;
                    bone.scale *= Scale;
                }

                rigBonesScaled[i] = bone;
            }

            // Copying to an array lets the foot limits change without touching HumanBones.
            var humans = humanBones.ToArray();
            if (Settings.LockFootTwist.Value)
            {
                for (var i = 0; i < humans.Length; i++)
                {
                    var human = humans[i];
                    var boneName = human.humanName;
                    if (boneName == HumanBodyBones.LeftFoot.ToString() ||
                        boneName == HumanBodyBones.RightFoot.ToString())
                    {
                        // Replaces the default limits so the foot can move only from -50 to 50
                        // about x, with y and z fixed at zero.
                        humans[i] = new HumanBone
                        {
                            humanName = human.humanName,
                            boneName = human.boneName,
                            limit = new HumanLimit
                            {
                                useDefaultValues = false,
                                center = Vector3.zero,
                                min = new Vector3(-50, 0, 0),
                                max = new Vector3(50, 0, 0)
                            }
                        };
                    }
                }
            }
            // Turns stretch, feet spacing and translation off, and sets every twist share to half.
            var desc = new HumanDescription
            {
                armStretch = 0,
                legStretch = 0,
                upperArmTwist = .5f,
                lowerArmTwist = .5f,
                upperLegTwist = .5f,
                lowerLegTwist = .5f,
                feetSpacing = 0,
                hasTranslationDoF = false,
                skeleton = rigBonesScaled,
                human = humans
            };
            var nameWithAvatarSuffix = originalRoot.name + "Avatar";
            var avatar = AvatarBuilder.BuildHumanAvatar(originalRoot, desc);
            avatar.name = nameWithAvatarSuffix;
            return avatar;
        }
    }
}
