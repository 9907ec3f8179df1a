/*
 * Holds seven boolean switches, one per recordable part such as facial, audio, fingers or video,
 * and each Take keeps one instance.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }

        public bool LipSync { get; set; }

        public bool Audio { get; set; }

        public bool UpperBody { get; set; }

        public bool Fingers { get; set; }

        public bool LowerBody { get; set; }

        public bool Video { get; set; }

        /// <summary>
        /// Each flag is read one to one from the V7 settings, so a take keeps the same combination
        /// of enabled parts; a null old object throws NullReferenceException.
        /// </summary>
        [NotNull]
        public static RecordingSettings Upgrade([NotNull] global::Brilemex.Serialization.V7.RecordingSettings old) =>
            new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                UpperBody = old.UpperBody,
                Fingers = old.Fingers,
                LowerBody = old.LowerBody,
                Video = old.Video
            };
    }
}
