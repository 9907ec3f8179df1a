/*
 * Stores a pose's frame number, which Upgrade gets by multiplying the V27 time by the frame rate
 * and rounding to the nearest frame.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V28
{
    public sealed class SalientPose
    {
        public int Frame { get; set; }

        public static SalientPose Upgrade(V27.SalientPose old, Rational frameRate)
        {
            return new SalientPose
            {
                Frame = frameRate.RoundToFrames(old.Time)
            };
        }
    }
}
