/*
 * Defines the V39 shape of a saved animation project and builds each V39 object from its V38
 * counterpart. Each type has a static Upgrade that creates a new instance and calls the Upgrade of
 * every nested type it holds. AnimationBundle descends into video, audio, pose and curve data, and
 * Timeline descends into tracks, clips, reach and salient animations. Optional members are
 * upgraded only when the old value is non-null. Arrays, some lists, curves and the audio clip are
 * assigned by reference rather than copied, so the V38 and V39 objects share them after an
 * upgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V39
{
	/// <summary>
	/// Holds every animation layer of one project. Layers marked CanBeNull are simply absent when
	/// null, while the Has... interval lists are always present, even if empty.
	/// </summary>
	public sealed class AnimationBundle
	{
		[CanBeNull]
		public VideoAnimation Video { get; set; }
		
		[CanBeNull]
		public AudioClipAnimation Audio { get; set; }

		[CanBeNull]
		public BodyPoses NoisyBody { get; set; }

		[CanBeNull]
		public FingerPoses NoisyFingers { get; set; }

		/// <summary>
		/// Upgrade maps this list with Select, which throws ArgumentNullException on a null source,
		/// so the V38 bundle must carry a list here, possibly an empty one.
		/// </summary>
		[NotNull]
		public List<Interval> HasSmoothedBody { get; set; }
		
		[NotNull]
		public List<Interval> HasSmoothedFingers { get; set; }
		
		[NotNull]
		public List<Interval> HasSmoothedFace { get; set; }
		
		[CanBeNull]
		public HumanAnimation SmoothedHuman { get; set; }

		[CanBeNull]
		public FaceAnimation SmoothedFace { get; set; }

		[CanBeNull]
		public LipSyncAnimation LipSync { get; set; }

		[NotNull]
		public List<Interval> HasCleanedBody { get; set; }
		
		[CanBeNull]
		public HumanAnimation CleanBody { get; set; }

		[CanBeNull]
		public List<FootContact> FootContacts { get; set; }

		/// <summary>
		/// Builds the bundle layer by layer. Each nullable layer is tested before its Upgrade is
		/// called, because those Upgrade methods dereference their argument. The interval lists are
		/// rebuilt element by element into new lists.
		/// </summary>
		[NotNull]
		public static AnimationBundle Upgrade([NotNull] V38.AnimationBundle old)
		{
			return new AnimationBundle
			{
				Video = old.Video != null ? VideoAnimation.Upgrade(old.Video) : null,
				Audio = old.Audio != null ? AudioClipAnimation.Upgrade(old.Audio) : null,
				NoisyBody = old.NoisyBody != null ? BodyPoses.Upgrade(old.NoisyBody) : null,
				NoisyFingers = old.NoisyFingers != null ? FingerPoses.Upgrade(old.NoisyFingers) : null,
				HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList(),
				HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList(),
				HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList(),
				SmoothedHuman = old.SmoothedHuman != null ? HumanAnimation.Upgrade(old.SmoothedHuman) : null,
				SmoothedFace = old.SmoothedFace != null ? FaceAnimation.Upgrade(old.SmoothedFace) : null,
				LipSync = old.LipSync != null ? LipSyncAnimation.Upgrade(old.LipSync) : null,
				HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList(),
				CleanBody = old.CleanBody != null ? HumanAnimation.Upgrade(old.CleanBody) : null,
				FootContacts = old.FootContacts?.Select(FootContact.Upgrade).ToList(),
			};
		}
	}

	/// <summary>
	/// A frame rate plus a list of tuples, each pairing an int with an array of Vector4 values.
	/// </summary>
	public sealed class BodyPoses
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }
		
		[NotNull]
		public List<(int, Vector4[])> Poses { get; set; }

		/// <summary>
		/// Only the frame rate is converted. The Poses list is the same instance as in the V38
		/// object, so adding or removing poses on either object changes both.
		/// </summary>
		[CanBeNull]
		public static BodyPoses Upgrade([NotNull] V38.BodyPoses old)
		{
			return new BodyPoses
			{
				FrameRate = FrameRate.Upgrade(old.FrameRate),
				Poses = old.Poses,
			};
		}
	}

	public sealed class FingerPoses
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }
		
		[NotNull]
		public List<(int, IsohandPose, IsohandPose)> Poses { get; set; }

		/// <summary>
		/// Unlike BodyPoses, this builds a new list. Each tuple keeps its int as is and has both
		/// hand poses upgraded. For example, (12, a, b) becomes (12, Upgrade(a), Upgrade(b)).
		/// </summary>
		[NotNull]
		public static FingerPoses Upgrade([NotNull] V38.FingerPoses old)
		{
			return new FingerPoses
			{
				FrameRate = FrameRate.Upgrade(old.FrameRate),
				Poses = old.Poses.Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3))).ToList(),
			};
		}
	}
	
	/// <summary>
	/// A validity flag plus one rotation per hand joint. The Rotations array is shared with the V38
	/// pose after Upgrade.
	/// </summary>
	public sealed class IsohandPose
	{
		public bool IsValid { get; set; }

		[NotNull]
		public Quaternion[] Rotations { get; set; }

		[NotNull]
		public static IsohandPose Upgrade([NotNull] V38.IsohandPose old)
		{
			return new IsohandPose
			{
				IsValid = old.IsValid,
				Rotations = old.Rotations,
			};
		}
	}

	/// <summary>
	/// Five float values sampled at one Time. Upgrade copies them one by one without conversion.
	/// </summary>
	public sealed class FootContact
	{
		public float Time { get; set; }
		public float LeftFoot { get; set; }
		public float LeftToes { get; set; }
		public float RightFoot { get; set; }
		public float RightToes { get; set; }

		public static FootContact Upgrade(V38.FootContact old)
		{
			return new FootContact
			{
				Time = old.Time,
				LeftFoot = old.LeftFoot,
				LeftToes = old.LeftToes,
				RightFoot = old.RightFoot,
				RightToes = old.RightToes,
			};
		}
	}
	
	/// <summary>
	/// The Muscles curve array is reused from the V38 object. The five pose animations are each
	/// rebuilt through PoseAnimation.Upgrade, so the old object must have all five non-null.
	/// </summary>
	public sealed class HumanAnimation
	{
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

		[NotNull]
		public static HumanAnimation Upgrade([NotNull] V38.HumanAnimation old)
		{
			return new HumanAnimation
			{
				Muscles = old.Muscles,
				Body = PoseAnimation.Upgrade(old.Body),
				LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
				RightFoot = PoseAnimation.Upgrade(old.RightFoot),
				LeftHand = PoseAnimation.Upgrade(old.LeftHand),
				RightHand = PoseAnimation.Upgrade(old.RightHand),
			};
		}
	}

	/// <summary>
	/// Blend shape curves keyed by FaceBlendShape, plus head, camera and eye motion.
	/// </summary>
	public sealed class FaceAnimation
	{
		[NotNull]
		public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }
		
		[NotNull]
		public PoseAnimation HeadPose { get; set; }

		[NotNull]
		public PoseAnimation CameraPose { get; set; }
		
		[NotNull]
		public RotationAnimation LeftEye { get; set; }
		
		[NotNull]
		public RotationAnimation RightEye { get; set; }

		/// <summary>
		/// Builds a new dictionary whose keys are cast to the V39 FaceBlendShape type. The curve
		/// values are the same AnimationCurve instances as before.
		/// </summary>
		[NotNull]
		public static FaceAnimation Upgrade([NotNull] V38.FaceAnimation old)
		{
			return new FaceAnimation
			{
				BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value),
				HeadPose = PoseAnimation.Upgrade(old.HeadPose),
				CameraPose = PoseAnimation.Upgrade(old.CameraPose),
				LeftEye = RotationAnimation.Upgrade(old.LeftEye),
				RightEye = RotationAnimation.Upgrade(old.RightEye),
			};
		}
	}

	/// <summary>
	/// Wraps a Unity AudioClip. Upgrade passes the same clip object through.
	/// </summary>
	public sealed class AudioClipAnimation
	{
		[NotNull]
		public AudioClip AudioClip { get; set; }

		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] V38.AudioClipAnimation old)
		{
			return new AudioClipAnimation { AudioClip = old.AudioClip };
		}
	}
	
	/// <summary>
	/// Upgrade rebuilds the dictionary the same way FaceAnimation does: keys are cast and the
	/// curves are shared.
	/// </summary>
	public sealed class LipSyncAnimation
	{
		[NotNull]
		public Dictionary<FaceBlendShape, AnimationCurve> BlendShapes { get; set; }

		[NotNull]
		public static LipSyncAnimation Upgrade([NotNull] V38.LipSyncAnimation old)
		{
			return new LipSyncAnimation
			{
				BlendShapes = old.BlendShapes.ToDictionary(k => (FaceBlendShape) k.Key, k => k.Value),
			};
		}
	}
	
	/// <summary>
	/// Describes a reference video: its source path, size, frame rate, playback settings, camera
	/// calibration and optional per-video body capture.
	/// </summary>
	public sealed class VideoAnimation
	{
		[NotNull]
		public string Path { get; set; }
		public int Duration { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }

		[NotNull]
		public FrameRate FrameRate { get; set; }
		
		public int SyncOffset { get; set; }
		public bool Muted { get; set; }
		public int ResolutionIndex { get; set; }
	
		[CanBeNull]
		public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
		
		[NotNull]
		public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
		
		public VideoCalibrationStatus CalibrationStatus { get; set; }

		[CanBeNull]
		public BodyPoses Mocap { get; set; }
		
		public VideoTransformation Transformation { get; set; }
		
		
		/// <summary>
		/// ExtrinsicsMatrix is upgraded unconditionally, so the old video must have one. The
		/// intrinsics preset and Mocap are null-checked first. Transformation and CalibrationStatus
		/// are carried over by explicit casts.
		/// </summary>
		[NotNull]
		public static VideoAnimation Upgrade([NotNull] V38.VideoAnimation old)
		{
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
				IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
				ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
				Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap),
				Transformation = (VideoTransformation)old.Transformation,
				CalibrationStatus = (VideoCalibrationStatus)old.CalibrationStatus
			};
		}
	}

	/// <summary>
	/// Pairs a position track with a rotation track. Both are required, and both are upgraded with
	/// no null check.
	/// </summary>
	public sealed class PoseAnimation
	{
		[NotNull]
		public PositionAnimation Position { get; set; }
		
		[NotNull]
		public RotationAnimation Rotation { get; set; }

		[NotNull]
		public static PoseAnimation Upgrade([NotNull] V38.PoseAnimation old)
		{
			return new PoseAnimation
			{
				Position = PositionAnimation.Upgrade(old.Position),
				Rotation = RotationAnimation.Upgrade(old.Rotation),
			};
		}
	}

	/// <summary>
	/// One curve per axis, plus the unit and coordinate system the values are expressed in.
	/// </summary>
	public sealed class PositionAnimation
	{
		[NotNull]
		public AnimationCurve X { get; set; }
		
		[NotNull]
		public AnimationCurve Y { get; set; }
		
		[NotNull]
		public AnimationCurve Z { get; set; }
		
		public PositionUnit Unit { get; set; }
		
		public CoordinateSystem System { get; set; }
	
		
		/// <summary>
		/// The three curves are the same instances as in the V38 object. Only Unit and System are
		/// converted, by cast.
		/// </summary>
		[NotNull]
		public static PositionAnimation Upgrade([NotNull] V38.PositionAnimation old)
		{
			return new PositionAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				Unit = (PositionUnit)old.Unit,
				System = (CoordinateSystem)old.System,
			};
		}
	}

	/// <summary>
	/// Four component curves. Upgrade reuses all four curve objects without copying them.
	/// </summary>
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

		[NotNull]
		public static RotationAnimation Upgrade([NotNull] V38.RotationAnimation old)
		{
			return new RotationAnimation
			{
				X = old.X,
				Y = old.Y,
				Z = old.Z,
				W = old.W,
			};
		}
	}

	/// <summary>
	/// Project timeline state: tracks, annotations, the playhead time and optional In and Out
	/// points.
	/// </summary>
	public sealed class Timeline
	{
		[NotNull]
		public List<Track> Tracks { get; set; }
		
		[NotNull]
		public List<Annotation> Annotations { get; set; }

		public float CurrentTime { get; set; }
		
		public int? In { get; set; }
		
		/// <summary>
		/// Nullable, so an unset point in the V38 timeline stays null after Upgrade rather than
		/// becoming 0.
		/// </summary>
		public int? Out { get; set; }


		[NotNull]
		public static Timeline Upgrade([NotNull] V38.Timeline old)
		{
			return new Timeline
			{
				Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
				Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
				CurrentTime = old.CurrentTime,
				In = old.In,
				Out = old.Out,
			};
		}
	}
	
	/// <summary>
	/// A message attached to a frame, with Lines holding point arrays. The jagged array is shared
	/// with the V38 annotation.
	/// </summary>
	public sealed class Annotation
	{
		public int Frame { get; set; }
		
		[NotNull]
		public string Message { get; set; }
		
		[NotNull]
		public Vector2[][] Lines { get; set; }


		[NotNull]
		public static Annotation Upgrade([NotNull] V38.Annotation old)
		{
			return new Annotation
			{
				Frame = old.Frame,
				Message = old.Message,
				Lines = old.Lines
			};
		}
	}

	/// <summary>
	/// Upgrade rebuilds the clip list through Clip.Upgrade and copies the name and the six display
	/// and sampling flags unchanged.
	/// </summary>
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
		public bool ReachTracksExpanded { get; set; }
		public bool SalientTracksExpanded { get; set; }

		[NotNull]
		public static Track Upgrade([NotNull] V38.Track old)
		{
			return new Track
			{
				Name = old.Name,
				Clips = old.Clips.Select(Clip.Upgrade).ToList(),
				Sampling = old.Sampling,
				Locked = old.Locked,
				Visible = old.Visible,
				SamplingAudio = old.SamplingAudio,
				ReachTracksExpanded = old.ReachTracksExpanded,
				SalientTracksExpanded = old.SalientTracksExpanded,
			};
		}
	}

	/// <summary>
	/// A clip on a track. Nested reach and salient data are rebuilt into new lists, while GroupIds
	/// and RestingFaceBlendShapes are reused from the V38 clip.
	/// </summary>
	public sealed class Clip
	{
		public int Id { get; set; }
		
		[NotNull]
		public string Name { get; set; }
		
		public int CroppedStart { get; set; }
		public int CroppedEnd { get; set; }
		
		[NotNull]
		public RecordingSettings RecordingSettings { get; set; }

		public int TakeReferenceId { get; set; }

		/// <summary>
		/// Nullable, and a null value is carried through Upgrade unchanged.
		/// </summary>
		public int? BrilemexId { get; set; }
		public int Begin { get; set; }

		[NotNull]
		public List<int> GroupIds { get; set; }

		public bool IsPose { get; set; }
		
		[NotNull]
		public float[] RestingFaceBlendShapes { get; set; }
		
		[NotNull]
		public List<ReachAnimation> ReachAnimations { get; set; }
		
		[NotNull]
		public List<SalientAnimation> SalientAnimations { get; set; }

		/// <summary>
		/// Unity's Vector3 is a struct, so both offsets are copied by value and are not shared with
		/// the old clip.
		/// </summary>
		public Vector3 RotationOffset { get; set; }
		
		public Vector3 PositionOffset { get; set; }

		[NotNull]
		public static Clip Upgrade([NotNull] V38.Clip old)
		{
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
				ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
				SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
				RotationOffset = old.RotationOffset,
				PositionOffset = old.PositionOffset,
			};
		}
	}
	
	public sealed class ReachAnimation
	{
		public ReachTarget Target { get; set; }
		
		[NotNull]
		public List<IntervalWithTransition> Intervals { get; set; }

		/// <summary>
		/// Target is converted by cast. Each interval is converted through
		/// IntervalWithTransition.Upgrade into a new list.
		/// </summary>
		[NotNull]
		public static ReachAnimation Upgrade([NotNull] V38.ReachAnimation old)
		{
			return new ReachAnimation
			{
				Target = (ReachTarget)old.Target,
				Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList(),
			};
		}
	}
	
	/// <summary>
	/// A struct, so every Upgrade result is an independent copy. Its four floats are carried over
	/// with no validation of their order.
	/// </summary>
	public struct IntervalWithTransition
	{
		public float From { get; set; }
		public float To { get; set; }
		public float TransitionFrom { get; set; }
		public float TransitionTo  { get; set; }

		public static IntervalWithTransition Upgrade(V38.IntervalWithTransition old)
		{
			return new IntervalWithTransition
			{
				From = old.From,
				To = old.To,
				TransitionFrom = old.TransitionFrom,
				TransitionTo = old.TransitionTo,
			};
		}
	}
	
	public sealed class SalientAnimation
	{
		public SalientAnimationType Type { get; set; }
		
		[NotNull]
		public List<SalientPose> Poses { get; set; }

		/// <summary>
		/// Unlike most Upgrade methods here, this one and SalientPose.Upgrade have no NotNull
		/// return annotation, though both always return a new instance.
		/// </summary>
		public static SalientAnimation Upgrade([NotNull] V38.SalientAnimation old)
		{
			return new SalientAnimation
			{
				Type = (SalientAnimationType)old.Type,
				Poses = old.Poses.Select(SalientPose.Upgrade).ToList(),
			};
		}
	}
	
	public sealed class SalientPose
	{
		public KeyType Type { get; set; }
		public int Frame { get; set; }

		public static SalientPose Upgrade([NotNull] V38.SalientPose old)
		{
			return new SalientPose
			{
				Type = (KeyType)old.Type,
				Frame = old.Frame,
			};
		}
	}
	
	/// <summary>
	/// Camera intrinsics preset: a matrix, distortion coefficients and the image size they apply
	/// to. Both nested objects are upgraded without null checks.
	/// </summary>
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


		[NotNull]
		public static IntrinsicsCalibrationPreset Upgrade([NotNull] V38.IntrinsicsCalibrationPreset old)
		{
			return new IntrinsicsCalibrationPreset
			{
				IntrinsicMatrix = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
				DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
				Width = old.Width,
				Height = old.Height,
				PresetName = old.PresetName,
				IsBuiltInPreset = old.IsBuiltInPreset
			};
		}
	}

	/// <summary>
	/// Five double coefficients. Upgrade copies them field by field with no conversion.
	/// </summary>
	public sealed class DistortionCoefficients
	{
		public double K1 { get; set; }
		public double K2 { get; set; }
		public double P1 { get; set; }
		public double P2 { get; set; }
		public double K3 { get; set; }

		[NotNull]
		public static DistortionCoefficients Upgrade([NotNull] V38.DistortionCoefficients old)
		{
			return new DistortionCoefficients
			{
				K1 = old.K1,
				K2 = old.K2,
				P1 = old.P1,
				P2 = old.P2,
				K3 = old.K3,
			};
		}
	}
}
