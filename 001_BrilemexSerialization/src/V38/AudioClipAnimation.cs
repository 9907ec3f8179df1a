using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V38
{
	#region Data

	/// <summary>
	///     All captured vocal performance will produce an audio track that will be stored in this object.
	/// </summary>
	[Serializable]
	public sealed class AudioClipAnimation
	{
		/// <summary>
		/// Unity AudioClip reference, shared with the old object and not copied.
		/// </summary>
		[NotNull]
		public AudioClip AudioClip { get; set; }

		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] V37.AudioClipAnimation old) =>
			new AudioClipAnimation
			{
				AudioClip = old.AudioClip ,
			};
	}

	#endregion
}
