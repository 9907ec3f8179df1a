/*
 * Root of a saved project: frame rate, save metadata, Brilemex entries, takes, timeline,
 * directional light and texture meshes. Upgrade is the entry point to the whole chain. It converts
 * every child list by running each element's Upgrade, which in turn upgrades nested bundles, poses
 * and intervals. DirectionalLight is the only member checked for null. The lists and the timeline
 * are read directly, so they must be present.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class SerializedProject
    {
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

        /// <summary>
        /// The save timestamp, application name and next take number are copied unchanged rather
        /// than recomputed. SkyboxTextures and TwoDimensionalTexture each become a new list of new
        /// objects made by MeshFromTexture.Upgrade.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V40.SerializedProject old) =>
            new SerializedProject
            {
                DirectionalLight = old.DirectionalLight is var dl ? dl == null ? null :
                    SerializableDirectionalLight.Upgrade(dl) : null,
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                LastSavedByApplicationName = old.LastSavedByApplicationName,
                LastSavedTimestamp = old.LastSavedTimestamp,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline),
                SkyboxTextures = old.SkyboxTextures.Select(MeshFromTexture.Upgrade).ToList(),
                TwoDimensionalTexture = old.TwoDimensionalTexture.Select(MeshFromTexture.Upgrade).ToList(),
            };
    }
}
