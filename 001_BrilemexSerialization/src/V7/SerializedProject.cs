/*
 * Holds a whole V7 project, with its animation lists, Brilemexs, Props, Takes and Timeline, and
 * builds one from a V6 project. Upgrade maps every list element by element through the matching
 * type's Upgrade, converts the Timeline the same way and copies NextAvailableTakeNumber directly.
 * HumanAnimation, FacialAnimation, LipSyncAnimation, AudioClipAnimation, Brilemex, Prop and Take
 * each copy their Id unchanged, so integer ids stored elsewhere, such as in AnimationBundle, keep
 * their values.
 */
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization.V7;

namespace Brilemex.Serialization.V7
{

    public sealed class SerializedProject
    {
        
        [JetBrains.Annotations.NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [JetBrains.Annotations.NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [JetBrains.Annotations.NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [JetBrains.Annotations.NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [JetBrains.Annotations.NotNull] public List<TransformAnimation> TransformAnimations { get; set; }
        [JetBrains.Annotations.NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [JetBrains.Annotations.NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        
        /// <summary>
        /// Copied as it is and not recomputed from the upgraded Takes, so it stays whatever counter
        /// the V6 project held.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [JetBrains.Annotations.NotNull] public List<Brilemex> Brilemexs { get; set; }
        [JetBrains.Annotations.NotNull] public List<Prop> Props { get; set; }
        [JetBrains.Annotations.NotNull] public List<Take> Takes { get; set; }

        [JetBrains.Annotations.NotNull] public Timeline Timeline { get; set; }

        /// <summary>
        /// Each Select keeps element order and count, so an empty V6 list gives an empty V7 list,
        /// and a null list in old makes Select throw ArgumentNullException. Every ToList creates a
        /// new list, but its elements still share data with the V6 records wherever their upgrades
        /// assign by reference.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public static SerializedProject Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V6.SerializedProject old) => new SerializedProject()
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
            Timeline = Timeline.Upgrade(old.Timeline),
        };
    }
}
