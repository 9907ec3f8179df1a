/*
 * Holds frame-indexed body pose samples and upgrades them from V36. The frame rate goes through
 * Rational.Upgrade, and the pose list is assigned directly rather than rebuilt.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class BodyPoses
    {
        public Rational FrameRate { get; set; }
        [NotNull] public List<(int, Vector4[])> Poses { get; set; }

        [CanBeNull]
        public static BodyPoses Upgrade([NotNull] V36.BodyPoses old)
        {
            return new BodyPoses()
            {
                FrameRate = Rational.Upgrade(old.FrameRate),
                Poses = old.Poses,
            };
        }
    }
}
