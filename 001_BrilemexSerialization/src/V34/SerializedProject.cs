/*
 * Forms the top-level V34 project graph: the frame rate, save info, one list for each animation
 * kind, characters, takes, the timeline, textures and an optional light. Upgrade builds it from a
 * V33 project by sending every list item through its type's Upgrade and collecting the results
 * into new lists. Strings and the take counter pass over unchanged. Take, character and animation
 * ids are copied unchanged, so links made by id still hold after the upgrade without any
 * remapping.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class SerializedProject
  {
    /// <summary>Frames per second inputs and outputs have in common.</summary>
    public Rational FrameRate { get; set; }

    [NotNull]
    public string LastSavedByApplicationName { get; set; }

    /// <summary>ISO 8601 timestamp for when this file was last saved.</summary>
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

    /// <summary>
    /// Carried over as it is, not recomputed from the upgraded takes.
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

    [CanBeNull]
    public SerializableDirectionalLight DirectionalLight { get; set; }

    /// <summary>
    /// Enumerable.Select throws on a null source, so every list in the V33 project must be
    /// non-null. Only DirectionalLight is null-checked, which matches its CanBeNull mark.
    /// </summary>
    [NotNull]
    public static SerializedProject Upgrade([NotNull] V33.SerializedProject old)
      => new SerializedProject {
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
        DirectionalLight = old.DirectionalLight == null ? null : SerializableDirectionalLight.Upgrade(old.DirectionalLight) };
  }
}
