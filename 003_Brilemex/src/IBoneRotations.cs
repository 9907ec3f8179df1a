/*
 * A read-only rotation lookup indexed by hand bone, with count and validity.
 */
using UnityEngine;

namespace Brilemex
{
    public interface IBoneRotations
    {
        int Count { get; }

        Quaternion this[HandBones.HandBone i] { get; }

        bool IsValid { get; }
    }
}
