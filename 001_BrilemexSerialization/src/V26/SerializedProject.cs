/*
 * Upgrades a whole version 25 project to version 26 in a single object initializer. Each
 * collection is handed to its element type's Upgrade through Select and ToList, so every list
 * comes out new with the same length and order. NextAvailableTakeNumber is copied and the timeline
 * is upgraded as one object. A null list in the version 25 project throws during Select, and
 * DirectionalLight is the only member checked for null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V26
{
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Copied unchanged rather than derived from the upgraded Takes list.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        /// <summary>
        /// Uses the same element type and Upgrade as SkyboxTextures but is kept in its own list.
        /// </summary>
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// This is the one optional member. Upgrade maps a null light to null instead of calling
        /// SerializableDirectionalLight.Upgrade, which reads the fields of its argument.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }
        
        /// <summary>
        /// Each Select is forced at once by ToList, so an exception from any element Upgrade
        /// surfaces here rather than on later enumeration.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V25.SerializedProject old) =>
            new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                WorldPoseAnimations = old.WorldPoseAnimations.Select(WorldPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight == null
                    ? null
                    : SerializableDirectionalLight.Upgrade(old.DirectionalLight)
            };
    }
}
