using JetBrains.Annotations;
using System;
using System.Linq;

namespace Brilemex.Serialization.V35
{
    /// <summary>
    /// A collection of human pose landmarks and their animations throughout a take.
    /// </summary>
    public sealed class MocapPoseAnimation
    {
        /// <summary>
        /// Decides how many entries LandmarksAnimation holds and which layout they follow.
        /// </summary>
        public TypeDiscriminator Type { get; set; }

        /// <summary>
        /// A collection of human landmarks with animations throughout the timeline.
        /// </summary>
        /// <remarks>
        /// <c>TypeDiscriminator.BlazePose</c>:
        /// Consists of 33 entries of type <see cref="LandmarkAnimation"/>,
        /// landmarks are in online BlazePose model coordinates.
        ///
        /// <c>TypeDiscriminator.AldatiaPose</c>:
        /// Consists of 42 entries of type <see cref="LandmarkAnimation"/>.
        /// </remarks>
        [NotNull] public LandmarkAnimation[] LandmarksAnimation { get; set; }

        /// <summary>
        /// Builds V35 mocap data from V34. For AldatiaPose only the first 42 landmarks are kept,
        /// matching the 42 entries this type holds. Other types keep every landmark.
        /// </summary>
        [NotNull]
        public new static MocapPoseAnimation Upgrade([NotNull] V34.MocapPoseAnimation old)
        {
            // The enum is cast by its numeric value, so the V34 and V35 members must stay in the
            // same order.
            return new MocapPoseAnimation
            {
                Type = (TypeDiscriminator)old.Type,
                LandmarksAnimation = old.Type == V34.MocapPoseAnimation.TypeDiscriminator.AldatiaPose
                    ? old.LandmarksAnimation.Take(42).Select(LandmarkAnimation.Upgrade).ToArray()
                    : old.LandmarksAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
            };
        }

        /// <summary>
        /// The numeric values are relied on by the cast in Upgrade: BlazePose is 0 and
        /// AldatiaPose is 1.
        /// </summary>
        public enum TypeDiscriminator
        {
            BlazePose,
            AldatiaPose
        }
    }
}
