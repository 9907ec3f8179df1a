/*
 * Converts V11 recording settings into the V12 form. V11 switches whole regions of the body on or
 * off with three flags, while V12 keeps one flag per humanoid bone. The three static lists define
 * which bones belong to each region. Upgrade starts from an all-true array and clears the bones of
 * every region whose V11 flag is off, then carries the facial, lip-sync and audio flags across
 * unchanged.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex.Serialization.V12
{
    public sealed class RecordingSettings
    {
        /// <summary>
        /// Bones cleared when the V11 UpperBody flag is off; this group of 15 includes Hips and
        /// Spine as well as the chest, neck, head, jaw, shoulders, arms and hands.
        /// </summary>
        public static readonly List<HumanBodyBones> upperBodyBones = new List<HumanBodyBones>
        {
            HumanBodyBones.Chest,
            HumanBodyBones.UpperChest,
            HumanBodyBones.Neck,
            HumanBodyBones.Head,
            HumanBodyBones.Jaw,
            HumanBodyBones.LeftShoulder,
            HumanBodyBones.RightShoulder,
            HumanBodyBones.LeftUpperArm,
            HumanBodyBones.RightUpperArm,
            HumanBodyBones.LeftLowerArm,
            HumanBodyBones.RightLowerArm,
            HumanBodyBones.LeftHand,
            HumanBodyBones.RightHand,
            HumanBodyBones.Hips,
            HumanBodyBones.Spine
        };

        /// <summary>
        /// The 8 leg, foot and toe bones cleared when the V11 LowerBody flag is off.
        /// </summary>
        public static readonly List<HumanBodyBones> lowerBodyBones = new List<HumanBodyBones>
        {
            HumanBodyBones.LeftUpperLeg,
            HumanBodyBones.RightUpperLeg,
            HumanBodyBones.LeftLowerLeg,
            HumanBodyBones.RightLowerLeg,
            HumanBodyBones.LeftFoot,
            HumanBodyBones.RightFoot,
            HumanBodyBones.LeftToes,
            HumanBodyBones.RightToes
        };

        /// <summary>
        /// The 30 thumb and finger bones of both hands, cleared when the V11 Fingers flag is off.
        /// </summary>
        public static readonly List<HumanBodyBones> fingerBones = new List<HumanBodyBones>
        {
            HumanBodyBones.LeftThumbProximal,
            HumanBodyBones.LeftThumbIntermediate,
            HumanBodyBones.LeftThumbDistal,
            HumanBodyBones.LeftIndexProximal,
            HumanBodyBones.LeftIndexIntermediate,
            HumanBodyBones.LeftIndexDistal,
            HumanBodyBones.LeftMiddleProximal,
            HumanBodyBones.LeftMiddleIntermediate,
            HumanBodyBones.LeftMiddleDistal,
            HumanBodyBones.LeftRingProximal,
            HumanBodyBones.LeftRingIntermediate,
            HumanBodyBones.LeftRingDistal,
            HumanBodyBones.LeftLittleProximal,
            HumanBodyBones.LeftLittleIntermediate,
            HumanBodyBones.LeftLittleDistal,
            HumanBodyBones.RightThumbProximal,
            HumanBodyBones.RightThumbIntermediate,
            HumanBodyBones.RightThumbDistal,
            HumanBodyBones.RightIndexProximal,
            HumanBodyBones.RightIndexIntermediate,
            HumanBodyBones.RightIndexDistal,
            HumanBodyBones.RightMiddleProximal,
            HumanBodyBones.RightMiddleIntermediate,
            HumanBodyBones.RightMiddleDistal,
            HumanBodyBones.RightRingProximal,
            HumanBodyBones.RightRingIntermediate,
            HumanBodyBones.RightRingDistal,
            HumanBodyBones.RightLittleProximal,
            HumanBodyBones.RightLittleIntermediate,
            HumanBodyBones.RightLittleDistal
        };

        public bool Facial { get; set; }

        public bool LipSync { get; set; }

        public bool Audio { get; set; }

        /// <summary>
        /// Indexed by a HumanBodyBones value cast to int; true marks that bone as recorded.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V11.RecordingSettings old)
        {
            // Every slot starts true, so a bone is only disabled when its region's V11 flag is
            // false, and bones in none of the three lists stay true whatever the old flags say.
            // Each listed bone's int value is used directly as an index, so the length must exceed
            // every one of them or the writes below throw IndexOutOfRangeException.
            var humanBones = new bool[55];
            for (var i = 0; i < humanBones.Length; i++)
            {
                humanBones[i] = true;
            }

            // Example: with UpperBody false and LowerBody and Fingers true, the 15 upper-body
            // slots end false and every other slot stays true. The three blocks only ever clear
            // slots, so their order does not affect the result.
            if (!old.UpperBody)
            {
                foreach (var b in upperBodyBones)
                {
                    humanBones[(int)b] = false;
                }
            }

            if (!old.LowerBody)
            {
                foreach (var b in lowerBodyBones)
                {
                    humanBones[(int)b] = false;
                }
            }

            if (!old.Fingers)
            {
                foreach (var b in fingerBones)
                {
                    humanBones[(int)b] = false;
                }
            }

            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = humanBones
            };
        }
    }
}
