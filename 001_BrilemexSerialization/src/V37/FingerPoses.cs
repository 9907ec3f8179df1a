/*
 * Holds per-frame finger poses for the left and right hands. The V36 upgrade converts the frame
 * rate through Rational.Upgrade. It rebuilds each (frame, left, right) entry by running both hands
 * through IsohandPose.Upgrade and keeping the frame index unchanged.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;

    public sealed class FingerPoses
    {
        public Rational FrameRate { get; set; }
        [NotNull] public List<(int Frame, IsohandPose Left, IsohandPose Right)> Poses { get; set; }

        [NotNull]
        public static FingerPoses Upgrade([NotNull] V36.FingerPoses old) =>
            new FingerPoses()
            {
                FrameRate = Rational.Upgrade(old.FrameRate),
                Poses = old.Poses
                    .Select(p => (p.timeIndex, IsohandPose.Upgrade(p.left), IsohandPose.Upgrade(p.right))).ToList(),
            };
    }
}
