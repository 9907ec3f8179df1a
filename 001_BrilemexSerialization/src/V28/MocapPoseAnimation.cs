/*
 * Holds motion-capture landmark curves tagged with the pose model that produced them. Upgrade
 * builds it from V27 by converting each landmark in order into a new array.
 */
#nullable enable
using System.Linq;
using JetBrains.Annotations;
using SerializedMocapPoseAnimation = Brilemex.Serialization.V27.MocapPoseAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class MocapPoseAnimation
    {
        public TypeDiscriminator Type { get; set; }

        [NotNull]
        public LandmarkAnimation[] LandmarksAnimation { get; set; }

        /// <summary>
        /// Upgrade casts the V27 value by number, so each member must keep the integer value used
        /// by the V27 enum for saved data to map correctly.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose,
        }

        [NotNull]
        public static MocapPoseAnimation Upgrade([NotNull] SerializedMocapPoseAnimation old) =>
            new MocapPoseAnimation
                {
                    Type = (TypeDiscriminator) old.Type,
                    LandmarksAnimation = old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                };
    }
}
