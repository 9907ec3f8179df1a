/*
 * Defines the root of a V21 saved project and builds it from a V20 root. Upgrade maps each
 * collection of the old project through the matching type's Upgrade, in the same order, so list
 * positions and the ids inside entries carry over. Because Enumerable.Select throws
 * ArgumentNullException on a null source, every list in old must be non-null. The timeline must
 * also be present. Only the directional light may be missing.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V21
{
    public sealed class SerializedProject
    {
        [NotNull]
        public List<HumanAnimation> HumanAnimations { get; set; }

        [NotNull]
        public List<FacialAnimation> FacialAnimations { get; set; }

        [NotNull]
        public List<LipSyncAnimation> LipSyncAnimations { get; set; }

        [NotNull]
        public List<AudioClipAnimation> AudioClipAnimations { get; set; }

        [NotNull]
        public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }

        [NotNull]
        public List<VideoAnimation> VideoAnimations { get; set; }

        /// <summary>
        /// Copied as it is; it is not recomputed from the upgraded takes.
        /// </summary>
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
        /// The only optional member. A null V20 light stays null instead of going through
        /// SerializableDirectionalLight.Upgrade.
        /// </summary>
        [CanBeNull]
        public SerializableDirectionalLight DirectionalLight { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] global::Brilemex.Serialization.V20.SerializedProject old)
        {
            // Each new List reads its lazy Select at once. An exception from any element's Upgrade
            // therefore escapes from this call, and no partly built project is returned.
            return new SerializedProject
            {
                HumanAnimations = new List<HumanAnimation>(System.Linq.Enumerable.Select(old.HumanAnimations, HumanAnimation.Upgrade)),
                FacialAnimations = new List<FacialAnimation>(System.Linq.Enumerable.Select(old.FacialAnimations, FacialAnimation.Upgrade)),
                LipSyncAnimations = new List<LipSyncAnimation>(System.Linq.Enumerable.Select(old.LipSyncAnimations, LipSyncAnimation.Upgrade)),
                AudioClipAnimations = new List<AudioClipAnimation>(System.Linq.Enumerable.Select(old.AudioClipAnimations, AudioClipAnimation.Upgrade)),
                TriangulatedPoseAnimations = new List<TriangulatedPoseAnimation>(System.Linq.Enumerable.Select(old.TriangulatedPoseAnimations, TriangulatedPoseAnimation.Upgrade)),
                VideoAnimations = new List<VideoAnimation>(System.Linq.Enumerable.Select(old.VideoAnimations, VideoAnimation.Upgrade)),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = new List<Brilemex>(System.Linq.Enumerable.Select(old.Brilemexs, Brilemex.Upgrade)),
                Takes = new List<Take>(System.Linq.Enumerable.Select(old.Takes, Take.Upgrade)),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = new List<MeshFromTexture>(System.Linq.Enumerable.Select(old.SkyboxTextures, MeshFromTexture.Upgrade)),
                TwoDimensionalTexture = new List<MeshFromTexture>(System.Linq.Enumerable.Select(old.TwoDimensionalTexture, MeshFromTexture.Upgrade)),
                DirectionalLight = old.DirectionalLight == null ? null : SerializableDirectionalLight.Upgrade(old.DirectionalLight)
            };
        }
    }
}
