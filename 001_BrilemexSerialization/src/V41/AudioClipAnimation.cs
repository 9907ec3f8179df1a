/*
 * Wraps an AudioClip for a take; Upgrade passes the same clip reference across without copying any
 * audio.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class AudioClipAnimation
    {
        [NotNull]
        public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V40.AudioClipAnimation old) =>
            new AudioClipAnimation { AudioClip = old.AudioClip };
    }
}
