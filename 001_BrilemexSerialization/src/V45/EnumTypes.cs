using UnityEngine;

namespace Brilemex.Serialization.V45
{

//
// Enums
//


/// Chirality specifies the handedness of a coordinate system
public enum Chirality
{
    Left = 0,
    Right = 1,
    Unity = Left,
    Fbx = Right,
}

/// CoordinateSystem specifies the handedness and axis order of a coordinate system
public enum CoordinateSystem
{
    /// <summary>
    /// Unity maps to 0, Fbx and Gltf to 6, Blender to 7.
    /// </summary>
    Unity = L_XYZ,
    Fbx = R_XYZ,
    Gltf = R_XYZ,
    Blender = R_XZY,
    /// <summary>
    /// Left-handed orders take 0 to 5 and right-handed 6 to 11; appending new values after 11 keeps
    /// stored data readable.
    /// </summary>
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
    R_ZYX = 11,
}

/// KeyType specifies types of animation keys
public enum KeyType
{
    /// <summary>
    /// Saved as integers, so these numbers must stay as they are for existing data to load.
    /// </summary>
    Key = 0,
    Extreme = 1,
    Breakdown = 2,
    InBetween = 3,
}

/// BrilemexModelType specifies types of Brilemex rig supported by Motive
public enum BrilemexModelType
{
    Imported = 0,
    Default = 1,
    DemoAsset = 2,
    Builtin = 3,
}

/// PositionUnit specifies units of measurement of 3D position data
public enum PositionUnit
{
    Meter = 0,
    Centimeter = 1,
    Unity = Meter,
    Fbx = Centimeter,
    Gltf = Meter,
}

/// ReachTarget is the target of a reach pose
public enum ReachTarget
{
    LeftFoot = 0,
    RightFoot = 1,
}

/// RotationOrder specifies the order axis rotations should be applied (where
/// different rotation orders are specified by Motive or the Brilemex framework)
public enum RotationOrder
{
    ZXY = 0,
    YXZ = 1,
    XYZ = 2,
    YZX = 3,
    ZYX = 4,
    XZY = 5,
    Unity = ZXY,
    Fbx = XYZ,
}

/// RotationUnit specifies units of measurement or rotation data
public enum RotationUnit
{
    Degrees = 0,
    Radians = 1,
    Unity = Degrees,
    Fbx = Degrees,
}

/// SalientRegion is a major region of the rig
public enum SalientRegion
{
    Body = 0,
    LeftFingers = 1,
    RightFingers = 2,
    Face = 3,
}

/// VideoCalibrationStatus specifies the completeness of calibration for an actor
/// (when estimating body pose from video directly, or driving a Brilemex rig with
/// a video calibrated actor)
public enum VideoCalibrationStatus
{
    NotCalibrated = 0,
    FullBody = 1,
    PartialBody = 2,
}

/// VideoTransformation specifies how video frames have been transformed for processing
public enum VideoTransformation
{
    /// <summary>
    /// Several names share each value, so a saved number maps back to more than one transformation
    /// name.
    /// </summary>
    Rotate180FlipXY = None,
    None = 0,
    Rotate270FlipXY = Rotate90,
    Rotate90 = 1,
    Rotate180 = FlipXY,
    FlipXY = 2,
    Rotate270 = 3,
    Rotate90FlipXY = 3,
    Rotate180FlipY = FlipX,
    FlipX = 4,
    Rotate270FlipY = Rotate90FlipX,
    Rotate90FlipX = 5,
    Rotate180FlipX = FlipY,
    FlipY = 6,
    Rotate270FlipX = Rotate90FlipY,
    Rotate90FlipY = 7,
}


/// <summary>
/// Groups a HumanPose for the body with separate Pose values for both hands and both feet.
/// </summary>
public struct FullHumanPose
{
    /// <summary>
    /// HumanPose and Pose are Unity value types, so copying this struct copies every field.
    /// </summary>
    public HumanPose body;
    /// <summary>
    /// Hand and foot poses are stored apart from the body pose.
    /// </summary>
    public Pose leftHand;
    public Pose rightHand;
    public Pose leftFoot;
    public Pose rightFoot;
}



} // namespace
