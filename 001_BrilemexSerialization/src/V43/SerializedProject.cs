/*
 * Upgrades a whole V42 project to V43 in one call and is the root of the upgrade tree. It hands
 * each character, take, timeline, texture list, light and frame rate to its own Upgrade, copies
 * the save metadata and the take counter, and resets the colour counter. Each upgraded child
 * shares whatever arrays, curves and dictionaries its own Upgrade assigns rather than copies.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43 {
    public sealed class SerializedProject {
        [CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }
        [NotNull] public FrameRate FrameRate { get; set; }
        [NotNull] public string LastSavedByApplicationName { get; set; }
        [NotNull] public string LastSavedTimestamp { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        public int NextAvailableTakeNumber { get; set; }
        public int NextPrimeColor { get; set; }
        [NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }
        [NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; }

        /// <summary>
        /// Only DirectionalLight may be null and it stays null; each list must be non-null, since
        /// Select throws ArgumentNullException on null. The new lists keep the V42 order, and
        /// because ids are copied unchanged, a take's BrilemexId still matches the Id that
        /// Brilemex.Upgrade carries over.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] Serialization.V42.SerializedProject old) {
            // NextPrimeColor restarts at 0 and every Brilemex gets ColorIndex -1, so no colour
            // assignment survives the upgrade and colours are handed out afresh.
            return new SerializedProject {
                DirectionalLight = old.DirectionalLight == null ? null : SerializableDirectionalLight.Upgrade(old.DirectionalLight),
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                NextPrimeColor = 0,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = V43.Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
            };
        }
    }
}
