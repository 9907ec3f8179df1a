namespace Brilemex.Serialization.V5
{

//
// Enums
//


/// BodyPart specifies a body part, e.g. upper body, that may be clearly visible or
/// tracked in video
public enum BodyPart
{
    /// <summary>
    /// Stored as integers; keep these numbers fixed so older saved data still loads.
    /// </summary>
    UpperBody = 0,
    Fingers = 1,
    LowerBody = 2,
}


} // namespace
