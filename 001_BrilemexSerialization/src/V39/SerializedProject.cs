/*
 * Holds the V39 project root and builds it from the V38 root in one pass. Each member is upgraded
 * by its own V39 type, and list members go through Select and ToList, so item order and count are
 * kept. Brilemexs and Takes are upgraded separately, but both keep their Ids, so each take's
 * BrilemexId still matches the same brilemex. DirectionalLight is the only member checked for null
 * here, and a null value stays null.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class SerializedProject
    {
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }

        /// <summary>
        /// FrameRate and Timeline are reached through the namespace, so the name means the type and
        /// not the property of the same name. A null list on the old project makes Select throw
        /// ArgumentNullException.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] global::Brilemex.Serialization.V38.SerializedProject old) =>
            new SerializedProject
            {
                FrameRate = Serialization.V39.FrameRate.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Serialization.V39.Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
                DirectionalLight = old.DirectionalLight == null
                    ? null
                    : SerializableDirectionalLight.Upgrade(old.DirectionalLight),
            };
    }
}
