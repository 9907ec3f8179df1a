/*
 * Pairs an integer id with a Unity AudioClip; Upgrade moves both from the V7 record unchanged, and
 * SerializedProject.Upgrade calls it for each entry of AudioClipAnimations.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public AudioClip AudioClip { get; set; }
        
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.AudioClipAnimation old) =>
            new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
    }
}
