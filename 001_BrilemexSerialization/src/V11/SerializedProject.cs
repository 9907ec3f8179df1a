/*
 * Upgrades a whole version 10 project to version 11 in one expression, mapping each top-level list
 * through its element type's Upgrade and the timeline through Timeline.Upgrade. Lists come out
 * with the same count and order as the input. The Upgrade methods for animations, characters,
 * props and takes all copy Id as is, so ids stored in takes keep pointing at the same records
 * without any remapping pass.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V11 {
    public sealed class SerializedProject {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<TransformAnimation> TransformAnimations { get; set; }
        [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Carried over as is rather than recomputed from Takes, so take numbering continues from
        /// the saved value.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Prop> Props { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V10.SerializedProject old) => new SerializedProject {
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
