/*
 * Stores facial motion as a list of blend shape name and AnimationCurve pairs, together with a
 * head PoseAnimation and a float Duration.
 */
using System;
using System.Collections.Generic;
using Brilemex.Serialization.V1;

namespace Brilemex.Serialization.V1
{
    public class FacialAnimation
    {
        public Int32 Id { get; set; }

        [JetBrains.Annotations.NotNull]
        public List<ValueTuple<String, UnityEngine.AnimationCurve>> BlendShapes { get; set; }

        [JetBrains.Annotations.NotNull]
        public PoseAnimation HeadTransform { get; set; }

        public Single Duration { get; set; }
    }
}
