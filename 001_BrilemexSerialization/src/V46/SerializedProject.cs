/*
 * Forms the root of a saved project and the entry point for moving a whole project from the
 * previous format to this one. Upgrade copies the save metadata and counters, converts the frame
 * rate and timeline, and rebuilds each list of entries, takes and textures by calling the matching
 * type's Upgrade on every element. Through Take.Upgrade, each take's AnimationBundle, and from
 * there its video, face, body and foot data, is converted as well, so one call walks the entire
 * project.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class SerializedProject
{
    [CanBeNull] public SerializableDirectionalLight         DirectionalLight          { get; set; }
    [NotNull]   public FrameRate                            FrameRate                 { get; set; }
    [NotNull]   public string                               LastSavedByApplicationName { get; set; }
    [NotNull]   public string                               LastSavedTimestamp        { get; set; }
    [NotNull]   public List<Brilemex>                     Brilemexs               { get; set; }
    public      int                                         NextAvailableTakeNumber   { get; set; }
    public      int                                         NextPrimeColor            { get; set; }
    [NotNull]   public List<MeshFromTexture>                SkyboxTextures            { get; set; }
    [NotNull]   public List<Take>                           Takes                     { get; set; }
    [NotNull]   public Timeline                             Timeline                  { get; set; }
    [NotNull]   public List<MeshFromTexture>                TwoDimensionalTexture     { get; set; }

    /// <summary>
    /// Only the directional light is checked for null. Every list is dereferenced directly, so
    /// Select throws on a null one. Both texture lists use MeshFromTexture.Upgrade, each into its
    /// own new list in the old order.
    /// </summary>
    [NotNull]
    public static SerializedProject Upgrade([NotNull] V45.SerializedProject old) =>
        new SerializedProject
        {
            DirectionalLight           = old.DirectionalLight == null ? null : SerializableDirectionalLight.Upgrade(old.DirectionalLight),
            FrameRate                  = FrameRate.Upgrade(old.FrameRate),
            LastSavedByApplicationName = old.LastSavedByApplicationName,
            LastSavedTimestamp         = old.LastSavedTimestamp,
            NextAvailableTakeNumber    = old.NextAvailableTakeNumber,
            NextPrimeColor             = old.NextPrimeColor,
            Brilemexs                = old.Brilemexs               .Select(Brilemex             .Upgrade).ToList(),
            Takes                      = old.Takes                     .Select(Take                   .Upgrade).ToList(),
            Timeline                   = Timeline                      .Upgrade(old.Timeline),
            SkyboxTextures             = old.SkyboxTextures            .Select(MeshFromTexture        .Upgrade).ToList(),
            TwoDimensionalTexture      = old.TwoDimensionalTexture     .Select(MeshFromTexture        .Upgrade).ToList(),
        };
}

}
