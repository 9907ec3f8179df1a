/*
 * Upgrades a video source record to V33 and derives its CalibrationStatus from the V32 extrinsics
 * matrix. The optional preset and mocap data are upgraded only when present and stay null
 * otherwise. The frame rate and the matrix go through their own Upgrade methods, and
 * Transformation is cast by number.
 */
#pragma warning disable 0612
#pragma warning disable 1591

namespace Brilemex.Serialization.V33
{
	public sealed class VideoAnimation
	{
		public int Id { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string Path { get; set; } = default;
		public int Duration { get; set; } = default;
		public int Width { get; set; } = default;
		public int Height { get; set; } = default;
		public Rational FrameRate { get; set; } = default;
		public int SyncOffset { get; set; } = default;
		public bool Muted { get; set; } = default;
		public int ResolutionIndex { get; set; } = default;
		[JetBrains.Annotations.CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; } = default;
		[JetBrains.Annotations.NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; } = default;
		public VideoCalibrationStatus CalibrationStatus { get; set; } = default;
		[JetBrains.Annotations.CanBeNull] public MocapPoseAnimation Mocap { get; set; } = default;
		public VideoTransformation Transformation { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static VideoAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.VideoAnimation old)
		{
			// Returns true only when all sixteen entries equal 0. A single nonzero entry, such as
			// M00 = 1 in an identity matrix, makes it false.
			bool AllDefault(global::Brilemex.Serialization.V32.ExtrinsicsMatrix m)
				=> m.M00 == 0
				&& m.M01 == 0
				&& m.M02 == 0
				&& m.M03 == 0
				&& m.M10 == 0
				&& m.M11 == 0
				&& m.M12 == 0
				&& m.M13 == 0
				&& m.M20 == 0
				&& m.M21 == 0
				&& m.M22 == 0
				&& m.M23 == 0
				&& m.M30 == 0
				&& m.M31 == 0
				&& m.M32 == 0
				&& m.M33 == 0
				;

			// CalibrationStatus is read from the V32 matrix before that matrix is upgraded. All
			// zeros gives NotCalibrated and anything else gives FullBody, so no upgraded video
			// starts with any other status.
			return new VideoAnimation
			{
				Id = old.Id,
				Path = old.Path,
				Duration = old.Duration,
				Width = old.Width,
				Height = old.Height,
				FrameRate = Rational.Upgrade(old.FrameRate),
				SyncOffset = old.SyncOffset,
				Muted = old.Muted,
				ResolutionIndex = old.ResolutionIndex,
				IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset is { } p ? IntrinsicsCalibrationPreset.Upgrade(p) : null,
				ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				Mocap = old.Mocap is { } mocap ? MocapPoseAnimation.Upgrade(mocap) : null,
				Transformation = (VideoTransformation) old.Transformation,
				CalibrationStatus = AllDefault(old.ExtrinsicsMatrix)
					? VideoCalibrationStatus.NotCalibrated
					: VideoCalibrationStatus.FullBody
			};
		}
	}
}
