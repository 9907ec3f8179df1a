/*
 * Declares two enums of integer constants in their own namespace. Gltf adds no value: it equals
 * Fbx and R_XYZ, all 6, so a stored 6 cannot show which name was meant.
 */
using System;
using UnityEngine;

namespace Brilemex.Serialization.V43
{
    public enum CoordinateSystem
    {
        Unity = 0,
        Fbx = 6,
        Gltf = 6,
        Blender = 7,
        L_XYZ = 0,
        L_XZY = 1,
        L_YXZ = 2,
        L_YZX = 3,
        L_ZXY = 4,
        L_ZYX = 5,
        R_XYZ = 6,
        R_XZY = 7,
        R_YXZ = 8,
        R_YZX = 9,
        R_ZXY = 10,
        R_ZYX = 11
    }

    [Serializable]
    public enum Chirality
    {
        Left = 0,
        Right = 1,
        Unity = 0,
        Fbx = 1
    }
}
