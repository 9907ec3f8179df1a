/*
 * Holds one pose of a 42-keypoint human body as a value type, with one Landmark property per
 * keypoint and fixed integer indices that tie those properties to the static name, parent and link
 * tables. The int indexer is the one place that maps an index to a property. The HumanBodyBones
 * indexer and Rotation start from Unity's bone enum and reach keypoints through ToIndex or fixed
 * landmark groups. Default supplies a T-pose that serves as the reference for the hand, foot and
 * head rotations, which pass matching reference and current points to RotationFit. The translation
 * operators and FlipVertically change the by-value copy they receive and return it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex {
    /// <summary>
    /// Because Skeleton is a struct, assignment, parameters and property reads copy all 42
    /// landmarks. Setting a landmark on a copy leaves the source untouched, which is why the
    /// operators and FlipVertically can write into their parameter and return it without changing
    /// the caller's value.
    /// </summary>
    public struct Skeleton : IHumanoidSkeleton, IItemList {

        /// <summary>
        /// Each constant is the slot of that keypoint in the int indexer, Names and Parents. The
        /// constants are listed by name, not by index order (PelvisIndex 0 sits well down the
        /// list), so renumbering one means changing the indexer's get and set arms and both arrays
        /// at that same position.
        /// </summary>
        public const int BellyIndex = 3;
        public const int BoneCount = 42;
        public const int HeadIndex = 15;
        public const int JawIndex = 22;
        public const int LeftAnkleIndex = 7;
        public const int LeftClavicleIndex = 13;
        public const int LeftEarIndex = 31;
        public const int LeftElbowIndex = 18;
        public const int LeftEyeIndex = 29;
        public const int LeftEyeHalfIndex = 23;
        public const int LeftHeelIndex = 34;
        public const int LeftHipIndex = 1;
        public const int LeftKneeIndex = 4;
        public const int LeftMiddleFingerIndex = 39;
        public const int LeftMiddleFinger1Index = 25;
        public const int LeftShoulderIndex = 16;
        public const int LeftThumbIndex = 38;
        public const int LeftToeIndex = 10;
        public const int LeftToe2Index = 32;
        public const int LeftToe3Index = 33;
        public const int LeftWristIndex = 20;
        public const int NeckIndex = 12;
        public const int NoseIndex = 27;
        public const int PelvisIndex = 0;
        public const int RightAnkleIndex = 8;
        public const int RightClavicleIndex = 14;
        public const int RightEarIndex = 30;
        public const int RightElbowIndex = 19;
        public const int RightEyeIndex = 28;
        public const int RightEyeHalfIndex = 24;
        public const int RightHeelIndex = 37;
        public const int RightHipIndex = 2;
        public const int RightKneeIndex = 5;
        public const int RightMiddleFingerIndex = 41;
        public const int RightMiddleFinger1Index = 26;
        public const int RightShoulderIndex = 17;
        public const int RightThumbIndex = 40;
        public const int RightToeIndex = 11;
        public const int RightToe2Index = 35;
        public const int RightToe3Index = 36;
        public const int RightWristIndex = 21;
        public const int SpineIndex = 6;
        public const int ChestIndex = 9;

        /// <summary>
        /// Entries are in index order and match the indexer arms one for one. For example, Names[9]
        /// is THORAX_CHEST for ThoraxChest and Names[28] is RIGHT_EYE, which comes before LEFT_EYE
        /// at 29.
        /// </summary>
        static readonly string[] Names = { "PELVIS", "LEFT_HIP", "RIGHT_HIP", "BELLY", "LEFT_KNEE", "RIGHT_KNEE", "SPINE", "LEFT_ANKLE", "RIGHT_ANKLE", "THORAX_CHEST", "LEFT_TOE", "RIGHT_TOE", "NECK", "LEFT_CLAVICLE", "RIGHT_CLAVICLE", "HEAD", "LEFT_SHOULDER", "RIGHT_SHOULDER", "LEFT_ELBOW", "RIGHT_ELBOW", "LEFT_WRIST", "RIGHT_WRIST", "JAW", "LEFT_EYE_HALF", "RIGHT_EYE_HALF", "LEFT_MIDDLE_FINGER1", "RIGHT_MIDDLE_FINGER1", "NOSE", "RIGHT_EYE", "LEFT_EYE", "RIGHT_EAR", "LEFT_EAR", "LEFT_TOE2", "LEFT_TOE3", "LEFT_HEEL", "RIGHT_TOE2", "RIGHT_TOE3", "RIGHT_HEEL", "LEFT_THUMB", "LEFT_MIDDLE_FINGER", "RIGHT_THUMB", "RIGHT_MIDDLE_FINGER" };
        /// <summary>
        /// Parents[i] is the index of keypoint i's parent, and only the pelvis at 0 has null. Every
        /// other parent index is lower than its child, for example Jaw 22 → Head 15 → Neck 12 →
        /// ThoraxChest 9. A loop from 0 to 41 therefore always reaches a parent before its
        /// children.
        /// </summary>
        static readonly int?[] Parents = { null, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9, 12, 13, 14, 16, 17, 18, 19, 15, 15, 15, 20, 21, 15, 15, 15, 15, 15, 10, 10, 7, 11, 11, 8, 20, 20, 21, 21 };
        /// <summary>
        /// These are 33 index pairs, kept as a separate table from Parents rather than derived from
        /// it, so editing one does not change the other. For example, (7,34) joins LeftAnkle to
        /// LeftHeel, and (15,27) joins Head to Nose.
        /// </summary>
        static readonly (int, int)[] Links = {
            (0,1),
            (0,2),
            (0,3),
            (1,4),
            (2,5),
            (3,6),
            (4,7),
            (5,8),
            (6,9),
            (7,10),
            (7,34),
            (8,11),
            (8,37),
            (9,12),
            (9,13),
            (9,14),
            (10,32),
            (10,33),
            (11,35),
            (11,36),
            (12,22),
            (13,16),
            (14,17),
            (15,22),
            (15,27),
            (16,18),
            (17,19),
            (18,20),
            (19,21),
            (27,28),
            (27,29),
            (28,30),
            (29,31),
        };
        /// <summary>
        /// These are LeftToe2, LeftToe3, RightToe2 and RightToe3. In Default all four sit at y
        /// 0.025, the lowest height in that pose.
        /// </summary>
        static readonly int[] ToeTipIndices = { 32, 33, 35, 36 };

        public static (int, int)[] BoneLinks => Links;

        public static string[] BoneNames => Names;

        public static int?[] ParentIndices => Parents;

        /// <summary>
        /// Each read builds a fresh struct, so changing a value read from Default never affects
        /// later reads. The T-pose has y up and the left side at negative x, with both arms
        /// straight along x at y 1.4281 (LeftWrist at x -0.7027). All 42 points have visibility 1.
        /// In this pose RightEye and LeftEye coincide with their EyeHalf points.
        /// </summary>
        public static Skeleton Default => new Skeleton {
            Pelvis = new Landmark(0f, 0.9326f, 0f, 1f),
            LeftHip = new Landmark(-0.082f, 0.9142f, 0.0053f, 1f),
            RightHip = new Landmark(0.082f, 0.9142f, 0.0053f, 1f),
            Belly = new Landmark(0f, 1.0633f, -0.0215f, 1f),
            LeftKnee = new Landmark(-0.082f, 0.4945f, 0.0053f, 1f),
            RightKnee = new Landmark(0.082f, 0.4945f, 0.0053f, 1f),
            Spine = new Landmark(0f, 1.1726f, -0.0475f, 1f),
            LeftAnkle = new Landmark(-0.082f, 0.0739f, 0.0053f, 1f),
            RightAnkle = new Landmark(0.082f, 0.0739f, 0.0053f, 1f),
            ThoraxChest = new Landmark(0f, 1.357f, -0.0371f, 1f),
            LeftToe = new Landmark(-0.091f, 0.0338f, 0.1474f, 1f),
            RightToe = new Landmark(0.091f, 0.0338f, 0.1474f, 1f),
            Neck = new Landmark(0f, 1.4506f, 0.0068f, 1f),
            LeftClavicle = new Landmark(-0.0282f, 1.4142f, 0.0636f, 1f),
            RightClavicle = new Landmark(0.0282f, 1.4142f, 0.0636f, 1f),
            Head = new Landmark(0f, 1.5456f, 0.0354f, 1f),
            LeftShoulder = new Landmark(-0.1759f, 1.4281f, -0.0322f, 1f),
            RightShoulder = new Landmark(0.1759f, 1.4281f, -0.0322f, 1f),
            LeftElbow = new Landmark(-0.4327f, 1.4281f, -0.0322f, 1f),
            RightElbow = new Landmark(0.4327f, 1.4281f, -0.0322f, 1f),
            LeftWrist = new Landmark(-0.7027f, 1.4281f, -0.0322f, 1f),
            RightWrist = new Landmark(0.7027f, 1.4281f, -0.0322f, 1f),
            Jaw = new Landmark(0f, 1.5636f, 0.0543f, 1f),
            LeftEyeHalf = new Landmark(-0.0321f, 1.634f, 0.1053f, 1f),
            RightEyeHalf = new Landmark(0.0321f, 1.634f, 0.1053f, 1f),
            LeftMiddleFinger1 = new Landmark(-0.7848f, 1.4281f, -0.0322f, 1f),
            RightMiddleFinger1 = new Landmark(0.7848f, 1.4281f, -0.0322f, 1f),
            Nose = new Landmark(-0f, 1.604f, 0.1353f, 1f),
            RightEye = new Landmark(0.0321f, 1.634f, 0.1053f, 1f),
            LeftEye = new Landmark(-0.0321f, 1.634f, 0.1053f, 1f),
            RightEar = new Landmark(0.07f, 1.614f, 0.02f, 1f),
            LeftEar = new Landmark(-0.07f, 1.614f, 0.02f, 1f),
            LeftToe2 = new Landmark(-0.066f, 0.025f, 0.1874f, 1f),
            LeftToe3 = new Landmark(-0.121f, 0.025f, 0.1474f, 1f),
            LeftHeel = new Landmark(-0.082f, 0.045f, -0.0647f, 1f),
            RightToe2 = new Landmark(0.066f, 0.025f, 0.1874f, 1f),
            RightToe3 = new Landmark(0.121f, 0.025f, 0.1474f, 1f),
            RightHeel = new Landmark(0.082f, 0.045f, -0.0647f, 1f),
            LeftThumb = new Landmark(-0.7914f, 1.3837f, 0.0548f, 1f),
            LeftMiddleFinger = new Landmark(-0.8787f, 1.4281f, -0.0322f, 1f),
            RightThumb = new Landmark(0.7914f, 1.3837f, 0.0548f, 1f),
            RightMiddleFinger = new Landmark(0.8787f, 1.4281f, -0.0322f, 1f),
        };

        /// <summary>
        /// This is always 42, so the loops in ContainsPerson, FlipVertically, the operators and
        /// LowestHeight visit every index from 0 to 41 through the int indexer.
        /// </summary>
        public readonly int Count => BoneCount;

        public readonly IReadOnlyList<int> ToeTips => ToeTipIndices;

        /// <summary>
        /// The explicit interface member returns the same four toe-tip indices as ToeTips.
        /// </summary>
        readonly IReadOnlyList<int> IHumanoidSkeleton.JointsTouchingGroundInTPose => ToeTipIndices;

        public Landmark Belly { get; set; }
        public Landmark Head { get; set; }
        public Landmark Jaw { get; set; }
        public Landmark LeftAnkle { get; set; }
        public Landmark LeftClavicle { get; set; }
        public Landmark LeftEar { get; set; }
        public Landmark LeftElbow { get; set; }
        public Landmark LeftEye { get; set; }
        public Landmark LeftEyeHalf { get; set; }
        public Landmark LeftHeel { get; set; }
        public Landmark LeftHip { get; set; }
        public Landmark LeftKnee { get; set; }
        public Landmark LeftMiddleFinger { get; set; }
        public Landmark LeftMiddleFinger1 { get; set; }
        public Landmark LeftShoulder { get; set; }
        public Landmark LeftThumb { get; set; }
        public Landmark LeftToe { get; set; }
        public Landmark LeftToe2 { get; set; }
        public Landmark LeftToe3 { get; set; }
        public Landmark LeftWrist { get; set; }
        public Landmark Neck { get; set; }
        public Landmark Nose { get; set; }
        public Landmark Pelvis { get; set; }
        public Landmark RightAnkle { get; set; }
        public Landmark RightClavicle { get; set; }
        public Landmark RightEar { get; set; }
        public Landmark RightElbow { get; set; }
        public Landmark RightEye { get; set; }
        public Landmark RightEyeHalf { get; set; }
        public Landmark RightHeel { get; set; }
        public Landmark RightHip { get; set; }
        public Landmark RightKnee { get; set; }
        public Landmark RightMiddleFinger { get; set; }
        public Landmark RightMiddleFinger1 { get; set; }
        public Landmark RightShoulder { get; set; }
        public Landmark RightThumb { get; set; }
        public Landmark RightToe { get; set; }
        public Landmark RightToe2 { get; set; }
        public Landmark RightToe3 { get; set; }
        public Landmark RightWrist { get; set; }
        public Landmark Spine { get; set; }
        public Landmark ThoraxChest { get; set; }

        /// <summary>
        /// Converts the Unity bone with ToIndex and then uses the int indexer. Finger bones map to
        /// -1, so for example this[HumanBodyBones.LeftIndexProximal] reaches this[-1] and throws
        /// ArgumentOutOfRangeException. Unmapped bones throw inside ToIndex instead.
        /// </summary>
        public Landmark this[HumanBodyBones i] {
            readonly get => this[ToIndex(i)];
            set => this[ToIndex(i)] = value;
        }


        /// <summary>
        /// Any index outside 0 to 41 throws ArgumentOutOfRangeException in both get and set. The
        /// arm order defines the numbering that Names, Parents, Links and the constants assume.
        /// </summary>
        public Landmark this[int index] {
            readonly get =>
                index switch {
                    0 => Pelvis,
                    1 => LeftHip,
                    2 => RightHip,
                    3 => Belly,
                    4 => LeftKnee,
                    5 => RightKnee,
                    6 => Spine,
                    7 => LeftAnkle,
                    8 => RightAnkle,
                    9 => ThoraxChest,
                    10 => LeftToe,
                    11 => RightToe,
                    12 => Neck,
                    13 => LeftClavicle,
                    14 => RightClavicle,
                    15 => Head,
                    16 => LeftShoulder,
                    17 => RightShoulder,
                    18 => LeftElbow,
                    19 => RightElbow,
                    20 => LeftWrist,
                    21 => RightWrist,
                    22 => Jaw,
                    23 => LeftEyeHalf,
                    24 => RightEyeHalf,
                    25 => LeftMiddleFinger1,
                    26 => RightMiddleFinger1,
                    27 => Nose,
                    28 => RightEye,
                    29 => LeftEye,
                    30 => RightEar,
                    31 => LeftEar,
                    32 => LeftToe2,
                    33 => LeftToe3,
                    34 => LeftHeel,
                    35 => RightToe2,
                    36 => RightToe3,
                    37 => RightHeel,
                    38 => LeftThumb,
                    39 => LeftMiddleFinger,
                    40 => RightThumb,
                    41 => RightMiddleFinger,
                    _ => throw new ArgumentOutOfRangeException(nameof(index), index, null)
                };
            // The set arms must mirror the get arms. A mismatch would store a value under one
            // index and read back a different keypoint from the same index.
            set {
                switch (index) {
                    case 0:
                        Pelvis = value;
                        break;
                    case 1:
                        LeftHip = value;
                        break;
                    case 2:
                        RightHip = value;
                        break;
                    case 3:
                        Belly = value;
                        break;
                    case 4:
                        LeftKnee = value;
                        break;
                    case 5:
                        RightKnee = value;
                        break;
                    case 6:
                        Spine = value;
                        break;
                    case 7:
                        LeftAnkle = value;
                        break;
                    case 8:
                        RightAnkle = value;
                        break;
                    case 9:
                        ThoraxChest = value;
                        break;
                    case 10:
                        LeftToe = value;
                        break;
                    case 11:
                        RightToe = value;
                        break;
                    case 12:
                        Neck = value;
                        break;
                    case 13:
                        LeftClavicle = value;
                        break;
                    case 14:
                        RightClavicle = value;
                        break;
                    case 15:
                        Head = value;
                        break;
                    case 16:
                        LeftShoulder = value;
                        break;
                    case 17:
                        RightShoulder = value;
                        break;
                    case 18:
                        LeftElbow = value;
                        break;
                    case 19:
                        RightElbow = value;
                        break;
                    case 20:
                        LeftWrist = value;
                        break;
                    case 21:
                        RightWrist = value;
                        break;
                    case 22:
                        Jaw = value;
                        break;
                    case 23:
                        LeftEyeHalf = value;
                        break;
                    case 24:
                        RightEyeHalf = value;
                        break;
                    case 25:
                        LeftMiddleFinger1 = value;
                        break;
                    case 26:
                        RightMiddleFinger1 = value;
                        break;
                    case 27:
                        Nose = value;
                        break;
                    case 28:
                        RightEye = value;
                        break;
                    case 29:
                        LeftEye = value;
                        break;
                    case 30:
                        RightEar = value;
                        break;
                    case 31:
                        LeftEar = value;
                        break;
                    case 32:
                        LeftToe2 = value;
                        break;
                    case 33:
                        LeftToe3 = value;
                        break;
                    case 34:
                        LeftHeel = value;
                        break;
                    case 35:
                        RightToe2 = value;
                        break;
                    case 36:
                        RightToe3 = value;
                        break;
                    case 37:
                        RightHeel = value;
                        break;
                    case 38:
                        LeftThumb = value;
                        break;
                    case 39:
                        LeftMiddleFinger = value;
                        break;
                    case 40:
                        RightThumb = value;
                        break;
                    case 41:
                        RightMiddleFinger = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(index), index, null);
                }
            }
        }

        /// <summary>
        /// Maps Unity bones onto keypoint slots with a shift along the torso: Spine goes to Belly
        /// 3, Chest to Spine 6 and UpperChest to ThoraxChest 9. Unity's LeftShoulder goes to
        /// LeftClavicle 13, and LeftUpperArm goes to LeftShoulder 16. Unity's eyes go to the
        /// EyeHalf slots 23 and 24. Every finger bone in the LeftThumbProximal to RightLittleDistal
        /// range returns -1 instead of throwing. LastBone and any bone not listed throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int ToIndex(HumanBodyBones bone) {
            var animatorToPoseIndex = bone switch {
                HumanBodyBones.Hips => 0,
                HumanBodyBones.LeftUpperLeg => 1,
                HumanBodyBones.RightUpperLeg => 2,
                HumanBodyBones.LeftLowerLeg => 4,
                HumanBodyBones.RightLowerLeg => 5,
                HumanBodyBones.LeftFoot => 7,
                HumanBodyBones.RightFoot => 8,
                HumanBodyBones.Spine => 3,
                HumanBodyBones.Chest => 6,
                HumanBodyBones.UpperChest => 9,
                HumanBodyBones.Neck => NeckIndex,
                HumanBodyBones.Head => HeadIndex,
                HumanBodyBones.LeftShoulder => LeftClavicleIndex,
                HumanBodyBones.RightShoulder => RightClavicleIndex,
                HumanBodyBones.LeftUpperArm => LeftShoulderIndex,
                HumanBodyBones.RightUpperArm => RightShoulderIndex,
                HumanBodyBones.LeftLowerArm => LeftElbowIndex,
                HumanBodyBones.RightLowerArm => RightElbowIndex,
                HumanBodyBones.LeftHand => LeftWristIndex,
                HumanBodyBones.RightHand => RightWristIndex,
                HumanBodyBones.LeftToes => LeftToeIndex,
                HumanBodyBones.RightToes => RightToeIndex,
                HumanBodyBones.LeftEye => LeftEyeHalfIndex,
                HumanBodyBones.RightEye => RightEyeHalfIndex,
                HumanBodyBones.Jaw => JawIndex,
                >= HumanBodyBones.LeftThumbProximal and <= HumanBodyBones.RightLittleDistal => -1,
                HumanBodyBones.LastBone => throw new ArgumentOutOfRangeException(nameof(bone), bone, null),
                _ => throw new ArgumentOutOfRangeException(nameof(bone), bone, null)
            };
            
            return animatorToPoseIndex;
        }

        /// <summary>
        /// Reads the name array directly, so an index outside 0 to 41 throws
        /// IndexOutOfRangeException rather than the indexer's ArgumentOutOfRangeException.
        /// </summary>
        public static string BoneName(int a) => BoneNames[a];

        /// <summary>
        /// Returns null for index 0, the pelvis. An index outside 0 to 41 throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        public static int? ParentOf(int a) => ParentIndices[a];

        /// <summary>
        /// Returns true as soon as one keypoint has visibility above zero. It returns false only
        /// when all 42 are zero or below, so one faint point is enough to count as a person.
        /// </summary>
        public readonly bool ContainsPerson() {
            for (int i = 0; i < Count; i++) {
                if (this[i].Visibility > 0f) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ToggleState.Off selects the left hand and On selects the right; any other value throws.
        /// Each side passes the Default wrist with three hand points (MiddleFinger1, Thumb,
        /// MiddleFinger) as the reference. It then passes this pose's wrist and the same three
        /// points in the same order.
        /// </summary>
        public readonly Quaternion HandRotation(ToggleState handedness) => handedness switch {
            ToggleState.Off => RotationFit.RotationBetweenCentered(Default.LeftWrist.Position,
                new List<Vector3> { Default.LeftMiddleFinger1.Position, Default.LeftThumb.Position, Default.LeftMiddleFinger.Position },
                LeftWrist.Position,
                new List<Vector3> { LeftMiddleFinger1.Position, LeftThumb.Position, LeftMiddleFinger.Position }),
            ToggleState.On => RotationFit.RotationBetweenCentered(Default.RightWrist.Position,
                new List<Vector3> { Default.RightMiddleFinger1.Position, Default.RightThumb.Position, Default.RightMiddleFinger.Position },
                RightWrist.Position,
                new List<Vector3> { RightMiddleFinger1.Position, RightThumb.Position, RightMiddleFinger.Position }),
            _ => throw new ArgumentOutOfRangeException(nameof(handedness), handedness, null)
        };

        /// <summary>
        /// Uses only the head and face: Head is the center and the eight points are the eyes, eye
        /// halves, ears, jaw and nose of both sides.
        /// </summary>
        public readonly Quaternion TorsoRotation(bool flipped) {
            // When flipped, the reference is Default with every y negated, so for example Head's y
            // of 1.5456 becomes -1.5456. Default itself is rebuilt on each read and is not
            // altered.
            var reference = flipped ? FlipVertically(Default) : Default;
            
            // The reference and current lists name the same eight landmarks in the same order.
            // Adding or removing a point means changing both lists together.
            return RotationFit.RotationBetweenCentered(reference.Head.Position, new List<Vector3> { reference.LeftEye.Position, reference.LeftEyeHalf.Position, reference.LeftEar.Position, reference.RightEye.Position, reference.RightEyeHalf.Position, reference.RightEar.Position, reference.Jaw.Position, reference.Nose.Position },
                Head.Position, new List<Vector3> { LeftEye.Position, LeftEyeHalf.Position, LeftEar.Position, RightEye.Position, RightEyeHalf.Position, RightEar.Position, Jaw.Position, Nose.Position });
        }

        /// <summary>
        /// Only five bones are handled. Head comes from the face fit, the feet from ankle, toe and
        /// heel, and the hands from wrist and finger points. Any other in-range bone, such as Hips,
        /// throws NotSupportedException.
        /// </summary>
        public readonly Quaternion Rotation(HumanBodyBones i) {
            // These guards reject enum values cast from numbers outside 0 to LastBone-1 with
            // ArgumentOutOfRangeException, before the switch can report them as unsupported.
            if (i < 0) throw new ArgumentOutOfRangeException(nameof(i));
            if (i >= HumanBodyBones.LastBone) throw new ArgumentOutOfRangeException(nameof(i));

            return i switch {
                HumanBodyBones.Head => TorsoRotation(false),
                HumanBodyBones.LeftFoot => LeftFootRotation(),
                HumanBodyBones.RightFoot => RightFootRotation(),
                HumanBodyBones.LeftHand => HandRotation(ToggleState.Off),
                HumanBodyBones.RightHand => HandRotation(ToggleState.On),
                _ => throw new NotSupportedException(),
            };
        }

        /// <summary>
        /// Negates only y, keeping x, z and visibility. Since a arrives as a copy, the caller's
        /// skeleton is unchanged and the mirrored copy is returned.
        /// </summary>
        static Skeleton FlipVertically(Skeleton a) {
            for (var i = 0; i < a.Count; i++) {
                a[i] = new Landmark(new Vector3(a[i].Position.x, -a[i].Position.y, a[i].Position.z), a[i].Visibility);
            }
            return a;
        }

        /// <summary>
        /// Gives the interface the same mapping as ToIndex, including -1 for finger bones and an
        /// exception for bones that are not listed.
        /// </summary>
        readonly int IHumanoidSkeleton.IndexOf(HumanBodyBones bone) => ToIndex(bone);

        /// <summary>
        /// The left ankle is the center, and the toe and heel are the two points fitted from
        /// Default to this pose. With only two points besides the center, the ankle-to-toe and
        /// ankle-to-heel directions are all the fit receives.
        /// </summary>
        readonly Quaternion LeftFootRotation()
            => RotationFit.RotationBetweenCentered(
            Default.LeftAnkle.Position,
            new List<Vector3> { Default.LeftToe.Position,
                              Default.LeftHeel.Position },
            LeftAnkle.Position,
            new List<Vector3> { LeftToe.Position,
                              LeftHeel.Position });

        readonly string IHumanoidSkeleton.Name(int a)
            => BoneName(a);

        readonly int? IHumanoidSkeleton.Parent(int a)
            => ParentOf(a);

        /// <summary>
        /// This is the right-side counterpart of LeftFootRotation, using RightAnkle, RightToe and
        /// RightHeel in the same order.
        /// </summary>
        readonly Quaternion RightFootRotation()
            => RotationFit.RotationBetweenCentered(
            Default.RightAnkle.Position,
            new List<Vector3> { Default.RightToe.Position,
                              Default.RightHeel.Position },
            RightAnkle.Position,
            new List<Vector3> { RightToe.Position,
                              RightHeel.Position });

        /// <summary>
        /// Adds v to every one of the 42 positions and keeps each visibility. Because b is a copy,
        /// the caller's skeleton keeps its positions. For example, Default + (0, 1, 0) moves Pelvis
        /// from y 0.9326 to y 1.9326.
        /// </summary>
        public static Skeleton operator +(Skeleton b, Vector3 v) {
            for (int i = 0; i < b.Count; i++) {
                b[i] = new Landmark(b[i].Position + v, b[i].Visibility);
            }
            return b;
        }

        /// <summary>
        /// This is defined as adding the negated vector. For example, Default -
        /// Default.Pelvis.Position puts Pelvis at (0, 0, 0) and LeftHip at (-0.082, -0.0184,
        /// 0.0053).
        /// </summary>
        public static Skeleton operator -(Skeleton b, Vector3 v) {
            return b + -v;
        }

        /// <summary>
        /// Scans all 42 keypoints whatever their visibility, so untracked points with stale or zero
        /// positions still count. The result is never positive infinity, because Count is always
        /// 42. For Default it is 0.025, from the toe2 and toe3 points.
        /// </summary>
        public float LowestHeight() {
            // Starting at positive infinity lets the first keypoint's y always replace it. Using
            // strict less-than keeps the first of several equal heights, which gives the same
            // value either way.
            float min = float.PositiveInfinity;

            for (int i = 0; i < Count; i++) {
                float y = this[i].Position.y;
                if (y < min) {
                    min = y;
                }
            }

            return min;
        }
    }
}
