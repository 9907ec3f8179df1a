/*
 * Declares six enums of integer constants in their own namespace, so each is a type distinct from
 * same-named enums elsewhere and needs an explicit cast to convert.
 */
using UnityEngine;




namespace Brilemex.Serialization.V35
{
    public enum SalientAnimationType
    {
        Body,
        LeftHand,
        RightHand,
        Face
    }

    public enum BrilemexModelType
    {
        Imported,
        Default,
        DemoAsset,
        Builtin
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

    /// <summary>
    /// Names that share a value are one value at run time: Rotate180 and FlipXY are both 2, so a
    /// stored 2 cannot show which name was meant.
    /// </summary>
    public enum VideoTransformation
    {
        Rotate180FlipXY = 0,
        None = 0,
        Rotate270FlipXY = 1,
        Rotate90 = 1,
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
}
