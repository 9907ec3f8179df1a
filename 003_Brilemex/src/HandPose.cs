/*
 * Holds one value per hand bone in arrays that must have exactly HandBones.BoneCount entries,
 * indexable by bone enum or by integer. RotationBuffer is the generic form. HandPose stores
 * quaternions with a validity flag and converts to and from IsohandPose.
 */
using System;
using System.Collections.Generic;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public sealed class RotationBuffer<T>
        : IReadOnlyFrameList<T>
    {
        private readonly T[]
            rotations;

        public RotationBuffer()
            : this(new T[HandBones.BoneCount])
        { }

        /// <summary>
        /// The array is kept, not copied, so the caller and the buffer share it. A wrong length
        /// throws ArgumentException, and a null array throws when Length is read.
        /// </summary>
        public RotationBuffer(T[] rotations)
        {
            if (rotations.Length != HandBones.BoneCount)
            {
                throw new
                    ArgumentException
                        (nameof
                            (rotations));
            }

            this.rotations = rotations;
        }

        public int Count
        {
            get { return rotations.Length; }
        }

        public IReadOnlyList<T> Rotations
        {
            get
            { return rotations; }
        }

        public T this[
            HandBones
                .HandBone
                i]
        {
            // The enum values match the array positions, so the cast gives the slot directly;
            // Ring1 reads index 10.
            get { return rotations[(int)i]; }
            set { rotations[(int)i] = value; }
        }

        public T this[int i]
        {
            get { return rotations[i]; }
            set { rotations[i] = value; }
        }

        /// <summary>
        /// Returns the backing array itself, so changes made to the result change this buffer.
        /// </summary>
        public T[] Serialize()
        {
            return rotations;
        }
    }

    public sealed class HandPose : IBoneRotations
    {
        private bool isValid;

        private readonly Quaternion[]
            rotations;

        public HandPose(bool isValid = false)
            : this(isValid, new
                Quaternion[HandBones.BoneCount]) { }

        public HandPose(bool isValid, Quaternion[] rotations)
        {
            // Same length rule as RotationBuffer: anything other than 16 rotations throws before
            // any field is set.
            if (rotations.Length != HandBones.BoneCount)
            {
                throw new
                    ArgumentException
                        (nameof
                            (rotations));
            }

            IsValid = isValid;
            this.rotations = rotations;
        }

        public int RotationCount
        {
            get
            { return Rotations.Length; }
        }

        public bool IsValid
        {
            get
            { return isValid; }
            set
            { isValid = value; }
        }

        int IBoneRotations.Count => RotationCount;

        private Quaternion[] Rotations
        {
            get
            { return rotations; }
        }

        public Quaternion this[
            HandBones
                .HandBone
                i]
        {
            get { return Rotations[(int)i]; }
            set { Rotations[(int)i] = value; }
        }

        public Quaternion this[int i]
        {
            get { return Rotations[i]; }
            set { Rotations[i] = value; }
        }

        /// <summary>
        /// Validity and rotations go straight to the constructor, so an IsohandPose whose rotations
        /// do not hold 16 entries throws ArgumentException.
        /// </summary>
        public static HandPose
            FromIsohand(IsohandPose pose)
        {
            return new
                HandPose
                    (pose.IsValid,
                        pose.Rotations);
        }

        public IsohandPose
            ToIsohand()
        {
            // The new IsohandPose gets this pose's own array, so later writes through this pose's
            // indexers show up in it.
            return new
                IsohandPose
                {
                    IsValid = IsValid,
                    Rotations = Rotations,
                };
        }
    }
}
