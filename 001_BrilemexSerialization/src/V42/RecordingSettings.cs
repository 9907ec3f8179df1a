/*
 * Holds V42 recording flags for audio and facial capture plus a per-bone array, all copied from
 * V41.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V42
{
    public sealed class RecordingSettings
    {
        public bool Audio { get; set; }

        public bool Facial { get; set; }

        [NotNull]
        public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V41.RecordingSettings old)
        {
            // HumanBones is assigned by reference, so both versions share one array.
            return new RecordingSettings
            {
                Facial = old.Facial,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }
}
