/*
 * Forms the root of a saved V8 project: lists of every animation kind, the Brilemexs and props,
 * the takes, a timeline and a next take number. Upgrade turns a whole V7 project into this shape
 * by sending each list through the matching per-item Upgrade and the timeline through
 * Timeline.Upgrade, so the conversion descends from here down to curves and intervals. Ids are
 * carried over unchanged on every side, so ids held in each take's AnimationBundle still match the
 * same Id values in the animation lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class SerializedProject
    {
        [NotNull]
        public List<HumanAnimation> HumanAnimations { get; set; }

        [NotNull]
        public List<FacialAnimation> FacialAnimations { get; set; }

        [NotNull]
        public List<LipSyncAnimation> LipSyncAnimations { get; set; }

        [NotNull]
        public List<AudioClipAnimation> AudioClipAnimations { get; set; }

        [NotNull]
        public List<TransformAnimation> TransformAnimations { get; set; }

        [NotNull]
        public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        
        [NotNull]
        public List<VideoAnimation> VideoAnimations { get; set; }
        
        /// <summary>
        /// A plain counter taken straight from V7; nothing in the upgrade recomputes it from the
        /// Takes list.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }

        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }
        
        [NotNull]
        public List<Prop> Props { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }

        /// <summary>
        /// Each Select(...).ToList() keeps item order and count; a null V7 list throws
        /// ArgumentNullException and no V8 project is returned.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V7.SerializedProject old) => new SerializedProject
        {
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
            Timeline = Timeline.Upgrade(old.Timeline)
        };
    }
}
