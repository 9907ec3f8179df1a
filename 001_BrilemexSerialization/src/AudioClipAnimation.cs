/*
 * Wraps a Unity AudioClip; Upgrade assigns the V46 clip reference to a new wrapper.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class AudioClipAnimation {
		[NotNull] public AudioClip AudioClip { get; set; }

		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] V46.AudioClipAnimation old) {
			return new AudioClipAnimation {
				AudioClip = old.AudioClip
			};
		}
	}
}
