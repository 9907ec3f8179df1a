/*
 * Groups landmark curves into body, left hand and right hand arrays, upgrading them from V7 by
 * mapping LandmarkAnimation.Upgrade over each array.
 */
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class EstimatedPoseAnimation
    {
        [NotNull]
        public LandmarkAnimation[] BodyAnimation { get; set; }
        
        [NotNull]
        public LandmarkAnimation[] LeftHandAnimation { get; set; }
        
        [NotNull]
        public LandmarkAnimation[] RightHandAnimation { get; set; }

        /// <summary>
        /// Select keeps order and length, so landmark i in V7 stays landmark i here;
        /// VideoAnimation.Upgrade calls this only when the old Mocap is not null.
        /// </summary>
        [NotNull]
        public static EstimatedPoseAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.EstimatedPoseAnimation old) =>
            new EstimatedPoseAnimation
            {
                BodyAnimation = old.BodyAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                LeftHandAnimation = old.LeftHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray(),
                RightHandAnimation = old.RightHandAnimation.Select(LandmarkAnimation.Upgrade).ToArray()
            };
    }
}
