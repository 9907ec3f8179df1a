/*
 * Defines the version 36 shape of a saved project and converts a version 35 project into it.
 * SerializedProject.Upgrade walks the old project from the top and hands each piece to the
 * matching type's static Upgrade. Take.Upgrade and AnimationBundle.Upgrade also receive the whole
 * old project, because a V35 bundle holds only ids. Those ids are looked up in project-wide
 * animation lists, and the results are embedded directly in each V36 bundle. The video is upgraded
 * first so its frame rate can drive the resampling of body poses. Where a collection is assigned
 * instead of rebuilt with Select and ToList, the old and new objects share that instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V36
{
    /// <summary>
    /// Root of a V36 project: project-wide settings plus the lists of models, takes and scene
    /// textures. Unlike the V35 project it reads from, it keeps no project-level animation lists,
    /// because that data now lives inside each take's bundle.
    /// </summary>
    public sealed class SerializedProject
    {
        public Rational FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        /// <summary>
        /// Carried over as it is; the upgrade does not recompute it from the takes.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// Optional: the upgrade keeps a null light as null and converts a light only when one
        /// exists.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// Upgrades a SerializedProject from version 35 to version 36.
        /// </summary>
        /// <param name="old">A V35 SerializedProject.</param>
        /// <returns>A V36 SerializedProject.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V35.SerializedProject old)
        {
            // Each list is rebuilt element by element, so the new project owns fresh lists. Takes
            // are mapped through a lambda so each one also receives the old project and can look
            // up the animation ids its bundle refers to.
            return new SerializedProject
            {
                FrameRate = Rational.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(t => Take.Upgrade(t, old)).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight != null ? SerializableDirectionalLight.Upgrade(old.DirectionalLight) : null
            };
        }
    }

    /// <summary>
    /// One imported character model, with blend-shape and eye remapping, per-bone pose offsets and
    /// import options.
    /// </summary>
    public sealed class Brilemex
    {
        public int Id { get; set; }
        public BrilemexModelType ModelType { get; set; }
        [NotNull] public string Path { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        /// <summary>
        /// Keyed by Unity humanoid bone. The upgrade assigns the V35 dictionary itself, so both
        /// versions refer to the same instance and a change through either is seen by both.
        /// </summary>
        [NotNull] public Dictionary<HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// Upgrades a Brilemex from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 Brilemex.</param>
        /// <returns>A V36 Brilemex.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        public static Brilemex Upgrade([NotNull] V35.Brilemex old)
        {
            // ModelType is cast from the V35 enum by its underlying number, so both enums must
            // give each member the same numeric value. The remapping list is rebuilt, while
            // PoseOffsets is not.
            return new Brilemex
            {
                Id = old.Id,
                ModelType = (BrilemexModelType) old.ModelType,
                Path = old.Path,
                AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
                LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
                RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
                PoseOffsets = old.PoseOffsets,
                EnforceTPoseOnImport = old.EnforceTPoseOnImport,
                UserName = old.UserName
            };
        }
    }

    /// <summary>
    /// Vertical and horizontal min/max ranges for one eye, copied value for value from V35.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }

        /// <summary>
        /// Upgrades a EyeRemapValues from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 EyeRemapValues.</param>
        /// <returns>A V36 EyeRemapValues.</returns>
        [NotNull]
        public static EyeRemapValues Upgrade([NotNull] V35.EyeRemapValues old)
        {
            return new EyeRemapValues
            {
                MinVertical = old.MinVertical,
                MaxVertical = old.MaxVertical,
                MinHorizontal = old.MinHorizontal,
                MaxHorizontal = old.MaxHorizontal
            };
        }
    }

    /// <summary>
    /// A min/max range attached to the blend shape named by AppleName; the Brilemex upgrade
    /// converts each entry of its list with this type's Upgrade.
    /// </summary>
    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        /// <summary>
        /// Upgrades a RemappingBlendShapeApple from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 RemappingBlendShapeApple.</param>
        /// <returns>A V36 RemappingBlendShapeApple.</returns>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V35.RemappingBlendShapeApple old)
        {
            return new RemappingBlendShapeApple
            {
                AppleName = old.AppleName,
                MinRemapping = old.MinRemapping,
                MaxRemapping = old.MaxRemapping
            };
        }
    }

    /// <summary>
    /// One recording: its settings, its embedded animation bundle, an optional model id, optional
    /// In and Out values, and a current time.
    /// </summary>
    public sealed class Take
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public AnimationBundle AnimationBundle { get; set; }
        /// <summary>
        /// In and Out may be null; the upgrade copies them as they are, null included.
        /// </summary>
        public int? In { get; set; }
        public int? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        public bool IsPose { get; set; }

        /// <summary>
        /// Upgrades a Take from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 Take.</param>
        /// <param name="oldProject"></param>
        /// <returns>A V36 Take.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        [NotNull]
        public static Take Upgrade([NotNull] V35.Take old, [NotNull] V35.SerializedProject oldProject)
        {
            // The bundle upgrade receives both this old take and the old project: the take
            // supplies its mocap intervals, and the project supplies the animations that the
            // bundle's ids refer to.
            return new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle, old, oldProject),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                IsPose = old.IsPose
            };
        }
    }

    /// <summary>
    /// Integer range with From and To; the bundle upgrade builds its smoothed-body ranges from the
    /// V35 take's mocap intervals with this type's Upgrade.
    /// </summary>
    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        /// <summary>
        /// Upgrades a Interval from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 Interval.</param>
        /// <returns>A V36 Interval.</returns>
        [NotNull]
        public static Interval Upgrade([NotNull] V35.Interval old)
        {
            return new Interval
            {
                From = old.From,
                To = old.To
            };
        }
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool Audio { get; set; }
        /// <summary>
        /// The upgrade assigns the V35 array directly, so both objects share one array and a write
        /// through either changes both.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        /// <summary>
        /// Upgrades a RecordingSettings from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 RecordingSettings.</param>
        /// <returns>A V36 RecordingSettings.</returns>
        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V35.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }

    /// <summary>
    /// All animation data for one take, held directly instead of referenced by id as in V35. Each
    /// CanBeNull member is null when the take has no such data, and the Has* lists hold integer
    /// ranges.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public VideoAnimation Video { get; set; }
        [CanBeNull] public AudioClipAnimation Audio { get; set; }
        [CanBeNull] public BodyPoses NoisyBody { get; set; }
        [CanBeNull] public FingerPoses NoisyFingers { get; set; }

        /// <summary>
        /// Filled from the old take's mocap intervals; the finger and face range lists start empty.
        /// </summary>
        [NotNull] public List<Interval> HasSmoothedBody { get; set; }
        [NotNull] public List<Interval> HasSmoothedFingers { get; set; }
        [NotNull] public List<Interval> HasSmoothedFace { get; set; }
        
        [CanBeNull] public HumanAnimation SmoothedHuman { get; set; }
        [CanBeNull] public FaceAnimation SmoothedFace { get; set; }
        [CanBeNull] public LipSyncAnimation LipSync { get; set; }

        [NotNull] public List<Interval> HasCleanedBody { get; set; }
        [CanBeNull] public HumanAnimation CleanBody { get; set; }

        [CanBeNull] public List<FootContact> FootContacts { get; set; }

        /// <summary>
        /// Upgrades a AnimationBundle from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 AnimationBundle.</param>
        /// <param name="oldTake">The corresponding V35 Take.</param>
        /// <param name="oldProject">A V35 SerializedProject.</param>
        /// <returns>A V36 AnimationBundle.</returns>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V35.AnimationBundle old, [NotNull] V35.Take oldTake, [NotNull] V35.SerializedProject oldProject)
        {
            // Only the first video id is used, and any further ids in the V35 list are dropped.
            // List.Find returns null when no animation has that id, and that null is passed to
            // VideoAnimation.Upgrade. The video is built before the object initializer because
            // NoisyBody needs its FrameRate.
            VideoAnimation videoAnimation = old.VideoAnimationIds.Count > 0 ? VideoAnimation.Upgrade(oldProject.VideoAnimations.Find(a => a.Id == old.VideoAnimationIds[0])) : null;
            // Each optional id is resolved with a pattern match: a null id gives a null member,
            // and a present id finds the entry with that Id in the old project's list. With no
            // video, videoAnimation?.FrameRate is null and BodyPoses.Upgrade returns null, so the
            // noisy body is dropped even when a pose animation exists. NoisyFingers and CleanBody
            // start null, and FootContacts stays null when the V35 list is null.
            return new AnimationBundle
            {
                Video = videoAnimation,
                Audio = old.AudioClipAnimationId is int audioId ? AudioClipAnimation.Upgrade(oldProject.AudioClipAnimations.Find(a => a.Id == audioId)) : null,
                NoisyBody = old.WorldPoseAnimationId is int noisyBodyId ? BodyPoses.Upgrade(oldProject.WorldPoseAnimations.Find(a => a.Id == noisyBodyId), videoAnimation?.FrameRate) : null,
                NoisyFingers = null,
                HasSmoothedBody = oldTake.MocapIntervals.Select(Interval.Upgrade).ToList(),
                HasSmoothedFingers = new List<Interval>(), // Fingers didn't exist in V35.
                HasSmoothedFace = new List<Interval>(),
                SmoothedHuman = old.HumanAnimationId is int humanId ? HumanAnimation.Upgrade(oldProject.HumanAnimations.Find(a => a.Id == humanId)) : null,
                SmoothedFace = old.FacialAnimationId is int faceId ? FaceAnimation.Upgrade(oldProject.FacialAnimations.Find(a => a.Id == faceId)) : null,
                LipSync = old.LipSyncAnimationId is int lipSyncId ? LipSyncAnimation.Upgrade(oldProject.LipSyncAnimations.Find(a => a.Id == lipSyncId)) : null,
                HasCleanedBody = new List<Interval>(), // CleanedBody did not exist in V35.
                CleanBody = null,
                FootContacts = old.FootContacts?.Select(FootContact.Upgrade).ToList()
            };
        }
    }

    /// <summary>
    /// Per-frame body points: each entry pairs a frame index at FrameRate with one Vector4 per
    /// tracked point. The two Upgrade overloads fill it differently: the world-pose one resamples
    /// every frame and sets W to 1, while the mocap one keeps the original keys and stores
    /// visibility in W.
    /// </summary>
    public sealed class BodyPoses
    {
        public Rational FrameRate { get; set; }
        [NotNull] public List<(int timeIndex, Vector4[] values)> Poses { get; set; }

        /// <summary>
        /// Upgrades a WorldPoseAnimation from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 WorldPoseAnimation.</param>
        /// <param name="videoFrameRate">The frame rate of the associated video.</param>
        /// <returns>A V36 BodyPoses.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        [SuppressMessage("ReSharper", "ForCanBeConvertedToForeach")]
        [SuppressMessage("ReSharper", "SuspiciousTypeConversion.Global")]
        [CanBeNull]
        public static BodyPoses Upgrade([NotNull] V35.WorldPoseAnimation old, Rational? videoFrameRate)
        {
            // The caller passes the video's frame rate, or null when the take has none; a null
            // result leaves the bundle without a noisy body.
            if (videoFrameRate == null)
            {
                Debug.LogWarning("Cannot upgrade body poses without a video.");
                return null; // No video => Cannot determine the time indices for the animation.
            }
            
            // The frame count comes from the time of the last key in the X curve of the first
            // position animation, rounded up to whole frames, so that one curve sets the length
            // for all points. PositionAnimations must be non-empty and that curve must have at
            // least one key, or the indexing here fails.
            int count = videoFrameRate.Value.CeilToFrames(old.PositionAnimations[0].X[old.PositionAnimations[0].X.length - 1].time);
            List<(int, Vector4[])> poses = new List<(int, Vector4[])>(count);

            // Resamples every frame from 0 to count-1 by evaluating each curve at that frame's
            // time, so frames that fall between keys get interpolated values.
            for (int i = 0; i < count; i++)
            {
                float time = videoFrameRate.Value.ToSeconds(i);
                // ToArray runs the Select at once, so each array is built with this iteration's
                // time before the loop moves on. W is set to 1 for every point.
                poses.Add((i, old.PositionAnimations.Select(a => new Vector4(a.X.Evaluate(time), a.Y.Evaluate(time), a.Z.Evaluate(time), 1f)).ToArray()));
            }
            
            return new BodyPoses
            {
                FrameRate = videoFrameRate.Value,
                Poses = poses
            };
        }

        /// <summary>
        /// Upgrades a MocapPoseAnimation from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 MocapPoseAnimation.</param>
        /// <param name="videoFrameRate">The frame rate of the associated video.</param>
        /// <returns>A V36 BodyPoses.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        [CanBeNull]
        public static BodyPoses Upgrade([NotNull] V35.MocapPoseAnimation old, Rational videoFrameRate)
        {
            // One pose is made per key of the first landmark's X curve, reading keys by index
            // instead of evaluating the curve. Every landmark's X, Y, Z and Visibility curves must
            // have at least this many keys, aligned by index with the first.
            int count = old.LandmarksAnimation[0].X.length;
            List<(int, Vector4[])> poses = new List<(int, Vector4[])>(count);
                
            for (int i = 0; i < count; i++)
            {
                float time = old.LandmarksAnimation[0].X[i].time;
                // Key times become frame indices through RoundToFrames at the video rate. Two keys
                // that land on the same frame give two entries with the same timeIndex, and a
                // frame with no key gets no entry.
                int timeIndex = videoFrameRate.RoundToFrames(time);
                // Visibility goes into W. The lambda reads i, and ToArray evaluates it inside this
                // iteration, before i changes.
                poses.Add((timeIndex, old.LandmarksAnimation.Select(a => new Vector4(a.X[i].value, a.Y[i].value, a.Z[i].value, a.Visibility[i].value)).ToArray()));
            }
            
            return new BodyPoses
            {
                FrameRate = videoFrameRate,
                Poses = poses
            };
        }
    }

    /// <summary>
    /// Per-frame left and right hand poses. The V35 upgrade never fills this type, so NoisyFingers
    /// is null on every upgraded bundle.
    /// </summary>
    public sealed class FingerPoses
    {
        public Rational FrameRate { get; set; }
        [NotNull] public List<(int timeIndex, IsohandPose left, IsohandPose right)> Poses { get; set; }
    }

    public sealed class IsohandPose
    {
        public bool IsValid { get; set; }
        [NotNull] public Quaternion[] Rotations { get; set; }
    }

    /// <summary>
    /// Contact values for both feet and both toes at one Time, copied unchanged from V35.
    /// </summary>
    public sealed class FootContact
    {
        public float Time { get; set; }
        public float LeftFoot { get; set; }
        public float LeftToes { get; set; }
        public float RightFoot { get; set; }
        public float RightToes { get; set; }

        /// <summary>
        /// Upgrades a FootContact from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 FootContact.</param>
        /// <returns>A V36 FootContact.</returns>
        public static FootContact Upgrade(V35.FootContact old)
        {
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

    /// <summary>
    /// Muscle curves plus pose animations for the body, feet and hands. The upgrade converts each
    /// PoseAnimation but assigns the Muscles array as it is, so that array stays shared with the
    /// V35 object.
    /// </summary>
    public sealed class HumanAnimation
    {
        [NotNull] public AnimationCurve[] Muscles { get; set; }
        [NotNull] public PoseAnimation Body { get; set; }
        [NotNull] public PoseAnimation LeftFoot { get; set; }
        [NotNull] public PoseAnimation RightFoot { get; set; }
        [NotNull] public PoseAnimation LeftHand { get; set; }
        [NotNull] public PoseAnimation RightHand { get; set; }

        /// <summary>
        /// Upgrades a HumanAnimation from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 HumanAnimation.</param>
        /// <returns>A V36 HumanAnimation.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V35.HumanAnimation old)
        {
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

    /// <summary>
    /// Named blend-shape curves, head and camera poses, and per-eye rotations, converted from
    /// V35.FacialAnimation. The BlendShapes list is assigned rather than rebuilt, so both objects
    /// hold the same list.
    /// </summary>
    public sealed class FaceAnimation
    {
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
        [NotNull] public PoseAnimation HeadPose { get; set; }
        [NotNull] public PoseAnimation CameraPose { get; set; }
        [NotNull] public RotationAnimation LeftEye { get; set; }
        [NotNull] public RotationAnimation RightEye { get; set; }

        /// <summary>
        /// Upgrades a FaceAnimation from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 FaceAnimation.</param>
        /// <returns>A V36 FaceAnimation.</returns>
        [SuppressMessage("ReSharper", "RedundantMethodReturnValue")]
        [NotNull]
        public static FaceAnimation Upgrade([NotNull] V35.FacialAnimation old)
        {
            return new FaceAnimation
            {
                BlendShapes = old.BlendShapes,
                HeadPose = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye = RotationAnimation.Upgrade(old.LeftEye),
                RightEye = RotationAnimation.Upgrade(old.RightEye)
            };
        }
    }

    /// <summary>
    /// Wraps a Unity AudioClip; the upgrade hands over the same clip object instead of a new one.
    /// </summary>
    public sealed class AudioClipAnimation
    {
        [NotNull] public AudioClip AudioClip { get; set; }

        /// <summary>
        /// Upgrades a AudioClipAnimation from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 AudioClipAnimation.</param>
        /// <returns>A V36 AudioClipAnimation.</returns>
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V35.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                AudioClip = old.AudioClip
            };
        }
    }

    /// <summary>
    /// Named blend-shape curves. As with the face animation, the V35 list is reused rather than
    /// rebuilt.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }

        /// <summary>
        /// Upgrades a LipSyncAnimation from version 35 to 36.
        /// </summary>
        /// <param name="old">A V35 LipSyncAnimation.</param>
        /// <returns>A V36 LipSyncAnimation.</returns>
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V35.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                BlendShapes = old.BlendShapes
            };
        }
    }
}
