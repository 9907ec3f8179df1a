/*
 * Carries an audio clip animation from V1 to V2, copying the Id and the AudioClip reference
 * without changing either.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V2 {
  public sealed class AudioClipAnimation {
    public int Id { get; set; }
    [NotNull] public AudioClip AudioClip { get; set; }

    [NotNull] public static AudioClipAnimation Upgrade([NotNull] V1.AudioClipAnimation old) {
      return new AudioClipAnimation
      {
        Id = old.Id,
        AudioClip = old.AudioClip
      };
    }
  }
}
