/*
 * Flags for audio and facial recording plus a per-bone flag array. Upgrade copies the two booleans
 * and reuses the same array, so its length and contents are kept.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class RecordingSettings
    {
        public bool Audio { get; set; }

        public bool Facial { get; set; }

        [NotNull]
        public bool[] HumanBones { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V40.RecordingSettings old) =>
            new RecordingSettings { Facial = old.Facial, Audio = old.Audio, HumanBones = old.HumanBones };
    }
}
