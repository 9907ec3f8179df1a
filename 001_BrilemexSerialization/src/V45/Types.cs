/*
 * Converts a V44 animation project into the V45 type tree. Each V45 class has a static Upgrade
 * that takes its V44 counterpart, and parents call their children's Upgrade, so
 * AnimationBundle.Upgrade and Timeline.Upgrade each walk a whole tree of data. Curves, arrays,
 * strings and numbers are assigned straight across. Enums are cast by their underlying number.
 * Fields that V45 adds get fixed values during the upgrade, and the V44 per-frame foot contacts
 * and avatar pose offsets are reshaped into new layouts.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;
using Vector4 = UnityEngine.Vector4;
using AudioClip = UnityEngine.AudioClip;
using AnimationCurve = UnityEngine.AnimationCurve;

namespace Brilemex.Serialization.V45{

/// <summary>
/// Root of one recording's animation data. Each nullable property is a part that may be absent; the
/// four interval lists are marked as never null.
/// </summary>
public sealed class AnimationBundle{
	[CanBeNull]public AudioClipAnimation Audio { get; set; }
	[CanBeNull]public HumanAnimation CleanBody { get; set; }
	[CanBeNull]public FootContactAnimation FootContacts { get; set; }
	/// <summary>
	/// Upgrade enumerates each of these lists with Select, so a null list in the V44 bundle would
	/// throw ArgumentNullException rather than come out empty.
	/// </summary>
	[NotNull]public List<Interval> HasCleanedBody { get; set; }
	[NotNull]public List<Interval> HasSmoothedBody { get; set; }
	[NotNull]public List<Interval> HasSmoothedFace { get; set; }
	[NotNull]public List<Interval> HasSmoothedFingers { get; set; }
	public bool HasWristTracking { get; set; }
	[CanBeNull]public LipSyncAnimation LipSync { get; set; }
	[CanBeNull]public BodyPoses NoisyBody { get; set; }
	[CanBeNull]public FingerPoses NoisyFingers { get; set; }
	[CanBeNull]public FaceAnimation SmoothedFace { get; set; }
	[CanBeNull]public HumanAnimation SmoothedHuman { get; set; }
	[CanBeNull]public VideoAnimation Video { get; set; }

	/// <summary>
	/// Each optional part is upgraded only when the V44 value is present and otherwise stays null.
	/// SmoothedHuman and CleanBody both go through HumanAnimation.Upgrade, so they get the same
	/// conversion.
	/// </summary>
	[NotNull]public static AnimationBundle Upgrade([NotNull]V44.AnimationBundle old){
		var x=new AnimationBundle();
		x.Video=old.Video!=null?VideoAnimation.Upgrade(old.Video):null;
		x.Audio=old.Audio!=null?AudioClipAnimation.Upgrade(old.Audio):null;
		x.NoisyBody=old.NoisyBody!=null?BodyPoses.Upgrade(old.NoisyBody):null;
		x.NoisyFingers=old.NoisyFingers!=null?FingerPoses.Upgrade(old.NoisyFingers):null;
		x.HasWristTracking=old.HasWristTracking;
		x.HasSmoothedBody=old.HasSmoothedBody.Select(Interval.Upgrade).ToList();
		x.HasSmoothedFingers=old.HasSmoothedFingers.Select(Interval.Upgrade).ToList();
		x.HasSmoothedFace=old.HasSmoothedFace.Select(Interval.Upgrade).ToList();
		x.SmoothedHuman=old.SmoothedHuman!=null?HumanAnimation.Upgrade(old.SmoothedHuman):null;
		x.SmoothedFace=old.SmoothedFace!=null?FaceAnimation.Upgrade(old.SmoothedFace):null;
		x.LipSync=old.LipSync!=null?LipSyncAnimation.Upgrade(old.LipSync):null;
		x.HasCleanedBody=old.HasCleanedBody.Select(Interval.Upgrade).ToList();
		x.CleanBody=old.CleanBody!=null?HumanAnimation.Upgrade(old.CleanBody):null;
		// There is no null guard here because FootContactAnimation.Upgrade takes the V44 contact
		// list itself and returns null for a null list.
		x.FootContacts=FootContactAnimation.Upgrade(old.FootContacts);
		return x;
	}
}

public sealed class BodyPoses{
	[NotNull]public FrameRate FrameRate { get; set; }
	[NotNull]public List<(int,Vector4[])> Poses { get; set; }

	/// <summary>
	/// FrameRate is rebuilt through its own Upgrade, while the V44 pose list is assigned without
	/// conversion, since both versions use the same element type.
	/// </summary>
	[CanBeNull]public static BodyPoses Upgrade([NotNull]V44.BodyPoses old)=>new BodyPoses{
		FrameRate=global::Brilemex.Serialization.V45.FrameRate.Upgrade(old.FrameRate),
		Poses=old.Poses,
	};
}

public sealed class FingerPoses{
	[NotNull]public FrameRate FrameRate { get; set; }
	/// <summary>
	/// Each tuple keeps its int as Item1, and its two IsohandPose values are upgraded one by one.
	/// </summary>
	[NotNull]public List<(int,IsohandPose,IsohandPose)> Poses { get; set; }

	[NotNull]public static FingerPoses Upgrade([NotNull]V44.FingerPoses old)=>new FingerPoses{
		FrameRate=global::Brilemex.Serialization.V45.FrameRate.Upgrade(old.FrameRate),
		Poses=old.Poses.Select((p) => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3)) ).ToList(),
	};
}

public sealed class IsohandPose{
	public bool IsValid { get; set; }
	[NotNull]public Quaternion[] Rotations { get; set; }

	[NotNull]public static IsohandPose Upgrade([NotNull] V44.IsohandPose old)=>new IsohandPose{
		IsValid=old.IsValid,
		Rotations=old.Rotations,
	};
}

public sealed class FootContactAnimation{
	[NotNull]public List<FootContact> Left { get; set; }
	[NotNull]public List<FootContact> Right { get; set; }

	/// <summary>
	/// Splits each combined V44 contact, which holds both feet, into one entry per side with the
	/// same Time. For example, a single V44 contact at Time 1.5 gives one Left entry and one Right
	/// entry, both at 1.5. Left and Right therefore always have the same length and order as the
	/// input.
	/// </summary>
	[CanBeNull]public static FootContactAnimation Upgrade([CanBeNull]List<V44.FootContact> old) {
		if(old!=null) {
			return new FootContactAnimation {
				Left=old.Select((global::Brilemex.Serialization.V44.FootContact c)=>new FootContact{ Time=c.Time, Foot=c.LeftFoot, Toes=c.LeftToes}).ToList(),
				Right=old.Select((global::Brilemex.Serialization.V44.FootContact c)=>new FootContact{ Time=c.Time, Foot=c.RightFoot, Toes=c.RightToes}).ToList(),
			};
		}
		else {
			return null;
		}
	}
}

/// <summary>
/// One side's contact sample: Foot and Toes are carried from the matching Left or Right fields of
/// the V44 contact.
/// </summary>
public sealed class FootContact{
	public float Time { get; set; }
	public float Foot { get; set; }
	public float Toes { get; set; }
}

public sealed class HumanAnimation{
	[NotNull]public PoseAnimation Body { get; set; }
	[NotNull]public PoseAnimation LeftFoot { get; set; }
	[NotNull]public PoseAnimation LeftHand { get; set; }
	[NotNull]public AnimationCurve[] Muscles { get; set; }
	[NotNull]public PoseAnimation RightFoot { get; set; }
	[NotNull]public PoseAnimation RightHand { get; set; }

	/// <summary>
	/// Muscles is carried over as is, and the five pose tracks are converted with
	/// PoseAnimation.Upgrade.
	/// </summary>
	[NotNull]public static HumanAnimation Upgrade([NotNull]V44.HumanAnimation old)=>new HumanAnimation{
		Muscles=old.Muscles,
		Body=PoseAnimation.Upgrade(old.Body),
		LeftFoot=PoseAnimation.Upgrade(old.LeftFoot),
		RightFoot=PoseAnimation.Upgrade(old.RightFoot),
		LeftHand=PoseAnimation.Upgrade(old.LeftHand),
		RightHand=PoseAnimation.Upgrade(old.RightHand),
	};
}

public sealed class FaceAnimation{
	[NotNull]public Dictionary<FaceBlendShape,AnimationCurve> BlendShapes { get; set; }
	[NotNull]public PoseAnimation CameraPose { get; set; }
	[NotNull]public PoseAnimation HeadPose { get; set; }
	[NotNull]public RotationAnimation LeftEye { get; set; }
	[NotNull]public RotationAnimation RightEye { get; set; }

	[NotNull]public static FaceAnimation Upgrade([NotNull] V44.FaceAnimation old)=>new FaceAnimation{
		BlendShapes=old.BlendShapes.ToDictionary((k)=>(FaceBlendShape) k.Key, (k)=>k.Value),
		HeadPose=PoseAnimation.Upgrade(old.HeadPose),
		CameraPose=PoseAnimation.Upgrade(old.CameraPose),
		LeftEye=RotationAnimation.Upgrade(old.LeftEye),
		RightEye=RotationAnimation.Upgrade(old.RightEye),
	};
}

public sealed class AudioClipAnimation{
	[NotNull]public AudioClip AudioClip { get; set; }

	[NotNull]public static AudioClipAnimation Upgrade([NotNull]V44.AudioClipAnimation old)=>new AudioClipAnimation{
		AudioClip=old.AudioClip,
	};
}

public sealed class LipSyncAnimation{
	[NotNull]public Dictionary<FaceBlendShape,AnimationCurve> BlendShapes { get; set; }

	/// <summary>
	/// Blend shape keys are remapped by numeric cast in the same way as FaceAnimation.Upgrade.
	/// </summary>
	[NotNull]public static LipSyncAnimation Upgrade([NotNull]V44.LipSyncAnimation old)=>new LipSyncAnimation{
		BlendShapes=old.BlendShapes.ToDictionary((k)=>(FaceBlendShape) k.Key, (k)=>k.Value),
	};
}

public sealed class VideoAnimation{
	public VideoCalibrationStatus CalibrationStatus { get; set; }
	public int Duration { get; set; }
	[NotNull]public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
	[NotNull]public FrameRate FrameRate { get; set; }
	[NotNull]public IntrinsicMatrix IntrinsicMatrix { get; set; }
	[CanBeNull]public BodyPoses Mocap { get; set; }
	public bool Muted { get; set; }
	public int OriginalHeight { get; set; }
	public int OriginalWidth { get; set; }
	[NotNull]public string Path { get; set; }
	public int SyncOffset { get; set; }
	public VideoTransformation Transformation { get; set; }

	/// <summary>
	/// Scalar fields are copied unchanged, and Mocap is upgraded only when present. The
	/// global-qualified names pick the V45 types rather than the properties of the same name, so
	/// those calls reach the static Upgrade methods.
	/// </summary>
	[NotNull]public static VideoAnimation Upgrade([NotNull]V44.VideoAnimation old)=>new VideoAnimation{
		Path=old.Path,
		Duration=old.Duration,
		OriginalWidth=old.OriginalWidth,
		OriginalHeight=old.OriginalHeight,
		FrameRate=global::Brilemex.Serialization.V45.FrameRate.Upgrade(old.FrameRate),
		SyncOffset=old.SyncOffset,
		Muted=old.Muted,
		ExtrinsicsMatrix=global::Brilemex.Serialization.V45.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
		IntrinsicMatrix=global::Brilemex.Serialization.V45.IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
		Mocap=old.Mocap==null?null:BodyPoses.Upgrade(old.Mocap),
		Transformation=(VideoTransformation) old.Transformation,
		CalibrationStatus=(VideoCalibrationStatus) old.CalibrationStatus,
	};
}

public sealed class PoseAnimation{
	[NotNull]public PositionAnimation Position { get; set; }
	[NotNull]public RotationAnimation Rotation { get; set; }

	[NotNull]public static PoseAnimation Upgrade([NotNull]V44.PoseAnimation old)=>new PoseAnimation{
		Position=PositionAnimation.Upgrade(old.Position),
		Rotation=RotationAnimation.Upgrade(old.Rotation),
	};
}

public sealed class PositionAnimation{
	public CoordinateSystem System { get; set; }
	public PositionUnit Unit { get; set; }
	[NotNull]public AnimationCurve X { get; set; }
	[NotNull]public AnimationCurve Y { get; set; }
	[NotNull]public AnimationCurve Z { get; set; }

	/// <summary>
	/// The three curves are assigned directly, and Unit and System are cast from their V44 enums by
	/// number.
	/// </summary>
	[NotNull]public static PositionAnimation Upgrade([NotNull]V44.PositionAnimation old)=>new PositionAnimation{
		X=old.X,
		Y=old.Y,
		Z=old.Z,
		Unit=(PositionUnit) old.Unit,
		System=(CoordinateSystem) old.System,
	};
}

public sealed class RotationAnimation{
	[NotNull]public AnimationCurve W { get; set; }
	[NotNull]public AnimationCurve X { get; set; }
	[NotNull]public AnimationCurve Y { get; set; }
	[NotNull]public AnimationCurve Z { get; set; }

	[NotNull]public static RotationAnimation Upgrade([NotNull]V44.RotationAnimation old)=>new RotationAnimation{
		X=old.X,
		Y=old.Y,
		Z=old.Z,
		W=old.W,
	};
}

public sealed class Timeline{
	[NotNull]public List<Annotation> Annotations { get; set; }
	public float CurrentTime { get; set; }
	/// <summary>
	/// In and Out are nullable frame numbers and are passed through unchanged, including when they
	/// are null.
	/// </summary>
	public int? In { get; set; }
	public int? Out { get; set; }
	[NotNull]public List<Track> Tracks { get; set; }

	/// <summary>
	/// Tracks and annotations are upgraded element by element, in order.
	/// </summary>
	[NotNull]public static Timeline Upgrade([NotNull]V44.Timeline old)=>new Timeline{
		Tracks=old.Tracks.Select(Track.Upgrade).ToList(),
		Annotations=old.Annotations.Select(Annotation.Upgrade).ToList(),
		CurrentTime=old.CurrentTime,
		In=old.In,
		Out=old.Out,
	};
}

public sealed class Annotation{
	public int Frame { get; set; }
	[NotNull]public Vector2[][] Lines { get; set; }
	[NotNull]public string Message { get; set; }

	[NotNull]public static Annotation Upgrade([NotNull] V44.Annotation old)=>new Annotation{
		Frame=old.Frame,
		Message=old.Message,
		Lines=old.Lines,
	};
}

public sealed class Track{
	[NotNull]public List<Clip> Clips { get; set; }
	public bool Locked { get; set; }
	[NotNull]public string Name { get; set; }
	public bool ReachTracksExpanded { get; set; }
	public bool SalientBodyExpanded { get; set; }
	public bool SalientFaceExpanded { get; set; }
	public bool SalientLeftHandExpanded { get; set; }
	public bool SalientRightHandExpanded { get; set; }
	public bool Sampling { get; set; }
	/// <summary>
	/// V44 has no source for this flag, so Upgrade sets it to true on every track.
	/// </summary>
	public bool SamplingClean { get; set; }
	public bool SamplingAudio { get; set; }
	public bool Visible { get; set; }

	/// <summary>
	/// All fields are copied from V44 except SamplingClean, which is forced to true whatever the
	/// old track held.
	/// </summary>
	[NotNull]public static Track Upgrade([NotNull]V44.Track old)=>new Track{
		Name=old.Name,
		Clips=old.Clips.Select(Clip.Upgrade).ToList(),
		Sampling=old.Sampling,
		SamplingClean=true,
		Locked=old.Locked,
		Visible=old.Visible,
		SamplingAudio=old.SamplingAudio,
		ReachTracksExpanded=old.ReachTracksExpanded,
		SalientBodyExpanded=old.SalientBodyExpanded,
		SalientFaceExpanded=old.SalientFaceExpanded,
		SalientLeftHandExpanded=old.SalientLeftHandExpanded,
		SalientRightHandExpanded=old.SalientRightHandExpanded,
	};
}

public sealed class EulerRotation {
	public float X { get; set; }
	public float Y { get; set; }
	public float Z { get; set; }
	public RotationOrder Order { get; set; }
	public CoordinateSystem System { get; set; }
	public RotationUnit Unit { get; set; }

	/// <summary>
	/// Besides upgrading V44 values, this type is also created with its default constructor in
	/// Clip.UpgradeAvatarPoseOffset. That gives zero X, Y and Z and the zero value of each enum.
	/// </summary>
	public static EulerRotation Upgrade([NotNull]V44.EulerRotation old)=>new EulerRotation{
		X=old.X,
		Y=old.Y,
		Z=old.Z,
		Order=(RotationOrder) old.Order,
		System=(CoordinateSystem) old.System,
		Unit=(RotationUnit) old.Unit,
	};
}

public sealed class Clip{
	public int Begin { get; set; }
	public int CroppedEnd { get; set; }
	public int CroppedStart { get; set; }
	/// <summary>
	/// The id list is assigned from V44 without conversion.
	/// </summary>
	[NotNull]public List<int> GroupIds { get; set; }
	public int Id { get; set; }
	public bool IsPose { get; set; }
	public int? BrilemexId { get; set; }
	[NotNull]public string Name { get; set; }
	public Vector3 PositionOffset { get; set; }
	[NotNull]public List<ReachAnimation> ReachAnimations { get; set; }
	[NotNull]public RecordingSettings RecordingSettings { get; set; }
	[NotNull]public float[] RestingFaceBlendShapes { get; set; }
	public Vector3 RotationOffset { get; set; }
	[NotNull]public SalientAnimation SalientBody { get; set; }
	[NotNull]public SalientAnimation SalientFace { get; set; }
	[NotNull]public SalientAnimation SalientLeftFingers { get; set; }
	[NotNull]public SalientAnimation SalientRightFingers { get; set; }
	/// <summary>
	/// After an upgrade, each list here has exactly 55 entries, where index i holds the offset for
	/// HumanBodyBones value i.
	/// </summary>
	[NotNull]public Dictionary<int,List<EulerRotation>> AvatarPoseOffsets{ get; set; }
	public int TakeReferenceId { get; set; }
	public float TransitionDuration { get; set; }
	public float ReachDuration { get; set; }
	public float ReleaseDuration { get; set; }

	/// <summary>
	/// Most fields carry over from V44. The three durations added in V45 are not read from the old
	/// clip: every upgraded clip gets TransitionDuration 0.18 and ReachDuration and ReleaseDuration
	/// 0.20.
	/// </summary>
	[NotNull]public static Clip Upgrade([NotNull]V44.Clip old)=>new Clip{
		Id=old.Id,
		Name=old.Name,
		CroppedStart=old.CroppedStart,
		CroppedEnd=old.CroppedEnd,
		RecordingSettings=global::Brilemex.Serialization.V45.RecordingSettings.Upgrade(old.RecordingSettings),
		TakeReferenceId=old.TakeReferenceId,
		BrilemexId=old.BrilemexId,
		Begin=old.Begin,
		GroupIds=old.GroupIds,
		IsPose=old.IsPose,
		RestingFaceBlendShapes=old.RestingFaceBlendShapes,
		ReachAnimations=old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
		SalientBody=SalientAnimation.Upgrade(old.SalientBody),
		SalientFace=SalientAnimation.Upgrade(old.SalientFace),
		SalientLeftFingers=SalientAnimation.Upgrade(old.SalientLeftFingers),
		SalientRightFingers=SalientAnimation.Upgrade(old.SalientRightFingers),
		RotationOffset=old.RotationOffset,
		PositionOffset=old.PositionOffset,
		AvatarPoseOffsets=old.AvatarPoseOffsets.ToDictionary((p)=>p.Key, (p)=>UpgradeAvatarPoseOffset(p.Value)),
		TransitionDuration=0.18f,
		ReachDuration=0.20f,
		ReleaseDuration=0.20f,
	};

	/// <summary>
	/// Turns a bone-keyed lookup into a fixed 55-entry list by probing HumanBodyBones values 0
	/// through 54. A bone with a stored rotation gets its upgraded EulerRotation, and a missing
	/// bone gets a default one. For example, if only bone 0 has a rotation, entry 0 is upgraded and
	/// entries 1 to 54 are defaults. Keys above 54 are not read.
	/// </summary>
	private static List<EulerRotation> UpgradeAvatarPoseOffset(V44.AvatarPoseOffset old)=>new List<EulerRotation>(Enumerable.Range(0,55).Select((i)=>old.Rotations.TryGetValue((UnityEngine.HumanBodyBones) i,out var r)?EulerRotation.Upgrade(r):new EulerRotation()));
}
}
