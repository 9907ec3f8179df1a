/*
 * Holds facial, lip-sync and audio flags plus a HumanBones bool array, and upgrades from V21 by
 * copying the flags and assigning the array.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }

        /// <summary>
        /// Assigned directly on upgrade, so its length follows the V21 data unchanged.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V21.RecordingSettings old) => new RecordingSettings
        {
            Facial = old.Facial,
            LipSync = old.LipSync,
            Audio = old.Audio,
            HumanBones = old.HumanBones
        };
    }
}
