/*
 * Represents a whole saved project in the V28 layout and converts a V27 project into it. Upgrade
 * passes every collection through its element type's own Upgrade and keeps the order. It sets a
 * fixed frame rate of 30/1 rather than reading one from the old project, and hands that same rate
 * to each Take and to the Timeline so their values become frame numbers. Ids are copied as they
 * are, so take bundles still point at the same animations.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class SerializedProject
    {
        /// <summary>
        /// Upgrade sets this to 30/1 and builds the same value separately for Takes and Timeline.
        /// Changing one of those literals without the other two would leave frames counted at a
        /// rate the project does not declare.
        /// </summary>
        public Rational FrameRate { get; set; }

        [NotNull]
        public string LastSavedByApplicationName { get; set; }

        [NotNull]
        public string LastSavedTimestamp { get; set; }

        [NotNull]
        public List<HumanAnimation> HumanAnimations { get; set; }

        [NotNull]
        public List<FacialAnimation> FacialAnimations { get; set; }

        [NotNull]
        public List<LipSyncAnimation> LipSyncAnimations { get; set; }

        [NotNull]
        public List<AudioClipAnimation> AudioClipAnimations { get; set; }

        [NotNull]
        public List<WorldPoseAnimation> WorldPoseAnimations { get; set; }

        [NotNull]
        public List<VideoAnimation> VideoAnimations { get; set; }

        public int NextAvailableTakeNumber { get; set; }

        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }

        [NotNull]
        public List<MeshFromTexture> SkyboxTextures { get; set; }

        [NotNull]
        public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        /// <summary>
        /// Null when the V27 project had no light. Upgrade binds the old value once and upgrades it
        /// only when it is present.
        /// </summary>
        [CanBeNull]
        public SerializableDirectionalLight? DirectionalLight { get; set; }

        /// <summary>
        /// Timeline.Upgrade receives the V27 character list, not the upgraded Brilemexs, so it
        /// works against the old records' fields.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V27.SerializedProject old) =>
            new SerializedProject
                {
                    FrameRate = new Rational {Numerator = 30, Denominator = 1},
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
                    Takes = old.Takes.Select(t => Take.Upgrade(t, new Rational {Numerator = 30, Denominator = 1}))
                        .ToList(),
                    Timeline = Timeline.Upgrade(old.Timeline, old.Brilemexs, new Rational
                        {
                            Numerator = 30,
                            Denominator = 1,
                        }),
                    SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                    TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                    DirectionalLight = old.DirectionalLight is var l && l is not null
                        ? SerializableDirectionalLight.Upgrade(l)
                        : null,
                };
    }
}
