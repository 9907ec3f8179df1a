namespace Brilemex.Serialization.V46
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

/// CoordinateSystem specifies the right, up and forward axes of a coordinate system
[System.Flags]
public enum CoordinateSystem
{
    RIGHT_X = 1,
    RIGHT_Y = 2,
    RIGHT_Z = 4,
    RIGHT_NEG = 8,
    UP_X = 16,
    UP_Y = 32,
    UP_Z = 64,
    UP_NEG = 128,
    FORWARD_NEG = 256,
    /// <summary>
    /// Unity is 1 | 32 = 33: right along +X, up along +Y, forward not negated.
    /// </summary>
    Unity = RIGHT_X | UP_Y,
    /// <summary>
    /// MayaY is 1 | 8 | 32 = 41, the Unity axes with right negated.
    /// </summary>
    MayaY = RIGHT_X | RIGHT_NEG | UP_Y,
    /// <summary>
    /// MayaZ is 1 | 8 | 64 | 256 = 329: right negated, up along Z, forward negated.
    /// </summary>
    MayaZ = RIGHT_X | RIGHT_NEG | UP_Z | FORWARD_NEG,
    /// <summary>
    /// Blender, Gltf, Adam and NOT_FBX_TODO are aliases, so they store the same bits as MayaZ or
    /// MayaY.
    /// </summary>
    Blender = MayaZ,
    NOT_FBX_TODO = MayaY,
    Gltf = MayaY,
    Adam = MayaY,
}

/// KeyType specifies types of animation keys
public enum KeyType
{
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
    /// <summary>
    /// Roblox and Velberia are appended after 3, leaving earlier stored values unchanged.
    /// </summary>
    Roblox = 4,
    Velberia = 5,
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
    /// <summary>
    /// Value 2 is named UpperBody here, where older versions name it PartialBody; the stored number
    /// is the same.
    /// </summary>
    UpperBody = 2,
}

/// VideoTransformation specifies how video frames have been transformed for processing
public enum VideoTransformation
{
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

} // namespace
