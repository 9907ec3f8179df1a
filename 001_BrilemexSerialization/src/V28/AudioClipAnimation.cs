/*
 * Holds an audio clip under an Id, and Upgrade builds it from the V27 record by copying both
 * fields, so the clip object is shared with the old record rather than duplicated.
 */
#nullable enable
using JetBrains.Annotations;
using UnityEngine;
using SerializedAudioClipAnimation = Brilemex.Serialization.V27.AudioClipAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }

        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] SerializedAudioClipAnimation old) =>
            new AudioClipAnimation
                {
                    Id = old.Id,
                    AudioClip = old.AudioClip,
                };
    }
}
