/*
 * Version 31 salient animation, a typed list of poses that each hold a key type and a frame
 * number. Both Upgrade methods cast their enum fields by numeric value, so the version 30 and
 * version 31 enums must keep matching values, while frames are copied unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull] public List<SalientPose> Poses { get; set; }

        public static SalientAnimation Upgrade([NotNull] V30.SalientAnimation old) =>
            new SalientAnimation
            {
                Type = (SalientAnimationType)old.Type,
                Poses = old.Poses.Select(SalientPose.Upgrade).ToList()
            };
    }

    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int Frame { get; set; }

        public static SalientPose Upgrade([NotNull] V30.SalientPose old) =>
            new SalientPose
            {
                Type = (KeyType)old.Type,
                Frame = old.Frame
            };
    }
}
