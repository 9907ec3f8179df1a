/*
 * Pairs an animation id with a Unity AudioClip, and Upgrade carries both over from the V33 form
 * without conversion.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34
{
  public sealed class AudioClipAnimation
  {
    public int Id { get; set; }

    [NotNull]
    public AudioClip AudioClip { get; set; }

    [NotNull]
    public static AudioClipAnimation Upgrade([NotNull] V33.AudioClipAnimation old)
      => new AudioClipAnimation { Id = old.Id, AudioClip = old.AudioClip };
  }
}
