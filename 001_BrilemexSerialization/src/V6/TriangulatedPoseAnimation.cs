/*
 * Holds per-landmark curve arrays for the body, the left hand and the right hand.
 * EstimatedPoseAnimation, the type of VideoAnimation.Mocap, uses landmark curves with visibility,
 * while TriangulatedPoseAnimation uses plain position curves under an id. Neither type has an
 * Upgrade, so both are only filled from V6 data.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V6
{
    public class EstimatedPoseAnimation
    {
        [NotNull]
        public LandmarkAnimation[] BodyAnimation { get; set; }

        [NotNull]
        public LandmarkAnimation[] LeftHandAnimation { get; set; }

        [NotNull]
        public LandmarkAnimation[] RightHandAnimation { get; set; }
    }

    public class TriangulatedPoseAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public PositionAnimation[] BodyAnimation { get; set; }

        [NotNull]
        public PositionAnimation[] LeftHandAnimation { get; set; }

        [NotNull]
        public PositionAnimation[] RightHandAnimation { get; set; }
    }
}
