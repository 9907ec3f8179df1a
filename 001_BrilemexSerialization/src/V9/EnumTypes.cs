using UnityEngine;

namespace Brilemex.Serialization.V9
{

//
// Enums
//


/// BodyPart specifies a body part, e.g. upper body, that may be clearly visible or
/// tracked in video
public enum BodyPart
{
    UpperBody = 0,
    Fingers = 1,
    LowerBody = 2,
}

/// TakeVideoAnimationType specifies the type of an animation clip, i.e. whether
/// it is a selectable calibration reference source or driver only
public enum TakeVideoAnimationType {
    /// <summary>
    /// Stored as integers, so 0, 1 and 2 must keep their meaning in saved clips.
    /// </summary>
    NeedsCalibrationReference = 0,
    CalibrationReference = 1,
    SelfCalibrationReference = 2,
}


} // namespace
