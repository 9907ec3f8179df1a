/*
 * Pairs an animation id with a Unity audio clip; upgrading from V16 carries both over unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V17;

public sealed class AudioClipAnimation
{
    public int Id { set; get; }
    [NotNull] public AudioClip AudioClip { set; get; }

    [NotNull]
    public static AudioClipAnimation Upgrade([NotNull] V16.AudioClipAnimation old) =>
        new() { Id = old.Id, AudioClip = old.AudioClip };
}
