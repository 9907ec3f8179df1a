/*
 * Contract for a humanoid skeleton that extends IItemList and addresses landmarks both by Unity
 * HumanBodyBones and by integer index, with names, optional parent indices and per-bone rotations.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public interface IHumanoidSkeleton : IItemList
    {
        IReadOnlyList<int> JointsTouchingGroundInTPose { get; }

        Landmark this[HumanBodyBones i] { get; set; }

        bool ContainsPerson();

        int IndexOf(HumanBodyBones bone);

        string Name(int index);

        int? Parent(int index);

        Quaternion Rotation(HumanBodyBones bone);
    }
}
