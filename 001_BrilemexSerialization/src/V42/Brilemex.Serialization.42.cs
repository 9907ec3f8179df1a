/*
 * Defines the object model for animation bundles, body, finger, face and video data, and for
 * timelines with tracks, clips and annotations, with a static Upgrade on each type that builds it
 * from the matching type in the V41 namespace. Upgrades nest: a parent's Upgrade calls the Upgrade
 * of each child type, so upgrading one AnimationBundle or Timeline converts its whole object
 * graph. Enum-typed values are converted by casting their numeric value. Curves, arrays, Unity
 * values and some lists are assigned directly rather than rebuilt, so for reference types the new
 * and old objects share the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
	/// <summary>
	/// Holds the animation streams of one recording. Nullable members may be absent, while the four
	/// Has* interval lists are expected to be present.
	/// </summary>
	public sealed class AnimationBundle
	{
		[CanBeNull]
		public AudioClipAnimation Audio { get; set; }

		[CanBeNull]
		public HumanAnimation CleanBody { get; set; }

		[CanBeNull]
		public List<FootContact> FootContacts { get; set; }

		[NotNull]
		public List<Interval> HasCleanedBody { get; set; }

		[NotNull]
		public List<Interval> HasSmoothedBody { get; set; }

		[NotNull]
		public List<Interval> HasSmoothedFace { get; set; }

		[NotNull]
		public List<Interval> HasSmoothedFingers { get; set; }

		public bool HasWristTracking { get; set; }

		[CanBeNull]
		public LipSyncAnimation LipSync { get; set; }

		[CanBeNull]
		public BodyPoses NoisyBody { get; set; }

		[CanBeNull]
		public FingerPoses NoisyFingers { get; set; }

		[CanBeNull]
		public FaceAnimation SmoothedFace { get; set; }

		[CanBeNull]
		public HumanAnimation SmoothedHuman { get; set; }

		[CanBeNull]
		public VideoAnimation Video { get; set; }

		/// <summary>
		/// Nullable children stay null when the old child is null, and are upgraded otherwise. The
		/// interval lists are rebuilt element by element with Interval.Upgrade, so a null old list
		/// makes Select throw ArgumentNullException.
		/// </summary>
		[NotNull]
		public static AnimationBundle Upgrade([NotNull] global::Brilemex.Serialization.V41.AnimationBundle old)
		{
			var bundle = new AnimationBundle
			{
				Video = old.Video == null ? null : VideoAnimation.Upgrade(old.Video),
				Audio = old.Audio == null ? null : AudioClipAnimation.Upgrade(old.Audio),
				NoisyBody = old.NoisyBody == null ? null : BodyPoses.Upgrade(old.NoisyBody),
				NoisyFingers = old.NoisyFingers == null ? null : FingerPoses.Upgrade(old.NoisyFingers),
				HasWristTracking = old.HasWristTracking,
				HasSmoothedBody = (old.HasSmoothedBody).Select(Interval.Upgrade).ToList(),
				HasSmoothedFingers = (old.HasSmoothedFingers).Select(Interval.Upgrade).ToList(),
				HasSmoothedFace = (old.HasSmoothedFace).Select(Interval.Upgrade).ToList(),
				SmoothedHuman = old.SmoothedHuman == null ? null : HumanAnimation.Upgrade(old.SmoothedHuman),
				SmoothedFace = old.SmoothedFace == null ? null : FaceAnimation.Upgrade(old.SmoothedFace),
				LipSync = old.LipSync == null ? null : LipSyncAnimation.Upgrade(old.LipSync),
				HasCleanedBody = (old.HasCleanedBody).Select(Interval.Upgrade).ToList(),
				CleanBody = old.CleanBody == null ? null : HumanAnimation.Upgrade(old.CleanBody)
			};
			// FootContacts is nullable, unlike the Has* lists, so it gets its own null check. When
			// it is present, each contact is upgraded in order, and a list of three contacts
			// yields a new list of three.
			bundle.FootContacts = old.FootContacts == null ? null : (old.FootContacts).Select(FootContact.Upgrade).ToList();
			return bundle;
		}
	}

	public sealed class BodyPoses
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }

		/// <summary>
		/// Each entry pairs an int with an array of Vector4 values, and both parts are kept exactly
		/// as stored.
		/// </summary>
		[NotNull]
		public List<(int, Vector4[])> Poses { get; set; }

		[CanBeNull]
		public static BodyPoses Upgrade([NotNull] global::Brilemex.Serialization.V41.BodyPoses old)
		{
			// Only FrameRate is converted. Poses is assigned the old list itself, so both objects
			// refer to one list, and adding to or removing from either affects the other.
			return new BodyPoses
			{
				FrameRate = FrameRate.Upgrade(old.FrameRate),
				Poses = old.Poses
			};
		}
	}

	public sealed class FingerPoses
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }

		[NotNull]
		public List<(int, IsohandPose, IsohandPose)> Poses { get; set; }

		[NotNull]
		public static FingerPoses Upgrade([NotNull] global::Brilemex.Serialization.V41.FingerPoses old)
		{
			return new FingerPoses
			{
				FrameRate = FrameRate.Upgrade(old.FrameRate),
				Poses = (old.Poses).Select(
				(p) =>
				{
					return (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3));
				}).ToList()
			};
		}
	}

	public sealed class IsohandPose
	{
		public bool IsValid { get; set; }

		[NotNull]
		public Quaternion[] Rotations { get; set; }

		[NotNull]
		public static IsohandPose Upgrade([NotNull] global::Brilemex.Serialization.V41.IsohandPose old)
		{
			// Rotations is the old array reference, not a copy, so writing into one pose's array
			// changes the other's.
			return new IsohandPose
			{
				IsValid = old.IsValid,
				Rotations = old.Rotations
			};
		}
	}

	public sealed class FootContact
	{
		public float LeftFoot { get; set; }

		public float LeftToes { get; set; }

		public float RightFoot { get; set; }

		public float RightToes { get; set; }

		public float Time { get; set; }

		public static FootContact Upgrade(global::Brilemex.Serialization.V41.FootContact old)
		{
			// Copies the time and the four contact values field by field with no conversion.
			return new FootContact
			{
				Time = old.Time,
				LeftFoot = old.LeftFoot,
				LeftToes = old.LeftToes,
				RightFoot = old.RightFoot,
				RightToes = old.RightToes
			};
		}
	}

	public sealed class HumanAnimation
	{
		[NotNull]
		public PoseAnimation Body { get; set; }

		[NotNull]
		public PoseAnimation LeftFoot { get; set; }

		[NotNull]
		public PoseAnimation LeftHand { get; set; }

		[NotNull]
		public AnimationCurve[] Muscles { get; set; }

		[NotNull]
		public PoseAnimation RightFoot { get; set; }

		[NotNull]
		public PoseAnimation RightHand { get; set; }

		[NotNull]
		public static HumanAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.HumanAnimation old)
		{
			// Muscles shares the old curve array. Each of the five poses goes through
			// PoseAnimation.Upgrade, which reads old.Position, so a null pose in the old object
			// throws NullReferenceException.
			return new HumanAnimation
			{
				Muscles = old.Muscles,
				Body = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot = PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand = PoseAnimation.Upgrade(old.RightHand)
			};
		}
	}

	public sealed class FaceAnimation
	{
		[NotNull]
		public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		[NotNull]
		public PoseAnimation CameraPose { get; set; }

		[NotNull]
		public PoseAnimation HeadPose { get; set; }

		[NotNull]
		public RotationAnimation LeftEye { get; set; }

		[NotNull]
		public RotationAnimation RightEye { get; set; }

		[NotNull]
		public static FaceAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.FaceAnimation old)
		{
			// Builds a new dictionary whose keys are the old keys cast to FaceBlendShape by
			// numeric value, with no check that the value is defined. The curves themselves are
			// shared with the old dictionary. A null old dictionary makes ToDictionary throw.
			return new FaceAnimation
			{
				BlendShapes = (old.BlendShapes).ToDictionary(
				(k) =>
				{
					return (FaceBlendShape)(k.Key);
				}
				, (k) =>
				{
					return k.Value;
				}
				),
				HeadPose = PoseAnimation.Upgrade(old.HeadPose),
				CameraPose = PoseAnimation.Upgrade(old.CameraPose),
				LeftEye = RotationAnimation.Upgrade(old.LeftEye),
				RightEye = RotationAnimation.Upgrade(old.RightEye)
			};
		}
	}

	public sealed class AudioClipAnimation
	{
		[NotNull]
		public AudioClip AudioClip { get; set; }

		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.AudioClipAnimation old)
		{
			return new AudioClipAnimation
			{
				AudioClip = old.AudioClip
			};
		}
	}

	public sealed class LipSyncAnimation
	{
		[NotNull]
		public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.LipSyncAnimation old)
		{
			// Uses the same key cast and curve sharing as FaceAnimation.Upgrade, but this type has
			// no pose or eye data to convert.
			return new LipSyncAnimation
			{
				BlendShapes = (old.BlendShapes).ToDictionary(
				(k) =>
				{
					return (FaceBlendShape)(k.Key);
				}
				, (k) =>
				{
					return k.Value;
				}
				)
			};
		}
	}

	public sealed class VideoAnimation
	{
		public VideoCalibrationStatus CalibrationStatus { get; set; }

		public int Duration { get; set; }

		[NotNull]
		public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

		[NotNull]
		public IntrinsicMatrix IntrinsicMatrix { get; set; }

		[NotNull]
		public FrameRate FrameRate { get; set; }

		public int Height { get; set; }

		[CanBeNull]
		public BodyPoses Mocap { get; set; }

		public bool Muted { get; set; }

		[NotNull]
		public string Path { get; set; }

		public int ResolutionIndex { get; set; }

		public int SyncOffset { get; set; }

		public VideoTransformation Transformation { get; set; }

		public int Width { get; set; }

		[NotNull]
		public static VideoAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.VideoAnimation old)
		{
			// Plain values such as Path, size, SyncOffset and Muted are copied directly. The frame
			// rate, the matrices and the optional Mocap poses are upgraded. The two enums are cast
			// by numeric value.
			return new VideoAnimation
			{
				Path = old.Path,
				Duration = old.Duration,
				Width = old.Width,
				Height = old.Height,
				FrameRate = FrameRate.Upgrade(old.FrameRate),
				SyncOffset = old.SyncOffset,
				Muted = old.Muted,
				ResolutionIndex = old.ResolutionIndex,
				ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicsCalibrationPreset?.IntrinsicMatrix ?? IntrinsicMatrix.From(old.Width, old.Height)),
				Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
				Transformation = (VideoTransformation)(old.Transformation),
				CalibrationStatus = (VideoCalibrationStatus)(old.CalibrationStatus)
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
		public static PoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.PoseAnimation old)
		{
			return new PoseAnimation
			{
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation)
			};
		}
	}

	public sealed class PositionAnimation
	{
		public CoordinateSystem System { get; set; }

		public PositionUnit Unit { get; set; }

		[NotNull]
		public AnimationCurve X { get; set; }

		[NotNull]
		public AnimationCurve Y { get; set; }

		[NotNull]
		public AnimationCurve Z { get; set; }

		[NotNull]
		public static PositionAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.PositionAnimation old)
		{
			// The three axis curves are shared with the old object. Unit and System are cast by
			// numeric value, so both enums must keep the same numbering for the meaning to carry
			// over.
			return new PositionAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Unit = (PositionUnit)(old.Unit),
				System = (CoordinateSystem)(old.System)
			};
		}
	}

	public sealed class RotationAnimation
	{
		[NotNull]
		public AnimationCurve W { get; set; }

		[NotNull]
		public AnimationCurve X { get; set; }

		[NotNull]
		public AnimationCurve Y { get; set; }

		[NotNull]
		public AnimationCurve Z { get; set; }

		[NotNull]
		public static RotationAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.RotationAnimation old)
		{
			// Copies the four curve references as they are. Assignment order does not matter,
			// because each property is independent.
			return new RotationAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W
			};
		}
	}

	public sealed class Timeline
	{
		[NotNull]
		public List<Annotation> Annotations { get; set; }

		public float CurrentTime { get; set; }

		public int? In { get; set; }

		public int? Out { get; set; }

		[NotNull]
		public List<Track> Tracks { get; set; }

		[NotNull]
		public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V41.Timeline old)
		{
			// Tracks and annotations are rebuilt in their original order. The nullable In and Out
			// frames keep null when they are unset.
			return new Timeline
			{
				Tracks = (old.Tracks).Select(Track.Upgrade).ToList(),
				Annotations = (old.Annotations).Select(Annotation.Upgrade).ToList(),
				CurrentTime = old.CurrentTime,
				In = old.In,
				Out = old.Out
			};
		}
	}

	public sealed class Annotation
	{
		public int Frame { get; set; }

		[NotNull]
		public Vector2[][] Lines { get; set; }

		[NotNull]
		public string Message { get; set; }

		[NotNull]
		public static Annotation Upgrade([NotNull] global::Brilemex.Serialization.V41.Annotation old)
		{
			// Lines is a jagged array that is shared with the old annotation, not copied.
			return new Annotation
			{
				Frame = old.Frame,
				Message = old.Message,
				Lines = old.Lines
			};
		}
	}

	public sealed class Track
	{
		[NotNull]
		public List<Clip> Clips { get; set; }

		public bool Locked { get; set; }

		[NotNull]
		public string Name { get; set; }

		public bool ReachTracksExpanded { get; set; }

		public bool SalientBodyExpanded { get; set; }

		public bool SalientFaceExpanded { get; set; }

		public bool SalientLeftHandExpanded { get; set; }

		public bool SalientRightHandExpanded { get; set; }

		public bool Sampling { get; set; }

		public bool SamplingAudio { get; set; }

		public bool Visible { get; set; }

		[NotNull]
		public static Track Upgrade([NotNull] global::Brilemex.Serialization.V41.Track old)
		{
			// Copies the name and the editor flags, and upgrades each clip in order.
			return new Track
			{
				Name = old.Name,
				Clips = (old.Clips).Select(Clip.Upgrade).ToList(),
				Sampling = old.Sampling,
				Locked = old.Locked,
				Visible = old.Visible,
				SamplingAudio = old.SamplingAudio,
				ReachTracksExpanded = old.ReachTracksExpanded,
				SalientBodyExpanded = old.SalientBodyExpanded,
				SalientFaceExpanded = old.SalientFaceExpanded,
				SalientLeftHandExpanded = old.SalientLeftHandExpanded,
				SalientRightHandExpanded = old.SalientRightHandExpanded
			};
		}
	}

	public sealed class Clip
	{
		public int Begin { get; set; }

		public int CroppedEnd { get; set; }

		public int CroppedStart { get; set; }

		[NotNull]
		public List<int> GroupIds { get; set; }

		public int Id { get; set; }

		public bool IsPose { get; set; }

		public int? BrilemexId { get; set; }

		[NotNull]
		public string Name { get; set; }

		public Vector3 PositionOffset { get; set; }

		[NotNull]
		public List<ReachAnimation> ReachAnimations { get; set; }

		[NotNull]
		public RecordingSettings RecordingSettings { get; set; }

		[NotNull]
		public float[] RestingFaceBlendShapes { get; set; }

		public Vector3 RotationOffset { get; set; }

		[NotNull]
		public SalientAnimation SalientBody { get; set; }

		[NotNull]
		public SalientAnimation SalientFace { get; set; }

		[NotNull]
		public SalientAnimation SalientLeftFingers { get; set; }

		[NotNull]
		public SalientAnimation SalientRightFingers { get; set; }

		public int TakeReferenceId { get; set; }

		[NotNull]
		public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V41.Clip old)
		{
			// GroupIds and RestingFaceBlendShapes keep the old list and array instances. Each of
			// the four salient animations is upgraded directly from its own old property, so none
			// of them may be null.
			return new Clip
			{
				Id = old.Id,
				Name = old.Name,
				CroppedStart = old.CroppedStart,
				CroppedEnd = old.CroppedEnd,
				RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
				TakeReferenceId = old.TakeReferenceId,
				BrilemexId = old.BrilemexId,
				Begin = old.Begin,
				GroupIds = old.GroupIds,
				IsPose = old.IsPose,
				RestingFaceBlendShapes = old.RestingFaceBlendShapes,
				ReachAnimations = (old.ReachAnimations).Select(ReachAnimation.Upgrade).ToList(),
				SalientBody = SalientAnimation.Upgrade(old.SalientBody),
				SalientFace = SalientAnimation.Upgrade(old.SalientFace),
				SalientLeftFingers = SalientAnimation.Upgrade(old.SalientLeftFingers),
				SalientRightFingers = SalientAnimation.Upgrade(old.SalientRightFingers),
				RotationOffset = old.RotationOffset,
				PositionOffset = old.PositionOffset
			};
		}

		/// <summary>
		/// Picks the first animation whose Type equals region, so when there are duplicates the
		/// earlier one wins. When none matches, it creates an empty animation for that region. For
		/// example, a list holding only a face entry and a request for the left-finger region gives
		/// an animation of that region with zero poses.
		/// </summary>
		private static SalientAnimation UpgradeSalientAnimation(IReadOnlyList<global::Brilemex.Serialization.V41.SalientAnimation> animations, global::Brilemex.Serialization.V41.SalientRegion region)
		{
			var animation =
				animations.FirstOrDefault((a) => { return (a.Type == region); }
				) ??
				new global::Brilemex.Serialization.V41.SalientAnimation
				{
					Poses = new List<global::Brilemex.Serialization.V41.SalientPose>(),
					Type = region
				}
			;
			return SalientAnimation.Upgrade(animation);
		}
	}

	public sealed class ReachAnimation
	{
		[NotNull]
		public List<IntervalWithTransition> Intervals { get; set; }

		public ReachTarget Target { get; set; }

		[NotNull]
		public static ReachAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.ReachAnimation old)
		{
			return new ReachAnimation
			{
				Target = (ReachTarget)(old.Target),
				Intervals = (old.Intervals).Select(IntervalWithTransition.Upgrade).ToList()
			};
		}
	}

	/// <summary>
	/// Because this is a struct, Upgrade returns a value copy of the four floats, and changes to
	/// the result never reach the old interval.
	/// </summary>
	public struct IntervalWithTransition
	{
		public float From { get; set; }

		public float To { get; set; }

		public float TransitionFrom { get; set; }

		public float TransitionTo { get; set; }

		public static IntervalWithTransition Upgrade(global::Brilemex.Serialization.V41.IntervalWithTransition old)
		{
			return new IntervalWithTransition
			{
				From = old.From,
				To = old.To,
				TransitionFrom = old.TransitionFrom,
				TransitionTo = old.TransitionTo
			};
		}
	}

	public sealed class SalientAnimation
	{
		[NotNull]
		public List<SalientPose> Poses { get; set; }

		public SalientRegion Type { get; set; }

		/// <summary>
		/// Casts the region type by numeric value and rebuilds the pose list in order. An empty old
		/// list gives an empty new list.
		/// </summary>
		public static SalientAnimation Upgrade([NotNull] global::Brilemex.Serialization.V41.SalientAnimation old)
		{
			return new SalientAnimation
			{
				Type = (SalientRegion)(old.Type),
				Poses = (old.Poses).Select(SalientPose.Upgrade).ToList()
			};
		}
	}

	public sealed class SalientPose
	{
		[CanBeNull]
		public EditedPose EditedPose { get; set; }

		public int Frame { get; set; }

		public KeyType Type { get; set; }

		/// <summary>
		/// EditedPose is upgraded only when present, so null stays null. Inside this class, the
		/// name EditedPose in the call resolves to the type's static Upgrade rather than to the
		/// property.
		/// </summary>
		public static SalientPose Upgrade([NotNull] global::Brilemex.Serialization.V41.SalientPose old)
		{
			return new SalientPose
			{
				Type = (KeyType)(old.Type),
				Frame = old.Frame,
				EditedPose = (old.EditedPose == null ? null : EditedPose.Upgrade(old.EditedPose))
			};
		}
	}
}
