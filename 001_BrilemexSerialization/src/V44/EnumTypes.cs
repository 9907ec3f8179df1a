namespace Brilemex.Serialization.V44
{

//
// Enums
//


/// Chirality specifies the handedness of a coordinate system
public enum Chirality
{
    Left = 0,
    Right = 1,
    /// <summary>
    /// Unity and Left share 0, Fbx and Right share 1; only the numbers are stored.
    /// </summary>
    Unity = Left,
    Fbx = Right,
}

/// CoordinateSystem specifies the handedness and axis order of a coordinate system
public enum CoordinateSystem
{
    /// <summary>
    /// Named systems alias the numbered ones, so Fbx and Gltf both resolve to 6 and load as the
    /// same value.
    /// </summary>
    Unity = L_XYZ,
    Fbx = R_XYZ,
    Gltf = R_XYZ,
    Blender = R_XZY,
    /// <summary>
    /// L_ values run 0 to 5 and R_ values 6 to 11, so a value of 6 or more is right-handed in this
    /// numbering.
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
    /// Each number from 0 to 7 carries a plain name and a rotation name; parsing a stored number
    /// cannot recover which name was written.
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



} // namespace
