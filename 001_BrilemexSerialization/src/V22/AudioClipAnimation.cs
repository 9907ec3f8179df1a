/*
 * Pairs an id with a Unity AudioClip and upgrades the V21 form by assigning the same id and clip
 * object.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V22
{
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V21.AudioClipAnimation old) => new AudioClipAnimation
        {
            Id = old.Id,
            AudioClip = old.AudioClip
        };
    }
}
