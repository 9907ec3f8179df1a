/*
 * Holds the facial, audio and per-bone recording flags. Upgrade copies the two bools and assigns
 * the HumanBones array the old object returns, so no new array is made and its length is kept.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool Audio { get; set; }
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] global::Brilemex.Serialization.V38.RecordingSettings old) =>
            new RecordingSettings { Facial = old.Facial, Audio = old.Audio, HumanBones = old.HumanBones };
    }
}
