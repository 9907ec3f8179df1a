/*
 * Stores timed pairs of hand poses with their frame rate. Upgrade converts the frame rate and
 * builds a new list that keeps each time and upgrades both IsohandPose items, so an entry (12, a,
 * b) becomes (12, a', b').
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{

public sealed class FingerPoses
{
    [NotNull] public FrameRate                      FrameRate { get; set; }

    [NotNull] public List<(int Time, IsohandPose, IsohandPose)> Poses { get; set; }

    [NotNull]
    public static FingerPoses Upgrade([NotNull] V45.FingerPoses old) =>
        new FingerPoses
        {
            FrameRate = FrameRate.Upgrade(old.FrameRate),
            Poses = old.Poses
                          .Select(p => (p.Item1, IsohandPose.Upgrade(p.Item2), IsohandPose.Upgrade(p.Item3))).ToList()
        };
}

}
