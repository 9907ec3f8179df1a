using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Recording settings defines what will we record on "Record" action.
	/// </summary>
	public sealed class RecordingSettings
	{
		/// <summary>
		/// Value determines if the facial motion will be recorded.
		/// </summary>
		public bool Facial { get; set; }

		/// <summary>
		/// Value determines if lip sync data will be recorded.
		/// </summary>
		public bool LipSync { get; set; }

		/// <summary>
		/// Value determines if the audio data will be recorded.
		/// </summary>
		public bool Audio { get; set; }

		/// <summary>
		/// Array that determines for every human bone if it will be included in recording.
		/// </summary>
		[NotNull] public bool[] HumanBones { get; set; }
		
		/// <summary>
		/// Builds V35 recording settings from V34. HumanBones is assigned by reference, so the new
		/// settings and the old ones share one array.
		/// </summary>
		[NotNull]
		public static RecordingSettings Upgrade([NotNull] V34.RecordingSettings old)
        {
			// Changing an entry in HumanBones after the upgrade also changes the V34 object,
			// because both point at the same array.
			return new RecordingSettings
            {
				Facial = old.Facial,
				LipSync = old.LipSync,
				Audio = old.Audio,
				HumanBones = old.HumanBones,
			};
		}
	}
}
