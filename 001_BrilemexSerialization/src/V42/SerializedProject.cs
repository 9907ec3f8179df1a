/*
 * Holds the whole V42 project and builds it from V41. Each nested part goes through its own type's
 * Upgrade method: frame rate, models, takes, timeline, light and both texture lists. Each list is
 * rebuilt with Select and ToList, which upgrades the elements in their original order into a new
 * list. Strings and the next take number are copied as they are.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
    public sealed class SerializedProject
    {
        /// <summary>
        /// This is the only optional member here: Upgrade passes a null V41 light through as null
        /// instead of converting it.
        /// </summary>
        [CanBeNull]
        public SerializableDirectionalLight DirectionalLight { get; set; }

        [NotNull]
        public FrameRate FrameRate { get; set; }

        [NotNull]
        public string LastSavedByApplicationName { get; set; }

        [NotNull]
        public string LastSavedTimestamp { get; set; }

        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }

        public int NextAvailableTakeNumber { get; set; }

        [NotNull]
        public List<MeshFromTexture> SkyboxTextures { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }

        [NotNull]
        public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V41.SerializedProject old)
        {
            // Select throws on a null source, so every V41 list marked NotNull must be present for
            // the upgrade to succeed.
            return new SerializedProject
            {
                FrameRate = V42.FrameRate.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = V42.Timeline.Upgrade(old.Timeline),
                DirectionalLight = old.DirectionalLight == null ? null : SerializableDirectionalLight.Upgrade(old.DirectionalLight),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList()
            };
        }
    }
}
