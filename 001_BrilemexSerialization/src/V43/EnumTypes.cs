namespace Brilemex.Serialization.V43
{

//
// Enums
//


/// KeyType specifies types of animation keys
public enum KeyType
{
    /// <summary>
    /// Values are stored as integers in saved data, so existing numbers must not be renumbered or
    /// reused.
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
    /// <summary>
    /// Engine and file-format names are aliases with the same value as a unit, so reading a saved
    /// value back yields the unit name, not the alias.
    /// </summary>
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
    /// <summary>
    /// Aliases share values with axis orders, so Unity and ZXY both store 0 and cannot be told
    /// apart after loading.
    /// </summary>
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
    /// Members are written before the ones they alias, which C# allows; several names share each
    /// value from 0 to 7, so parsing a stored number returns one of the names at that value.
    /// </summary>
    Rotate180FlipXY = None,
    None = 0,
    Rotate270FlipXY = Rotate90,
    Rotate90 = 1,
    Rotate180 = FlipXY,
    FlipXY = 2,
    Rotate270 = 3,
    /// <summary>
    /// Rotate270 and Rotate90FlipXY both equal 3, so either name saves the same number.
    /// </summary>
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
