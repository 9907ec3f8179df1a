/*
 * Upgrades a whole V18 project to V19 in one call by rebuilding each collection element by element
 * through per-type Upgrade methods such as Brilemex.Upgrade and Take.Upgrade. Every list property
 * gets a fresh List, so adding or removing entries on the result leaves the old project's lists
 * unchanged. Scalar state such as NextAvailableTakeNumber passes through untouched.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V19 {
  public sealed class SerializedProject {
    [NotNull] public List<HumanAnimation>          HumanAnimations          { get; set; }
    [NotNull] public List<FacialAnimation>         FacialAnimations         { get; set; }
    [NotNull] public List<LipSyncAnimation>        LipSyncAnimations        { get; set; }
    [NotNull] public List<AudioClipAnimation>      AudioClipAnimations      { get; set; }
    [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
    [NotNull] public List<VideoAnimation>          VideoAnimations          { get; set; }

    /// <summary>
    /// Copied as-is. Take.Upgrade also copies each take's Id unchanged, so this counter keeps its
    /// relation to the ids already in Takes.
    /// </summary>
    public int NextAvailableTakeNumber { get; set; }

    [NotNull] public List<Brilemex> Brilemexs { get; set; }
    [NotNull] public List<Take>       Takes       { get; set; }
    [NotNull] public Timeline Timeline { get; set; }

    [NotNull] public List<MeshFromTexture> SkyboxTextures       { get; set; }
    [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
    /// <summary>
    /// The only member that may be null; Upgrade checks it before converting.
    /// </summary>
    [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

    /// <summary>
    /// The initializer assignments run in source order. An exception from any nested Upgrade, or
    /// from Select on a null list, aborts the whole conversion and no partial project is returned.
    /// Only DirectionalLight is null-checked, so every other source member must be non-null.
    /// </summary>
    [NotNull] public static SerializedProject Upgrade([NotNull] V18.SerializedProject old) {
      return new SerializedProject
      {
        HumanAnimations                = old.HumanAnimations.Select((x) => HumanAnimation.Upgrade(x)).ToList(),
        FacialAnimations               = old.FacialAnimations.Select((x) => FacialAnimation.Upgrade(x)).ToList(),
        LipSyncAnimations              = old.LipSyncAnimations.Select((x) => LipSyncAnimation.Upgrade(x)).ToList(),
        AudioClipAnimations            = old.AudioClipAnimations.Select((x) => AudioClipAnimation.Upgrade(x)).ToList(),
        TriangulatedPoseAnimations     = old.TriangulatedPoseAnimations
                                            .Select((x) => TriangulatedPoseAnimation.Upgrade(x)).ToList(),
        VideoAnimations                = old.VideoAnimations.Select((x) => VideoAnimation.Upgrade(x)).ToList(),
        NextAvailableTakeNumber        = old.NextAvailableTakeNumber,
        Brilemexs                    = old.Brilemexs.Select((x) => Brilemex.Upgrade(x)).ToList(),
        Takes                          = old.Takes.Select((x) => Take.Upgrade(x)).ToList(),
        Timeline                       = V19.Timeline.Upgrade(old.Timeline),
        SkyboxTextures                 = old.SkyboxTextures.Select((x) => MeshFromTexture.Upgrade(x)).ToList(),
        TwoDimensionalTexture          = old.TwoDimensionalTexture.Select((x) => MeshFromTexture.Upgrade(x)).ToList(),
        DirectionalLight               = old.DirectionalLight != null 
                                            ? SerializableDirectionalLight.Upgrade(old.DirectionalLight)
                                            : null,
      };
    }
  }
}
