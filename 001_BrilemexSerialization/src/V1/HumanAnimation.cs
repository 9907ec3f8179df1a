/*
 * Stores a body recording as an array of muscle AnimationCurves plus five PoseAnimations: body,
 * both feet and both hands. The never-null marks are JetBrains annotations only, and nothing
 * enforces them at runtime.
 */
using System;
using Brilemex.Serialization.V1;
using UnityEngine;

namespace Brilemex.Serialization.V1
{
    public class HumanAnimation
    {
        public Int32 Id { get; set; }

        [JetBrains.Annotations.NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [JetBrains.Annotations.NotNull]
        public PoseAnimation Body { get; set; }
        
        [JetBrains.Annotations.NotNull]
        public PoseAnimation LeftFoot { get; set; }

        [JetBrains.Annotations.NotNull]
        public PoseAnimation RightFoot { get; set; }

        [JetBrains.Annotations.NotNull]
        public PoseAnimation LeftHand { get; set; }

        [JetBrains.Annotations.NotNull]
        public PoseAnimation RightHand { get; set; }
    }
}
