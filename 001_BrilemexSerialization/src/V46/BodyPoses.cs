/*
 * Stores timed body pose samples with their frame rate. Upgrade converts the frame rate and reuses
 * the old list of (time, Vector4[]) entries as is, so both versions share one list.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V46
{
public sealed class BodyPoses
{
    [NotNull]
    public FrameRate                    FrameRate { get; set; }

    [NotNull]
    public List<(int Time, Vector4[])>  Poses     { get; set; }

    [CanBeNull]
    public static BodyPoses Upgrade([NotNull] V45.BodyPoses old) =>
        new BodyPoses
        {
            FrameRate = FrameRate.Upgrade(old.FrameRate),
            Poses     = old.Poses
        };
}

}
