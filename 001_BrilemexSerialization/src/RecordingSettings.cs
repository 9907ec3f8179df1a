/*
 * Flags for what is recorded: audio, facial data and one flag per human bone; Upgrade copies the
 * two booleans and assigns the bone flag array directly.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class RecordingSettings {
		public bool  Audio { get; set; }
		public bool  Facial { get; set; }
		[NotNull] public bool[] HumanBones { get; set; }


		[NotNull]
		public static RecordingSettings Upgrade([NotNull] V46.RecordingSettings old) {
			return new RecordingSettings {
				Facial     = old.Facial,
				Audio      = old.Audio,
				HumanBones = old.HumanBones
			};
		}
	}
}
