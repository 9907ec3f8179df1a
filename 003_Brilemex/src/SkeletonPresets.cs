/*
 * Holds one fixed humanoid skeleton of 55 bones as parallel tables indexed by bone number:
 * positions, names, parent indices and bind rotations. It also holds a map from Unity's
 * HumanBodyBones to those numbers and an enum that names each number. The public properties expose
 * the tables read-only, and DefaultSkeleton bundles them into a SkeletonDefinition the first time
 * it is read. Every table must keep the same bone order, so a bone added or moved in one has to be
 * added or moved at the same index in the others, in the map and in BoneIndex.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// The formatter markers stop the IDE formatter from reflowing the long single-line tables
    /// below.
    /// </summary>
    public static class SkeletonPresets // @formatter:off
    {
        /// <summary>
        /// Entry i is the position of bone i, in the same order as BoneNames and BoneIndex.
        /// </summary>
        public static IReadOnlyList<Vector3> BonePositions => _BonePositions;
        /// <summary>
        /// The skeleton is built on first read and cached in _DefaultSkeleton, so later reads
        /// return that same instance. Being a property, it runs only after every static readonly
        /// table below has been initialized, whatever the declaration order. The last three
        /// constructor arguments are passed as null.
        /// </summary>
        public static SkeletonDefinition DefaultSkeleton => _DefaultSkeleton ??= new SkeletonDefinition(
            "Adam",
            BonePositions,
            BoneIndexMap,
            BoneNames,
            ParentIndices,
            RootOffset,
            BindRotations,
            null,
            null,
            null);
        /// <summary>
        /// Translates a Unity humanoid bone into this skeleton's index. The numbers follow this
        /// table's order (Spine is 3, LeftLowerLeg is 4), so look bones up here instead of casting
        /// a HumanBodyBones value to int. A bone absent from the map makes the indexer throw
        /// KeyNotFoundException, so use TryGetValue when that can happen.
        /// </summary>
        public static IReadOnlyDictionary<HumanBodyBones, int> BoneIndexMap => _BoneIndexMap;
        /// <summary>
        /// NotNull is an analyzer annotation only and adds no runtime check; the property returns
        /// the array initialized below.
        /// </summary>
        [NotNull] public static IReadOnlyList<string> BoneNames => _BoneNames;
        /// <summary>
        /// Parent of bone i; null appears only at index 0, the root.
        /// </summary>
        public static IReadOnlyList<int?> ParentIndices => _ParentIndices;
        /// <summary>
        /// Exposed unchanged; only its y component, 1.3018265, is non-zero.
        /// </summary>
        public static Vector3 RootOffset => _RootOffset;
        public static IReadOnlyList<Quaternion> BindRotations => _BindRotations;
        /// <summary>
        /// Left and right entries mirror each other in x. For example, LeftIndex1 (25) sits at x
        /// -0.7720926 and RightIndex1 (40) at x 0.7720924, with nearly equal y and z.
        /// </summary>
        private static readonly IReadOnlyList<Vector3> _BonePositions = new[]{ new Vector3(-0.0031232573f, -0.35140747f, 0.012036551f), new Vector3(-0.061312668f, -0.44417092f, -0.013964634f), new Vector3(0.060144212f, -0.45531547f, -0.009213822f), new Vector3(-0.00036056712f, -0.24151686f, -0.015581083f), new Vector3(-0.11600812f, -0.8229243f, -0.0233607f), new Vector3(0.10435417f, -0.81769556f, -0.026037704f), new Vector3(-0.009808263f, -0.109663606f, -0.021521065f), new Vector3(-0.07255466f, -1.2259839f, -0.055236645f), new Vector3(0.088937365f, -1.2284232f, -0.046229973f), new Vector3(0.0015221508f, -0.057428453f, 0.0069258306f), new Vector3(-0.119811974f, -1.2839811f, 0.06297968f), new Vector3(0.12774974f, -1.2867517f, 0.072819024f), new Vector3(0.013686612f, 0.107738614f, -0.024689509f), new Vector3(-0.044842005f, 0.027515274f, -0.00029465137f), new Vector3(0.04921708f, 0.026910227f, -0.0064740703f), new Vector3(-0.011166174f, 0.26856264f, -0.0035888609f), new Vector3(-0.16408102f, 0.0852433f, -0.01575559f), new Vector3(0.15179482f, 0.08043468f, -0.019142594f), new Vector3(-0.4182039f, 0.013092779f, -0.05821444f), new Vector3(0.42294437f, 0.0439422f, -0.045609683f), new Vector3(-0.67019063f, 0.036314007f, -0.060686525f), new Vector3(0.6722118f, 0.03940965f, -0.060934868f), new Vector3(0.004870817f, 0.2680807f, -0.009131285f), new Vector3(-0.031599283f, 0.3108321f, 0.062195174f), new Vector3(0.03159987f, 0.31083193f, 0.06219434f), new Vector3(-0.7720926f, 0.027625866f, -0.041335393f), new Vector3(-0.80404097f, 0.029844126f, -0.03832494f), new Vector3(-0.82658595f, 0.027494049f, -0.038270377f), new Vector3(-0.7795881f, 0.02998633f, -0.064667344f), new Vector3(-0.8101994f, 0.03079374f, -0.06868999f), new Vector3(-0.8337148f, 0.02878499f, -0.07280421f), new Vector3(-0.7542376f, 0.021774672f, -0.104436144f), new Vector3(-0.76970816f, 0.020643096f, -0.116435565f), new Vector3(-0.7852416f, 0.018978529f, -0.12765254f), new Vector3(-0.7676346f, 0.027046368f, -0.08803119f), new Vector3(-0.79568166f, 0.028531833f, -0.09329714f), new Vector3(-0.8185035f, 0.027073547f, -0.10039144f), new Vector3(-0.71082646f, 0.01833728f, -0.035075646f), new Vector3(-0.727842f, 0.019313099f, -0.010097502f), new Vector3(-0.7483653f, 0.014153541f, 0.0054255715f), new Vector3(0.7720924f, 0.027626783f, -0.04133493f), new Vector3(0.80404073f, 0.029844679f, -0.038324095f), new Vector3(0.82658553f, 0.027495297f, -0.038268685f), new Vector3(0.77958816f, 0.029987704f, -0.06466869f), new Vector3(0.81019944f, 0.030795183f, -0.06869153f), new Vector3(0.8337149f, 0.028785858f, -0.07280556f), new Vector3(0.75423837f, 0.02177522f, -0.104437776f), new Vector3(0.769709f, 0.020643141f, -0.11643654f), new Vector3(0.7852423f, 0.018978408f, -0.12765284f), new Vector3(0.76763517f, 0.027047718f, -0.08803362f), new Vector3(0.79568183f, 0.028532917f, -0.09329949f), new Vector3(0.81850374f, 0.027074123f, -0.10039225f), new Vector3(0.7108251f, 0.018335223f, -0.03507352f), new Vector3(0.7278405f, 0.019311324f, -0.010095943f), new Vector3(0.7483658f, 0.014154125f, 0.005425604f) };
        /// <summary>
        /// Cache for DefaultSkeleton; it stays null until the property is first read.
        /// </summary>
        private static SkeletonDefinition _DefaultSkeleton;
        /// <summary>
        /// Unity names and local names differ. HumanBodyBones.LeftShoulder maps to 13 (LeftCollar),
        /// and LeftUpperArm maps to 16, which this class calls LeftShoulder. Likewise Chest is
        /// Spine2 (6), UpperChest is Spine3 (9), LeftFoot is LeftAnkle (7) and LeftToes is LeftFoot
        /// (10), so match bones by index, never by name.
        /// </summary>
        private static readonly IReadOnlyDictionary<HumanBodyBones, int> _BoneIndexMap = new Dictionary<HumanBodyBones, int>{[HumanBodyBones.Hips] = 0, [HumanBodyBones.LeftUpperLeg] = 1, [HumanBodyBones.RightUpperLeg] = 2, [HumanBodyBones.Spine] = 3, [HumanBodyBones.LeftLowerLeg] = 4, [HumanBodyBones.RightLowerLeg] = 5, [HumanBodyBones.Chest] = 6, [HumanBodyBones.LeftFoot] = 7, [HumanBodyBones.RightFoot] = 8, [HumanBodyBones.UpperChest] = 9, [HumanBodyBones.LeftToes] = 10, [HumanBodyBones.RightToes] = 11, [HumanBodyBones.Neck] = 12, [HumanBodyBones.LeftShoulder] = 13, [HumanBodyBones.RightShoulder] = 14, [HumanBodyBones.Head] = 15, [HumanBodyBones.LeftUpperArm] = 16, [HumanBodyBones.RightUpperArm] = 17, [HumanBodyBones.LeftLowerArm] = 18, [HumanBodyBones.RightLowerArm] = 19, [HumanBodyBones.LeftHand] = 20, [HumanBodyBones.RightHand] = 21, [HumanBodyBones.Jaw] = 22, [HumanBodyBones.LeftEye] = 23, [HumanBodyBones.RightEye] = 24, [HumanBodyBones.LeftIndexProximal] = 25, [HumanBodyBones.LeftIndexIntermediate] = 26, [HumanBodyBones.LeftIndexDistal] = 27, [HumanBodyBones.LeftMiddleProximal] = 28, [HumanBodyBones.LeftMiddleIntermediate] = 29, [HumanBodyBones.LeftMiddleDistal] = 30, [HumanBodyBones.LeftLittleProximal] = 31, [HumanBodyBones.LeftLittleIntermediate] = 32, [HumanBodyBones.LeftLittleDistal] = 33, [HumanBodyBones.LeftRingProximal] = 34, [HumanBodyBones.LeftRingIntermediate] = 35, [HumanBodyBones.LeftRingDistal] = 36, [HumanBodyBones.LeftThumbProximal] = 37, [HumanBodyBones.LeftThumbIntermediate] = 38, [HumanBodyBones.LeftThumbDistal] = 39, [HumanBodyBones.RightIndexProximal] = 40, [HumanBodyBones.RightIndexIntermediate] = 41, [HumanBodyBones.RightIndexDistal] = 42, [HumanBodyBones.RightMiddleProximal] = 43, [HumanBodyBones.RightMiddleIntermediate] = 44, [HumanBodyBones.RightMiddleDistal] = 45, [HumanBodyBones.RightLittleProximal] = 46, [HumanBodyBones.RightLittleIntermediate] = 47, [HumanBodyBones.RightLittleDistal] = 48, [HumanBodyBones.RightRingProximal] = 49, [HumanBodyBones.RightRingIntermediate] = 50, [HumanBodyBones.RightRingDistal] = 51, [HumanBodyBones.RightThumbProximal] = 52, [HumanBodyBones.RightThumbIntermediate] = 53, [HumanBodyBones.RightThumbDistal] = 54 };
        /// <summary>
        /// Equals the length of every table here and the count of BoneIndex members (0 to 54).
        /// Nothing ties this constant to them, so it must be updated by hand when bones change.
        /// </summary>
        public const int BoneCount = 55;
        /// <summary>
        /// Follows BoneIndex order. Entries 23 and 24 read LeftEyeManus and RightEyeManus while the
        /// enum members are LeftEye and RightEye, so for those two a name string and an enum member
        /// name are not interchangeable.
        /// </summary>
        private static readonly IReadOnlyList<string> _BoneNames = new []{ "Pelvis", "LeftHip", "RightHip", "Spine1", "LeftKnee", "RightKnee", "Spine2", "LeftAnkle", "RightAnkle", "Spine3", "LeftFoot", "RightFoot", "Neck", "LeftCollar", "RightCollar", "Head", "LeftShoulder", "RightShoulder", "LeftElbow", "RightElbow", "LeftWrist", "RightWrist", "Jaw", "LeftEyeManus", "RightEyeManus", "LeftIndex1", "LeftIndex2", "LeftIndex3", "LeftMiddle1", "LeftMiddle2", "LeftMiddle3", "LeftPinky1", "LeftPinky2", "LeftPinky3", "LeftRing1", "LeftRing2", "LeftRing3", "LeftThumb1", "LeftThumb2", "LeftThumb3", "RightIndex1", "RightIndex2", "RightIndex3", "RightMiddle1", "RightMiddle2", "RightMiddle3", "RightPinky1", "RightPinky2", "RightPinky3", "RightRing1", "RightRing2", "RightRing3", "RightThumb1", "RightThumb2", "RightThumb3" };
        /// <summary>
        /// Every parent index is smaller than its child's index, so one forward pass from 0 to 54
        /// always reaches a parent before its children. For example, LeftIndex3 (27) goes to 26,
        /// then 25, then LeftWrist (20). Keep that ordering when inserting bones. Jaw and both eyes
        /// (22 to 24) hang from Head (15), and all five finger chains of a hand start at that
        /// hand's wrist (20 or 21).
        /// </summary>
        private static readonly IReadOnlyList<int?> _ParentIndices = new int?[]{ null, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9, 12, 13, 14, 16, 17, 18, 19, 15, 15, 15, 20, 25, 26, 20, 28, 29, 20, 31, 32, 20, 34, 35, 20, 37, 38, 21, 40, 41, 21, 43, 44, 21, 46, 47, 21, 49, 50, 21, 52, 53 };
        private static readonly Vector3 _RootOffset = new Vector3(0f, 1.3018265f, 0f);
        /// <summary>
        /// Every entry is identity except the upper arms, forearms and first joints of the index,
        /// middle, little and ring fingers, and each of those turns about a single axis. Example:
        /// (0, 0, -0.0698, 0.9976) at LeftShoulder (16) is a turn of 2·asin(0.0698), about 8°,
        /// around z, and RightShoulder (17) carries the opposite sign. Entry 40 stores a negative
        /// w. Because q and -q give the same rotation, it equals (0, 0.0264, 0, 0.9997), the mirror
        /// of entry 25, but component-wise comparisons will see them differ.
        /// </summary>
        private static readonly IReadOnlyList<Quaternion> _BindRotations = new []{ Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, 0.00000000f, -0.06975647f, 0.99756408f), new Quaternion(0.00000000f, 0.00000000f, 0.06975647f, 0.99756408f), new Quaternion(0.00000000f, 0.00000000f, 0.05233596f, 0.99862951f), new Quaternion(0.00000000f, 0.00000000f, -0.05233596f, 0.99862951f), Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, -0.02636608f, 0.00000000f, 0.99965239f), Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, 0.06623698f, 0.00000000f, 0.99780387f), Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, 0.28411421f, 0.00000000f, 0.95879042f), Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, 0.13788220f, 0.00000000f, 0.99044871f), Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, -0.02636619f, 0.00000000f, -0.99965239f), Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, -0.06623697f, 0.00000000f, 0.99780387f), Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, -0.28411420f, 0.00000000f, 0.95879042f), Quaternion.identity, Quaternion.identity, new Quaternion(0.00000000f, -0.13788230f, 0.00000000f, 0.99044871f), Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };

        /// <summary>
        /// Names each bone number. For example, (int)BoneIndex.LeftWrist is 20, the same index that
        /// BoneIndexMap gives HumanBodyBones.LeftHand and that BoneNames labels LeftWrist.
        /// </summary>
        public enum BoneIndex : int
        {
            /// <summary>
            /// The member values are explicit and must stay equal to the table positions above.
            /// Renumbering one without moving the table entries makes every lookup through the enum
            /// hit the wrong bone.
            /// </summary>
            Pelvis = 0, LeftHip = 1, RightHip = 2, Spine1 = 3, LeftKnee = 4, RightKnee = 5, Spine2 = 6, LeftAnkle = 7, RightAnkle = 8, Spine3 = 9, LeftFoot = 10, RightFoot = 11, Neck = 12, LeftCollar = 13, RightCollar = 14, Head = 15, LeftShoulder = 16, RightShoulder = 17, LeftElbow = 18, RightElbow = 19, LeftWrist = 20, RightWrist = 21, Jaw = 22, LeftEye = 23, RightEye = 24, LeftIndex1 = 25, LeftIndex2 = 26, LeftIndex3 = 27, LeftMiddle1 = 28, LeftMiddle2 = 29, LeftMiddle3 = 30, LeftPinky1 = 31, LeftPinky2 = 32, LeftPinky3 = 33, LeftRing1 = 34, LeftRing2 = 35, LeftRing3 = 36, LeftThumb1 = 37, LeftThumb2 = 38, LeftThumb3 = 39, RightIndex1 = 40, RightIndex2 = 41, RightIndex3 = 42, RightMiddle1 = 43, RightMiddle2 = 44, RightMiddle3 = 45, RightPinky1 = 46, RightPinky2 = 47, RightPinky3 = 48, RightRing1 = 49, RightRing2 = 50, RightRing3 = 51, RightThumb1 = 52, RightThumb2 = 53, RightThumb3 = 54,
        }
    } // @formatter:on
}
