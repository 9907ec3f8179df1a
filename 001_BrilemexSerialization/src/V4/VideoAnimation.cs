/*
 * Holds one video's id, path, raw bytes, size, timing, mute flag, resolution index, intrinsics and
 * extrinsics matrices, and distortion coefficients. Upgrade copies the plain fields and passes the
 * three struct members through their own V4 upgraders.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V4
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        /// <summary>
        /// Bytes gets the array the old object returns, and no new array is allocated here.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }
        public float Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// These three members are structs, so each upgrader returns a separate value, and the
        /// result holds its own copy.
        /// </summary>
        public IntrinsicsMatrix Intrinsics { get; set; }
        public DistortionCoefficients DistortionCoefficients { get; set; }
        public ExtrinsicsMatrix Extrinsics { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V3.VideoAnimation old) =>
            new VideoAnimation
            {
                Id = old.Id,
                Path = old.Path,
                Bytes = old.Bytes,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = old.FrameRate,
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                Intrinsics = IntrinsicsMatrix.Upgrade(old.Intrinsics),
                DistortionCoefficients = Serialization.V4.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Extrinsics = ExtrinsicsMatrix.Upgrade(old.Extrinsics),
            };
    }
}
