using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
    /// <summary>
    /// Current-format clip. Begin places it on the timeline, the cropped fields trim it, and the
    /// offsets and overrides adjust the retargeted posture.
    /// </summary>
    public sealed class Clip {
        /// <summary>
        /// Frame where clip starts. The
        /// first frame of a clip with a
        /// <see cref="CroppedStart"/> of zero
        /// and a <see cref="Begin"/> of three
        /// falls on frame three on the Timeline.
        /// </summary>
        public int Begin {get;set;}

        /// <summary>
        /// First cropped frame.
        /// </summary>
        public int CroppedEnd {get;set;}

        /// <summary>
        /// Last cropped frame.
        /// </summary>
        public int CroppedStart {get;set;}

        /// <summary>
        /// List of associated Group ids.
        /// </summary>
        [NotNull]
        public List<int> GroupIds {get;set;}

        /// <summary>
        /// Identifier of this unique clip.
        /// </summary>
        public int Id {get;set;}

        /// <summary>
        /// Set to <code>true</code> if the clip contains a single human pose,
        /// <code>false</code> otherwise.
        /// </summary>
        public bool IsPose {get;set;}

        /// <summary>
        /// Person responsible for recording this clip.
        /// </summary>
        public int? BrilemexId {get;set;}

        /// <summary>
        /// Name of the clip.
        /// </summary>
        [NotNull]
        public string Name {get;set;}

        /// <summary>
        /// Record-time global human offset, expressed in local avatar space.
        /// Note: it does impact the <see cref="UnityHumanPosture"/>'s <see cref="UnityHumanPosture.LocalRootPosition"/>.
        /// </summary>
        public Vector3 PositionOffset {get;set;}

        /// <summary>
        /// Facial reach animations.
        /// </summary>
        [NotNull]
        public List<ReachAnimation> ReachAnimations {get;set;}

        /// <summary>
        /// Recording settings for this clip.
        /// </summary>
        [NotNull]
        public RecordingSettings RecordingSettings {get;set;}

        /// <summary>
        /// Record-time face expression.
        /// </summary>
        [NotNull]
        public float[] RestingFaceBlendShapes {get;set;}

        /// <summary>
        /// Record-time global human offset, expressed in local avatar space.
        /// Note: it does impact the <see cref="UnityHumanPosture"/>'s <see cref="UnityHumanPosture.LocalRootRotation"/>.
        /// </summary>
        public Vector3 RotationOffset {get;set;}

        /// <summary>
        /// Track storing information for the body sample marker.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientBody {get;set;}

        /// <summary>
        /// Track storing information for the face sample marker.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientFace {get;set;}

        /// <summary>
        /// Track storing information for the left hand sample marker.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientLeftFingers {get;set;}

        /// <summary>
        /// Track storing information for the right hand sample marker.
        /// </summary>
        [NotNull]
        public SalientAnimation SalientRightFingers {get;set;}

        /// <summary>
        /// Posture individual muscle edition overrides applied on top of retargetting poses.
        /// </summary>
        [NotNull]
        public Dictionary<int, List<EulerRotation>> AvatarPoseOffsets {get;set;}

        /// <summary>
        /// Take reference id for this clip. Why do we need that? Because
        /// when a clip starts at frame zero, it clones its <c>In</c> frame
        /// repeatedly until the clip has fully transitioned to a posture.
        /// For this reason, and in order to blend two different clips
        /// during playback, we must associate to such repeated (fake or duplicate)
        /// frame a take index that corresponds to the actual take index
        /// on the source clip. This section also must simply exist
        /// to cater any oversight in the code that could create such instances
        /// to begin with.
        /// </summary>
        public int TakeReferenceId {get;set;}

        /// <summary>
        /// Amount of seconds to transition to this clip
        /// before applying it (aka BlendIn).
        /// </summary>
        public float TransitionDuration {get;set;}

        /// <summary>
        /// Amount of seconds to reach the pose associated with the clip.
        /// </summary>
        public float ReachDuration {get;set;}

        /// <summary>
        /// Amount of seconds to release the pose associated with the clip.
        /// </summary>
        public float ReleaseDuration {get;set;}

        /// <summary>
        /// Is curve fitting enabled for this clip?
        /// </summary>
        public bool IsCurveFittingEnabled {get;set;}

        /// <summary>
        /// Convert a V46 Clip into a V9 Clip.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V46.Clip old) {
			// Each nested record goes through its own Upgrade. The plain values, and also the
			// GroupIds and RestingFaceBlendShapes references, are taken over unchanged.
			return new Clip {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = global::Brilemex.Serialization.RecordingSettings.Upgrade(old.RecordingSettings),
                TakeReferenceId = old.TakeReferenceId,
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientBody = SalientAnimation.Upgrade(old.SalientBody),
                SalientFace = SalientAnimation.Upgrade(old.SalientFace),
                SalientLeftFingers = SalientAnimation.Upgrade(old.SalientLeftFingers),
                SalientRightFingers = SalientAnimation.Upgrade(old.SalientRightFingers),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset,
                AvatarPoseOffsets = old.AvatarPoseOffsets.ToDictionary(
                    p => p.Key,
                    p => p.Value.Select(EulerRotation.Upgrade).ToList()
                ),
                TransitionDuration = old.TransitionDuration,
                ReachDuration = old.ReachDuration,
                ReleaseDuration = old.ReleaseDuration,
                IsCurveFittingEnabled = old.IsCurveFittingEnabled
            };
        }
    }
}
