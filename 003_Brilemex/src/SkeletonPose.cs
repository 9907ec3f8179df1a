/*
 * Stores a pose as 36 Vector3 landmarks and estimates the rotation of the head, hands and feet by
 * fitting the live landmarks against the reference positions in PoseLibrary.LandmarkPositions. A
 * landmark can be addressed by raw index, by JointIndex, or by a HumanBodyBones value mapped
 * through PoseLibrary.HumanBoneIndices, and all three read and write the same backing array. Each
 * rotation helper passes a centre landmark and a list of nearby landmarks, taking the same indices
 * in the same order from both the reference and the live pose.
 */
#nullable enable
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public sealed class SkeletonPose
    {
        /// <summary>
        /// Fixed at 36 to match the length of the backing array; it does not read the array.
        /// </summary>
        public int VertexCount => 36;
        /// <summary>
        /// Landmarks 31, 29, 32 and 30 are the same points the two foot fits use around their
        /// centres.
        /// </summary>
        public IReadOnlyList<int> BoneIndices { get; } = new[] { 31, 29, 32, 30 };

        public Vector3 this[int i]
        {
            get => _array[i];
            set => _array[i] = value;
        }

        /// <summary>
        /// Casts the enum straight to an int, so JointIndex values must line up with array slots 0
        /// to 35.
        /// </summary>
        public Vector3 this[PoseLibrary.JointIndex i]
        {
            get => _array[(int)i];
            set => _array[(int)i] = value;
        }

        /// <summary>
        /// Looks the slot up in PoseLibrary.HumanBoneIndices on every access, so only bones that
        /// table maps can be read or written here.
        /// </summary>
        public Vector3 this[HumanBodyBones i]
        {
            get => _array[PoseLibrary.HumanBoneIndices[i]];
            set => _array[PoseLibrary.HumanBoneIndices[i]] = value;
        }

        public int GetBoneIndex(HumanBodyBones i) => PoseLibrary.HumanBoneIndices[i];

        public string GetBoneName(int index) => PoseLibrary.LandmarkNames[index];

        /// <summary>
        /// Returns the landmark's entry from PoseLibrary.LandmarkParents, which may be null.
        /// </summary>
        public int? GetOptionalSlot(int index) => PoseLibrary.LandmarkParents[index];

        /// <summary>
        /// Handles only Head, both feet and both hands; any other bone throws
        /// NotSupportedException, even one that HumanBoneIndices maps.
        /// </summary>
        public Quaternion GetBoneRotation(HumanBodyBones boneType)
        {
            return boneType switch
            {
                HumanBodyBones.Head => HeadRotation(),
                HumanBodyBones.LeftFoot => LeftFootRotation(),
                HumanBodyBones.RightFoot => RightFootRotation(),
                HumanBodyBones.LeftHand => LeftHandRotation(),
                HumanBodyBones.RightHand => RightHandRotation(),
                _ => throw new NotSupportedException(),
            };
        }

        /// <summary>
        /// Fits around landmark 35 as the centre, against the left eye, ear and mouth corner (2, 1, 3,
        /// 7, 9), the right ones (5, 4, 6, 8, 10) and the nose (0). Both lists must keep the same
        /// order, because points are paired by position.
        /// </summary>
        private Quaternion HeadRotation()
        {
            return RotationFit.RotationBetweenCentered(
                PoseLibrary.LandmarkPositions[35],
                new List<Vector3>
                {
                    PoseLibrary.LandmarkPositions[2],
                    PoseLibrary.LandmarkPositions[1],
                    PoseLibrary.LandmarkPositions[3],
                    PoseLibrary.LandmarkPositions[7],
                    PoseLibrary.LandmarkPositions[9],
                    PoseLibrary.LandmarkPositions[5],
                    PoseLibrary.LandmarkPositions[4],
                    PoseLibrary.LandmarkPositions[6],
                    PoseLibrary.LandmarkPositions[8],
                    PoseLibrary.LandmarkPositions[10],
                    PoseLibrary.LandmarkPositions[0],
                },
                _array[35],
                new List<Vector3>
                {
                    _array[2],
                    _array[1],
                    _array[3],
                    _array[7],
                    _array[9],
                    _array[5],
                    _array[4],
                    _array[6],
                    _array[8],
                    _array[10],
                    _array[0],
                });
        }

        /// <summary>
        /// Centres on landmark 27 and fits 31, then 29, with the same order on both sides so that
        /// each reference point pairs with its live counterpart.
        /// </summary>
        private Quaternion LeftFootRotation()
        {
            return RotationFit.RotationBetweenCentered(
                PoseLibrary.LandmarkPositions[27],
                new List<Vector3>
                {
                    PoseLibrary.LandmarkPositions[31],
                    PoseLibrary.LandmarkPositions[29],
                },
                _array[27],
                new List<Vector3>
                {
                    _array[31],
                    _array[29],
                });
        }

        /// <summary>
        /// Centres on landmark 15 and fits 19, 21 and 17 in that order for both the reference and
        /// the live pose.
        /// </summary>
        private Quaternion LeftHandRotation()
        {
            return RotationFit.RotationBetweenCentered(
                PoseLibrary.LandmarkPositions[15],
                new List<Vector3>
                {
                    PoseLibrary.LandmarkPositions[19],
                    PoseLibrary.LandmarkPositions[21],
                    PoseLibrary.LandmarkPositions[17],
                },
                _array[15],
                new List<Vector3>
                {
                    _array[19],
                    _array[21],
                    _array[17],
                });
        }

        /// <summary>
        /// Mirrors LeftFootRotation with centre 28 and points 32, then 30.
        /// </summary>
        private Quaternion RightFootRotation()
        {
            return RotationFit.RotationBetweenCentered(
                PoseLibrary.LandmarkPositions[28],
                new List<Vector3>
                {
                    PoseLibrary.LandmarkPositions[32],
                    PoseLibrary.LandmarkPositions[30],
                },
                _array[28],
                new List<Vector3>
                {
                    _array[32],
                    _array[30],
                });
        }

        /// <summary>
        /// Mirrors LeftHandRotation with centre 16 and points 20, 22 and 18.
        /// </summary>
        private Quaternion RightHandRotation()
        {
            return RotationFit.RotationBetweenCentered(
                PoseLibrary.LandmarkPositions[16],
                new List<Vector3>
                {
                    PoseLibrary.LandmarkPositions[20],
                    PoseLibrary.LandmarkPositions[22],
                    PoseLibrary.LandmarkPositions[18],
                },
                _array[16],
                new List<Vector3>
                {
                    _array[20],
                    _array[22],
                    _array[18],
                });
        }

        /// <summary>
        /// Starts zero-filled, so every landmark reads as Vector3.zero until it is set, and a
        /// rotation fit on an unset pose works on all-zero live points; an index outside 0 to 35
        /// throws IndexOutOfRangeException.
        /// </summary>
        private readonly Vector3[] _array = new Vector3[36];
    }
}
