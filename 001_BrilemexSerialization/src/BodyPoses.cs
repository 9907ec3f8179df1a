/*
 * Stores per-frame body pose vectors keyed by frame index with their frame rate; Upgrade converts
 * the frame rate and assigns the V46 pose list directly.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
	public sealed class BodyPoses {
		[NotNull] public FrameRate FrameRate { get; set; }
		[NotNull] public List<(int frameIndex, Vector4[])> Poses { get; set; }

		[CanBeNull]
		public static BodyPoses Upgrade([NotNull] V46.BodyPoses old) {
			return new BodyPoses {
				FrameRate = FrameRate.Upgrade(old.FrameRate),
				Poses     = old.Poses
			};
		}
	}
}
