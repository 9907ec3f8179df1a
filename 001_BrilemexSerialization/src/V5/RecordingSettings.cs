/*
 * Holds seven boolean flags: Facial, LipSync, Audio, UpperBody, Fingers, LowerBody and Video.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V5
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

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V4.RecordingSettings old)
        {
            // All seven flags are copied one to one. Any flag added here must also be set in this
            // initializer, or upgraded projects get false for it.
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                UpperBody = old.UpperBody,
                Fingers = old.Fingers,
                LowerBody = old.LowerBody,
                Video = old.Video,
            };
        }
    }
}
