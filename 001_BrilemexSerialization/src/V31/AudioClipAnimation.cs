/*
 * Pairs an animation id with a Unity AudioClip. Upgrade copies both, keeping the Id that
 * AnimationBundle.AudioClipAnimationId refers to.
 */
using UnityEngine;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }
        
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V30.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }
}
