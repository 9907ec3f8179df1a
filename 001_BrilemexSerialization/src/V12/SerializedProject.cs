/*
 * The root of a version 12 project, holding the animation lists, Brilemexs, takes and one
 * timeline. Upgrade walks each version 11 collection and converts every element through that
 * type's own Upgrade, keeping list order. The timeline is converted in one call and the take
 * counter is copied.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V12
{
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<TransformAnimation> TransformAnimations { get; set; }
        [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }

        public int NextAvailableTakeNumber { get; set; }

        /// <summary>
        /// Brilemex ids are copied unchanged, so a Take.BrilemexId that pointed at a Brilemex
        /// before the upgrade still matches after it.
        /// </summary>
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }

        [NotNull] public Timeline Timeline { get; set; }
        
        
        /// <summary>
        /// Every list is rebuilt with Select and ToList, so the new project owns new lists and does
        /// not share the old ones. If any old list is null, Select throws ArgumentNullException and
        /// the whole upgrade fails.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V11.SerializedProject old) => 
            new()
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
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline)
            };
    }
}
