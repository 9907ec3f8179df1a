using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V9 {
    /// <summary>
    /// Root of a V9 project. Upgrade converts every collection of a V8 project and the timeline.
    /// </summary>
    public sealed class SerializedProject {
        /// <summary>
        /// Collection of human animations (also referred to as "performances").
        /// </summary>
        [NotNull]
        public List<HumanAnimation> HumanAnimations {get;set;}

        /// <summary>
        /// Collection of facial animations.
        /// </summary>
        [NotNull]
        public List<FacialAnimation> FacialAnimations {get;set;}

        /// <summary>
        /// Collection of lip sync animations extracted from this <see cref="SerializedProject"/>.
        /// </summary>
        [NotNull]
        public List<LipSyncAnimation> LipSyncAnimations {get;set;}

        /// <summary>
        /// Collection of audio clip animations (i.e. audio streams) extracted from this <see cref="SerializedProject"/>.
        /// </summary>
        [NotNull]
        public List<AudioClipAnimation> AudioClipAnimations {get;set;}

        /// <summary>
        /// Collection of camera/object transform animations.
        /// </summary>
        [NotNull]
        public List<TransformAnimation> TransformAnimations {get;set;}

        /// <summary>
        /// Collection of poses recorded from reconstructed 2-dimensional poses are a result of flattening 3-dimensional poses.
        /// </summary>
        [NotNull]
        public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations {get;set;}

        /// <summary>
        /// Collection of video animations.
        /// </summary>
        [NotNull]
        public List<VideoAnimation> VideoAnimations {get;set;}

        /// <summary>
        /// Number of takes we have registered so far. With animations and clips being
        /// added and removed to the project, it is obvious why this field is required.
        /// </summary>
        public int NextAvailableTakeNumber {get;set;}

        /// <summary>
        /// Brilemexs are indentities and behaviors attached to an avatar.
        /// </summary>
        [NotNull]
        public List<Brilemex> Brilemexs {get;set;}

        /// <summary>
        /// Collection of <see cref="Prop"/>s.
        /// </summary>
        [NotNull]
        public List<Prop> Props {get;set;}

        /// <summary>
        /// Collection of takes (which reference <see cref="Timeline"/> instances).
        /// </summary>
        [NotNull]
        public List<Take> Takes {get;set;}

        /// <summary>
        /// Timeline associated with this project.
        /// </summary>
        [NotNull]
        public Timeline Timeline {get;set;}
		
        /// <summary>
        /// Convert a V8 project into its current form.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] global::Brilemex.Serialization.V8.SerializedProject old) {
            // Every list is converted in order. A null collection in the old project throws,
            // because no fallback is supplied.
            return new SerializedProject {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
                TriangulatedPoseAnimations = old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Props = old.Props.Select(Prop.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = global::Brilemex.Serialization.V9.Timeline.Upgrade(old.Timeline)
            };
        }
    }
}
