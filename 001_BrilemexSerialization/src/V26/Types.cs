/*
 * Defines version 26 of a set of serializable data types and converts version 25 objects into
 * them. Each type with a V25 counterpart has a static Upgrade that builds a new V26 object from
 * it, copying scalars and calling the Upgrade of each nested type. Converting a Timeline therefore
 * walks through tracks, clips, filters, reach animations and intervals in one call. Collections of
 * upgradeable elements are rebuilt with Select and ToList or ToArray, while curves, clips and
 * lists or arrays of plain values are assigned directly. Salient data gets new content: salient
 * animations start empty and salient track expansion starts false, while the old Expanded flag
 * moves to ReachTracksExpanded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V26
{
	public sealed class Interval
	{
		public float From { get; set; }
		public float To { get; set; }

		/// <summary>
		/// Copies both bounds unchanged; From is not checked against To, so an interval with From
		/// greater than To stays that way.
		/// </summary>
		[NotNull]
		public static Interval Upgrade([NotNull] V25.Interval old) =>
			new Interval
			{
				From = old.From,
				To = old.To
			};
	}

	public sealed class RecordingSettings
	{
		public bool Facial { get; set; }
		public bool LipSync { get; set; }
		public bool Audio { get; set; }
		/// <summary>
		/// Upgrade assigns the V25 array directly instead of building a new one, and does not check
		/// its length.
		/// </summary>
		[NotNull]
		public bool[] HumanBones { get; set; }
		
		/// <summary>
		/// Reads old at once, so a null argument throws NullReferenceException; Clip.Upgrade passes
		/// the V25 clip's settings here without a null check.
		/// </summary>
		[NotNull]
		public static RecordingSettings Upgrade([NotNull] V25.RecordingSettings old) =>
			new RecordingSettings
			{
				Facial = old.Facial,
				LipSync = old.LipSync,
				Audio = old.Audio,
				HumanBones = old.HumanBones
			};
	}

	public sealed class AnimationBundle
	{
		/// <summary>
		/// Each id is nullable on its own, and Upgrade copies null as null, so any mix of present
		/// and absent ids carries over.
		/// </summary>
		[CanBeNull]
		public int? HumanAnimationId { get; set; }
		[CanBeNull]
		public int? FacialAnimationId { get; set; }
		[CanBeNull]
		public int? LipSyncAnimationId { get; set; }
		[CanBeNull]
		public int? AudioClipAnimationId { get; set; }
		[CanBeNull]
		public int? WorldPoseAnimationId { get; set; }
		/// <summary>
		/// Upgrade assigns the V25 list directly without building a new list, so the ids keep their
		/// order and any duplicates.
		/// </summary>
		[NotNull]
		public List<int> VideoAnimationIds { get; set; }

		[NotNull]
		public static AnimationBundle Upgrade([NotNull] V25.AnimationBundle old) =>
			new AnimationBundle
			{
				HumanAnimationId = old.HumanAnimationId,
				FacialAnimationId = old.FacialAnimationId,
				LipSyncAnimationId = old.LipSyncAnimationId,
				AudioClipAnimationId = old.AudioClipAnimationId,
				WorldPoseAnimationId = old.WorldPoseAnimationId,
				VideoAnimationIds = old.VideoAnimationIds
			};
	}

	public sealed class HumanAnimation
	{
		public int Id { get; set; }
		[NotNull]
		public AnimationCurve[] Muscles { get; set; }
		[NotNull]
		public PoseAnimation Body { get; set; }
		[NotNull]
		public PoseAnimation LeftFoot { get; set; }
		[NotNull]
		public PoseAnimation RightFoot { get; set; }
		[NotNull]
		public PoseAnimation LeftHand { get; set; }
		[NotNull]
		public PoseAnimation RightHand { get; set; }

		/// <summary>
		/// The five pose parts go through PoseAnimation.Upgrade, which rebuilds their position and
		/// rotation wrappers, while the muscle curve array is assigned directly. A null V25 pose
		/// part throws, because PoseAnimation.Upgrade reads its members without a check.
		/// </summary>
		[NotNull]
		public static HumanAnimation Upgrade([NotNull] V25.HumanAnimation old) =>
			new HumanAnimation
			{
				Id = old.Id,
				Muscles = old.Muscles,
				Body = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot = PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand = PoseAnimation.Upgrade(old.RightHand)
			};
	}

	public sealed class FacialAnimation
	{
		public int Id { get; set; }
		public float Duration { get; set; }

		/// <summary>
		/// Pairs of a name and a curve; Upgrade assigns the V25 list directly, so pair order and
		/// any repeated names stay as they were.
		/// </summary>
		[NotNull]
		public List<(string, AnimationCurve)> BlendShapes { get; set; }
		[NotNull]
		public PoseAnimation HeadPose { get; set; }
		[NotNull]
		public PoseAnimation CameraPose { get; set; }
		[NotNull]
		public RotationAnimation LeftEye { get; set; }
		[NotNull]
		public RotationAnimation RightEye { get; set; }

		[NotNull]
		public static FacialAnimation Upgrade([NotNull] V25.FacialAnimation old) =>
			new FacialAnimation
			{
				Id = old.Id,
				Duration = old.Duration,
				BlendShapes = old.BlendShapes,
				HeadPose = PoseAnimation.Upgrade(old.HeadPose),
				CameraPose = PoseAnimation.Upgrade(old.CameraPose),
				LeftEye = RotationAnimation.Upgrade(old.LeftEye),
				RightEye = RotationAnimation.Upgrade(old.RightEye)
			};
	}

	public sealed class AudioClipAnimation
	{
		public int Id { get; set; }
		[NotNull]
		public AudioClip AudioClip { get; set; }
		
		/// <summary>
		/// Only the id and the clip are carried over; the clip is assigned directly rather than
		/// rebuilt.
		/// </summary>
		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] V25.AudioClipAnimation old) =>
			new AudioClipAnimation
			{
				Id = old.Id,
				AudioClip = old.AudioClip
			};
	}

	public sealed class LipSyncAnimation
	{
		public int Id { get; set; }
		[NotNull]
		public List<(string, AnimationCurve)> BlendShapes { get; set; }
		public float Duration { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] V25.LipSyncAnimation old) =>
			new LipSyncAnimation
			{
				Id = old.Id,
				BlendShapes = old.BlendShapes,
				Duration = old.Duration
			};
	}

	public sealed class MocapPoseAnimation
	{
		/// <summary>
		/// Members take the default underlying values 0 and 1 in declaration order. Upgrade casts
		/// the V25 value by number, so inserting or reordering members here would change which kind
		/// an upgraded value names.
		/// </summary>
		public enum TypeDiscriminator
		{
			BlazePose,
			AldatiaPose
		}

		public TypeDiscriminator Type { get; set; }
		[NotNull]
		public LandmarkAnimation[] LandmarksAnimation { get; set; }

		/// <summary>
		/// The cast keeps the number, not the name: a V25 value of 1 becomes AldatiaPose, and a
		/// number with no member still casts without an exception. Each landmark is rebuilt through
		/// LandmarkAnimation.Upgrade into a new array of the same length and order. A null landmark
		/// array makes Select throw ArgumentNullException.
		/// </summary>
		[NotNull]
		public static MocapPoseAnimation Upgrade([NotNull] V25.MocapPoseAnimation old) =>
			new MocapPoseAnimation
			{
				Type = (TypeDiscriminator)old.Type,
				LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
			};
	}

	public sealed class WorldPoseAnimation
	{
		public int Id { get; set; }
		[NotNull]
		public PositionAnimation[] PositionAnimations { get; set; }

		/// <summary>
		/// PositionAnimations is rebuilt element by element. For example, a V25 array of 3 entries
		/// gives a new array of 3 entries in the same order.
		/// </summary>
		[NotNull]
		public static WorldPoseAnimation Upgrade([NotNull] V25.WorldPoseAnimation old) =>
			new WorldPoseAnimation
			{
				Id = old.Id,
				PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray()
			};
	}

	public sealed class VideoAnimation
	{
		public int Id { get; set; }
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
		/// May be null; VideoAnimation.Upgrade tests for null before converting, so a video without
		/// a preset stays without one.
		/// </summary>
		[CanBeNull]
		public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
		[NotNull]
		public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
		[CanBeNull]
		public MocapPoseAnimation Mocap { get; set; }
		public int Rotation { get; set; }
		public bool FlippedX { get; set; }
		public bool FlippedY { get; set; }

		/// <summary>
		/// The calibration preset and the mocap are tested for null first, since their Upgrade
		/// methods read their argument straight away. The extrinsics matrix is passed to its
		/// Upgrade with no null check. The V26 prefix names the type rather than the property of
		/// the same name being set.
		/// </summary>
		[NotNull]
		public static VideoAnimation Upgrade([NotNull] V25.VideoAnimation old) =>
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
				IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : V26.IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
				ExtrinsicsMatrix = V26.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
				Rotation = old.Rotation,
				FlippedX = old.FlippedX,
				FlippedY = old.FlippedY
			};
	}

	public sealed class EstimatedMotion
	{
		[NotNull]
		public double[] Values { get; set; }
		[NotNull]
		public byte[] HasBody { get; set; }
		[NotNull]
		public byte[] HasLeftHand { get; set; }
		[NotNull]
		public byte[] HasRightHand { get; set; }

		/// <summary>
		/// The value array and the three presence arrays are assigned directly, with no check that
		/// their lengths agree.
		/// </summary>
		[NotNull]
		public static EstimatedMotion Upgrade([NotNull] V25.EstimatedMotion old) =>
			new EstimatedMotion
			{
				Values = old.Values,
				HasBody = old.HasBody,
				HasLeftHand = old.HasLeftHand,
				HasRightHand = old.HasRightHand
			};
	}

	/// <summary>
	/// Pairs a position animation with a rotation animation; HumanAnimation and FacialAnimation
	/// upgrade all their poses through this type.
	/// </summary>
	public sealed class PoseAnimation
	{
		[NotNull]
		public PositionAnimation Position { get; set; }
		[NotNull]
		public RotationAnimation Rotation { get; set; }
		
		/// <summary>
		/// Rebuilds both wrappers through their own Upgrade methods, which assign the curves inside
		/// directly.
		/// </summary>
		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V25.PoseAnimation old) =>
			new PoseAnimation
			{
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation)
			};
	}

	public sealed class LandmarkAnimation
	{
		[NotNull]
		public AnimationCurve X { get; set; }
		[NotNull]
		public AnimationCurve Y { get; set; }
		[NotNull]
		public AnimationCurve Z { get; set; }
		[NotNull]
		public AnimationCurve Visibility { get; set; }

		[NotNull]
		public static LandmarkAnimation Upgrade([NotNull] V25.LandmarkAnimation old) =>
			new LandmarkAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Visibility = old.Visibility
			};
	}

	public sealed class PositionAnimation
	{
		[NotNull]
		public AnimationCurve X { get; set; }
		[NotNull]
		public AnimationCurve Y { get; set; }
		[NotNull]
		public AnimationCurve Z { get; set; }

		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V25.PositionAnimation old) =>
			new PositionAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z
			};
	}

	public sealed class RotationAnimation
	{
		[NotNull]
		public AnimationCurve X { get; set; }
		[NotNull]
		public AnimationCurve Y { get; set; }
		[NotNull]
		public AnimationCurve Z { get; set; }
		[NotNull]
		public AnimationCurve W { get; set; }

		/// <summary>
		/// The four curves are assigned directly; their values are not changed or checked here.
		/// </summary>
		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V25.RotationAnimation old) =>
			new RotationAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W
			};
	}

	public sealed class Timeline
	{
		[NotNull]
		public List<Track> Tracks { get; set; }
		public float CurrentTime { get; set; }
		/// <summary>
		/// Optional markers; Upgrade copies them as they are, null included.
		/// </summary>
		public float? In { get; set; }
		public float? Out { get; set; }
		
		/// <summary>
		/// Top of the nesting in this file: each track goes through Track.Upgrade, which upgrades
		/// its clips, so the whole tree converts in one call. Tracks keep their order, and an empty
		/// V25 list gives an empty V26 list.
		/// </summary>
		[NotNull]
		public static Timeline Upgrade([NotNull] V25.Timeline old) =>
			new Timeline
			{
				Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
				CurrentTime = old.CurrentTime,
				In = old.In,
				Out = old.Out
			};
	}

	public sealed class Track
	{
		[NotNull]
		public string Name { get; set; }
		[NotNull]
		public List<Clip> Clips { get; set; }
		public bool Sampling { get; set; }
		public bool Locked { get; set; }
		public bool Visible { get; set; }
		public bool SamplingAudio { get; set; }
		/// <summary>
		/// Set on upgrade from the single V25 Expanded flag.
		/// </summary>
		public bool ReachTracksExpanded { get; set; }
		/// <summary>
		/// Has no V25 source and is set to false on upgrade.
		/// </summary>
		public bool SalientTracksExpanded { get; set; }

		[NotNull]
		public static Track Upgrade([NotNull] V25.Track old) =>
			new Track
			{
				Name = old.Name,
				Clips = old.Clips.Select(Clip.Upgrade).ToList(),
				Sampling = old.Sampling,
				Locked = old.Locked,
				Visible = old.Visible,
				SamplingAudio = old.SamplingAudio,
				ReachTracksExpanded = old.Expanded,
				SalientTracksExpanded = false
			};
	}

	public sealed class Clip
	{
		public int Id { get; set; }
		[NotNull]
		public string Name { get; set; }
		public float CroppedStart { get; set; }
		public float CroppedEnd { get; set; }
		[NotNull]
		public RecordingSettings RecordingSettings { get; set; }
		[NotNull]
		public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
		[NotNull]
		public List<LipSyncFilter> LipSyncFilters { get; set; }
		[NotNull]
		public List<MedianFilter> MedianFilters { get; set; }
		[NotNull]
		public List<OneEuroFilter> OneEuroFilters { get; set; }
		[NotNull]
		public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
		public int TakeReferenceId { get; set; }
		/// <summary>
		/// May be null; Clip.Upgrade tests it before calling AnimationBundle.Upgrade.
		/// </summary>
		[CanBeNull]
		public AnimationBundle AnimationBundleSample { get; set; }
		public int? BrilemexId { get; set; }
		public float Begin { get; set; }
		[NotNull]
		public List<int> GroupIds { get; set; }
		public bool IsPose { get; set; }
		[NotNull]
		public float[] RestingFaceBlendShapes { get; set; }
		[NotNull]
		public List<ReachAnimation> ReachAnimations { get; set; }
		/// <summary>
		/// Starts as a new empty list on upgrade; the V25 clip is not read for it.
		/// </summary>
		[NotNull]
		public List<SalientAnimation> SalientAnimations { get; set; }

		/// <summary>
		/// Each filter list and the reach list is rebuilt through its element type's Upgrade,
		/// keeping order and count, while GroupIds and RestingFaceBlendShapes are assigned
		/// directly. A null filter or reach list in the V25 clip makes Select throw
		/// ArgumentNullException. AnimationBundleSample is the only member tested for null.
		/// </summary>
		[NotNull]
		public static Clip Upgrade([NotNull] V25.Clip old) =>
			new Clip
			{
				Id = old.Id,
				Name = old.Name,
				CroppedStart = old.CroppedStart,
				CroppedEnd = old.CroppedEnd,
				RecordingSettings = V26.RecordingSettings.Upgrade(old.RecordingSettings),
				KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
				LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
				MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
				OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
				RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
				TakeReferenceId = old.TakeReferenceId,
				AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
				BrilemexId = old.BrilemexId,
				Begin = old.Begin,
				GroupIds = old.GroupIds,
				IsPose = old.IsPose,
				RestingFaceBlendShapes = old.RestingFaceBlendShapes,
				ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
				SalientAnimations = new List<SalientAnimation>()
			};
	}

	public sealed class ReachAnimation
	{
		public ReachTarget Target { get; set; }
		[NotNull]
		public List<IntervalWithTransition> Intervals { get; set; }

		/// <summary>
		/// Unlike its siblings, this method has no not-null annotations, but it still reads
		/// old.Target at once, so a null argument throws. The target is cast by number, as with the
		/// other enum casts here.
		/// </summary>
		public static ReachAnimation Upgrade(V25.ReachAnimation old) =>
			new ReachAnimation
			{
				Target = (ReachTarget)old.Target,
				Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
			};
	}

	/// <summary>
	/// A value type, so Upgrade receives the V25 struct by value and returns a new copy; a default
	/// value has all four times at zero.
	/// </summary>
	public struct IntervalWithTransition
	{
		public float From { get; set; }
		public float To { get; set; }
		public float TransitionFrom { get; set; }
		public float TransitionTo { get; set; }

		public static IntervalWithTransition Upgrade(V25.IntervalWithTransition old) =>
			new IntervalWithTransition
			{
				From = old.From,
				To = old.To,
				TransitionFrom = old.TransitionFrom,
				TransitionTo = old.TransitionTo
			};
	}

	/// <summary>
	/// Has no Upgrade method; Clip.Upgrade gives every upgraded clip an empty list of these.
	/// </summary>
	public sealed class SalientAnimation
	{
		public SalientAnimationType Type { get; set; }
		[NotNull]
		public List<SalientPose> Poses { get; set; }
	}

	public sealed class SalientPose
	{
		public float Time { get; set; }
	}

	public sealed class KeyframeReductionFilter
	{
		public float ReductionAmount { get; set; }

		[NotNull]
		public static KeyframeReductionFilter Upgrade([NotNull] V25.KeyframeReductionFilter old) =>
			new KeyframeReductionFilter
			{
				ReductionAmount = old.ReductionAmount
			};
	}

	public sealed class LipSyncFilter
	{
		/// <summary>
		/// The filter has no state, so the argument is never read and a new empty instance is
		/// returned; a null argument therefore does not throw.
		/// </summary>
		[NotNull]
		public static LipSyncFilter Upgrade([NotNull] V25.LipSyncFilter old) =>
			new LipSyncFilter();
	}

	public sealed class MedianFilter
	{
		/// <summary>
		/// Unsigned, so zero is the smallest window a filter can hold; Upgrade assigns the V25
		/// value as is.
		/// </summary>
		public uint WindowSize { get; set; }

		[NotNull]
		public static MedianFilter Upgrade([NotNull] V25.MedianFilter old) =>
			new MedianFilter
			{
				WindowSize = old.WindowSize
			};
	}

	public sealed class OneEuroFilter
	{
		public BodyPart BodyPart { get; set; }
		public float Frequency { get; set; }
		public float MinimumCutoffFrequency { get; set; }
		public float Beta { get; set; }
		public float CutoffForDerivative { get; set; }

		/// <summary>
		/// BodyPart is cast by number from the V25 enum, so the two enums must keep the same
		/// underlying values for a part to map to itself. The four tuning numbers are copied
		/// unchanged.
		/// </summary>
		[NotNull]
		public static OneEuroFilter Upgrade([NotNull] V25.OneEuroFilter old) =>
			new OneEuroFilter
			{
				BodyPart = (BodyPart)old.BodyPart,
				Frequency = old.Frequency,
				MinimumCutoffFrequency = old.MinimumCutoffFrequency,
				Beta = old.Beta,
				CutoffForDerivative = old.CutoffForDerivative
			};
	}

	public sealed class RemoveFootSlidingFilter
	{
		public float Threshold { get; set; }
		public float Offset { get; set; }

		[NotNull]
		public static RemoveFootSlidingFilter Upgrade([NotNull] V25.RemoveFootSlidingFilter old) =>
			new RemoveFootSlidingFilter
			{
				Threshold = old.Threshold,
				Offset = old.Offset
			};
	}

	public sealed class IntrinsicsCalibrationPreset
	{
		[NotNull]
		public IntrinsicMatrix IntrinsicMatrix { get; set; }
		[NotNull]
		public DistortionCoefficients DistortionCoefficients { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		[NotNull]
		public string PresetName { get; set; }
		public bool IsBuiltInPreset { get; set; }

		/// <summary>
		/// Both nested values are rebuilt through their own Upgrade methods, and the name and
		/// built-in flag are copied. In this file it is called only after VideoAnimation.Upgrade
		/// has ruled out null.
		/// </summary>
		[NotNull]
		public static IntrinsicsCalibrationPreset Upgrade([NotNull] V25.IntrinsicsCalibrationPreset old) =>
			new IntrinsicsCalibrationPreset
			{
				IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
				DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
				Width = old.Width,
				Height = old.Height,
				PresetName = old.PresetName,
				IsBuiltInPreset = old.IsBuiltInPreset
			};
	}

	public sealed class DistortionCoefficients
	{
		public double K1 { get; set; }
		public double K2 { get; set; }
		public double P1 { get; set; }
		public double P2 { get; set; }
		public double K3 { get; set; }
		
		[NotNull]
		public static DistortionCoefficients Upgrade([NotNull] V25.DistortionCoefficients old) =>
			new DistortionCoefficients
			{
				K1 = old.K1,
				K2 = old.K2,
				P1 = old.P1,
				P2 = old.P2,
				K3 = old.K3
			};
	}

	public sealed class IntrinsicMatrix
	{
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
		/// Copies all twelve entries one to one; no entry is derived or recomputed.
		/// </summary>
		[NotNull]
		public static IntrinsicMatrix Upgrade([NotNull] V25.IntrinsicMatrix old) =>
			new IntrinsicMatrix
			{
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
				M23 = old.M23
			};
	}
}
