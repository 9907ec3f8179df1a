/*
 * Describes a video source with its size, timing, camera matrices, lens coefficients and optional
 * estimated pose, and upgrades a V5 video record. Upgrade copies the V5 fields and reads
 * old.Intrinsics and old.Extrinsics into the renamed matrix properties through their own Upgrade
 * methods. It sets the fields that are new in V6 to defaults: an empty lens preset, no mocap, a
 * rotation of 0 and neither axis flipped.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
{
    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public string Path { get; set; }
        
        /// <summary>
        /// The duration of the animation, in seconds.
        /// </summary>
        public float Duration { get; set; }
        
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        
        [NotNull]
        public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        
        [NotNull]
        public DistortionCoefficients DistortionCoefficients { get; set; }
        
        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        
        [NotNull]
        public string CurrentLensPreset { get; set; }
        
        /// <summary>
        /// Null after an upgrade, so only V6 data can supply estimated poses.
        /// </summary>
        [CanBeNull]
        public EstimatedPoseAnimation Mocap { get; set; }
        
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }
        
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V5.VideoAnimation old)
        {
            return new VideoAnimation
            {
                Id = old.Id,
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = old.FrameRate,
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.Intrinsics),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.Extrinsics),
                CurrentLensPreset = "",
                Mocap = null,
                Rotation = 0,
                FlippedX = false,
                FlippedY = false,
            };
        }
    }
    
    /// <summary>
    /// Holds a flat double array and three byte arrays, one each for the body, the left hand and
    /// the right hand. It has no Upgrade, and nothing here fixes how Values is laid out or how it
    /// lines up with the flags.
    /// </summary>
    public class EstimatedMotion
    {
        [NotNull]
        public double[] Values { get; set; }
        
        [NotNull]
        public byte[] HasBody { get; set; }
        
        [NotNull]
        public byte[] HasLeftHand { get; set; }
        
        [NotNull]
        public byte[] HasRightHand { get; set; }
    }
}
