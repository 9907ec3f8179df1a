/*
 * Converts a version 29 saved project into a version 30 one in a single object initializer.
 * Strings and the take counter are copied as they are, and the frame rate and timeline go through
 * their own Upgrade methods. Each list is rebuilt by passing every element through its type's
 * Upgrade with Select and ToList. The directional light is the only member checked for null before
 * it is upgraded, so every list on the old project must be non-null, since Select throws
 * ArgumentNullException on a null source.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V30
{
    /// <summary>
    /// Version 30 root of a saved project. It holds animations, brilemexs, takes, the timeline,
    /// textures and light.
    /// </summary>
    public sealed class SerializedProject
    {
        /// <summary>
        /// Stored as a numerator and denominator pair rather than as a floating rate, and converted
        /// with Rational.Upgrade.
        /// </summary>
        public Rational FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        /// <summary>
        /// Each list here is a new List built by Upgrade, so adding or removing entries does not
        /// change the version 29 project's lists.
        /// </summary>
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Copied unchanged; it is not recomputed from the Takes list during the upgrade.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// A null light in the old project stays null here, because Upgrade tests for it before
        /// calling SerializableDirectionalLight.Upgrade.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// Upgrade from version 29 to version 30.
        /// </summary>
        /// <param name="old">Version 29 project.</param>
        /// <returns>Version 30 project.</returns>
        [NotNull] public static SerializedProject Upgrade([NotNull] V29.SerializedProject old) =>
            new SerializedProject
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
                DirectionalLight = old.DirectionalLight == null
                    ? null
                    : SerializableDirectionalLight.Upgrade(old.DirectionalLight)
            };
    }
}
