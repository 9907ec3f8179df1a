// Stand-in for the Unity engine: the humanoid tables (HumanBodyBones in Unity's numeric order, HumanTrait
// with Unity's bone and muscle names, required bones and bone parents), HumanPose and AvatarIKGoal.
using System;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips = 0,
        LeftUpperLeg = 1,
        RightUpperLeg = 2,
        LeftLowerLeg = 3,
        RightLowerLeg = 4,
        LeftFoot = 5,
        RightFoot = 6,
        Spine = 7,
        Chest = 8,
        Neck = 9,
        Head = 10,
        LeftShoulder = 11,
        RightShoulder = 12,
        LeftUpperArm = 13,
        RightUpperArm = 14,
        LeftLowerArm = 15,
        RightLowerArm = 16,
        LeftHand = 17,
        RightHand = 18,
        LeftToes = 19,
        RightToes = 20,
        LeftEye = 21,
        RightEye = 22,
        Jaw = 23,
        LeftThumbProximal = 24,
        LeftThumbIntermediate = 25,
        LeftThumbDistal = 26,
        LeftIndexProximal = 27,
        LeftIndexIntermediate = 28,
        LeftIndexDistal = 29,
        LeftMiddleProximal = 30,
        LeftMiddleIntermediate = 31,
        LeftMiddleDistal = 32,
        LeftRingProximal = 33,
        LeftRingIntermediate = 34,
        LeftRingDistal = 35,
        LeftLittleProximal = 36,
        LeftLittleIntermediate = 37,
        LeftLittleDistal = 38,
        RightThumbProximal = 39,
        RightThumbIntermediate = 40,
        RightThumbDistal = 41,
        RightIndexProximal = 42,
        RightIndexIntermediate = 43,
        RightIndexDistal = 44,
        RightMiddleProximal = 45,
        RightMiddleIntermediate = 46,
        RightMiddleDistal = 47,
        RightRingProximal = 48,
        RightRingIntermediate = 49,
        RightRingDistal = 50,
        RightLittleProximal = 51,
        RightLittleIntermediate = 52,
        RightLittleDistal = 53,
        UpperChest = 54,
        LastBone = 55,
    }

    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3,
    }

    public struct HumanPose
    {
        public Vector3 bodyPosition;
        public Quaternion bodyRotation;
        public float[] muscles;
    }

    /// <summary>
    /// Unity's HumanTrait also maps muscles to bones and gives default muscle limits. This stub has
    /// only the names, the parent table and the required-bone check.
    /// </summary>
    public static class HumanTrait
    {
        static readonly string[] s_BoneNames =
        {
            "Hips", "LeftUpperLeg", "RightUpperLeg", "LeftLowerLeg", "RightLowerLeg", "LeftFoot",
            "RightFoot", "Spine", "Chest", "Neck", "Head", "LeftShoulder",
            "RightShoulder", "LeftUpperArm", "RightUpperArm", "LeftLowerArm", "RightLowerArm", "LeftHand",
            "RightHand", "LeftToes", "RightToes", "LeftEye", "RightEye", "Jaw",
            "Left Thumb Proximal", "Left Thumb Intermediate", "Left Thumb Distal", "Left Index Proximal", "Left Index Intermediate", "Left Index Distal",
            "Left Middle Proximal", "Left Middle Intermediate", "Left Middle Distal", "Left Ring Proximal", "Left Ring Intermediate", "Left Ring Distal",
            "Left Little Proximal", "Left Little Intermediate", "Left Little Distal", "Right Thumb Proximal", "Right Thumb Intermediate", "Right Thumb Distal",
            "Right Index Proximal", "Right Index Intermediate", "Right Index Distal", "Right Middle Proximal", "Right Middle Intermediate", "Right Middle Distal",
            "Right Ring Proximal", "Right Ring Intermediate", "Right Ring Distal", "Right Little Proximal", "Right Little Intermediate", "Right Little Distal",
            "UpperChest",
        };

        static readonly string[] s_MuscleNames =
        {
            "Spine Front-Back", "Spine Left-Right", "Spine Twist Left-Right", "Chest Front-Back",
            "Chest Left-Right", "Chest Twist Left-Right", "UpperChest Front-Back", "UpperChest Left-Right",
            "UpperChest Twist Left-Right", "Neck Nod Down-Up", "Neck Tilt Left-Right", "Neck Turn Left-Right",
            "Head Nod Down-Up", "Head Tilt Left-Right", "Head Turn Left-Right", "Left Eye Down-Up",
            "Left Eye In-Out", "Right Eye Down-Up", "Right Eye In-Out", "Jaw Close",
            "Jaw Left-Right", "Left Upper Leg Front-Back", "Left Upper Leg In-Out", "Left Upper Leg Twist In-Out",
            "Left Lower Leg Stretch", "Left Lower Leg Twist In-Out", "Left Foot Up-Down", "Left Foot Twist In-Out",
            "Left Toes Up-Down", "Right Upper Leg Front-Back", "Right Upper Leg In-Out", "Right Upper Leg Twist In-Out",
            "Right Lower Leg Stretch", "Right Lower Leg Twist In-Out", "Right Foot Up-Down", "Right Foot Twist In-Out",
            "Right Toes Up-Down", "Left Shoulder Down-Up", "Left Shoulder Front-Back", "Left Arm Down-Up",
            "Left Arm Front-Back", "Left Arm Twist In-Out", "Left Forearm Stretch", "Left Forearm Twist In-Out",
            "Left Hand Down-Up", "Left Hand In-Out", "Right Shoulder Down-Up", "Right Shoulder Front-Back",
            "Right Arm Down-Up", "Right Arm Front-Back", "Right Arm Twist In-Out", "Right Forearm Stretch",
            "Right Forearm Twist In-Out", "Right Hand Down-Up", "Right Hand In-Out", "Left Thumb 1 Stretched",
            "Left Thumb Spread", "Left Thumb 2 Stretched", "Left Thumb 3 Stretched", "Left Index 1 Stretched",
            "Left Index Spread", "Left Index 2 Stretched", "Left Index 3 Stretched", "Left Middle 1 Stretched",
            "Left Middle Spread", "Left Middle 2 Stretched", "Left Middle 3 Stretched", "Left Ring 1 Stretched",
            "Left Ring Spread", "Left Ring 2 Stretched", "Left Ring 3 Stretched", "Left Little 1 Stretched",
            "Left Little Spread", "Left Little 2 Stretched", "Left Little 3 Stretched", "Right Thumb 1 Stretched",
            "Right Thumb Spread", "Right Thumb 2 Stretched", "Right Thumb 3 Stretched", "Right Index 1 Stretched",
            "Right Index Spread", "Right Index 2 Stretched", "Right Index 3 Stretched", "Right Middle 1 Stretched",
            "Right Middle Spread", "Right Middle 2 Stretched", "Right Middle 3 Stretched", "Right Ring 1 Stretched",
            "Right Ring Spread", "Right Ring 2 Stretched", "Right Ring 3 Stretched", "Right Little 1 Stretched",
            "Right Little Spread", "Right Little 2 Stretched", "Right Little 3 Stretched",
        };

        // Parent of each bone in the humanoid hierarchy, -1 for the hips.
        static readonly int[] s_ParentBones =
        {
            -1, 0, 0, 1, 2, 3, 4, 0, 7, 54, 9,
            54, 54, 11, 12, 13, 14, 15, 16, 5, 6, 10,
            10, 10, 17, 24, 25, 17, 27, 28, 17, 30, 31,
            17, 33, 34, 17, 36, 37, 18, 39, 40, 18, 42,
            43, 18, 45, 46, 18, 48, 49, 18, 51, 52, 8,
        };

        static readonly bool[] s_Required =
        {
            true, true, true, true, true, true, true, true, false, false, true,
            false, false, true, true, true, true, true, true, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false,
        };

        public static int MuscleCount => s_MuscleNames.Length;
        public static int BoneCount => s_BoneNames.Length;
        public static int RequiredBoneCount => 15;
        public static string[] BoneName => (string[])s_BoneNames.Clone();
        public static string[] MuscleName => (string[])s_MuscleNames.Clone();

        public static bool RequiredBone(int i) => i >= 0 && i < s_Required.Length && s_Required[i];

        public static int GetParentBone(int i)
        {
            if (i < 0 || i >= s_ParentBones.Length) throw new ArgumentOutOfRangeException(nameof(i));
            return s_ParentBones[i];
        }
    }
}
