/*
 * Pairs an id with a Unity AudioClip and upgrades the V5 form by copying both values; a null old
 * argument throws on the first property read.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V6
{
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public AudioClip AudioClip { get; set; }
        
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V5.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip,
            };
        }
    }
}
