/*
 * Holds left and right hand poses per frame at a frame rate. Upgrade keeps each frame index and
 * builds a new list whose hand poses are converted one by one.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class FingerPoses
    {
        [NotNull]
        public FrameRate FrameRate { get; set; }

        [NotNull]
        public List<(int FrameIndex, IsohandPose LeftHand, IsohandPose RightHand)> Poses { get; set; }

        /// <summary>
        /// The old tuples are read by position: Item1 is the frame index, Item2 the left hand and
        /// Item3 the right hand.
        /// </summary>
        [NotNull]
        public static FingerPoses Upgrade([NotNull] V40.FingerPoses old) =>
            new FingerPoses
            {
                FrameRate = FrameRate.Upgrade(old.FrameRate),
                Poses = old.Poses.Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3)))
                .ToList(),
            };
    }
}
