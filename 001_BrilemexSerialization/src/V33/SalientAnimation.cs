/*
 * V33 salient animation: a type enum plus a list of poses, each holding a key type and a frame.
 * Both Upgrade methods convert enums by numeric cast and copy the other values, and the poses are
 * upgraded one by one into a new list.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V33
{
    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull]
        public List<SalientPose> Poses { get; set; }

        /// <summary>
        /// Poses must be non-null, because Select throws on a null source.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] V32.SalientAnimation old) =>
            new SalientAnimation
            {
                Type = (SalientAnimationType)old.Type,
                Poses = old
                    .Poses
                    .Select(SalientPose.Upgrade)
                    .ToList()
            };
    }

    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int Frame { get; set; }

        public static SalientPose Upgrade([NotNull] V32.SalientPose old) =>
            new SalientPose
            {
                Type = (KeyType)old.Type,
                Frame = old.Frame
            };
    }
}
