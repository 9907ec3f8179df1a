/*
 * Declares eleven enums of integer constants in their own namespace, so each type is distinct from
 * same-named enums elsewhere. Names that share a value, such as the Unity and Fbx members, cannot
 * be told apart once stored.
 */
using System;
using UnityEngine;

namespace Brilemex.Serialization.V40
{
    public enum BrilemexModelType
    {
        Imported,
        Default,
        DemoAsset,
        Builtin
    }

    public enum SalientRegion
    {
        /// <summary>
        /// Body to Face take 0 to 3 by position, so a reorder changes which name each number maps
        /// to.
        /// </summary>
        Body,
        LeftFingers,
        RightFingers,
        Face
    }

    [Serializable]
    public enum KeyType
    {
        Key,
        Extreme,
        Breakdown,
        InBetween
    }

    public enum VideoCalibrationStatus
    {
        NotCalibrated,
        FullBody,
        PartialBody
    }

    public enum PositionUnit
    {
        Meter = 0,
        Centimeter = 1,
        Unity = 0,
        Fbx = 1
    }

    [Serializable]
    public enum RotationUnit
    {
        Degrees = 0,
        Radians = 1,
        Unity = 0,
        Fbx = 0
    }

    [Serializable]
    public enum RotationOrder
    {
        ZXY = 0,
        YXZ = 1,
        XYZ = 2,
        YZX = 3,
        ZYX = 4,
        XZY = 5,
        Unity = 0,
        Fbx = 2
    }

    public enum CoordinateSystem
    {
        /// <summary>
        /// Unity, Fbx and Blender add no values: they alias L_XYZ 0, R_XYZ 6 and R_XZY 7.
        /// </summary>
        Unity = 0,
        Fbx = 6,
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

    public enum VideoTransformation
    {
        Rotate180FlipXY = 0,
        None = 0,
        Rotate270FlipXY = 1,
        Rotate90 = 1,
        /// <summary>
        /// Names for the same net transform share one value: a half turn mirrors both axes, so
        /// Rotate180 and FlipXY are both 2.
        /// </summary>
        Rotate180 = 2,
        FlipXY = 2,
        Rotate270 = 3,
        Rotate90FlipXY = 3,

        Rotate180FlipY = 4,
        FlipX = 4,
        Rotate270FlipY = 5,
        Rotate90FlipX = 5,
        Rotate180FlipX = 6,
        FlipY = 6,
        Rotate270FlipX = 7,
        Rotate90FlipY = 7
    }

    public enum ReachTarget
    {
        LeftFoot,
        RightFoot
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
