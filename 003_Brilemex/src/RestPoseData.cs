/*
 * Holds a fixed 58-bone humanoid rest pose as static tables and hands it out through read-only
 * properties. The static constructor fills every table once, before any static property is first
 * read. The per-bone lists all share one index, which the BoneIndex enum names: positions, names,
 * parents, rest rotations, corrective rotations, and the primary and secondary indices. Skeleton
 * is built lazily from those tables on its first read and cached, so it sees fully populated data.
 * BoneIndexMap links Unity's HumanBodyBones to the same indices and leaves three bones unmapped.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Every member is static and the tables are set only during type initialization, so all
    /// callers share the same instances; each property returns the stored reference rather than a
    /// copy.
    /// </summary>
    public static class RestPoseData
    {
        /// <summary>
        /// One entry per bone, indexed like BoneNames. The y values climb from Hips at 0.923987 to
        /// Head at 1.536989, so each entry is a position in one shared frame rather than an offset
        /// from its parent.
        /// </summary>
        private static readonly IReadOnlyList<Vector3> bonePositions;
        public static IReadOnlyList<Vector3> BonePositions
        {
            get
            {
                return bonePositions;
            }
        }
        /// <summary>
        /// Cache for Skeleton; stays null until the getter first runs.
        /// </summary>
        private static SkeletonDefinition skeleton;
        public static SkeletonDefinition Skeleton
        {
            get
            {
                // The ?? assignment builds the SkeletonDefinition on the first read only and
                // returns the stored instance afterward, so repeated reads give the same object.
                // The arguments pass the static tables positionally along with the literal name
                // "Mhr" and three trailing nulls, so their order must match the constructor's
                // parameters. RestRotations and the two index lists are not among the arguments.
                return skeleton ?? (skeleton = new SkeletonDefinition(
                    "Mhr"
                    ,
                    BonePositions
                    ,
                    BoneIndexMap
                    ,
                    BoneNames
                    ,
                    ParentIndices
                    ,
                    RootOffset
                    ,
                    CorrectiveRotations
                    ,
                    null
                    ,
                    null
                    ,
                    null
                ));
            }
        }
        /// <summary>
        /// Maps 55 HumanBodyBones values to bone indices. Indices 1 (Spine0), 23 (LeftThumb0) and
        /// 39 (RightThumb0) have no key, so a reverse lookup by index can come up empty for them.
        /// </summary>
        private static readonly IReadOnlyDictionary<UnityEngine.HumanBodyBones, int> boneIndexMap;
        public static IReadOnlyDictionary<UnityEngine.HumanBodyBones, int> BoneIndexMap
        {
            get
            {
                return boneIndexMap;
            }
        }
        private static readonly IReadOnlyList<string> boneNames;
        /// <summary>
        /// NotNull tells JetBrains code analysis the value is never null; that holds because the
        /// static constructor assigns boneNames before any read.
        /// </summary>
        [NotNull]
        public static IReadOnlyList<string> BoneNames
        {
            get
            {
                return boneNames;
            }
        }
        /// <summary>
        /// Parent bone index per bone; only Hips (index 0) holds null, marking the root. Every
        /// parent index is lower than its child's, so a single pass in index order reaches each
        /// parent before its children, for example LeftHand 10 before LeftIndex1 27.
        /// </summary>
        private static readonly IReadOnlyList<int?> parentIndices;
        public static IReadOnlyList<int?> ParentIndices
        {
            get
            {
                return parentIndices;
            }
        }
        /// <summary>
        /// Members take the implicit values 0 to 57 in declaration order, which must stay in step
        /// with boneNames and every per-bone list. For example, (int)BoneIndex.LeftHand is 10, the
        /// left hand's slot in BonePositions, ParentIndices and the rest. Inserting or reordering a
        /// member shifts every index after it.
        /// </summary>
        public enum BoneIndex
        {
            Hips,
            /// <summary>
            /// Spine0 (1) is absent from BoneIndexMap; Unity's Spine maps to Spine1 (2) instead.
            /// </summary>
            Spine0,
            Spine1,
            Spine2,
            Spine3,
            Neck,
            Head,
            LeftClavicle,
            LeftUpperArm,
            LeftLowerArm,
            LeftHand,
            LeftUpperLeg,
            LeftLowerLeg,
            LeftFoot,
            LeftToes,
            RightClavicle,
            RightUpperArm,
            RightLowerArm,
            RightHand,
            RightUpperLeg,
            RightLowerLeg,
            RightFoot,
            RightToes,
            /// <summary>
            /// LeftThumb0 (23) has no HumanBodyBones key; LeftThumbProximal maps to LeftThumb1
            /// (24).
            /// </summary>
            LeftThumb0,
            LeftThumb1,
            LeftThumb2,
            LeftThumb3,
            LeftIndex1,
            LeftIndex2,
            LeftIndex3,
            LeftMiddle1,
            LeftMiddle2,
            LeftMiddle3,
            LeftRing1,
            LeftRing2,
            LeftRing3,
            LeftLittle1,
            LeftLittle2,
            LeftLittle3,
            /// <summary>
            /// RightThumb0 (39) has no HumanBodyBones key; RightThumbProximal maps to RightThumb1
            /// (40).
            /// </summary>
            RightThumb0,
            RightThumb1,
            RightThumb2,
            RightThumb3,
            RightIndex1,
            RightIndex2,
            RightIndex3,
            RightMiddle1,
            RightMiddle2,
            RightMiddle3,
            RightRing1,
            RightRing2,
            RightRing3,
            RightLittle1,
            RightLittle2,
            RightLittle3,
            /// <summary>
            /// Jaw, LeftEye and RightEye (55 to 57) all have Head (6) as their parent.
            /// </summary>
            Jaw,
            LeftEye,
            RightEye,
        }

        /// <summary>
        /// One int per bone, 58 in all and in bone-index order. Every value is below VertexCount,
        /// the largest being 124; Hips holds 1 and Head holds 113.
        /// </summary>
        private static readonly IReadOnlyList<int> primaryIndices;
        public static IReadOnlyList<int> PrimaryIndices
        {
            get
            {
                return primaryIndices;
            }
        }
        /// <summary>
        /// Same as PrimaryIndices except at two bones: LeftFoot (13) holds 6 instead of 4, and
        /// RightFoot (21) holds 22 instead of 20.
        /// </summary>
        private static readonly IReadOnlyList<int> secondaryIndices;
        public static IReadOnlyList<int> SecondaryIndices
        {
            get
            {
                return secondaryIndices;
            }
        }
        /// <summary>
        /// One rotation per bone in bone-index order. Hips and Jaw are identity, the four spine
        /// bones share one value, and Head is (0.5, 0.5, 0.5, 0.5).
        /// </summary>
        private static readonly IReadOnlyList<Quaternion> restRotations;
        public static IReadOnlyList<Quaternion> RestRotations
        {
            get
            {
                return restRotations;
            }
        }
        /// <summary>
        /// Fixed offset passed to SkeletonDefinition; only its y component, 0.008653231, is
        /// nonzero.
        /// </summary>
        private static readonly Vector3 rootOffset;
        public static Vector3 RootOffset
        {
            get
            {
                return rootOffset;
            }
        }
        /// <summary>
        /// Per-bone rotations, 58 entries, most of them identity. The non-identity entries are the
        /// upper arms, lower arms, hands, upper legs and lower legs (8 to 12 and 16 to 20) and the
        /// index, middle, ring and little finger joints (27 to 38 and 43 to 54). Clavicles, feet,
        /// toes, thumbs, jaw and eyes stay identity.
        /// </summary>
        private static readonly IReadOnlyList<Quaternion> correctiveRotations;
        public static IReadOnlyList<Quaternion> CorrectiveRotations
        {
            get
            {
                return correctiveRotations;
            }
        }
        /// <summary>
        /// Matches the 58 members of BoneIndex and the length of every per-bone list. As a const it
        /// is inlined at the call site, so reading it does not run the static constructor.
        /// </summary>
        public const int BoneCount = 58;
        /// <summary>
        /// Every value in PrimaryIndices and SecondaryIndices lies below this bound.
        /// </summary>
        public const int VertexCount = 127;
        /// <summary>
        /// Runs once before the first access to any static field or property of the class, so every
        /// getter returns filled data. Each readonly field is assigned exactly once here and cannot
        /// be reassigned anywhere else.
        /// </summary>
        static RestPoseData()
        {
            // Left-side bones have negative x and their right-side twins mirror them with positive
            // x, for example LeftUpperArm at x -0.175861 and RightUpperArm at 0.175861. Centerline
            // bones use -0f, which compares equal to 0.
            bonePositions = new Vector3[]{new UnityEngine.Vector3(-0f, 0.923987f, 0f), new UnityEngine.Vector3(-0f, 0.944207f, -0.032536f), new UnityEngine.Vector3(-0f, 1.054619f, -0.021498f), new UnityEngine.Vector3(-0f, 1.163986f, -0.047451f), new UnityEngine.Vector3(-0f, 1.348317f, -0.03713f), new UnityEngine.Vector3(-0f, 1.441911f, 0.006828f), new UnityEngine.Vector3(-0f, 1.536989f, 0.035448f), new UnityEngine.Vector3(-0.028218f, 1.40551f, 0.063562f), new UnityEngine.Vector3(-0.175861f, 1.4194f, -0.03216f), new UnityEngine.Vector3(-0.347897f, 1.22923f, -0.018524f), new UnityEngine.Vector3(-0.539864f, 1.113313f, 0.131848f), new UnityEngine.Vector3(-0.082046f, 0.905581f, 0.005326f), new UnityEngine.Vector3(-0.13211f, 0.489517f, -0.018896f), new UnityEngine.Vector3(-0.18f, 0.073886f, -0.061884f), new UnityEngine.Vector3(-0.19465f, 0.020821f, 0.075406f), new UnityEngine.Vector3(0.028218f, 1.40551f, 0.063562f), new UnityEngine.Vector3(0.175861f, 1.4194f, -0.03216f), new UnityEngine.Vector3(0.347897f, 1.22923f, -0.018524f), new UnityEngine.Vector3(0.539864f, 1.113313f, 0.131848f), new UnityEngine.Vector3(0.082046f, 0.905581f, 0.005326f), new UnityEngine.Vector3(0.13211f, 0.489517f, -0.018896f), new UnityEngine.Vector3(0.18f, 0.073886f, -0.061884f), new UnityEngine.Vector3(0.19465f, 0.020821f, 0.075406f), new UnityEngine.Vector3(-0.531192f, 1.104833f, 0.145141f), new UnityEngine.Vector3(-0.529173f, 1.098452f, 0.169075f), new UnityEngine.Vector3(-0.527313f, 1.082414f, 0.197296f), new UnityEngine.Vector3(-0.527436f, 1.072542f, 0.229615f), new UnityEngine.Vector3(-0.577236f, 1.076111f, 0.199988f), new UnityEngine.Vector3(-0.600082f, 1.054416f, 0.221105f), new UnityEngine.Vector3(-0.614755f, 1.040272f, 0.234345f), new UnityEngine.Vector3(-0.589236f, 1.070898f, 0.181875f), new UnityEngine.Vector3(-0.615504f, 1.044757f, 0.203539f), new UnityEngine.Vector3(-0.63252f, 1.027965f, 0.217231f), new UnityEngine.Vector3(-0.590273f, 1.06332f, 0.162535f), new UnityEngine.Vector3(-0.615573f, 1.037617f, 0.177366f), new UnityEngine.Vector3(-0.632612f, 1.019852f, 0.187377f), new UnityEngine.Vector3(-0.586131f, 1.055867f, 0.142422f), new UnityEngine.Vector3(-0.605337f, 1.034925f, 0.154097f), new UnityEngine.Vector3(-0.618491f, 1.020659f, 0.160098f), new UnityEngine.Vector3(0.531192f, 1.10483f, 0.145141f), new UnityEngine.Vector3(0.529173f, 1.09845f, 0.169075f), new UnityEngine.Vector3(0.527313f, 1.08241f, 0.197296f), new UnityEngine.Vector3(0.527436f, 1.07254f, 0.229615f), new UnityEngine.Vector3(0.577236f, 1.07611f, 0.199988f), new UnityEngine.Vector3(0.600082f, 1.05442f, 0.221105f), new UnityEngine.Vector3(0.614755f, 1.04027f, 0.234344f), new UnityEngine.Vector3(0.589236f, 1.0709f, 0.181875f), new UnityEngine.Vector3(0.615504f, 1.04476f, 0.203539f), new UnityEngine.Vector3(0.63252f, 1.02797f, 0.217231f), new UnityEngine.Vector3(0.590273f, 1.06332f, 0.162535f), new UnityEngine.Vector3(0.615573f, 1.03762f, 0.177366f), new UnityEngine.Vector3(0.632612f, 1.01985f, 0.187377f), new UnityEngine.Vector3(0.586131f, 1.055867f, 0.142422f), new UnityEngine.Vector3(0.605337f, 1.03492f, 0.154096f), new UnityEngine.Vector3(0.618491f, 1.02066f, 0.160098f), new UnityEngine.Vector3(-0f, 1.554983f, 0.054342f), new UnityEngine.Vector3(-0.03208f, 1.62532f, 0.10533f), new UnityEngine.Vector3(0.032078f, 1.62532f, 0.105327f)};
            // Dictionary.Add throws on a repeated key, so each HumanBodyBones value may appear
            // only once; the entries below use 55 distinct keys.
            var a = new System.Collections.Generic.Dictionary<UnityEngine.HumanBodyBones, int>();
            a.Add(UnityEngine.HumanBodyBones.Hips, 0);
            // Unity's Spine skips Spine0 (1) and maps to Spine1 (2); Chest and UpperChest follow
            // on 3 and 4.
            a.Add(UnityEngine.HumanBodyBones.Spine, 2);
            a.Add(UnityEngine.HumanBodyBones.Chest, 3);
            a.Add(UnityEngine.HumanBodyBones.UpperChest, 4);
            a.Add(UnityEngine.HumanBodyBones.Neck, 5);
            a.Add(UnityEngine.HumanBodyBones.Head, 6);
            a.Add(UnityEngine.HumanBodyBones.LeftShoulder, 7);
            a.Add(UnityEngine.HumanBodyBones.LeftUpperArm, 8);
            a.Add(UnityEngine.HumanBodyBones.LeftLowerArm, 9);
            a.Add(UnityEngine.HumanBodyBones.LeftHand, 10);
            a.Add(UnityEngine.HumanBodyBones.LeftUpperLeg, 11);
            a.Add(UnityEngine.HumanBodyBones.LeftLowerLeg, 12);
            a.Add(UnityEngine.HumanBodyBones.LeftFoot, 13);
            a.Add(UnityEngine.HumanBodyBones.LeftToes, 14);
            a.Add(UnityEngine.HumanBodyBones.RightShoulder, 15);
            a.Add(UnityEngine.HumanBodyBones.RightUpperArm, 16);
            a.Add(UnityEngine.HumanBodyBones.RightLowerArm, 17);
            a.Add(UnityEngine.HumanBodyBones.RightHand, 18);
            a.Add(UnityEngine.HumanBodyBones.RightUpperLeg, 19);
            a.Add(UnityEngine.HumanBodyBones.RightLowerLeg, 20);
            a.Add(UnityEngine.HumanBodyBones.RightFoot, 21);
            a.Add(UnityEngine.HumanBodyBones.RightToes, 22);
            // Index 23, LeftThumb0, gets no key; the three Unity left thumb bones take 24 to 26.
            a.Add(UnityEngine.HumanBodyBones.LeftThumbProximal, 24);
            a.Add(UnityEngine.HumanBodyBones.LeftThumbIntermediate, 25);
            a.Add(UnityEngine.HumanBodyBones.LeftThumbDistal, 26);
            a.Add(UnityEngine.HumanBodyBones.LeftIndexProximal, 27);
            a.Add(UnityEngine.HumanBodyBones.LeftIndexIntermediate, 28);
            a.Add(UnityEngine.HumanBodyBones.LeftIndexDistal, 29);
            a.Add(UnityEngine.HumanBodyBones.LeftMiddleProximal, 30);
            a.Add(UnityEngine.HumanBodyBones.LeftMiddleIntermediate, 31);
            a.Add(UnityEngine.HumanBodyBones.LeftMiddleDistal, 32);
            a.Add(UnityEngine.HumanBodyBones.LeftRingProximal, 33);
            a.Add(UnityEngine.HumanBodyBones.LeftRingIntermediate, 34);
            a.Add(UnityEngine.HumanBodyBones.LeftRingDistal, 35);
            a.Add(UnityEngine.HumanBodyBones.LeftLittleProximal, 36);
            a.Add(UnityEngine.HumanBodyBones.LeftLittleIntermediate, 37);
            a.Add(UnityEngine.HumanBodyBones.LeftLittleDistal, 38);
            // Likewise index 39, RightThumb0, is skipped and the right thumb bones take 40 to 42.
            a.Add(UnityEngine.HumanBodyBones.RightThumbProximal, 40);
            a.Add(UnityEngine.HumanBodyBones.RightThumbIntermediate, 41);
            a.Add(UnityEngine.HumanBodyBones.RightThumbDistal, 42);
            a.Add(UnityEngine.HumanBodyBones.RightIndexProximal, 43);
            a.Add(UnityEngine.HumanBodyBones.RightIndexIntermediate, 44);
            a.Add(UnityEngine.HumanBodyBones.RightIndexDistal, 45);
            a.Add(UnityEngine.HumanBodyBones.RightMiddleProximal, 46);
            a.Add(UnityEngine.HumanBodyBones.RightMiddleIntermediate, 47);
            a.Add(UnityEngine.HumanBodyBones.RightMiddleDistal, 48);
            a.Add(UnityEngine.HumanBodyBones.RightRingProximal, 49);
            a.Add(UnityEngine.HumanBodyBones.RightRingIntermediate, 50);
            a.Add(UnityEngine.HumanBodyBones.RightRingDistal, 51);
            a.Add(UnityEngine.HumanBodyBones.RightLittleProximal, 52);
            a.Add(UnityEngine.HumanBodyBones.RightLittleIntermediate, 53);
            a.Add(UnityEngine.HumanBodyBones.RightLittleDistal, 54);
            // Jaw and the eyes close the map at 55 to 57, so every index except 1, 23 and 39 has
            // exactly one key.
            a.Add(UnityEngine.HumanBodyBones.Jaw, 55);
            a.Add(UnityEngine.HumanBodyBones.LeftEye, 56);
            a.Add(UnityEngine.HumanBodyBones.RightEye, 57);
            // The field holds the mutable Dictionary, but callers see it only through
            // IReadOnlyDictionary.
            boneIndexMap = a;
            // The names spell the BoneIndex members in the same order, so BoneNames[(int)b] equals
            // b.ToString() for every member b.
            boneNames = new []{"Hips", "Spine0", "Spine1", "Spine2", "Spine3", "Neck", "Head", "LeftClavicle", "LeftUpperArm", "LeftLowerArm", "LeftHand", "LeftUpperLeg", "LeftLowerLeg", "LeftFoot", "LeftToes", "RightClavicle", "RightUpperArm", "RightLowerArm", "RightHand", "RightUpperLeg", "RightLowerLeg", "RightFoot", "RightToes", "LeftThumb0", "LeftThumb1", "LeftThumb2", "LeftThumb3", "LeftIndex1", "LeftIndex2", "LeftIndex3", "LeftMiddle1", "LeftMiddle2", "LeftMiddle3", "LeftRing1", "LeftRing2", "LeftRing3", "LeftLittle1", "LeftLittle2", "LeftLittle3", "RightThumb0", "RightThumb1", "RightThumb2", "RightThumb3", "RightIndex1", "RightIndex2", "RightIndex3", "RightMiddle1", "RightMiddle2", "RightMiddle3", "RightRing1", "RightRing2", "RightRing3", "RightLittle1", "RightLittle2", "RightLittle3", "Jaw", "LeftEye", "RightEye"}
            
            ;
            // new Nullable<int>() is the null root entry for Hips. Each finger chain starts from
            // its hand (10 or 18), the clavicles hang from Spine3 (4) rather than Neck, and both
            // upper legs hang from Hips.
            parentIndices = new System.Nullable<int>[]{new System.Nullable<int>(), new System.Nullable<int>(0), new System.Nullable<int>(1), new System.Nullable<int>(2), new System.Nullable<int>(3), new System.Nullable<int>(4), new System.Nullable<int>(5), new System.Nullable<int>(4), new System.Nullable<int>(7), new System.Nullable<int>(8), new System.Nullable<int>(9), new System.Nullable<int>(0), new System.Nullable<int>(11), new System.Nullable<int>(12), new System.Nullable<int>(13), new System.Nullable<int>(4), new System.Nullable<int>(15), new System.Nullable<int>(16), new System.Nullable<int>(17), new System.Nullable<int>(0), new System.Nullable<int>(19), new System.Nullable<int>(20), new System.Nullable<int>(21), new System.Nullable<int>(10), new System.Nullable<int>(23), new System.Nullable<int>(24), new System.Nullable<int>(25), new System.Nullable<int>(10), new System.Nullable<int>(27), new System.Nullable<int>(28), new System.Nullable<int>(10), new System.Nullable<int>(30), new System.Nullable<int>(31), new System.Nullable<int>(10), new System.Nullable<int>(33), new System.Nullable<int>(34), new System.Nullable<int>(10), new System.Nullable<int>(36), new System.Nullable<int>(37), new System.Nullable<int>(18), new System.Nullable<int>(39), new System.Nullable<int>(40), new System.Nullable<int>(41), new System.Nullable<int>(18), new System.Nullable<int>(43), new System.Nullable<int>(44), new System.Nullable<int>(18), new System.Nullable<int>(46), new System.Nullable<int>(47), new System.Nullable<int>(18), new System.Nullable<int>(49), new System.Nullable<int>(50), new System.Nullable<int>(18), new System.Nullable<int>(52), new System.Nullable<int>(53), new System.Nullable<int>(6), new System.Nullable<int>(6), new System.Nullable<int>(6)};
            // Entry k belongs to bone k: position 0 (Hips) holds 1 and position 6 (Head) holds
            // 113.
            primaryIndices = new int[] { 1, 34, 35, 36, 37, 110, 113, 74, 75, 76, 78, 2, 3, 4, 8, 38, 39, 40, 42, 18, 19, 20, 24, 96, 97, 98, 99, 92, 93, 94, 88, 89, 90, 84, 85, 86, 80, 81, 82, 60, 61, 62, 63, 56, 57, 58, 52, 53, 54, 48, 49, 50, 44, 45, 46, 114, 124, 122 };
            // Differs from the primary list only at positions 13 and 21.
            secondaryIndices = new int[] { 1, 34, 35, 36, 37, 110, 113, 74, 75, 76, 78, 2, 3, 6, 8, 38, 39, 40, 42, 18, 19, 22, 24, 96, 97, 98, 99, 92, 93, 94, 88, 89, 90, 84, 85, 86, 80, 81, 82, 60, 61, 62, 63, 56, 57, 58, 52, 53, 54, 48, 49, 50, 44, 45, 46, 114, 124, 122 };
            // Jaw at index 55 is written (0, -0, -0, 1), the same rotation as identity. The eyes
            // at 56 and 57 are small turns about y with opposite signs, 0.0484137 and -0.0484137.
            restRotations = new Quaternion[]{new UnityEngine.Quaternion(0, 0, 0, 1), new UnityEngine.Quaternion(0.4899311f, 0.5098701f, 0.4899311f, 0.5098701f), new UnityEngine.Quaternion(0.4899311f, 0.5098701f, 0.4899311f, 0.5098701f), new UnityEngine.Quaternion(0.4899311f, 0.5098701f, 0.4899311f, 0.5098701f), new UnityEngine.Quaternion(0.4899311f, 0.5098701f, 0.4899311f, 0.5098701f), new UnityEngine.Quaternion(0.5675042f, 0.4218282f, 0.5675042f, 0.4218282f), new UnityEngine.Quaternion(0.5f, 0.5f, 0.5f, 0.5f), new UnityEngine.Quaternion(0.6867694f, 0.2267706f, -0.1741682f, 0.6682726f), new UnityEngine.Quaternion(0.4708352f, -0.2342027f, -0.3315348f, 0.783293f), new UnityEngine.Quaternion(0.3797691f, -0.3698124f, -0.0880007f, 0.8433683f), new UnityEngine.Quaternion(0.8966614f, -0.3158273f, 0.2807255f, 0.1320783f), new UnityEngine.Quaternion(-0.5158569f, 0.4933086f, -0.4441408f, 0.5415508f), new UnityEngine.Quaternion(-0.5084699f, 0.5012412f, -0.4379773f, 0.5462522f), new UnityEngine.Quaternion(-0.0613753f, 0.7083769f, -0.060696f, 0.7005364f), new UnityEngine.Quaternion(0.0068421f, 0.7840294f, -0.0054165f, 0.6206624f), new UnityEngine.Quaternion(-0.6682726f, -0.1741682f, -0.2267706f, 0.6867694f), new UnityEngine.Quaternion(-0.783293f, -0.3315348f, 0.2342027f, 0.4708352f), new UnityEngine.Quaternion(-0.8433683f, -0.0880007f, 0.3698124f, 0.3797691f), new UnityEngine.Quaternion(-0.1320783f, 0.2807255f, 0.3158273f, 0.8966614f), new UnityEngine.Quaternion(0.5415508f, 0.4441407f, 0.4933086f, 0.5158569f), new UnityEngine.Quaternion(0.5462522f, 0.4379773f, 0.5012412f, 0.50847f), new UnityEngine.Quaternion(0.7005364f, 0.060696f, 0.7083769f, 0.0613753f), new UnityEngine.Quaternion(-0.6206623f, -0.0054165f, -0.7840294f, 0.0068421f), new UnityEngine.Quaternion(-0.6715731f, 0.0917648f, -0.7295179f, 0.0915014f), new UnityEngine.Quaternion(-0.5896169f, -0.0153932f, -0.7268857f, 0.3517842f), new UnityEngine.Quaternion(-0.6674839f, -0.0317622f, -0.7051097f, 0.2372271f), new UnityEngine.Quaternion(-0.5950907f, -0.1138838f, -0.7545137f, 0.2522037f), new UnityEngine.Quaternion(0.8909153f, -0.348012f, 0.2787801f, 0.0862511f), new UnityEngine.Quaternion(0.8891982f, -0.3586396f, 0.2636256f, 0.1058574f), new UnityEngine.Quaternion(0.9177363f, -0.3005832f, 0.225285f, 0.12906f), new UnityEngine.Quaternion(0.8911082f, -0.3707923f, 0.2377997f, 0.1090435f), new UnityEngine.Quaternion(0.8915922f, -0.3721494f, 0.2295009f, 0.1178878f), new UnityEngine.Quaternion(0.9188156f, -0.2958078f, 0.2005196f, 0.1675337f), new UnityEngine.Quaternion(0.899245f, -0.3884277f, 0.1572466f, 0.1255226f), new UnityEngine.Quaternion(0.8927306f, -0.3989431f, 0.1422944f, 0.1537168f), new UnityEngine.Quaternion(0.8973636f, -0.3723115f, 0.1630031f, 0.171909f), new UnityEngine.Quaternion(0.8827849f, -0.4129497f, 0.1298896f, 0.1824611f), new UnityEngine.Quaternion(0.8854674f, -0.4132316f, 0.0738036f, 0.1993494f), new UnityEngine.Quaternion(0.8905653f, -0.3814946f, 0.1127103f, 0.2205713f), new UnityEngine.Quaternion(0.0915014f, 0.7295179f, 0.0917648f, 0.6715731f), new UnityEngine.Quaternion(0.3517842f, 0.7268857f, -0.0153932f, 0.5896169f), new UnityEngine.Quaternion(0.2372271f, 0.7051097f, -0.0317622f, 0.6674839f), new UnityEngine.Quaternion(0.2522037f, 0.7545137f, -0.1138838f, 0.5950907f), new UnityEngine.Quaternion(-0.0862511f, 0.2787801f, 0.348012f, 0.8909153f), new UnityEngine.Quaternion(-0.1058574f, 0.2636256f, 0.3586396f, 0.8891982f), new UnityEngine.Quaternion(-0.12906f, 0.225285f, 0.3005832f, 0.9177363f), new UnityEngine.Quaternion(-0.1090435f, 0.2377997f, 0.3707923f, 0.8911082f), new UnityEngine.Quaternion(-0.1178878f, 0.2295009f, 0.3721494f, 0.8915922f), new UnityEngine.Quaternion(-0.1675337f, 0.2005196f, 0.2958078f, 0.9188156f), new UnityEngine.Quaternion(-0.1255226f, 0.1572466f, 0.3884277f, 0.899245f), new UnityEngine.Quaternion(-0.1537168f, 0.1422944f, 0.3989431f, 0.8927306f), new UnityEngine.Quaternion(-0.171909f, 0.1630031f, 0.3723115f, 0.8973636f), new UnityEngine.Quaternion(-0.1824611f, 0.1298896f, 0.4129497f, 0.8827849f), new UnityEngine.Quaternion(-0.1993494f, 0.0738036f, 0.4132316f, 0.8854674f), new UnityEngine.Quaternion(-0.2205713f, 0.1127103f, 0.3814946f, 0.8905653f), new UnityEngine.Quaternion(0, -0, -0, 1), new UnityEngine.Quaternion(0f, 0.0484137f, 0f, 0.9988274f), new UnityEngine.Quaternion(0f, -0.0484137f, -0f, 0.9988274f)};
            rootOffset = new UnityEngine.Vector3(0f, 0.008653231f, 0f);
            // Left and right entries mirror by negating y and z. For example, LeftUpperArm (0,
            // -0.02905541, -0.40521172, 0.913761) pairs with RightUpperArm (0, 0.02905541,
            // 0.40521172, 0.913761).
            correctiveRotations = new Quaternion[]{UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, new UnityEngine.Quaternion(0f, -0.02905541f, -0.40521172f, 0.913761f), new UnityEngine.Quaternion(0.20400918f, -0.17558624f, 0.12508711f, 0.9549361f), new UnityEngine.Quaternion(-0.013098825f, -0.04930008f, -0.05472601f, 0.99719757f), new UnityEngine.Quaternion(-0.028915683f, 0f, 0.059765283f, 0.99779356f), new UnityEngine.Quaternion(-0.02214809f, 0.0028106256f, -0.0025009564f, 0.99974763f), UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, new UnityEngine.Quaternion(0f, 0.02905541f, 0.40521172f, 0.913761f), new UnityEngine.Quaternion(0.20400918f, 0.17558624f, -0.12508711f, 0.9549361f), new UnityEngine.Quaternion(-0.01309218f, 0.049300674f, 0.054717984f, 0.99719805f), new UnityEngine.Quaternion(-0.028915683f, 0f, -0.059765283f, 0.99779356f), new UnityEngine.Quaternion(-0.02214809f, -0.0028106256f, 0.0025009564f, 0.99974763f), UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, new UnityEngine.Quaternion(-0.030478192f, 0.016122824f, -0.016409535f, 0.9992707f), new UnityEngine.Quaternion(-0.006204005f, 0.003997138f, -0.0026054264f, 0.99996936f), new UnityEngine.Quaternion(0.008464847f, 0.047428753f, 0.06004811f, 0.99703217f), new UnityEngine.Quaternion(-0.055311404f, 0.034778137f, -0.025100848f, 0.9975475f), new UnityEngine.Quaternion(-0.002477302f, 0.0037938296f, 0.0015740737f, 0.9999885f), new UnityEngine.Quaternion(0.024222923f, 0.040799063f, 0.080139875f, 0.9956537f), new UnityEngine.Quaternion(-0.103556246f, 0.08410909f, -0.03088916f, 0.9905794f), new UnityEngine.Quaternion(-0.002972289f, -0.000276429f, -0.005549455f, 0.99998015f), new UnityEngine.Quaternion(0.025288023f, -0.008707969f, 0.027588207f, 0.9992615f), new UnityEngine.Quaternion(-0.11065038f, 0.07698885f, -0.043927245f, 0.9898988f), new UnityEngine.Quaternion(-0.03279278f, 0.030735452f, 0.0011857525f, 0.99898875f), new UnityEngine.Quaternion(0.036613017f, -0.018553745f, 0.03614729f, 0.9985032f), UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, new UnityEngine.Quaternion(-0.030447418f, -0.016124219f, 0.016378624f, 0.9992721f), new UnityEngine.Quaternion(-0.0063201264f, -0.0040093507f, 0.002719458f, 0.9999683f), new UnityEngine.Quaternion(0.0086399345f, -0.0474011f, -0.060238637f, 0.9970205f), new UnityEngine.Quaternion(-0.055311937f, -0.034779068f, 0.02510197f, 0.99754745f), new UnityEngine.Quaternion(-0.002464916f, -0.0037940515f, -0.0015891843f, 0.9999885f), new UnityEngine.Quaternion(0.024206894f, -0.04080078f, -0.08011609f, 0.99565595f), new UnityEngine.Quaternion(-0.10354368f, -0.084114306f, 0.0308757f, 0.99058074f), new UnityEngine.Quaternion(-0.0030223364f, 0.00027640842f, 0.0056347386f, 0.9999795f), new UnityEngine.Quaternion(0.02535217f, 0.008707635f, -0.027693631f, 0.99925697f), new UnityEngine.Quaternion(-0.110705115f, -0.07699281f, 0.04398099f, 0.98989f), new UnityEngine.Quaternion(-0.03268724f, -0.03071227f, -0.0013310614f, 0.99899274f), new UnityEngine.Quaternion(0.036516063f, 0.018538002f, -0.035984736f, 0.9985129f), UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity, UnityEngine.Quaternion.identity};
        }
    }
}
