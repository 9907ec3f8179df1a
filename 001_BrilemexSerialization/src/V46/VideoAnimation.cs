/*
 * Describes a video within a take's animation bundle: its path, duration, original size, frame
 * rate, sync offset, mute flag, extrinsic and intrinsic matrices, optional mocap poses,
 * transformation and calibration status. Upgrade copies plain values, converts the frame rate and
 * both matrices through their own Upgrade, and casts Transformation and CalibrationStatus to this
 * version's types.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{

public sealed class VideoAnimation
{
    public     VideoCalibrationStatus       CalibrationStatus { get; set; }
    [NotNull]  public       string          Path              { get; set; }
    public     int                          Duration          { get; set; }
    public     int                          OriginalHeight    { get; set; }
    public     int                          OriginalWidth     { get; set; }
    [NotNull]  public       FrameRate       FrameRate         { get; set; }
    public     int                          SyncOffset        { get; set; }
    public     bool                         Muted             { get; set; }
    [NotNull]  public       ExtrinsicsMatrix ExtrinsicsMatrix  { get; set; }
    [NotNull]  public       IntrinsicMatrix IntrinsicMatrix   { get; set; }
    [CanBeNull] public      BodyPoses       Mocap             { get; set; }
    public                  VideoTransformation Transformation { get; set; }

    /// <summary>
    /// Mocap stays null when the old video has none. Otherwise BodyPoses.Upgrade builds new poses
    /// that share the old pose list.
    /// </summary>
    [NotNull]
    public static VideoAnimation Upgrade([NotNull] V45.VideoAnimation old) =>
        new VideoAnimation
        {
            Path              = old.Path,
            Duration          = old.Duration,
            OriginalWidth     = old.OriginalWidth,
            OriginalHeight    = old.OriginalHeight,
            FrameRate         = FrameRate.Upgrade(old.FrameRate),
            SyncOffset        = old.SyncOffset,
            Muted             = old.Muted,
            ExtrinsicsMatrix  = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
            IntrinsicMatrix   = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
            Mocap             = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
            Transformation    = (VideoTransformation) old.Transformation,
            CalibrationStatus = (VideoCalibrationStatus) old.CalibrationStatus,
        };
}

}
