/*
 * Upgrades an animation bundle, which refers to animations by Id instead of holding them. The
 * optional Ids and the video Id list pass through unchanged, and FloorOffset is not read from the
 * V18 record but filled with a fixed default.
 */
using JetBrains.Annotations;
using System.Collections.Generic;

// ReSharper disable InconsistentNaming
// ReSharper disable ConvertPropertyToExpressionBody

namespace Brilemex.Serialization.V19
{
    /// <summary>
    /// A collection of different animations.
    ///
    /// Optional animations are set to null, rather than being omitted, to avoid confusion with
    /// the meaning of old formats.
    /// </summary>
    public sealed class AnimationBundle
    {
        [CanBeNull] public int? HumanAnimationId { get; set; }
        [CanBeNull] public int? FacialAnimationId { get; set; }
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        [CanBeNull] public int? TriangulatedPoseAnimationId { get; set; }
        [NotNull] public List<int> VideoAnimationIds { get; set; }
        [NotNull] public float[] FloorOffset { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] Serialization.V18.AnimationBundle old)
        {
            AnimationBundle animationBundle = new AnimationBundle();
            animationBundle.HumanAnimationId = old.HumanAnimationId;
            animationBundle.FacialAnimationId = old.FacialAnimationId;
            animationBundle.LipSyncAnimationId = old.LipSyncAnimationId;
            animationBundle.AudioClipAnimationId = old.AudioClipAnimationId;
            animationBundle.TriangulatedPoseAnimationId = old.TriangulatedPoseAnimationId;
            animationBundle.VideoAnimationIds = old.VideoAnimationIds;
            // These are sixteen floats with 1 at indices 0, 5, 10 and 15 and 0 elsewhere. Read as
            // a 4x4 matrix in row or column order, this is the identity, so applying it changes
            // nothing. A new array is built on each call, so every upgraded bundle gets its own
            // copy.
            animationBundle.FloorOffset = new[]
            {
                1.0f, 0.0f, 0.0f, 0.0f,
                0.0f, 1.0f, 0.0f, 0.0f,
                0.0f, 0.0f, 1.0f, 0.0f,
                0.0f, 0.0f, 0.0f, 1.0f
            };
            return animationBundle;
        }
    }
}
