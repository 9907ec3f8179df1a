/*
 * Holds a video's animation settings in memory (file path, frame count, frame size, camera
 * intrinsics and extrinsics, an optional motion capture track, orientation, calibration status and
 * a preview clip) and converts them to and from the serialized VideoAnimation form. FromAnimation
 * builds an instance through Create and the public constructor while a static flag stops the
 * constructor's server prewarm call, and ToAnimation converts back. Some properties read and write
 * StateCell fields, others are plain auto-properties. Transformation decides DisplayWidth and
 * DisplayHeight and is changed by Mirror and Rotate. The constructor makes a preview sprite that
 * Dispose releases.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public sealed class VideoAnimationAsset : IDisposable
    {
        /// <summary>
        /// Shared by every instance and true only while FromAnimation runs; the constructor skips
        /// GeppettoV3Server.Prewarm while it is set.
        /// </summary>
        private static bool _suppressPrewarm;

        /// <summary>
        /// Backing cells for the matching properties below, each created with the initial value
        /// shown; the properties only get and set their Value.
        /// </summary>
        private readonly StateCell<VideoCalibrationStatus> _calibrationStatus = new StateCell<VideoCalibrationStatus>(VideoCalibrationStatus.NotCalibrated, null, "CalibrationStatus");
        private readonly StateCell<CameraExtrinsics> _extrinsics = new StateCell<CameraExtrinsics>(default(CameraExtrinsics), null, "VideoAnimation.Extrinsics");
        private readonly StateCell<Matrix3x4> _intrinsics = new StateCell<Matrix3x4>(default(Matrix3x4), null, "VideoAnimation.Intrinsics");
        private readonly StateCell<bool> _muted = new StateCell<bool>(false, null, null);
        private readonly StateCell<string> _path = new StateCell<string>(null, null, "Path");
        private readonly StateCell<VideoTransformation> _transformation = new StateCell<VideoTransformation>(VideoTransformation.None, null, null);

        /// <summary>
        /// Counted in frames, since DurationSeconds converts it with FrameRate.
        /// </summary>
        public int Duration { get; set; }

        public Timebase FrameRate { get; set; }

        public Matrix3x4 Intrinsics
        {
            get => _intrinsics.Value;
            set => _intrinsics.Value = value;
        }

        public CameraExtrinsics Extrinsics
        {
            get => _extrinsics.Value;
            set => _extrinsics.Value = value;
        }

        [CanBeNull]
        public PoseTrack2 Mocap { get; set; }

        public bool Muted
        {
            get => _muted.Value;
            set => _muted.Value = value;
        }

        public int OriginalHeight { get; set; }

        public int OriginalWidth { get; set; }

        public string Path
        {
            get => _path.Value;
            set => _path.Value = value;
        }

        /// <summary>
        /// Checks the file system on every read: an existing file gives just its name, anything
        /// else gives a message holding the full path. A null Path makes File.Exists return false,
        /// so it also takes the message branch.
        /// </summary>
        public string FileName => File.Exists(Path)
            ? System.IO.Path.GetFileName(Path) : $"File not found - {Path}";

        public VideoTransformation Transformation
        {
            get => _transformation.Value;
            set => _transformation.Value = value;
        }

        public VideoCalibrationStatus CalibrationStatus
        {
            get => _calibrationStatus.Value;
            set => _calibrationStatus.Value = value;
        }

        public Sprite PreviewSprite { get; private set; }

        public HumanMotionClip Preview { get; set; }

        [NotNull]
        public static VideoAnimationAsset FromAnimation(
            [NotNull] VideoAnimation animation)
        {
            // Only the rate is copied from the serialized frame rate into a new Timebase, which
            // Create passes on for the preview clip.
            var rate = new Timebase(animation.FrameRate.Rate);

            // The flag is set before Create so the constructor skips prewarming. The finally block
            // clears it even when a conversion throws, so later constructor calls still prewarm.
            _suppressPrewarm = true;
            try
            {
                return Create(
                    animation, rate);
            }
            finally { _suppressPrewarm = false; }
        }

        [NotNull]
        private static VideoAnimationAsset Create(
            [NotNull] VideoAnimation animation, Timebase frameRate)
        {
            // Intrinsics and extrinsics are always supplied on this path, so the constructor's
            // fallbacks for them are not used. A null Mocap stays null, and the preview is
            // converted with the same frame rate as the asset.
            return new VideoAnimationAsset(
                animation.Path, animation.Duration,
                animation.OriginalWidth, animation.OriginalHeight,
                frameRate: frameRate,
                muted: animation.Muted,
                intrinsics: Matrix3x4.FromIntrinsicMatrix(animation.IntrinsicMatrix),
                extrinsics: CameraExtrinsics.FromExtrinsicsMatrix(animation.ExtrinsicsMatrix),
                mocap: animation.Mocap == null ? null : PoseTrack2.FromBodyPoses(animation.Mocap),
                transformation: animation.Transformation,
                calibrationStatus: animation.CalibrationStatus,
                preview: HumanMotionClip.FromBodyAnimation(animation.Preview, frameRate));
        }

        /// <summary>
        /// Null intrinsics fall back to a matrix built from the original frame size, null
        /// extrinsics to CameraExtrinsics.Identity, and a null preview to an empty clip at the
        /// given frame rate. A preview sprite is made during construction, and prewarming runs last
        /// unless FromAnimation is building the instance.
        /// </summary>
        public VideoAnimationAsset(
            string path, int duration, int originalWidth, int originalHeight, Timebase frameRate, bool muted = false,
            Matrix3x4? intrinsics = null, CameraExtrinsics? extrinsics = null, [CanBeNull] PoseTrack2 mocap = null,
            VideoTransformation transformation = VideoTransformation.None,
            VideoCalibrationStatus calibrationStatus = VideoCalibrationStatus.NotCalibrated, [CanBeNull] HumanMotionClip preview = null)
        {
            Intrinsics = intrinsics ?? Matrix3x4.FromFrameSize(originalWidth, originalHeight);
            Path = path;
            Duration = duration;
            OriginalWidth = originalWidth;
            OriginalHeight = originalHeight;
            FrameRate = frameRate;
            Muted = muted;
            Extrinsics = extrinsics ?? CameraExtrinsics.Identity;
            GeneratePreviewSprite();
            Mocap = mocap;
            Transformation = transformation;
            CalibrationStatus = calibrationStatus;
            Preview = preview ?? new HumanMotionClip(frameRate);
            if (!_suppressPrewarm) GeppettoV3Server.Prewarm();
        }

        /// <summary>
        /// A new value is built on each read from the display size, intrinsics, the all-zero
        /// Distortion and extrinsics, so it follows later changes to Transformation.
        /// </summary>
        public CameraCalibration Calibration => new CameraCalibration(
            DisplayHeight, DisplayWidth, Intrinsics, Distortion, Extrinsics);

        public float DurationSeconds => FrameRate.FramesToSeconds(Duration);

        /// <summary>
        /// Every coefficient is zero, and each read returns a new value.
        /// </summary>
        public DistortionState Distortion => new DistortionState(0, 0, 0, 0, 0);

        /// <summary>
        /// The four unrotated and 180-degree states return OriginalHeight and the 90 and 270 states
        /// return OriginalWidth. For a 1920 by 1080 original, None gives 1080 and Rotate90 gives
        /// 1920. Any value outside the eight cases throws.
        /// </summary>
        public int DisplayWidth { get {
            switch (Transformation) {
                case VideoTransformation.None:
                case VideoTransformation.Rotate180:
                case VideoTransformation.FlipX:
                case VideoTransformation.Rotate180FlipX:
                     return OriginalHeight;
                case VideoTransformation.Rotate270:
                case VideoTransformation.Rotate90FlipX:
                case VideoTransformation.Rotate270FlipX:
                case VideoTransformation.Rotate90:
                     return OriginalWidth;
                default:
                     throw new UnreachableCodeException();
            }
        } }

        /// <summary>
        /// The counterpart of DisplayWidth with the two dimensions swapped. The same 1920 by 1080
        /// original gives 1920 for None and 1080 for Rotate90.
        /// </summary>
        public int DisplayHeight { get {
            switch (Transformation) {
                case VideoTransformation.None:
                case VideoTransformation.Rotate180:
                case VideoTransformation.FlipX:
                case VideoTransformation.Rotate180FlipX:
                    return OriginalWidth;
                case VideoTransformation.Rotate270:
                case VideoTransformation.Rotate90FlipX:
                case VideoTransformation.Rotate270FlipX:
                case VideoTransformation.Rotate90:
                    return OriginalHeight;
                default:
                    throw new UnreachableCodeException();
            }
        } }

        /// <summary>
        /// 88200 samples on one channel at 44100 Hz make a two-second clip that is not streamed.
        /// </summary>
        private AudioClip CreateDebugAudioClip()
        {
            return AudioClip.Create("Debug Audio Clip", 88200, 1, 44100, false);
        }

        /// <summary>
        /// Runs from the constructor and may be called again, and each call assigns a new sprite to
        /// PreviewSprite.
        /// </summary>
        public void GeneratePreviewSprite()
        {
            var clip = CreateDebugAudioClip();

            PreviewSprite = WaveformRenderer.CreateWaveformSprite(clip, 4096f, 30f);
            // The clip is only needed while the sprite is being drawn.
            UnityEngine.Object.Destroy(clip); // Destroy, clearing unused memory
        }

        /// <summary>
        /// Only the preview sprite is released here, and all other state is left as it is.
        /// </summary>
        public void Dispose()
        {
            WaveformRenderer.DestroySprite(PreviewSprite);
        }

        /// <summary>
        /// Reverses Create: the frame rate goes back to just its rate, a null Mocap stays null, and
        /// the preview clip is converted back to a body animation.
        /// </summary>
        public VideoAnimation ToAnimation()
        {
            return new VideoAnimation
            {
                Path = Path, Duration = Duration,
                OriginalWidth = OriginalWidth, OriginalHeight = OriginalHeight,
                FrameRate = new FrameRate { Rate = FrameRate.Rate },
                Muted = Muted, IntrinsicMatrix = Intrinsics.ToIntrinsicMatrix(),
                ExtrinsicsMatrix = Extrinsics.ToExtrinsicsMatrix(),
                Mocap = Mocap?.ToBodyPoses(),
                Transformation = Transformation, CalibrationStatus = CalibrationStatus,
                Preview = Preview.ToBodyAnimation()
            };
        }

        /// <summary>
        /// Only Transformation changes. Each pair stays inside one of the two groups that
        /// DisplayWidth and DisplayHeight switch on, so mirroring never changes the display size.
        /// </summary>
        public void Mirror()
        {
            // Mirror swaps states in pairs: None and FlipX, Rotate180 and Rotate180FlipX, Rotate90 and
            // Rotate270FlipX, Rotate90FlipX and Rotate270.
            // Calling it twice restores the original state.
            switch (Transformation) {
                case VideoTransformation.None:
                    Transformation = VideoTransformation.FlipX;
                    break;
                case VideoTransformation.FlipX:
                    Transformation = VideoTransformation.None;
                    break;
                case VideoTransformation.Rotate180FlipX:
                    Transformation = VideoTransformation.Rotate180;
                    break;
                case VideoTransformation.Rotate180:
                    Transformation = VideoTransformation.Rotate180FlipX;
                    break;
                case VideoTransformation.Rotate90:
                    Transformation = VideoTransformation.Rotate270FlipX;
                    break;
                case VideoTransformation.Rotate90FlipX:
                    Transformation = VideoTransformation.Rotate270;
                    break;
                case VideoTransformation.Rotate270FlipX:
                    Transformation = VideoTransformation.Rotate90;
                    break;
                case VideoTransformation.Rotate270:
                    Transformation = VideoTransformation.Rotate90FlipX;
                    break;
                default:
                    throw new UnreachableCodeException();
            }
        }

        /// <summary>
        /// Turns a quarter step, running None, Rotate90, Rotate180, Rotate270 and back to None, and
        /// FlipX, Rotate90FlipX, Rotate180FlipX, Rotate270FlipX and back to FlipX. Four calls
        /// restore the starting state. Every call moves between the two display groups, so
        /// DisplayWidth and DisplayHeight swap each time. Unknown values throw.
        /// </summary>
        public void Rotate()
        {
            switch (Transformation) {
                case VideoTransformation.None:
                    Transformation = VideoTransformation.Rotate90;
                    break;
                case VideoTransformation.FlipX:
                    Transformation = VideoTransformation.Rotate90FlipX;
                    break;
                case VideoTransformation.Rotate180FlipX:
                    Transformation = VideoTransformation.Rotate270FlipX;
                    break;
                case VideoTransformation.Rotate180:
                    Transformation = VideoTransformation.Rotate270;
                    break;
                case VideoTransformation.Rotate90:
                    Transformation = VideoTransformation.Rotate180;
                    break;
                case VideoTransformation.Rotate90FlipX:
                    Transformation = VideoTransformation.Rotate180FlipX;
                    break;
                case VideoTransformation.Rotate270FlipX:
                    Transformation = VideoTransformation.FlipX;
                    break;
                case VideoTransformation.Rotate270:
                    Transformation = VideoTransformation.None;
                    break;
                default:
                    throw new UnreachableCodeException();
            }
        }
    }
}
