/*
 * Defines the V14 form of saved recording data (timeline, tracks, clips, filters, animations,
 * video and camera calibration). Each class has a static Upgrade that builds it from the matching
 * V13 object. Upgrade runs top down: Timeline.Upgrade maps each track, Track.Upgrade maps each
 * clip, and Clip.Upgrade upgrades its settings, filter lists and optional bundle. Nested V14 class
 * types go through their own Upgrade, while primitives, strings, arrays, lists and curves are
 * assigned directly. Only three nested values are null-checked first; other nested Upgrades read
 * their argument at once and throw on null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V14 {
	public sealed class RecordingSettings {
		public bool Facial { get; set; }
		public bool LipSync { get; set; }
		public bool Audio { get; set; }
		/// <summary>
		/// Upgrade assigns the V13 array directly, so its length is whatever the old data held; no
		/// bone count is checked here.
		/// </summary>
		[NotNull] public bool[] HumanBones { get; set; }

		/// <summary>
		/// A null argument throws NullReferenceException on the first property read; no nested
		/// object needs converting, so every member is assigned straight from the old settings.
		/// </summary>
		[NotNull]
		public static RecordingSettings Upgrade([NotNull] V13.RecordingSettings old) {
			return new RecordingSettings {
				Facial = old.Facial,
				LipSync = old.LipSync,
				Audio = old.Audio,
				HumanBones = old.HumanBones,
			};
		}
	}

	public sealed class AnimationBundle {
		/// <summary>
		/// Each id is nullable: a missing animation of that kind stays null through Upgrade, and a
		/// present id keeps its number, so 7 stays 7.
		/// </summary>
		[CanBeNull] public int? HumanAnimationId { get; set; }
		[CanBeNull] public int? FacialAnimationId { get; set; }
		[CanBeNull] public int? LipSyncAnimationId { get; set; }
		[CanBeNull] public int? AudioClipAnimationId { get; set; }
		[CanBeNull] public int? TransformAnimationId { get; set; }
		[CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
		/// <summary>
		/// Unlike the single ids above, video ids form a list, assigned directly in Upgrade with no
		/// per-item conversion.
		/// </summary>
		[NotNull] public List<int> VideoAnimationIds { get; set; }

		/// <summary>
		/// Clip.Upgrade calls this only when its V13 sample is non-null, so the bundle itself needs
		/// no null handling.
		/// </summary>
		[NotNull]
		public static AnimationBundle Upgrade([NotNull] V13.AnimationBundle old) {
			return new AnimationBundle {
				HumanAnimationId = old.HumanAnimationId,
				FacialAnimationId = old.FacialAnimationId,
				LipSyncAnimationId = old.LipSyncAnimationId,
				AudioClipAnimationId = old.AudioClipAnimationId,
				TransformAnimationId = old.TransformAnimationId,
				TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
				VideoAnimationIds = old.VideoAnimationIds,
			};
		}
	}

	public sealed class HumanAnimation {
		public int Id { get; set; }
		/// <summary>
		/// Muscles is assigned directly in Upgrade, while each of the five PoseAnimation parts goes
		/// through PoseAnimation.Upgrade. Each part must therefore be non-null in the V13 data, or
		/// the upgrade throws.
		/// </summary>
		[NotNull] public AnimationCurve[] Muscles { get; set; }
		[NotNull] public PoseAnimation Body { get; set; }
		[NotNull] public PoseAnimation LeftFoot { get; set; }
		[NotNull] public PoseAnimation RightFoot { get; set; }
		[NotNull] public PoseAnimation LeftHand { get; set; }
		[NotNull] public PoseAnimation RightHand { get; set; }

		[NotNull]
		public static HumanAnimation Upgrade([NotNull] V13.HumanAnimation old) {
			return new HumanAnimation {
				Id = old.Id,
				Muscles = old.Muscles,
				Body = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot = PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand = PoseAnimation.Upgrade(old.RightHand),
			};
		}
	}

	public sealed class FacialAnimation {
		public int Id { get; set; }
		public float Duration { get; set; }
		/// <summary>
		/// Blend shapes are name/curve pairs kept in their V13 order, since the list is assigned
		/// directly rather than rebuilt.
		/// </summary>
		[NotNull] public List<(string name, AnimationCurve value)> BlendShapes { get; set; }
		[NotNull] public PoseAnimation HeadPose { get; set; }
		[NotNull] public PoseAnimation CameraPose { get; set; }
		[NotNull] public RotationAnimation LeftEye { get; set; }
		[NotNull] public RotationAnimation RightEye { get; set; }

		/// <summary>
		/// Head and camera poses are upgraded through PoseAnimation.Upgrade and each eye through
		/// RotationAnimation.Upgrade. None of the four is null-checked first.
		/// </summary>
		[NotNull]
		public static FacialAnimation Upgrade([NotNull] V13.FacialAnimation old) {
			return new FacialAnimation {
				Id = old.Id,
				Duration = old.Duration,
				BlendShapes = old.BlendShapes,
				HeadPose = PoseAnimation.Upgrade(old.HeadPose),
				CameraPose = PoseAnimation.Upgrade(old.CameraPose),
				LeftEye = RotationAnimation.Upgrade(old.LeftEye),
				RightEye = RotationAnimation.Upgrade(old.RightEye),
			};
		}
	}

	public sealed class AudioClipAnimation {
		public int Id { get; set; }
		/// <summary>
		/// The clip is assigned directly in Upgrade, with no conversion between versions.
		/// </summary>
		[NotNull] public AudioClip AudioClip { get; set; }

		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] V13.AudioClipAnimation old) {
			return new AudioClipAnimation {
				Id = old.Id,
				AudioClip = old.AudioClip,
			};
		}
	}

	public sealed class LipSyncAnimation {
		public int Id { get; set; }
		/// <summary>
		/// Uses the same name/curve pair layout as FacialAnimation, but carries no poses or eye
		/// rotations.
		/// </summary>
		[NotNull] public List<(string name, AnimationCurve value)> BlendShapes { get; set; }
		public float Duration { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] V13.LipSyncAnimation old) {
			return new LipSyncAnimation {
				Id = old.Id,
				BlendShapes = old.BlendShapes,
				Duration = old.Duration,
			};
		}
	}

	public sealed class TransformAnimation {
		public int Id { get; set; }
		/// <summary>
		/// Wraps a single PoseAnimation under an id. Upgrade converts that pose and copies the id.
		/// </summary>
		[NotNull] public PoseAnimation PoseAnimation { get; set; }

		[NotNull]
		public static TransformAnimation Upgrade([NotNull] V13.TransformAnimation old) {
			return new TransformAnimation {
				Id = old.Id,
				PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation),
			};
		}
	}

	public sealed class EstimatedPoseAnimation {
		/// <summary>
		/// Each array is mapped element by element with Select and ToArray, so length and order are
		/// kept. For example, a V13 body array of 5 landmarks becomes a new array of 5 in the same
		/// order, and an empty array stays empty.
		/// </summary>
		[NotNull] public LandmarkAnimation[] BodyAnimation { get; set; }
		[NotNull] public LandmarkAnimation[] LeftHandAnimation { get; set; }
		[NotNull] public LandmarkAnimation[] RightHandAnimation { get; set; }

		[NotNull]
		public static EstimatedPoseAnimation Upgrade([NotNull] V13.EstimatedPoseAnimation old) {
			return new EstimatedPoseAnimation {
				BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
				LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
				RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
			};
		}
	}

	/// <summary>
	/// Same three-array layout as EstimatedPoseAnimation, but with an Id and PositionAnimation
	/// elements, which have no Visibility curve.
	/// </summary>
	public sealed class TriangulatedPoseAnimation {
		public int Id { get; set; }
		[NotNull] public PositionAnimation[] BodyAnimation { get; set; }
		[NotNull] public PositionAnimation[] LeftHandAnimation { get; set; }
		[NotNull] public PositionAnimation[] RightHandAnimation { get; set; }

		[NotNull]
		public static TriangulatedPoseAnimation Upgrade([NotNull] V13.TriangulatedPoseAnimation old) {
			return new TriangulatedPoseAnimation {
				Id = old.Id,
				BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
				LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
				RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
			};
		}
	}

	public sealed class VideoAnimation {
		public int Id { get; set; }
		[NotNull] public string Path { get; set; }
		public float Duration { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public float FrameRate { get; set; }
		public float SyncOffset { get; set; }
		public bool Muted { get; set; }
		public int ResolutionIndex { get; set; }
		/// <summary>
		/// May be null. Upgrade maps null to null and upgrades a present preset.
		/// </summary>
		[CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
		[NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
		/// <summary>
		/// May be null, handled in Upgrade the same way as the calibration preset.
		/// </summary>
		[CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
		public int Rotation { get; set; }
		public bool FlippedX { get; set; }
		public bool FlippedY { get; set; }

		/// <summary>
		/// Two of the nested values are null-checked before their Upgrade runs, and
		/// ExtrinsicsMatrix is upgraded unconditionally. The remaining fields are copied one for
		/// one.
		/// </summary>
		[NotNull]
		public static VideoAnimation Upgrade([NotNull] V13.VideoAnimation old) {
			return new VideoAnimation {
				Id = old.Id,
				Path = old.Path,
				Duration = old.Duration,
				Width = old.Width,
				Height = old.Height,
				FrameRate = old.FrameRate,
				SyncOffset = old.SyncOffset,
				Muted = old.Muted,
				ResolutionIndex = old.ResolutionIndex,
				IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null :
					IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
				ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
				Rotation = old.Rotation,
				FlippedX = old.FlippedX,
				FlippedY = old.FlippedY,
			};
		}
	}

	public sealed class EstimatedMotion {
		/// <summary>
		/// The four arrays are assigned directly in Upgrade, and no agreement in length between
		/// Values and the three byte arrays is checked.
		/// </summary>
		[NotNull] public double[] Values { get; set; }
		[NotNull] public byte[] HasBody { get; set; }
		[NotNull] public byte[] HasLeftHand { get; set; }
		[NotNull] public byte[] HasRightHand { get; set; }

		[NotNull]
		public static EstimatedMotion Upgrade([NotNull] V13.EstimatedMotion old) {
			return new EstimatedMotion {
				Values = old.Values,
				HasBody = old.HasBody,
				HasLeftHand = old.HasLeftHand,
				HasRightHand = old.HasRightHand,
			};
		}
	}

	/// <summary>
	/// Shared building block for body parts, head, camera and transform animations. Upgrade
	/// converts the position and rotation separately, and neither is null-checked.
	/// </summary>
	public sealed class PoseAnimation {
		[NotNull] public PositionAnimation Position { get; set; }
		[NotNull] public RotationAnimation Rotation { get; set; }

		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V13.PoseAnimation old) {
			return new PoseAnimation {
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation),
			};
		}
	}

	public sealed class LandmarkAnimation {
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		[NotNull] public AnimationCurve Z { get; set; }
		/// <summary>
		/// Besides the three coordinate curves, each landmark carries a Visibility curve, passed
		/// through unchanged.
		/// </summary>
		[NotNull] public AnimationCurve Visibility { get; set; }

		[NotNull]
		public static LandmarkAnimation Upgrade([NotNull] V13.LandmarkAnimation old) {
			return new LandmarkAnimation {
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Visibility = old.Visibility,
			};
		}
	}

	public sealed class PositionAnimation {
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		/// <summary>
		/// The three curves are assigned directly; only the wrapper object is new.
		/// </summary>
		[NotNull] public AnimationCurve Z { get; set; }

		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V13.PositionAnimation old) {
			return new PositionAnimation {
				X = old.X,
				Y = old.Y,
				Z = old.Z,
			};
		}
	}

	public sealed class RotationAnimation {
		[NotNull] public AnimationCurve X { get; set; }
		[NotNull] public AnimationCurve Y { get; set; }
		[NotNull] public AnimationCurve Z { get; set; }
		/// <summary>
		/// Four curves, one each for the X, Y, Z and W components, each assigned directly from V13.
		/// </summary>
		[NotNull] public AnimationCurve W { get; set; }

		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V13.RotationAnimation old) {
			return new RotationAnimation {
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W,
			};
		}
	}

	public sealed class Timeline {
		[NotNull] public List<Track> Tracks { get; set; }
		public float CurrentTime { get; set; }
		/// <summary>
		/// In and Out are nullable, and null stays null through Upgrade.
		/// </summary>
		public float? In { get; set; }
		public float? Out { get; set; }

		/// <summary>
		/// Entry point for upgrading a whole timeline. Mapping tracks in order keeps the track
		/// index of each clip. A null Tracks list makes Select throw ArgumentNullException.
		/// </summary>
		[NotNull]
		public static Timeline Upgrade([NotNull] V13.Timeline old) {
			return new Timeline {
				Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
				CurrentTime = old.CurrentTime,
				In = old.In,
				Out = old.Out,
			};
		}
	}

	public sealed class Track {
		[NotNull] public string Name { get; set; }
		/// <summary>
		/// Clips are rebuilt one by one through Clip.Upgrade, keeping their order within the track.
		/// </summary>
		[NotNull] public List<Clip> Clips { get; set; }
		public bool Sampling { get; set; }
		public bool Locked { get; set; }
		public bool Visible { get; set; }

		[NotNull]
		public static Track Upgrade([NotNull] V13.Track old) {
			return new Track {
				Name = old.Name,
				Clips = old.Clips.Select(Clip.Upgrade).ToList(),
				Sampling = old.Sampling,
				Locked = old.Locked,
				Visible = old.Visible,
			};
		}
	}

	public sealed class Clip {
		public int Id { get; set; }
		[NotNull] public string Name { get; set; }
		public float CroppedStart { get; set; }
		public float CroppedEnd { get; set; }
		[NotNull] public RecordingSettings RecordingSettings { get; set; }
		[NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
		[NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
		[NotNull] public List<MedianFilter> MedianFilters { get; set; }
		[NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
		[NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
		/// <summary>
		/// TakeReferenceId is a plain int, while BrilemexId below is nullable and keeps null
		/// through Upgrade.
		/// </summary>
		public int TakeReferenceId { get; set; }
		[CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
		public int? BrilemexId { get; set; }
		public float Begin { get; set; }
		/// <summary>
		/// Assigned directly in Upgrade, so group membership is carried over as-is.
		/// </summary>
		[NotNull] public List<int> GroupIds { get; set; }
		public bool IsPose { get; set; }

		/// <summary>
		/// Each of the five filter lists is mapped in order, so an empty list gives an empty list
		/// and a null list throws ArgumentNullException. RecordingSettings is upgraded without a
		/// null check, and the animation sample only when present.
		/// </summary>
		[NotNull]
		public static Clip Upgrade([NotNull] V13.Clip old) {
			return new Clip {
				Id = old.Id,
				Name = old.Name,
				CroppedStart = old.CroppedStart,
				CroppedEnd = old.CroppedEnd,
				RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
				KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
				LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
				MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
				OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
				RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
				TakeReferenceId = old.TakeReferenceId,
				AnimationBundleSample = old.AnimationBundleSample == null ? null :
					AnimationBundle.Upgrade(old.AnimationBundleSample),
				BrilemexId = old.BrilemexId,
				Begin = old.Begin,
				GroupIds = old.GroupIds,
				IsPose = old.IsPose,
			};
		}
	}

	public sealed class KeyframeReductionFilter {
		/// <summary>
		/// Copied unchanged; no range is enforced on the amount.
		/// </summary>
		public float ReductionAmount { get; set; }

		[NotNull]
		public static KeyframeReductionFilter Upgrade([NotNull] V13.KeyframeReductionFilter old) {
			return new KeyframeReductionFilter {
				ReductionAmount = old.ReductionAmount,
			};
		}
	}

	public sealed class LipSyncFilter {
		/// <summary>
		/// The filter has no settings, so Upgrade ignores its argument and returns a fresh
		/// instance. Doing this per element still keeps the filter count: three V13 lip-sync
		/// filters become three V14 ones.
		/// </summary>
		[NotNull]
		public static LipSyncFilter Upgrade([NotNull] V13.LipSyncFilter old) {
			return new LipSyncFilter();
		}
	}

	public sealed class MedianFilter {
		/// <summary>
		/// Unsigned, so a window size can never be negative; the value is copied without other
		/// checks.
		/// </summary>
		public uint WindowSize { get; set; }

		[NotNull]
		public static MedianFilter Upgrade([NotNull] V13.MedianFilter old) {
			return new MedianFilter {
				WindowSize = old.WindowSize,
			};
		}
	}

	public sealed class OneEuroFilter {
		/// <summary>
		/// Upgrade fills this through an explicit cast from the V13 value rather than a direct
		/// assignment.
		/// </summary>
		public BodyPart BodyPart { get; set; }
		public float Frequency { get; set; }
		public float MinimumCutoffFrequency { get; set; }
		public float Beta { get; set; }
		public float CutoffForDerivative { get; set; }

		[NotNull]
		public static OneEuroFilter Upgrade([NotNull] V13.OneEuroFilter old) {
			return new OneEuroFilter {
				BodyPart = (BodyPart) old.BodyPart,
				Frequency = old.Frequency,
				MinimumCutoffFrequency = old.MinimumCutoffFrequency,
				Beta = old.Beta,
				CutoffForDerivative = old.CutoffForDerivative,
			};
		}
	}

	public sealed class RemoveFootSlidingFilter {
		/// <summary>
		/// Threshold and Offset are copied unchanged in Upgrade.
		/// </summary>
		public float Threshold { get; set; }
		public float Offset { get; set; }

		[NotNull]
		public static RemoveFootSlidingFilter Upgrade([NotNull] V13.RemoveFootSlidingFilter old) {
			return new RemoveFootSlidingFilter {
				Threshold = old.Threshold,
				Offset = old.Offset,
			};
		}
	}

	public sealed class IntrinsicsCalibrationPreset {
		/// <summary>
		/// Upgrade converts the matrix and the coefficients through their own Upgrade methods
		/// without null checks. Width, Height, name and the built-in flag are copied.
		/// </summary>
		[NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
		[NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		[NotNull] public string PresetName { get; set; }
		public bool IsBuildInPreset { get; set; }

		[NotNull]
		public static IntrinsicsCalibrationPreset Upgrade([NotNull] V13.IntrinsicsCalibrationPreset old) {
			return new IntrinsicsCalibrationPreset {
				IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
				DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
				Width = old.Width,
				Height = old.Height,
				PresetName = old.PresetName,
				IsBuildInPreset = old.IsBuildInPreset,
			};
		}
	}

	public sealed class DistortionCoefficients {
		public double K1 { get; set; }
		public double K2 { get; set; }
		public double P1 { get; set; }
		public double P2 { get; set; }
		public double K3 { get; set; }

		/// <summary>
		/// Unlike the other Upgrade methods, this one carries no NotNull annotation, yet it still
		/// reads old.K1 at once, so null input throws NullReferenceException.
		/// </summary>
		public static DistortionCoefficients Upgrade(V13.DistortionCoefficients old) {
			return new DistortionCoefficients {
				K1 = old.K1,
				K2 = old.K2,
				P1 = old.P1,
				P2 = old.P2,
				K3 = old.K3,
			};
		}
	}

	public sealed class IntrinsicsMatrix {
		/// <summary>
		/// Twelve values named by row and column, three rows of four, copied one for one in
		/// Upgrade.
		/// </summary>
		public double M00 { get; set; }
		public double M01 { get; set; }
		public double M02 { get; set; }
		public double M03 { get; set; }
		public double M10 { get; set; }
		public double M11 { get; set; }
		public double M12 { get; set; }
		public double M13 { get; set; }
		public double M20 { get; set; }
		public double M21 { get; set; }
		public double M22 { get; set; }
		public double M23 { get; set; }

		/// <summary>
		/// Like DistortionCoefficients.Upgrade, this has no annotation and dereferences its
		/// argument immediately.
		/// </summary>
		public static IntrinsicsMatrix Upgrade(V13.IntrinsicsMatrix old) {
			return new IntrinsicsMatrix {
				M00 = old.M00,
				M01 = old.M01,
				M02 = old.M02,
				M03 = old.M03,
				M10 = old.M10,
				M11 = old.M11,
				M12 = old.M12,
				M13 = old.M13,
				M20 = old.M20,
				M21 = old.M21,
				M22 = old.M22,
				M23 = old.M23,
			};
		}
	}
}
