/*
 * Flags which streams a take records (facial, lip sync, audio) plus an array of human bone flags.
 * Upgrade copies them from V30 and assigns the array directly.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        [NotNull] public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V30.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones
            };
        }
    }
}
