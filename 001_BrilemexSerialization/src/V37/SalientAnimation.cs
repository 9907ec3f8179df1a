/*
 * Describes a salient animation as a type plus a list of key poses, each made of a key type and a
 * frame. The upgrade casts both enum types from V36 by numeric value. It rebuilds the pose list
 * through SalientPose.Upgrade and keeps the frames unchanged.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;

    public sealed class SalientAnimation
    {
        public SalientAnimationType Type { get; set; }
        [NotNull] public List<SalientPose> Poses { get; set; }

        public static SalientAnimation Upgrade([NotNull] V36.SalientAnimation old) => new SalientAnimation()
        {
            Type = (SalientAnimationType)old.Type,
            Poses = old.Poses.Select(SalientPose.Upgrade).ToList(),
        };
    }

    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int Frame { get; set; }

        public static SalientPose Upgrade([NotNull] V36.SalientPose old) => new SalientPose()
        {
            Type = (KeyType)old.Type,
            Frame = old.Frame,
        };
    }
}
