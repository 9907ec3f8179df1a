using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
    /// <summary>
    /// Animation for audio playback on device.
    /// </summary>
    public sealed class AudioClipAnimation
    {
        /// <summary>
        /// ID of the AudioClip animation.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// AudioClip that will be played on device.
        /// </summary>
        [NotNull] public AudioClip AudioClip { get; set; }
        
        /// <summary>
        /// Builds a V35 audio animation from V34. The same Unity AudioClip object is reused and is
        /// not duplicated.
        /// </summary>
        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V34.AudioClipAnimation old)
        {
            // Only the id and the clip reference are copied.
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip,
            };
        }
    }
}
