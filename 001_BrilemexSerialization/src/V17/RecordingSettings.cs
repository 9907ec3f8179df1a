/*
 * Flags for what a recording captures (facial, lip sync and audio) plus an array of bone flags.
 * Upgrading from V16 copies the flags and assigns the bone array as given.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V17;

public sealed class RecordingSettings
{
    public bool Facial { set; get; }
    public bool LipSync { set; get; }
    public bool Audio { set; get; }
    [NotNull] public bool[] HumanBones { set; get; }

    [NotNull]
    public static RecordingSettings Upgrade([NotNull] V16.RecordingSettings old) =>
        new()
        {
            Facial = old.Facial,
            LipSync = old.LipSync,
            Audio = old.Audio,
            HumanBones = old.HumanBones
        };
}
