/*
 * Upgrades a whole V12 project to V13 in one call. Each collection is mapped through the matching
 * type's Upgrade, and the timeline goes through Timeline.Upgrade.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using V12 = Brilemex.Serialization.V12;

namespace Brilemex.Serialization.V13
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

        /// <summary>
        /// This is carried over unchanged, as is every Id in the lists below. Integer ids stored
        /// elsewhere in the project, such as in a take's AnimationBundle, therefore keep matching
        /// the objects they matched before.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }

        [NotNull] public Timeline Timeline { get; set; }

        /// <summary>
        /// Each list is built with Select and ToList, so it keeps its length and order. Any null
        /// list in the old project throws ArgumentNullException, and the first exception stops the
        /// whole upgrade with no partial result.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V12::SerializedProject old) => new SerializedProject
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
