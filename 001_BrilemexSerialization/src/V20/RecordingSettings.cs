/*
 * Flags for facial, lip-sync and audio recording plus a per-bone bool array, copied from the V19
 * settings.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20
{
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        /// <summary>
        /// Upgrade assigns the V19 array itself, so both versions share one bool array.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V19.RecordingSettings old) =>
            new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
    }
}
