/*
 * Wraps an audio clip; Upgrade carries the same AudioClip reference over from the previous format
 * unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{

public sealed class AudioClipAnimation
{
    [NotNull]  public AudioClip AudioClip { get; set; }

    [NotNull]
    public static AudioClipAnimation Upgrade([NotNull] V45.AudioClipAnimation old) =>
        new AudioClipAnimation
        {
            AudioClip = old.AudioClip
        };
}

}
