/*
 * Holds the V23 project root: lists of each animation kind, the Brilemex and take lists, a
 * timeline, texture-based meshes and an optional directional light. Upgrade converts a whole V22
 * project in one call by handing each element to its own type's Upgrade, so the take, animation
 * and Brilemex conversions in the other files all start here. Ids and NextAvailableTakeNumber are
 * copied unchanged, so values that matched across these lists in V22 still match in V23.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V23
{
    public sealed class SerializedProject
    {
        [NotNull]  public List<HumanAnimation>          HumanAnimations          { get; set; }
        [NotNull]  public List<FacialAnimation>         FacialAnimations         { get; set; }
        [NotNull]  public List<LipSyncAnimation>        LipSyncAnimations        { get; set; }
        [NotNull]  public List<AudioClipAnimation>      AudioClipAnimations      { get; set; }
        [NotNull]  public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations  { get; set; }
        [NotNull]  public List<VideoAnimation>          VideoAnimations          { get; set; }
                   /// <summary>
                   /// Copied as is during upgrade. Take Ids are also copied unchanged, so any
                   /// relation between this counter and existing take Ids is kept.
                   /// </summary>
                   public int                           NextAvailableTakeNumber  { get; set; }
        [NotNull]  public List<Brilemex>              Brilemexs              { get; set; }
        [NotNull]  public List<Take>                    Takes                    { get; set; }
        [NotNull]  public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// Rebuilds every list element by element with Select and ToList, which keeps count and
        /// order. For example, a project with three takes and no videos becomes three takes in the
        /// same order plus an empty video list. DirectionalLight is the only member checked for
        /// null. Every list in old must be non-null, or Select throws ArgumentNullException.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V22.SerializedProject old) => new SerializedProject {
                HumanAnimations                 = old.HumanAnimations         .Select(HumanAnimation        .Upgrade).ToList(),
                FacialAnimations                = old.FacialAnimations        .Select(FacialAnimation       .Upgrade).ToList(),
                LipSyncAnimations               = old.LipSyncAnimations       .Select(LipSyncAnimation      .Upgrade).ToList(),
                AudioClipAnimations             = old.AudioClipAnimations     .Select(AudioClipAnimation    .Upgrade).ToList(),
                TriangulatedPoseAnimations         = old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(),
                VideoAnimations                 = old.VideoAnimations         .Select(VideoAnimation        .Upgrade).ToList(),
                NextAvailableTakeNumber         = old.NextAvailableTakeNumber,
                Brilemexs                     = old.Brilemexs             .Select(Brilemex            .Upgrade).ToList(),
                Takes                           = old.Takes                   .Select(Take                  .Upgrade).ToList(),
                Timeline                        = Timeline                    .Upgrade(old.Timeline),
                DirectionalLight                = old.DirectionalLight        == null ? null : SerializableDirectionalLight.Upgrade(old.DirectionalLight),
                SkyboxTextures                  = old.SkyboxTextures          .Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture           = old.TwoDimensionalTexture   .Select(MeshFromTexture.Upgrade).ToList(),
            };
    }
}
