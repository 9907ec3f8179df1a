/*
 * Records which channels a recording captured as seven on/off flags. Upgrade converts a V5
 * settings object by copying each flag by name, and both Take and Clip run this upgrade on their
 * own settings.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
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
        public static RecordingSettings Upgrade([NotNull] V5.RecordingSettings old)
        {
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
