/*
 * Flags which channels a take records, with one bool for each human bone. Upgrade copies the three
 * flags and hands over the V33 bone array without changing its length.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class RecordingSettings
  {
    public bool Facial { get; set; }

    public bool LipSync { get; set; }

    public bool Audio { get; set; }

    [NotNull]
    public bool[] HumanBones { get; set; }

    [NotNull]
    public static RecordingSettings Upgrade([NotNull] V33.RecordingSettings old)
      => new RecordingSettings { Facial = old.Facial, LipSync = old.LipSync, Audio = old.Audio, HumanBones = old.HumanBones };
  }
}
