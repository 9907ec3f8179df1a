/*
 * Holds the Facial and Audio flags and a HumanBones bool array, and copies all three from V37.
 */
using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Extensions

	[Serializable]
	public sealed class RecordingSettings
	{
		public bool Facial { get; set; }
		public bool Audio { get; set; }

		/// <summary>
		/// Upgrade assigns the same array object as the V37 settings, so both versions share it.
		/// </summary>
		[NotNull]
		public bool[] HumanBones { get; set; }

		[NotNull]
		public static RecordingSettings Upgrade([NotNull] V37.RecordingSettings old) =>
			new RecordingSettings
			{
				Facial = old.Facial , Audio = old.Audio , HumanBones = old.HumanBones ,
			};
	}

	#endregion
}
