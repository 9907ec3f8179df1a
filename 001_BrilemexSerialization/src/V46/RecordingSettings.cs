/*
 * Holds audio and facial flags plus a bool array named HumanBones. Upgrade copies both flags and
 * shares the same array with the old settings.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{

public sealed class RecordingSettings
{
    public bool Audio       { get; set; }
    public bool Facial      { get; set; }
    [NotNull] public bool[]     HumanBones { get; set; }

    [NotNull]
    public static RecordingSettings Upgrade([NotNull] V45.RecordingSettings old) =>
        new RecordingSettings
        {
            Facial     = old.Facial,
            Audio      = old.Audio,
            HumanBones = old.HumanBones,
        };
}

}
