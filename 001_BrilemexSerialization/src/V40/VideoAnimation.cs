/*
 * Describes a video source with its size, duration, frame rate, sync offset, calibration data and
 * optional body poses; Upgrade copies the plain values, converts nested objects through their V40
 * Upgrade methods and casts the two enums by numeric value.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class VideoAnimation {
		public VideoCalibrationStatus CalibrationStatus { get; set; }
		public int                    Duration          { get; set; }
		[NotNull] public ExtrinsicsMatrix      ExtrinsicsMatrix { get; set; }
		[NotNull] public FrameRate             FrameRate        { get; set; }
		public int                    Height            { get; set; }
		/// <summary>
		/// IntrinsicsCalibrationPreset and Mocap are optional, and Upgrade keeps each one null when
		/// its V39 value is null.
		/// </summary>
		[CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
		[CanBeNull] public BodyPoses                Mocap            { get; set; }
		public bool                   Muted             { get; set; }
		[NotNull] public string               Path              { get; set; }
		public int                    ResolutionIndex   { get; set; }
		public int                    SyncOffset        { get; set; }
		public VideoTransformation    Transformation    { get; set; }
		public int                    Width             { get; set; }

		[NotNull]
		public static VideoAnimation Upgrade([NotNull] V39.VideoAnimation old) =>
			new VideoAnimation {
				Path = old.Path, Duration = old.Duration, Width = old.Width, Height = old.Height,
				FrameRate = V40.FrameRate.Upgrade(old.FrameRate), SyncOffset = old.SyncOffset, Muted = old.Muted,
				ResolutionIndex = old.ResolutionIndex,
				IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
					? null
					: V40.IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
				ExtrinsicsMatrix = V40.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
				Transformation = (VideoTransformation) old.Transformation,
				CalibrationStatus = (VideoCalibrationStatus) old.CalibrationStatus
			};
	}
}
