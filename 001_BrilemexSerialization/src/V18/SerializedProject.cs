/*
 * Upgrades a whole V17 project to V18 by mapping each list through the matching element Upgrade
 * and converting the timeline. Every mapped list keeps the count and order of its V17 source, so
 * each entry stays at the same position. SkyboxTextures and TwoDimensionalTexture are not read
 * from old and start empty, and DirectionalLight starts null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization.V17;

namespace Brilemex.Serialization.V18
{
    
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V17.SerializedProject old)
        {
            return new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TriangulatedPoseAnimations = old.TriangulatedPoseAnimations
                                                .Select(TriangulatedPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = new List<MeshFromTexture>(),
                TwoDimensionalTexture = new List<MeshFromTexture>(),
                DirectionalLight = null
            };
        }
    }
}
