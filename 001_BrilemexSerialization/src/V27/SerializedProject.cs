/*
 * Holds the root of a saved V27 project and upgrades a whole V26 project into it. Upgrade converts
 * every list by calling the element class's own Upgrade through Select and ToList, which keeps
 * item order, and converts the Timeline the same way. Ids and cross-references are copied as they
 * are, so no relinking is needed.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V27
{
    /// <summary>
    /// See <see cref="V26.SerializedProject"/> for how to write a new version of project.
    /// </summary>
    public sealed class SerializedProject
    {
        /// <summary>
        /// Upgrade sets this to a fixed label instead of reading it from the old project.
        /// </summary>
        [NotNull] public string LastSavedByApplicationName { get; set; }

        /// <summary>
        /// Upgrade sets a fixed value here instead of carrying over a timestamp from V26.
        /// </summary>
        [NotNull] public string LastSavedTimestamp { [UsedImplicitly] get; set; }

        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }

        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }

        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }

        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }

        [NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }

        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }

        public int NextAvailableTakeNumber { get; set; }

        [NotNull] public List<Brilemex> Brilemexs { [UsedImplicitly] get; set; }

        [NotNull] public List<Take> Takes { get; set; }

        [NotNull] public Timeline Timeline { [UsedImplicitly] get; set; }

        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }

        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V26.SerializedProject old)
        {
            // Every list in the old project must be non-null, because Select throws
            // ArgumentNullException on null; DirectionalLight is the only member allowed to be
            // null and is checked here.
            return new SerializedProject
            {
                LastSavedByApplicationName = "Example Studio ApS - Brilemex v16.8 or older",
                LastSavedTimestamp = "",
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
                DirectionalLight = old.DirectionalLight != null
                    ? SerializableDirectionalLight.Upgrade(old.DirectionalLight)
                    : null
            };
        }
    }
}
