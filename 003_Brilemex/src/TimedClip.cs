/*
 * Holds an immutable pairing of a RuntimeClip with a float time, both fixed once by the
 * constructor.
 */
namespace Brilemex
{
    public readonly struct TimedClip
    {
        private readonly RuntimeClip clip;
        private readonly float time;
        /// <summary>
        /// A default TimedClip skips this constructor, so both fields keep their type defaults.
        /// </summary>
        public TimedClip(RuntimeClip clip, float time)
        {
            this.clip = clip;
            this.time = time;
        }
        public RuntimeClip Clip
        {
            get
            {
                return clip;
            }
        }
        public float Time
        {
            get
            {
                return time;
            }
        }
    }
}
