/*
 * Holds one curve set per landmark for a video's pose capture, plus a type tag, and upgrades it
 * from V30. The landmark array is rebuilt element by element in its original order.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class MocapPoseAnimation
    {
        /// <summary>
        /// Upgrade casts the V30 value by number: BlazePose is 0 and AldatiaPose is 1.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose,
        }

        public TypeDiscriminator Type { get; set; }
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        [NotNull]
        public static MocapPoseAnimation Upgrade([NotNull] V30.MocapPoseAnimation old)
        {
            return new MocapPoseAnimation
            {
                Type = (TypeDiscriminator)old.Type,
                LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
        }
    }
}
