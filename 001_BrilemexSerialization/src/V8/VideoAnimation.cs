using System.IO;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class VideoAnimation
    {
        public int Id { get; set; }

        /// <summary>
        /// Should be absolute or relative to the Unity Project. Could be relative to the `Application.persistentDataPath`.
        /// Normally if the this was imported from outside the Application, its absolute, that is OS specific path
        /// like `C:\\Users\\Usuario\...`. In case of a Internal video recording, this could be a relative like:
        /// `Student/Takes/Take1.mp4`
        /// </summary>
        [NotNull]
        public string Path { get; set; }

        public float Duration { get; set; }
        
        public int Width { get; set; }

        public int Height { get; set; }

        public float FrameRate { get; set; }

        public float SyncOffset { get; set; }

        public bool Muted { get; set; }

        public int ResolutionIndex { get; set; }

        /// <summary>
        /// Intrinsics camera calibration parameters. It is the calibration that belongs to this video animation
        /// </summary>
        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        
        /// <summary>
        /// Extrinsics camera calibration parameters. It is the calibration that belongs to this video animation
        /// </summary>
        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        
        
        /// <summary>
        /// MOCAP EstimatedPoseAnimation
        /// </summary>
        [CanBeNull]
        public EstimatedPoseAnimation Mocap { get; set; }
        
        public int Rotation { get; set; }
        
        public bool FlippedX { get; set; }
        
        public bool FlippedY { get; set; }

        /// <summary>
        /// IntrinsicsCalibrationPreset is a new field with nothing to carry over, so it is always
        /// null after upgrade and readers must handle that. Mocap is null-checked because it is
        /// optional. ExtrinsicsMatrix is upgraded with no check, so a null V7 matrix throws.
        /// Rotation and the flip flags are copied unchanged.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.VideoAnimation old) =>
            new VideoAnimation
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
                IntrinsicsCalibrationPreset = null,
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap), 
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
    }
}
