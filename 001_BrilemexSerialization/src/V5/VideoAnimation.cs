/*
 * Holds a video by id as a path and raw bytes, along with its duration, width, height, frame rate,
 * sync offset, mute flag, resolution index, intrinsics and extrinsics matrices, distortion
 * coefficients and a lens preset name. Upgrade copies the plain values and passes the three matrix
 * and coefficient structs through their own Upgrade methods.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V5
{
    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public string Path { get; set; }

        [NotNull]
        public byte[] Bytes { get; set; }
        
        public float Duration { get; set; }
        
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }

        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        public IntrinsicsMatrix Intrinsics { get; set; }
        public DistortionCoefficients DistortionCoefficients { get; set; }
        public ExtrinsicsMatrix Extrinsics { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V4.VideoAnimation old)
        {
            // CurrentLensPreset is not taken from the old video; it is set to a fixed empty
            // string, as in Take.Upgrade. The byte array is assigned as old.Bytes returns it, with
            // no copy made here.
            return new VideoAnimation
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
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Extrinsics = ExtrinsicsMatrix.Upgrade(old.Extrinsics),
                CurrentLensPreset = ""
            };
        }
    }
}
