/*
 * Root of a V20 project and its upgrade from V19. It holds six animation lists, Brilemex records,
 * takes, the timeline, skybox and 2D texture meshes, a take counter and an optional directional
 * light. Upgrade passes every old list element through the matching V20 type's Upgrade and gathers
 * the results with ToList. The new lists therefore keep the old order and count. Only
 * DirectionalLight is null-checked; any other null member of old makes Select or the nested
 * Upgrade throw.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20
{
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Copied unchanged. It is not recomputed from Takes.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        /// <summary>
        /// Built by V20.Timeline.Upgrade from the old timeline. A null old timeline is passed in
        /// unchecked.
        /// </summary>
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        /// <summary>
        /// Optional. A null in V19 stays null, and any other value goes through
        /// SerializableDirectionalLight.Upgrade.
        /// </summary>
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// The result holds new lists, but each element is whatever its type's Upgrade returns, so
        /// nothing here copies deeper than those calls.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V19.SerializedProject old) =>
            new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TriangulatedPoseAnimations =
                    old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = V20.Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(V20.MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(V20.MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight != null ? V20.SerializableDirectionalLight.Upgrade(old.DirectionalLight) : null,
            };
    }
}
