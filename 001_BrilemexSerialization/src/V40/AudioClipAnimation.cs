/*
 * Wraps a Unity AudioClip; Upgrade hands the same clip object to the V40 wrapper without copying
 * or checking it.
 */
using System;

using JetBrains.Annotations;

using UnityEngine;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class AudioClipAnimation {
		[NotNull]
		public AudioClip AudioClip { get; set; }

		[NotNull]
		public static AudioClipAnimation Upgrade([NotNull] V39.AudioClipAnimation old) =>
			new AudioClipAnimation {AudioClip = old.AudioClip};
	}
}
