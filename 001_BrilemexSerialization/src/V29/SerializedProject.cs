/*
 * Upgrades a whole V28 project to V29 in one call, handing each record collection and nested
 * record to the matching type's Upgrade and copying the save strings and take counter over
 * unchanged. Lists are rebuilt in their original order, so positions and the ids inside each
 * record stay the same. DirectionalLight is the one member allowed to be null; every other V28
 * member is read unconditionally and must be present or the upgrade throws.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BlendShape = System.ValueTuple<string, UnityEngine.AnimationCurve>;

namespace Brilemex.Serialization.V29 {
    public sealed class SerializedProject {
        public Rational FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Copied unchanged, so the counter carries on from its V28 value instead of restarting
        /// after an upgrade.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// Stays null when the V28 project had no light, so readers of an upgraded project must
        /// handle null here.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }
        
        [NotNull] public static SerializedProject Upgrade([NotNull] V28.SerializedProject old)
        {
            var upgraded = new SerializedProject
            {
                FrameRate = Rational.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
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
            };

            // Upgrade runs only when a V28 light exists; otherwise the property keeps its default
            // null and SerializableDirectionalLight.Upgrade is never called with null.
            if (old.DirectionalLight != null)
            {
                upgraded.DirectionalLight = SerializableDirectionalLight.Upgrade(old.DirectionalLight);
            }
            
            return upgraded;
        }
    }
}
