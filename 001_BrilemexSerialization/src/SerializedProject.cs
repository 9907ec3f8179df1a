/*
 * Root of a saved project: holds the optional light, frame rate, save info, brilemex list, takes,
 * timeline and texture lists. Its Upgrade converts a whole V46.SerializedProject by calling each
 * part's own Upgrade, so the conversion walks from project to each take, then to its
 * AnimationBundle and on to body, face, foot contact, lip sync, audio and video data. Where the
 * V46 take lacks face, body or foot contact data, BodyAnimation, FaceAnimation and
 * FootContactAnimation fill in empty curves and lists instead of null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization.V46;

namespace Brilemex.Serialization {
	public sealed class SerializedProject {
		[CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; }
		[NotNull]   public FrameRate                    FrameRate        { get; set; }
		[NotNull]   public string                       LastSavedByApplicationName { get; set; }
		[NotNull]   public string                       LastSavedTimestamp         { get; set; }
		[NotNull]   public List<Brilemex>             Brilemexs                { get; set; }
		/// <summary>
		/// Copied as a plain number; Upgrade does not recompute it from the take ids.
		/// </summary>
		public            int                           NextAvailableTakeNumber    { get; set; }
		public            int                           NextPrimeColor             { get; set; }
		[NotNull]   public List<MeshFromTexture>        SkyboxTextures             { get; set; }
		[NotNull]   public List<Take>                   Takes                      { get; set; }
		[NotNull]   public Timeline                     Timeline                   { get; set; }
		[NotNull]   public List<MeshFromTexture>        TwoDimensionalTexture      { get; set; }


		/// <summary>
		/// Copies scalars as they are and upgrades each nested part; list order is kept, so take
		/// and brilemex order match the old file. A null DirectionalLight stays null; the other
		/// references must be non-null or this throws.
		/// </summary>
		[NotNull]
		public static SerializedProject Upgrade([NotNull] V46.SerializedProject old) {
			// Each list here is a new List built by ToList, so adding or removing items in the
			// result leaves the V46 lists unchanged.
			return new SerializedProject {
				DirectionalLight = old.DirectionalLight != null ? SerializableDirectionalLight.Upgrade(old.DirectionalLight) : null,
				FrameRate        = FrameRate       .Upgrade(old.FrameRate),
				LastSavedByApplicationName = old.LastSavedByApplicationName,
				LastSavedTimestamp         = old.LastSavedTimestamp,
				NextAvailableTakeNumber    = old.NextAvailableTakeNumber,
				NextPrimeColor             = old.NextPrimeColor,
				Brilemexs           = old.Brilemexs           .Select(Brilemex   .Upgrade).ToList(),
				Takes                 = old.Takes                 .Select(Take         .Upgrade).ToList(),
				Timeline              = Timeline                  .Upgrade(old.Timeline),
				SkyboxTextures        = old.SkyboxTextures        .Select(MeshFromTexture.Upgrade).ToList(),
				TwoDimensionalTexture = old.TwoDimensionalTexture .Select(MeshFromTexture.Upgrade).ToList()
			};
		}
	}
}
