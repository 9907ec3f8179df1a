/*
 * Carries an audio clip and its numeric Id into the V33 format; Upgrade builds a new instance from
 * the V32 one and keeps the same AudioClip object reference.
 */
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591

namespace Brilemex.Serialization.V33
{
	public sealed class AudioClipAnimation
	{
		public int Id { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AudioClip AudioClip { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static AudioClipAnimation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.AudioClipAnimation old)
			=> new AudioClipAnimation
			{
				Id = old.Id,
				AudioClip = old.AudioClip,
			};
	}
}
