/*
 * Declares the V23 take and animation data and converts each piece from its V22 counterpart
 * through a static Upgrade. Take.Upgrade reaches down into RecordingSettings, AnimationBundle and
 * Interval. HumanAnimation and FacialAnimation build PoseAnimation, which in turn builds
 * PositionAnimation and RotationAnimation. VideoAnimation reaches EstimatedPoseAnimation and its
 * LandmarkAnimation array. Callers start at the outer type and each Upgrade calls the inner ones,
 * so no conversion order has to be managed by hand. Curves, flag arrays and blend-shape lists pass
 * through as is, and only Interval renames its fields.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V23
{
    /// <summary>
    /// Upgrade keeps Id and CalibrationTakeReferenceId unchanged, so any take-to-take match on
    /// these values in V22 still holds in V23.
    /// </summary>
    public sealed class Take
    {
         public int            Id                       { get; set; }
        [NotNull]  public string           Name                     { get; set; }
        /// <summary>
        /// Copied unchanged, as Brilemex.Id is, so a take and a Brilemex whose Id values matched in
        /// V22 still match after upgrade.
        /// </summary>
        public     int?           BrilemexId             { get; set; }
        [NotNull]  public RecordingSettings  RecordingSettings        { get; set; }
        [NotNull]  public AnimationBundle    AnimationBundle          { get; set; }
        /// <summary>
        /// In and Out are nullable and copied as is, nulls included, so an unset bound stays unset.
        /// </summary>
        public float?          In                       { get; set; }
        public float?          Out                      { get; set; }
        public float           CurrentTime              { get; set; }
        public int?            CalibrationTakeReferenceId { get; set; }
        [NotNull]  public string           CurrentLensPreset        { get; set; }
        /// <summary>
        /// Rebuilt through Interval.Upgrade, so each V22 Start and End pair becomes a From and To
        /// pair, in the same order.
        /// </summary>
        [NotNull]  public List<Interval>     HumanMotionFromMocap     { get; set; }
        public     bool           IsPose                   { get; set; }

        /// <summary>
        /// A null RecordingSettings, AnimationBundle or HumanMotionFromMocap in old throws, inside
        /// the nested Upgrade or inside Select. Name and CurrentLensPreset are copied without a
        /// null check.
        /// </summary>
        [NotNull]
        public static Take Upgrade([NotNull] V22.Take old) => new Take {
                Id                         = old.Id, 
                BrilemexId               = old.BrilemexId,
                Name                       = old.Name,
                In                         = old.In,
                Out                        = old.Out,
                CurrentTime                = old.CurrentTime,
                RecordingSettings          = RecordingSettings         .Upgrade(old.RecordingSettings),
                AnimationBundle            = AnimationBundle           .Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset          = old.CurrentLensPreset,
                HumanMotionFromMocap       = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose                     = old.IsPose,
                    };
    }

    /// <summary>
    /// The only conversion here that renames fields, so code reading V23 intervals must use From
    /// and To, not Start and End.
    /// </summary>
    public sealed class Interval
    {
        public float From { get; set; }
        public float To   { get; set; }

        /// <summary>
        /// V22 Start becomes From and End becomes To, so an interval stored as Start 1.5 and End
        /// 4.0 reads From 1.5 and To 4.0.
        /// </summary>
        [NotNull]
        public static Interval Upgrade([NotNull] V22.Interval old) => new Interval {
                From = old.Start,
                To   = old.End,
                    };
    }

    public sealed class RecordingSettings
    {
                 public bool   Facial    {get;set;}
                 public bool   LipSync   {get;set;}
                 public bool   Audio     { get; set; }
        /// <summary>
        /// Assigned from the V22 array directly, with no per-element conversion, so its length is
        /// whatever V22 stored.
        /// </summary>
        [NotNull] public bool[] HumanBones {get;set;}

        /// <summary>
        /// Copies the three flags and the bone array as they are. old is dereferenced, so it must
        /// be non-null.
        /// </summary>
        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V22.RecordingSettings old) => new RecordingSettings {
                Facial     = old.Facial,
                LipSync    = old.LipSync,
                Audio      = old.Audio,
                HumanBones = old.HumanBones,
                };
    }

    /// <summary>
    /// Every id is nullable and copied with its null, and none is resolved to an object here.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public int?        HumanAnimationId          { get; set; }
        [CanBeNull] public int?        FacialAnimationId         { get; set; }
        [CanBeNull] public int?        LipSyncAnimationId        { get; set; }
        [CanBeNull] public int?        AudioClipAnimationId      { get; set; }
        [CanBeNull] public int?      TriangulatedPoseAnimationId  { get; set; }
        /// <summary>
        /// Taken over directly rather than rebuilt with Select, unlike the other lists in this
        /// file.
        /// </summary>
        [NotNull] public List<int>   VideoAnimationIds         { get; set; }

        /// <summary>
        /// Each animation type's Upgrade copies its Id unchanged, so an id here that matched an
        /// animation in V22 matches the same animation in V23.
        /// </summary>
        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V22.AnimationBundle old) => new AnimationBundle {
                HumanAnimationId         = old.HumanAnimationId,
                FacialAnimationId        = old.FacialAnimationId,
                LipSyncAnimationId       = old.LipSyncAnimationId,
                AudioClipAnimationId     = old.AudioClipAnimationId,
                TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId,
                VideoAnimationIds        = old.VideoAnimationIds,
                    };
    }
    
    public sealed class HumanAnimation
    {
        public int                   Id        { get; set; }
        [NotNull] public AnimationCurve[]      Muscles   { get; set; }
        [NotNull] public PoseAnimation         Body      { get; set; }
        [NotNull] public PoseAnimation         LeftFoot  { get; set; }
        [NotNull] public PoseAnimation         RightFoot { get; set; }
        [NotNull] public PoseAnimation         LeftHand  { get; set; }
        [NotNull] public PoseAnimation         RightHand { get; set; }

        /// <summary>
        /// Body, both feet and both hands each go through PoseAnimation.Upgrade, while the Muscles
        /// curve array is passed over directly. A null pose part throws, because
        /// PoseAnimation.Upgrade reads old.Position.
        /// </summary>
        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V22.HumanAnimation old) => new HumanAnimation {
                Id        = old.Id,
                Muscles   = old.Muscles,
                Body      = PoseAnimation.Upgrade(old.Body),
                LeftFoot  = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand  = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand),
                    };
    }
    
    public sealed class FacialAnimation
    {
                      public int                        Id         { get; set; }
                      public float                      Duration   { get; set; }
        /// <summary>
        /// Name and curve pairs are kept as tuples and assigned from V22 directly, with no
        /// conversion of names or curves.
        /// </summary>
        [NotNull]     public List<(string, AnimationCurve)> BlendShapes { get; set; }
        [NotNull]     public PoseAnimation              HeadPose   { get; set; }
        [NotNull]     public PoseAnimation              CameraPose { get; set; }
        [NotNull]     public RotationAnimation          LeftEye    { get; set; }
        [NotNull]     public RotationAnimation          RightEye   { get; set; }

        /// <summary>
        /// Duration and blend shapes are copied directly. Head and camera poses go through
        /// PoseAnimation.Upgrade, which dereferences its argument, so both must be non-null. Each
        /// eye goes through RotationAnimation.Upgrade.
        /// </summary>
        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V22.FacialAnimation old) => new FacialAnimation {
                Id         = old.Id,
                Duration   = old.Duration,
                BlendShapes= old.BlendShapes,
                HeadPose   = PoseAnimation.Upgrade(old.HeadPose),
                CameraPose = PoseAnimation.Upgrade(old.CameraPose),
                LeftEye    = RotationAnimation.Upgrade(old.LeftEye),
                RightEye   = RotationAnimation.Upgrade(old.RightEye),
                    };
    }
    
    public sealed class AudioClipAnimation
    {
        public int                  Id       { get; set; }
        [NotNull] public UnityEngine.AudioClip AudioClip { get; set; }

        /// <summary>
        /// The AudioClip reference is handed over as is. Nothing is loaded or checked here.
        /// </summary>
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V22.AudioClipAnimation old) => new AudioClipAnimation {
                Id        = old.Id,
                AudioClip = old.AudioClip,
                    };
    }
    
    public sealed class LipSyncAnimation
    {
                 public int              Id          { get; set; }
        [NotNull] public List<(string, AnimationCurve)> BlendShapes { get; set; }
                 public float            Duration    { get; set; }

        /// <summary>
        /// Uses the same pass-through of blend-shape tuples as FacialAnimation and keeps Duration,
        /// so a clip of 3.2 stays 3.2.
        /// </summary>
        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V22.LipSyncAnimation old) => new LipSyncAnimation {
                Id          = old.Id,
                BlendShapes = old.BlendShapes,
                Duration    = old.Duration,
                    };
    }
    
    /// <summary>
    /// Has no Id of its own. In this file it is reached through VideoAnimation.Mocap.
    /// </summary>
    public sealed class EstimatedPoseAnimation
    {
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        /// <summary>
        /// Maps every landmark through LandmarkAnimation.Upgrade into a new array of the same
        /// length and order. A null LandmarksAnimation makes Select throw.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] V22.EstimatedPoseAnimation old) => new EstimatedPoseAnimation {
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                    };
    }
    
    public sealed class TriangulatedPoseAnimation
    {
        public     int                 Id                 { get; set; }
        [NotNull]  public PositionAnimation[] PositionAnimations  { get; set; }

        /// <summary>
        /// Rebuilds the position array through PositionAnimation.Upgrade, keeping length and order.
        /// It keeps Id, so a matching AnimationBundle.TriangulatedPoseAnimationId still matches.
        /// </summary>
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] V22.TriangulatedPoseAnimation old) => new TriangulatedPoseAnimation {
                Id                 = old.Id,
                PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray(),
                    };
    }
    
    public sealed class VideoAnimation
    {
                  public     int                        Id                         { get; set; }
        [NotNull] public string                     Path                       { get; set; }
                  public     float                      Duration                   { get; set; }
                  public     int                        Width                      { get; set; }
                  public     int                        Height                     { get; set; }
                  public     float                      FrameRate                  { get; set; }
                  public     float                      SyncOffset                 { get; set; }
                  public     bool                       Muted                      { get; set; }
                  public     int                        ResolutionIndex            { get; set; }
        /// <summary>
        /// Optional. Upgrade converts it only when it is present, so a video without a preset stays
        /// without one.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix               ExtrinsicsMatrix           { get; set; }
        /// <summary>
        /// Optional mocap data. The null check in Upgrade leaves it null instead of calling
        /// EstimatedPoseAnimation.Upgrade with null, which would throw when it reads
        /// old.LandmarksAnimation.
        /// </summary>
        [CanBeNull] public EstimatedPoseAnimation        Mocap                      { get; set; }
                  public int                        Rotation                   { get; set; }
                  public bool                       FlippedX                   { get; set; }
                  public bool                       FlippedY                   { get; set; }

        /// <summary>
        /// Size, frame rate, sync offset, resolution index, rotation and flips are copied
        /// unchanged. ExtrinsicsMatrix is upgraded without a null guard, unlike the two optional
        /// members.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V22.VideoAnimation old) => new VideoAnimation {
                Id                         = old.Id,
                Path                       = old.Path,
                Duration                   = old.Duration,
                Width                      = old.Width,
                Height                     = old.Height,
                FrameRate                  = old.FrameRate,
                SyncOffset                 = old.SyncOffset,
                Muted                      = old.Muted,
                ResolutionIndex            = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null :  IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix           = ExtrinsicsMatrix         .Upgrade(old.ExtrinsicsMatrix),
                Mocap                      = old.Mocap                == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation                   = old.Rotation,
                FlippedX                   = old.FlippedX,
                FlippedY                   = old.FlippedY,
                    };
    }
    
    public sealed class EstimatedMotion
    {
        [NotNull] public double[]        Values      { get; set; }
        [NotNull] public byte[]          HasBody     { get; set; }
        [NotNull] public byte[]          HasLeftHand { get; set; }
        [NotNull] public byte[]          HasRightHand{ get; set; }

        /// <summary>
        /// Assigns the Values array and the three byte arrays directly. No element is converted,
        /// and no lengths are compared.
        /// </summary>
        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V22.EstimatedMotion old) => new EstimatedMotion {
                Values       = old.Values,
                HasBody      = old.HasBody,
                HasLeftHand  = old.HasLeftHand,
                HasRightHand = old.HasRightHand,
                    };
    }
    
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        /// <summary>
        /// Splits the pose into PositionAnimation.Upgrade and RotationAnimation.Upgrade.
        /// old.Position must be non-null, or PositionAnimation.Upgrade throws when it reads old.X.
        /// </summary>
        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V22.PoseAnimation old) => new PoseAnimation {
                Position = PositionAnimation.Upgrade(old.Position),
                Rotation = RotationAnimation.Upgrade(old.Rotation),
                    };
    }
    
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X          { get; set; }
        [NotNull] public AnimationCurve Y          { get; set; }
        [NotNull] public AnimationCurve Z          { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        /// <summary>
        /// Assigns the X, Y, Z and Visibility curves directly, so the keys of each curve are left
        /// untouched.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V22.LandmarkAnimation old) => new LandmarkAnimation {
                X          = old.X,
                Y          = old.Y,
                Z          = old.Z,
                Visibility = old.Visibility,
                    };
    }
    
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        /// <summary>
        /// The leaf of the PoseAnimation and TriangulatedPoseAnimation chains: it assigns the three
        /// axis curves directly.
        /// </summary>
        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V22.PositionAnimation old) => new PositionAnimation {
                X = old.X,
                Y = old.Y,
                Z = old.Z,
                    };
    }
}
