/*
 * Wraps a Unity AudioClip and upgrades it from V36 by carrying the same clip reference over;
 * nothing about the audio itself is converted.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using UnityEngine;
    using JetBrains.Annotations;

    public sealed class AudioClipAnimation
    {
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V36.AudioClipAnimation old) =>
            new AudioClipAnimation { AudioClip = old.AudioClip };
    }
}
