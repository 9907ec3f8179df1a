/*
 * Ties an id to one PoseAnimation; Upgrade keeps the id and converts the pose through
 * PoseAnimation.Upgrade, and SerializedProject.Upgrade runs it over TransformAnimations.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    public sealed class TransformAnimation
    {
        public int Id { get; set; }
        
        [NotNull]
        public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] global::Brilemex.Serialization.V7.TransformAnimation old) =>
            new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = PoseAnimation.Upgrade(old.PoseAnimation)
            };
    }
}
