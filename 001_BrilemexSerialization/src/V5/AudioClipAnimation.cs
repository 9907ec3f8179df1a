/*
 * Pairs a Unity AudioClip with an id and carries both over from the V4 form unchanged; the clip
 * reference is passed straight across and no new clip is created here.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
{
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public AudioClip AudioClip { get; set; }
        
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V4.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }
}
