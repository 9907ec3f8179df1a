/*
 * Defines the V7 serialized types and the one-way step from V6. Each type has a static Upgrade
 * that takes its V6 counterpart and builds a new V7 instance, calling child types' Upgrade methods
 * and rebuilding collections with Select plus ToList or ToArray. Most values carry over unchanged,
 * but Track sets Sampling, Locked and Visible to fixed values, and OneEuroFilter casts its
 * BodyPart between enums. AnimationCurve objects and EstimatedMotion's arrays are assigned by
 * reference, so the V7 object shares them with the V6 one. Mocap and AnimationBundleSample are
 * upgraded only when present.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V7
{
	public sealed class TransformAnimation
	{
		public int Id { get; set; }

		[NotNull]
		public PoseAnimation PoseAnimation { get; set; }

		/// <summary>
		/// The nested PoseAnimation is rebuilt, not shared, but its curves end up shared through
		/// PositionAnimation and RotationAnimation.
		/// </summary>
		[NotNull]
		public static TransformAnimation Upgrade([NotNull] V6.TransformAnimation old)
		{
			return new TransformAnimation
			       {
				       Id = old.Id, PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
			       };
		}
	}
	
	/// <summary>
	/// Holds per-landmark curve arrays for body, left hand and right hand.
	/// </summary>
	public sealed class EstimatedPoseAnimation
	{
		[NotNull]
		public LandmarkAnimation[] BodyAnimation { get; set; }

		[NotNull]
		public LandmarkAnimation[] LeftHandAnimation { get; set; }

		[NotNull]
		public LandmarkAnimation[] RightHandAnimation { get; set; }
		/// <summary>
		/// Each array is mapped element by element, so lengths and landmark order match V6; e.g. a
		/// body array of 33 entries stays 33 entries. None of the three arrays may be null.
		/// </summary>
		[NotNull]
		public static EstimatedPoseAnimation Upgrade([NotNull] V6.EstimatedPoseAnimation old)
		{
			return new EstimatedPoseAnimation
			       {
				       BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
				       LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
				       RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
			       };
		}
	}
	
	/// <summary>
	/// Same body and hand split as EstimatedPoseAnimation, but with position curves per point and
	/// an Id.
	/// </summary>
	public sealed class TriangulatedPoseAnimation
	{
		public int Id { get; set; }
		[NotNull]
		public PositionAnimation[] BodyAnimation { get; set; }

		[NotNull]
		public PositionAnimation[] LeftHandAnimation { get; set; }

		[NotNull]
		public PositionAnimation[] RightHandAnimation { get; set; }

		/// <summary>
		/// Builds three new arrays, each the same length as its V6 source, with new
		/// PositionAnimation wrappers around the shared curves.
		/// </summary>
		[NotNull]
		public static TriangulatedPoseAnimation Upgrade([NotNull] V6.TriangulatedPoseAnimation old)
		{
			return new TriangulatedPoseAnimation
			       {
				       Id = old.Id,
				       BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
				       LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
				       RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
			       };
		}
	}

	public sealed class VideoAnimation
	{
		public int Id { get; set; }

		[NotNull]
		public string Path { get; set; }

		/// <summary>
		/// Duration, FrameRate, SyncOffset and the other scalars are copied by value in Upgrade.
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
		/// Optional; null means the video has no pose data attached.
		/// </summary>
		[CanBeNull]
		public EstimatedPoseAnimation Mocap { get; set; }

		public int Rotation { get; set; }

		public bool FlippedX { get; set; }

		public bool FlippedY { get; set; }

		/// <summary>
		/// Mocap is the only field checked for null here. The three camera objects are passed
		/// straight to Upgrade methods that read old's members, so a null one throws
		/// NullReferenceException.
		/// </summary>
		[NotNull]
		public static VideoAnimation Upgrade([NotNull] V6.VideoAnimation old)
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
				       IntrinsicsMatrix = IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
				       DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
				       ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				       CurrentLensPreset = old.CurrentLensPreset,
				       Mocap = (old.Mocap == null) ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
				       Rotation = old.Rotation,
				       FlippedX = old.FlippedX,
				       FlippedY = old.FlippedY,
			       };
		}
	}

	/// <summary>
	/// Values and the three flag arrays are kept as raw arrays with no length checks in this type.
	/// </summary>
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
		/// Assigns the same array instances, not copies, so a later change to an element through
		/// either the V6 or the V7 object shows up in both.
		/// </summary>
		[NotNull]
		public static EstimatedMotion Upgrade([NotNull] V6.EstimatedMotion old)
		{
			return new EstimatedMotion
			       {
				       Values = old.Values, HasBody = old.HasBody, HasLeftHand = old.HasLeftHand,
				       HasRightHand = old.HasRightHand
			       };
		}
	}

	public sealed class PoseAnimation
	{
		[NotNull]
		public PositionAnimation Position { get; set; }

		[NotNull]
		public RotationAnimation Rotation { get; set; }

		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V6.PoseAnimation old)
		{
			return new PoseAnimation { Position = PositionAnimation.Upgrade(old.Position), Rotation = RotationAnimation.Upgrade(old.Rotation), };
		}
	}
	
	/// <summary>
	/// Four curves per landmark: three coordinates plus Visibility.
	/// </summary>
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

		/// <summary>
		/// All four curves are shared by reference with the V6 landmark.
		/// </summary>
		[NotNull]
		public static LandmarkAnimation Upgrade([NotNull] V6.LandmarkAnimation old)
		{
			return new LandmarkAnimation
			       {
				       X = old.X, Y = old.Y, Z = old.Z, Visibility = old.Visibility
			       };
		}

	}


	public sealed class PositionAnimation
	{
		[NotNull]
		public AnimationCurve X { get; set; }

		[NotNull]
		public AnimationCurve Y { get; set; }

		[NotNull]
		public AnimationCurve Z { get; set; }

		/// <summary>
		/// Wraps the same three AnimationCurve instances in a new object; keys are not copied.
		/// </summary>
		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V6.PositionAnimation old)
		{
			return new PositionAnimation
			       {
				       X = old.X, Y = old.Y, Z = old.Z
			       };
		}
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
		/// Copies the four curves without touching their keys, so whatever values V6 held for W and
		/// the rest are kept as they are.
		/// </summary>
		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V6.RotationAnimation old)
		{
			return new RotationAnimation
			       {
				       X = old.X, Y = old.Y, Z = old.Z, W = old.W
			       };
		}
	}

	public sealed class Timeline
	{
		[NotNull]
		public List<Track> Tracks { get; set; }

		public float CurrentTime { get; set; }

		/// <summary>
		/// In and Out are nullable, and Upgrade copies null as null, so an unset range stays unset.
		/// </summary>
		public float? In { get; set; }

		public float? Out { get; set; }

		/// <summary>
		/// Tracks are upgraded in order. CurrentTime, In and Out pass through as floats.
		/// </summary>
		[NotNull]
		public static Timeline Upgrade([NotNull] V6.Timeline old)
		{
			return new Timeline { Tracks = old.Tracks.Select(Track.Upgrade).ToList(), CurrentTime = old.CurrentTime, In = old.In, Out = old.Out };
		}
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
		
		/// <summary>
		/// Name and clips come from V6, but the three flags are fixed: every upgraded track is
		/// sampling, unlocked and visible, whatever V6 held. For example, a V6 track with two clips
		/// becomes one with two upgraded clips and Sampling true, Locked false, Visible true.
		/// </summary>
		[NotNull]
		public static Track Upgrade([NotNull] V6.Track old)
		{
			return new Track
			       {
				       Name = old.Name,
				       Clips = old.Clips.Select(Clip.Upgrade).ToList(),
				       Sampling = true,
				       Locked = false,
				       Visible = true
			       };
		}

	}

	public sealed class Clip
	{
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

		/// <summary>
		/// Copied as an int, so it keeps pointing at the same take id after the upgrade.
		/// </summary>
		public int TakeReferenceId { get; set; }

		/// <summary>
		/// Optional cached bundle; Upgrade converts it only when it is non-null.
		/// </summary>
		[CanBeNull]
		public AnimationBundle AnimationBundleSample { get; set; }

		/// <summary>
		/// Nullable, so null passes through unchanged.
		/// </summary>
		public int? AnimatableId { get; set; }

		public float Begin { get; set; }

		/// <summary>
		/// All five filter lists must be non-null, since each goes through Select. Each list keeps
		/// its length and order, e.g. two median filters stay two.
		/// </summary>
		[NotNull]
		public static Clip Upgrade([NotNull] V6.Clip old)
		{
			return new Clip
			       {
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
				       AnimationBundleSample = (old.AnimationBundleSample == null) ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
				       AnimatableId = old.AnimatableId,
				       Begin = old.Begin,
			       };
		}
	}

	public sealed class KeyframeReductionFilter
	{
		public float ReductionAmount { get; set; }

		[NotNull]
		public static KeyframeReductionFilter Upgrade([NotNull] V6.KeyframeReductionFilter old)
		{
			return new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
		}
	}

	public sealed class LipSyncFilter
	{
		/// <summary>
		/// The type has no data, so old is ignored and a fresh empty filter is returned. That still
		/// keeps one V7 filter per V6 filter, so list counts match.
		/// </summary>
		[NotNull]
		public static LipSyncFilter Upgrade([NotNull] V6.LipSyncFilter old)
		{
			return new LipSyncFilter();
		}
	}

	public sealed class MedianFilter
	{
		public uint WindowSize { get; set; }

		[NotNull]
		public static MedianFilter Upgrade([NotNull] V6.MedianFilter old)
		{
			return new MedianFilter { WindowSize = old.WindowSize };
		}
	}

	public sealed class OneEuroFilter
	{
		public BodyPart BodyPart { get; set; }

		public float Frequency { get; set; }

		public float MinimumCutoffFrequency { get; set; }

		public float Beta { get; set; }

		public float CutoffForDerivative { get; set; }

		/// <summary>
		/// BodyPart is converted by numeric cast from the V6 enum, so the mapping depends on both
		/// enums using the same underlying values. A V6 value with no matching V7 member becomes an
		/// unnamed value without error.
		/// </summary>
		[NotNull]
		public static OneEuroFilter Upgrade([NotNull] V6.OneEuroFilter old)
		{
			return new OneEuroFilter
			       {
				       BodyPart = (BodyPart)old.BodyPart,
				       Frequency = old.Frequency,
				       MinimumCutoffFrequency = old.MinimumCutoffFrequency,
				       Beta = old.Beta,
				       CutoffForDerivative = old.CutoffForDerivative
			       };
		}
	}

	/// <summary>
	/// Threshold and Offset are copied as floats in Upgrade.
	/// </summary>
	public sealed class RemoveFootSlidingFilter
	{
		public float Threshold { get; set; }

		public float Offset { get; set; }

		[NotNull]
		public static RemoveFootSlidingFilter Upgrade([NotNull] V6.RemoveFootSlidingFilter old)
		{
			return new RemoveFootSlidingFilter { Threshold = old.Threshold, Offset = old.Offset };
		}
	}

	public sealed class DistortionCoefficients
	{
		public float K1 { get; set; }

		public float K2 { get; set; }

		public float P1 { get; set; }

		public float P2 { get; set; }

		public float K3 { get; set; }
		
		/// <summary>
		/// No null check: old is read directly, so a null argument throws NullReferenceException.
		/// </summary>
		public static DistortionCoefficients Upgrade(V6.DistortionCoefficients old)
		{
			return new DistortionCoefficients
			       {
				       K1 = old.K1,
				       K2 = old.K2,
				       P1 = old.P1,
				       P2 = old.P2,
				       K3 = old.K3
			       };
		}
	}

	/// <summary>
	/// Twelve floats, M00 through M23, with names indexed 0 to 2 then 0 to 3.
	/// </summary>
	public sealed class IntrinsicsMatrix
	{
		public float M00 { get; set; }

		public float M01 { get; set; }

		public float M02 { get; set; }

		public float M03 { get; set; }

		public float M10 { get; set; }

		public float M11 { get; set; }

		public float M12 { get; set; }

		public float M13 { get; set; }

		public float M20 { get; set; }

		public float M21 { get; set; }

		public float M22 { get; set; }

		public float M23 { get; set; }
		
		/// <summary>
		/// Copies each of the twelve fields one by one; a null old throws on the first read.
		/// </summary>
		public static IntrinsicsMatrix Upgrade(V6.IntrinsicsMatrix old)
		{
			return new IntrinsicsMatrix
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

	/// <summary>
	/// Sixteen floats, M00 through M33, with both indices running 0 to 3.
	/// </summary>
	public sealed class ExtrinsicsMatrix
	{
		public float M00 { get; set; }

		public float M01 { get; set; }

		public float M02 { get; set; }

		public float M03 { get; set; }

		public float M10 { get; set; }

		public float M11 { get; set; }

		public float M12 { get; set; }

		public float M13 { get; set; }

		public float M20 { get; set; }

		public float M21 { get; set; }

		public float M22 { get; set; }

		public float M23 { get; set; }

		public float M30 { get; set; }

		public float M31 { get; set; }

		public float M32 { get; set; }

		public float M33 { get; set; }
		
		/// <summary>
		/// Copies all sixteen fields one by one with no validation, so values outside any expected
		/// range pass through unchanged.
		/// </summary>
		public static ExtrinsicsMatrix Upgrade(V6.ExtrinsicsMatrix old)
		{
			return new ExtrinsicsMatrix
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
				       M23 = old.M23,
				       M30 = old.M30,
				       M31 = old.M31,
				       M32 = old.M32,
				       M33 = old.M33
			       };
		}
	}
}
