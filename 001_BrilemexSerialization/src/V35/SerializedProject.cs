/*
 * Holds a whole V35 project and converts a V34 project into it in one pass. Each list is rebuilt
 * by mapping its items through the matching type's Upgrade, so the upgrade walks the tree from
 * here down through the timeline, tracks, takes and characters. Plain values and strings are
 * carried over as they are. Item order in every list is kept.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
    public sealed class SerializedProject
    {
        public Rational FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// Optional; when the old light is absent the upgrade leaves this null rather than building
        /// an empty light.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// Every list property must be non-null in old, because Select throws ArgumentNullException
        /// on a null source; DirectionalLight is the only property checked for null. FrameRate is a
        /// value passed through Rational.Upgrade, and NextAvailableTakeNumber is copied unchanged.
        /// Each initializer value reads only from old, so their order does not matter.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V34.SerializedProject old)
        {
            return new SerializedProject
            {
                FrameRate                  = Rational.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp         = old.LastSavedTimestamp,
                HumanAnimations            = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations           = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations          = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations        = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                WorldPoseAnimations        = old.WorldPoseAnimations.Select(WorldPoseAnimation.Upgrade).ToList(),
                VideoAnimations            = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber    = old.NextAvailableTakeNumber,
                Brilemexs                = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes                      = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline                   = Timeline.Upgrade(old.Timeline),
                SkyboxTextures             = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture      = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight           = old.DirectionalLight != null ? SerializableDirectionalLight.Upgrade(old.DirectionalLight) : null,
            };
        }
    }
}
