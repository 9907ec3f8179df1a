/*
 * Defines the V7 audio clip animation record and builds one from a V6 record by copying its Id and
 * its AudioClip reference, so both records share the same clip object.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V7
{

    public sealed class AudioClipAnimation
    {
        public int Id        { get; set; }
        [JetBrains.Annotations.NotNull] public AudioClip AudioClip { get; set; }

        [JetBrains.Annotations.NotNull] public static AudioClipAnimation Upgrade([JetBrains.Annotations.NotNull] V6.AudioClipAnimation old) => new AudioClipAnimation()
        {
            Id = old.Id,
            AudioClip = old.AudioClip,
        };
    }


}
