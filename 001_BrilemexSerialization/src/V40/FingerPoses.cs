/*
 * Stores per-frame left and right hand poses with a frame rate; Upgrade converts the frame rate
 * and builds a new list in which each tuple keeps its frame number and upgrades both hand poses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class FingerPoses {
		[NotNull] public FrameRate        FrameRate { get; set; }
		[NotNull] public List<(int Frame, IsohandPose Left, IsohandPose Right)> Poses     { get; set; }

		[NotNull]
		public static FingerPoses Upgrade([NotNull] V39.FingerPoses old) =>
			new FingerPoses {
				FrameRate = V40.FrameRate.Upgrade(old.FrameRate),
				Poses = old.Poses.Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3)))
					.ToList()
			};
	}
}
