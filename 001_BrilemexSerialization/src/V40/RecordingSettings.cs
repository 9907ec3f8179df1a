/*
 * Holds audio and facial flags plus a per-bone flag array; Upgrade copies both flags and shares
 * the same HumanBones array with the V39 object.
 */
using System;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class RecordingSettings {
		public bool    Audio      { get; set; }
		public bool    Facial     { get; set; }
		[NotNull] public bool[] HumanBones { get; set; }

		[NotNull]
		public static RecordingSettings Upgrade([NotNull] V39.RecordingSettings old) =>
			new RecordingSettings {
				Facial = old.Facial, Audio = old.Audio, HumanBones = old.HumanBones
			};
	}
}
