namespace Brilemex
{
	/// <summary>A video at a point in time, with optional motion capture data and its track.</summary>
	public readonly struct SyncedClip
    {
        /// <summary>
        /// The struct is read-only, so a clip with different values must be built as a new
        /// instance.
        /// </summary>
        private readonly VideoAnimationAsset video;

        private readonly float time;

        /// <summary>
        /// Null when the clip has no motion capture data.
        /// </summary>
        private readonly Skeleton? mocap;

        private readonly TimelineTrack track;

        public VideoAnimationAsset Video => video;

        public float Time => time;

        public Skeleton? Mocap => mocap;

        public TimelineTrack Track => track;

        /// <summary>Initializes a new instance of the <see cref="SyncedClip"/> struct.</summary>
        public SyncedClip(VideoAnimationAsset video, float time, Skeleton? mocap, TimelineTrack track)
        {
            this.video = video;
            this.time = time;
            this.mocap = mocap;
            this.track = track;
        }
    }

	/// <summary>Represents a human readable name together with a machine name.</summary>
	public struct LocalizedName
    {
        private readonly string humanName;

        private readonly string machineName;

        /// <summary>Initializes a new instance of the <see cref="LocalizedName"/> struct.</summary>
        public LocalizedName(string humanName, string machineName)
        {
            this.humanName = humanName;
            this.machineName = machineName;
        }

        /// <summary>Gets the nice name.</summary>
        public readonly string HumanName => humanName;

        /// <summary>Gets the name used behind the scenes.</summary>
        public readonly string MachineName => machineName;
    }
}
