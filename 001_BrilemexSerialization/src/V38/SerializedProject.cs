/*
 * Top of the saved project graph: frame rate, save metadata, Brilemex models, takes, timeline,
 * texture lists and an optional directional light. Upgrade builds a V38 project from a V37 one by
 * calling each member type's own Upgrade, so a whole project migrates downward through
 * Take.Upgrade into AnimationBundle.Upgrade and its parts. The save strings and the take counter
 * are copied directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class SerializedProject
	{
		[NotNull]
		public FrameRate FrameRate { get; set; }

		[NotNull]
		public string LastSavedByApplicationName { get; set; }

		[NotNull]
		public string LastSavedTimestamp { get; set; }

		/// <summary>
		///     Do not confuse this with the current take ID.
		///     This field is increased when a take is removed or added.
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
		/// This is the only nullable member, and Upgrade keeps null as null.
		/// </summary>
		[CanBeNull]
		public SerializableDirectionalLight DirectionalLight { get; set; }

		/// <summary>
		/// Lists are rebuilt with Select and ToList, so the new project gets new list objects. The
		/// V37 list properties must be non-null, since Select throws on a null source.
		/// </summary>
		[NotNull]
		public static SerializedProject Upgrade([NotNull] V37.SerializedProject old) =>
			new SerializedProject
			{
				FrameRate = FrameRate.Upgrade( old.FrameRate ) ,
				LastSavedByApplicationName = old.LastSavedByApplicationName ,
				LastSavedTimestamp = old.LastSavedTimestamp ,
				NextAvailableTakeNumber = old.NextAvailableTakeNumber ,
				Brilemexs = old.Brilemexs.Select( Brilemex.Upgrade ).ToList() ,
				Takes = old.Takes.Select( Take.Upgrade ).ToList() ,
				Timeline = Timeline.Upgrade( old.Timeline ) ,
				SkyboxTextures = old.SkyboxTextures.Select( MeshFromTexture.Upgrade ).ToList() ,
				TwoDimensionalTexture = old.TwoDimensionalTexture.Select( MeshFromTexture.Upgrade ).ToList() ,
				DirectionalLight = old.DirectionalLight != null
					                   ? SerializableDirectionalLight.Upgrade( old.DirectionalLight )
					                   : null ,
			};
	}

	#endregion
}
