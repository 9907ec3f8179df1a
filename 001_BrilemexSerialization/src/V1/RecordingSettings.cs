/*
 * Five boolean switches: facial, audio, upper body, fingers and lower body.
 */
namespace Brilemex.Serialization.V1
{
    public class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool Audio { get; set; }
        public bool UpperBody { get; set; }
        public bool Fingers { get; set; }
        public bool LowerBody { get; set; }
    }
}
