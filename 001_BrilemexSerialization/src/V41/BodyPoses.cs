/*
 * Stores keypoints per frame along with their frame rate. Upgrade converts the frame rate but
 * hands over the old Poses list itself, so both versions share one list.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class BodyPoses
    {
        [NotNull]
        public FrameRate FrameRate { get; set; }

        [NotNull]
        public List<(int FrameIndex, Vector4[] Keypoints)> Poses { get; set; }

        [CanBeNull]
        public static BodyPoses Upgrade([NotNull] V40.BodyPoses old) =>
            new BodyPoses() { FrameRate = FrameRate.Upgrade(old.FrameRate), Poses = old.Poses };
    }
}
