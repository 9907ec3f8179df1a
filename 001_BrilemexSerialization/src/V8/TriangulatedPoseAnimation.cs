/*
 * Stores body, left hand and right hand tracks as arrays of PositionAnimation under one id, and
 * builds itself from V7 by mapping PositionAnimation.Upgrade over each array.
 */
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class TriangulatedPoseAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public PositionAnimation[] BodyAnimation { get; set; }
        
        [NotNull]
        public PositionAnimation[] LeftHandAnimation { get; set; }
        
        [NotNull]
        public PositionAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Select keeps order and length, so entry i of each V7 array stays entry i here; the three
        /// arrays are upgraded independently and nothing requires equal lengths.
        /// </summary>
        [NotNull]
        public static TriangulatedPoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.TriangulatedPoseAnimation old) =>
            new TriangulatedPoseAnimation
            {
                Id = old.Id,
                BodyAnimation = old.BodyAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(PositionAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(PositionAnimation.Upgrade).ToArray()
                
            };
    }
}
