/*
 * Is the root of the V5 project data: lists of every animation kind, the animatable Brilemex and
 * prop assets, the takes, a timeline and two counters. Upgrade turns a whole V4 project into V5 by
 * mapping each list through the matching type's Upgrade and the timeline through Timeline.Upgrade.
 * Those methods in turn upgrade their nested parts, so one call here converts the full tree.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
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
        public List<VideoAnimation> VideoAnimations { get; set; }

        /// <summary>
        /// Both counters are copied as is, and no object is given a new id during the upgrade, so
        /// the stored ids and these counters keep the same relation they had in V4.
        /// </summary>
        public int NextAvailableId { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        
        [NotNull]
        public List<Brilemex> AnimatableBrilemexs { get; set; }
        
        [NotNull]
        public List<Prop> AnimatableProps { get; set; }
        
        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }
        
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V4.SerializedProject old)
        {
            // Each list is built fresh with Select and ToList in the old order, and every Id is
            // copied, so references between objects by id still match. A null list in the old
            // project makes Select throw.
            return new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableId = old.NextAvailableId,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                AnimatableBrilemexs = old.AnimatableBrilemexs.Select(Brilemex.Upgrade).ToList(),
                AnimatableProps = old.AnimatableProps.Select(Prop.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline)
            };
        }
    }
}
