/*
 * Describes one fixed stick-figure skeleton of 36 joints: the 33 MediaPipe pose landmarks plus
 * three computed helper joints, Hips, Spine and Neck, at indices 33 to 35. Every per-joint list
 * (positions, names, parents, rotations) uses the same order, with JointIndex naming each slot, so
 * entry i of every list refers to the same joint. BoneEdges pairs only landmark indices 0 to 32 as
 * bones and never uses the helper joints, while HumanBoneIndices maps Unity humanoid bones to
 * joint slots. StickFigure bundles these lists into one lazily built SkeletonDefinition with no
 * mesh data.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    ///     Standard Mediapipe Skeleton (33 points) + helper points (Neck, Spine, Hips)
    /// </summary>
    public static class PoseLibrary
    {
        /// <summary>
        /// Length shared by every per-joint list in this class; only IdentityRotations is declared
        /// with this size, so the compiler checks that one list and the others must be kept at 36
        /// entries by hand.
        /// </summary>
        public const int TotalJointCount = 36;

        /// <summary>
        /// Cache behind StickFigure; stays null until the first read, then holds the built instance
        /// returned by all later reads.
        /// </summary>
        private static SkeletonDefinition _stickFigure;

        #region Raw Landmark Properties

        /// <summary>
        /// Bind-pose position of each joint, in JointIndex order. Left-side points have negative x
        /// and right-side points positive x; y runs from about 0.03 at the toes to about 1.53 at
        /// the eyes. The last three entries equal midpoints: Hips is the midpoint of the two hips,
        /// for x (-0.1034269 + 0.1040002) / 2 = 0.0002866; Neck is the midpoint of the two
        /// shoulders; Spine is the midpoint of Hips and Neck, for y (0.8847227 + 1.3661466) / 2 =
        /// 1.1254346.
        /// </summary>
        public static IReadOnlyList<Vector3> LandmarkPositions { get; } = new Vector3[]
        {
            new Vector3(0.003399491f, 1.496661f, 0.3546002f), // 鼻(Nose)
            new Vector3(-0.01028452f, 1.5335468f, 0.3473739f), // 左目の内側(Left eye (inner))
            new Vector3(-0.009834755f, 1.5335891f, 0.3492066f), // 左目(Left eye)
            new Vector3(-0.01032761f, 1.5337453f, 0.3472408f), // 左目の外側(Left eye (outer))
            new Vector3(0.02488789f, 1.5338522f, 0.3495525f), // 右目の内側(Right eye (inner))
            new Vector3(0.02248752f, 1.5345197f, 0.3495722f), // 右目(Right eye)
            new Vector3(0.02302448f, 1.533573f, 0.3458089f), // 右目の外側(Right eye (outer))
            new Vector3(-0.07252001f, 1.5227063f, 0.2503613f), // 左耳(Left ear)
            new Vector3(0.07318421f, 1.5197294f, 0.2425116f), // 右耳(Right ear)
            new Vector3(-0.01576917f, 1.4697499f, 0.3251197f), // 口(左側)(Mouth (left))
            new Vector3(0.027259f, 1.4677036f, 0.3212863f), // 口(右側)(Mouth (right))
            new Vector3(-0.1864173f, 1.3677046f, 0.1682128f), // 左肩(Left shoulder)
            new Vector3(0.1699806f, 1.3645884f, 0.1642464f), // 右肩(Right shoulder)
            new Vector3(-0.4222136f, 1.3180269f, 0.1564836f), // 左肘(Left elbow)
            new Vector3(0.400867f, 1.3196338f, 0.141708f), // 右肘(Right elbow)
            new Vector3(-0.6000748f, 1.2883339f, 0.2352662f), // 左手首(Left wrist)
            new Vector3(0.6216183f, 1.320176f, 0.222755f), // 右手首(Right wrist)
            new Vector3(-0.6390604f, 1.2716348f, 0.2572499f), // 左手(小指)(Left pinky)
            new Vector3(0.6841076f, 1.3156507f, 0.2416637f), // 右手(小指)(Right pinky)
            new Vector3(-0.6315511f, 1.2917284f, 0.2969116f), // 左手(人指し指)(Left index)
            new Vector3(0.6774631f, 1.3279016f, 0.2846033f), // 右手(人指し指)(Right index)
            new Vector3(-0.5959387f, 1.2910562f, 0.257659f), // 左手(親指)(Left thumb)
            new Vector3(0.6259242f, 1.3174198f, 0.2445701f), // 右手(親指)(Right thumb)
            new Vector3(-0.1034269f, 0.87394345f, 0.005165516f), // 左腰(Left hip)
            new Vector3(0.1040002f, 0.8955019f, -0.00567002f), // 右腰(Right hip)
            new Vector3(-0.09797859f, 0.5080426f, -0.01073302f), // 左膝(Left knee)
            new Vector3(0.1316836f, 0.5043112f, -0.01847749f), // 右膝(Right knee)
            new Vector3(-0.08474349f, 0.13969702f, -0.1690062f), // 左足首(Left ankle)
            new Vector3(0.1678f, 0.12527478f, -0.1564457f), // 右足首(Right ankle)
            new Vector3(-0.08467149f, 0.09135628f, -0.1711931f), // 左かかと(Left heel)
            new Vector3(0.1706865f, 0.07945603f, -0.1599627f), // 右かかと(Right heel)
            new Vector3(-0.1227564f, 0.048859715f, -0.04223565f), // 左足(人指し指側)(Left foot (index finger side))
            new Vector3(0.2057782f, 0.029545188f, -0.02948538f), // 右足(人指し指側)(Right foot (Index finger side))
            new Vector3(0.0002866313f, 0.8847227f, -0.000252252f), // 機(Hips = Calc)
            new Vector3(-0.003965866f, 1.1254346f, 0.08298867f), // 背骨(Spine = Calc)
            new Vector3(-0.008218363f, 1.3661466f, 0.1662296f) // 首(Neck = Calc)
        };

        #endregion Raw Landmark Properties

        #region StickPerson

        // Bone definition list for Skeleton (start index, end index) -- using Mediapipe's index
        public static IReadOnlyList<(int, int)> BoneEdges { get; } = new[]
        {
            // body
            (0, 1),
            (1, 2),
            (2, 3),
            (3, 7),
            (0, 4),
            (4, 5),
            (5, 6),
            (6, 8),
            (9, 10),
            (11, 12),
            (11, 13),
            (13, 15),
            (15, 17),
            (15, 19),
            (15, 21),
            (17, 19),
            (12, 14),
            (14, 16),
            (16, 18),
            (16, 20),
            (16, 22),
            (18, 20),
            (11, 23),
            (12, 24),
            (23, 24),
            (23, 25),
            (24, 26),
            (25, 27),
            (26, 28),
            (27, 29),
            (28, 30),
            (29, 31),
            (30, 32),
            (27, 31),
            (28, 32)
        };

        // Humanoid bone -> landmark index
        public static IReadOnlyDictionary<HumanBodyBones, int> HumanBoneIndices { get; } = new Dictionary<HumanBodyBones, int>
        {
            { HumanBodyBones.Hips, (int)JointIndex.Hips },
            { HumanBodyBones.Spine, (int)JointIndex.Spine },

            { HumanBodyBones.LeftUpperArm, (int)JointIndex.LeftShoulder },
            { HumanBodyBones.LeftLowerArm, (int)JointIndex.LeftElbow },
            { HumanBodyBones.LeftHand, (int)JointIndex.LeftWrist },

            { HumanBodyBones.RightUpperArm, (int)JointIndex.RightShoulder },
            { HumanBodyBones.RightLowerArm, (int)JointIndex.RightElbow },
            { HumanBodyBones.RightHand, (int)JointIndex.RightWrist },

            { HumanBodyBones.LeftUpperLeg, (int)JointIndex.LeftHip },
            { HumanBodyBones.LeftLowerLeg, (int)JointIndex.LeftKnee },
            { HumanBodyBones.LeftFoot, (int)JointIndex.LeftAnkle },
            { HumanBodyBones.LeftToes, (int)JointIndex.LeftFootIndex },

            { HumanBodyBones.RightUpperLeg, (int)JointIndex.RightHip },
            { HumanBodyBones.RightLowerLeg, (int)JointIndex.RightKnee },
            { HumanBodyBones.RightFoot, (int)JointIndex.RightAnkle },
            { HumanBodyBones.RightToes, (int)JointIndex.RightFootIndex },

            { HumanBodyBones.Head, (int)JointIndex.Neck },
            { HumanBodyBones.LeftEye, (int)JointIndex.LeftEye },
            { HumanBodyBones.RightEye, (int)JointIndex.RightEye }
        };

        #endregion StickPerson

        /// <summary>
        /// Built on first read from the lists in this class and cached in _stickFigure. Because
        /// this is a getter rather than an initializer, the static lists declared below it are
        /// already set when it runs. The humanoid map pairs each Unity bone with the joint where it
        /// starts, such as LeftUpperArm with LeftShoulder, LeftLowerArm with LeftElbow, and Head
        /// with Neck. The rest pose uses the zero root position and identity rotations, and the
        /// null mesh arguments leave the figure without triangles, vertices or weights.
        /// </summary>
        public static SkeletonDefinition StickFigure =>
            _stickFigure ?? (_stickFigure = new SkeletonDefinition(
                name: "Stick",
                bindPose: LandmarkPositions,
                humanIndices: HumanBoneIndices,
                jointNames: LandmarkNames,
                parentOf: LandmarkParents,
                tPosePosition: OriginPosition,
                tPoseRotations: IdentityRotations,
                triangles: null,
                vertices: null,
                weights: null));

        /// <summary>
        /// Upper-case names in JointIndex order, one per joint; SkeletonDefinition.JointCount is
        /// taken from this list's length, 36.
        /// </summary>
        public static IReadOnlyList<string> LandmarkNames { get; } = new[]
        {
            "NOSE", "LEFT_EYE_INNER", "LEFT_EYE", "LEFT_EYE_OUTER",
            "RIGHT_EYE_INNER", "RIGHT_EYE", "RIGHT_EYE_OUTER",
            "LEFT_EAR", "RIGHT_EAR",
            "MOUTH_LEFT", "MOUTH_RIGHT",
            "LEFT_SHOULDER", "RIGHT_SHOULDER",
            "LEFT_ELBOW", "RIGHT_ELBOW",
            "LEFT_WRIST", "RIGHT_WRIST",
            "LEFT_PINKY", "RIGHT_PINKY",
            "LEFT_INDEX", "RIGHT_INDEX",
            "LEFT_THUMB", "RIGHT_THUMB",
            "LEFT_HIP", "RIGHT_HIP",
            "LEFT_KNEE", "RIGHT_KNEE",
            "LEFT_ANKLE", "RIGHT_ANKLE",
            "LEFT_HEEL", "RIGHT_HEEL",
            "LEFT_FOOT_INDEX", "RIGHT_FOOT_INDEX",
            "HIPS", "SPINE", "NECK"
        };

        /// <summary>
        /// Parent joint of each slot, forming a tree rooted at Hips (33), the only null entry. Face
        /// points hang from Neck (35), shoulders from Spine (34), and each limb chains outward,
        /// e.g. left wrist 15 -&gt; elbow 13 -&gt; shoulder 11 -&gt; Spine 34 -&gt; Hips 33. Heels
        /// (29, 30) and foot indices (31, 32) hang from their ankle and finger points from their
        /// wrist, so the tree differs from BoneEdges, which additionally links pinky to index
        /// finger and heel to foot index.
        /// </summary>
        public static IReadOnlyList<int?> LandmarkParents { get; } = new int?[]
        {
            35, 35, 35, 35, 35, 35, 35, 35, 35, 35, 35, // Face (nose, eyes, ears, mouth)
            34, 34, 11, 12, // Shoulders + Elbows
            13, 14, 15, 16, 15, 16, 15, 16, // Wrists + Hands 
            33, 33, 23, 24, 25, 26, 27, 28, // Hips + Knees + Ankles + Heels
            27, 28, null, // Foot indices + null(ROOT)
            33, 34 };

        /// <summary>
        /// Root position for the rest pose passed to StickFigure; the zero vector, not the Hips
        /// bind position near y 0.88.
        /// </summary>
        public static Vector3 OriginPosition { get; } = new Vector3(0, 0, 0); // 起立位置（0,0,0）

        /// <summary>
        /// Rest-pose rotation per joint, all identity; the array size TotalJointCount makes the
        /// compiler reject an initializer with other than 36 entries.
        /// </summary>
        public static IReadOnlyList<Quaternion> IdentityRotations { get; } = new Quaternion[TotalJointCount] // T-Pose（すべて単位回転）
        {
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, 
            Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity
        };

        /// <summary>
        /// Names the slots shared by every per-joint list; cast to int to index them, as
        /// HumanBoneIndices does.
        /// </summary>
        public enum JointIndex : int
        {
            // This layout exactly corresponds to result of Mediapipe's solution
            // https://developers.google.com/mediapipe/solutions/vision/pose_landmarker

            Nose = 0,              // MediaPipe index 0

            LeftEyeInner = 1,      // 1
            LeftEye = 2,           // 2
            LeftEyeOuter = 3,      // 3

            RightEyeInner = 4,     // 4
            RightEye = 5,          // 5
            RightEyeOuter = 6,     // 6

            LeftEar = 7,           // 7
            RightEar = 8,          // 8

            MouthLeft = 9,         // 9
            MouthRight = 10,       // 10

            LeftShoulder = 11,     // 11
            RightShoulder = 12,    // 12

            LeftElbow = 13,        // 13
            RightElbow = 14,       // 14

            LeftWrist = 15,        // 15
            RightWrist = 16,       // 16

            LeftPinky = 17,        // 17   (left little)
            RightPinky = 18,       // 18   (right little)

            LeftIndex = 19,        // 19   (left index)
            RightIndex = 20,       // 20   (right index)

            LeftThumb = 21,        // 21
            RightThumb = 22,       // 22

            LeftHip = 23,          // 23
            RightHip = 24,         // 24

            LeftKnee = 25,         // 25
            RightKnee = 26,        // 26

            LeftAnkle = 27,        // 27
            RightAnkle = 28,       // 28

            LeftHeel = 29,         // 29
            RightHeel = 30,        // 30

            LeftFootIndex = 31,    // 31
            RightFootIndex = 32,   // 32

            /// <summary>
            /// Helper joints with no MediaPipe counterpart; their bind positions are midpoints of
            /// other joints, and Hips is the root of the parent tree.
            /// </summary>
            Hips = 33,             // Calc
            Spine = 34,            // Calc
            Neck = 35              // Calc
        }
    }
}
