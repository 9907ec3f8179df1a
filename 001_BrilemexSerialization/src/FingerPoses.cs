/*
 * Stores per-frame left and right hand poses with a frame rate. Upgrade rebuilds the pose list in
 * order, keeping each frame index and converting both hand poses through IsohandPose.Upgrade.
 */
using System.Linq;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	public sealed class FingerPoses {
		[NotNull] public FrameRate FrameRate { get; set; }
		[NotNull] public List<(int frameIndex, IsohandPose leftHand, IsohandPose rightHand)> Poses { get; set; }

		[NotNull]
		public static FingerPoses Upgrade([NotNull] V46.FingerPoses old) {
			return new FingerPoses {
				FrameRate = FrameRate.Upgrade(old.FrameRate),

				Poses = old.Poses
					.Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3)))
					.ToList()
			};
		}
	}
}
