/*
 * Upgrades a whole saved project from V32 to V33 in one call. SerializedProject.Upgrade walks
 * every top-level list and hands each element to its type's own Upgrade, keeping list order.
 * Records that carry an Id keep both their Id and their position. Scalars and strings, such as
 * NextAvailableTakeNumber and the save timestamp, pass through unchanged.
 */
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class SerializedProject
	{
		public Rational FrameRate { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string LastSavedByApplicationName { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string LastSavedTimestamp { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<HumanAnimation> HumanAnimations { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<FacialAnimation> FacialAnimations { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<WorldPoseAnimation> WorldPoseAnimations { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<VideoAnimation> VideoAnimations { get; set; } = default;
		/// <summary>
		/// Copied as is from V32; Upgrade does not recompute it from Takes.
		/// </summary>
		public int NextAvailableTakeNumber { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<Brilemex> Brilemexs { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<Take> Takes { get; set; } = default;
		[JetBrains.Annotations.NotNull] public Timeline Timeline { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<MeshFromTexture> SkyboxTextures { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<MeshFromTexture> TwoDimensionalTexture { get; set; } = default;
		/// <summary>
		/// May be null. Upgrade keeps a missing light missing instead of creating one, and calls
		/// SerializableDirectionalLight.Upgrade only when a V32 light exists.
		/// </summary>
		[JetBrains.Annotations.CanBeNull] public SerializableDirectionalLight DirectionalLight { get; set; } = default;

		/// <summary>
		/// Every NotNull list in old must be present, since Select on a null list throws
		/// ArgumentNullException and aborts the whole upgrade. Empty lists simply produce empty V33
		/// lists.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static SerializedProject Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.SerializedProject old)
			=> new SerializedProject
			{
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
				DirectionalLight = old.DirectionalLight is { } l ? SerializableDirectionalLight.Upgrade(l) : null,
			};
	}
}
