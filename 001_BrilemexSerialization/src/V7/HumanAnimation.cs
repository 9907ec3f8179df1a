/*
 * Defines the V7 humanoid animation record: an Id, a Muscles curve array and five pose animations
 * for body, feet and hands. Upgrade builds it from a V6 record and passes each of the five poses
 * through PoseAnimation.Upgrade.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V7
{

    public sealed class HumanAnimation
    {
        public int               Id        { get; set; }
        [JetBrains.Annotations.NotNull] public AnimationCurve[] Muscles   { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation Body      { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation LeftFoot  { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation RightFoot { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation LeftHand  { get; set; }
        [JetBrains.Annotations.NotNull] public PoseAnimation RightHand { get; set; }

        /// <summary>
        /// Muscles is assigned by reference, so the array and its curves stay shared with the V6
        /// record; only the five poses are converted into V7 PoseAnimation values.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public static HumanAnimation Upgrade([JetBrains.Annotations.NotNull] V6.HumanAnimation old) => new HumanAnimation()
        {
            Id = old.Id,
            Muscles = old.Muscles,
            Body = PoseAnimation.Upgrade(old.Body),
            LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
            RightFoot = PoseAnimation.Upgrade(old.RightFoot),
            LeftHand = PoseAnimation.Upgrade(old.LeftHand),
            RightHand = PoseAnimation.Upgrade(old.RightHand),
        };
    }
}
