/*
 * Version-20 audio clip record; Upgrade copies the id from the V19 record and reuses the same
 * AudioClip object, so both records refer to one clip.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V20 {
    public sealed class AudioClipAnimation {
        public int Id { get; set; }
        [NotNull] public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V19.AudioClipAnimation old) {
            return new AudioClipAnimation {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }
}
