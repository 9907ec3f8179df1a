/*
 * Describes a video track of a take: file path, size, duration, frame rate, sync offset, mute
 * flag, camera matrices, calibration status, transformation, optional mocap poses and a body
 * preview. Upgrade converts each part from the V46 video, casting enums by number.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class VideoAnimation {
		public VideoCalibrationStatus CalibrationStatus { get; set; }
		public int           Duration          { get; set; }
		[NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
		[NotNull] public FrameRate        FrameRate        { get; set; }
		[NotNull] public IntrinsicMatrix  IntrinsicMatrix  { get; set; }
		/// <summary>
		/// Null when the V46 video has no mocap poses; Upgrade passes that null through.
		/// </summary>
		[CanBeNull] public BodyPoses       Mocap            { get; set; }
		public bool    Muted             { get; set; }
		public int           OriginalHeight    { get; set; }
		public int           OriginalWidth     { get; set; }
		[NotNull] public string      Path              { get; set; }
		public int           SyncOffset        { get; set; }
		public VideoTransformation Transformation { get; set; }
		/// <summary>
		/// Upgrade always sets this to BodyAnimation.Upgrade(null), an all-empty body with one
		/// empty curve per muscle, not data taken from the V46 video.
		/// </summary>
		[NotNull] public BodyAnimation Preview { get; set; }

		[NotNull]
		public static VideoAnimation Upgrade([NotNull] V46.VideoAnimation old) {
			return new VideoAnimation {
				Path           = old.Path,
				Duration       = old.Duration,
				OriginalWidth  = old.OriginalWidth,
				OriginalHeight = old.OriginalHeight,
				FrameRate      = FrameRate.Upgrade(old.FrameRate),
				SyncOffset     = old.SyncOffset,
				Muted              = old.Muted,
				ExtrinsicsMatrix   = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				IntrinsicMatrix    = IntrinsicMatrix .Upgrade(old.IntrinsicMatrix),
				Mocap              = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
				Transformation     = (VideoTransformation)old.Transformation,
				CalibrationStatus  = (VideoCalibrationStatus)old.CalibrationStatus,
				Preview            = BodyAnimation.Upgrade(null)
			};
		}
	}
}
