using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Clip
    /// </summary>
    /// <seealso cref="V33.Clip"/>
    public sealed class Clip {
        /// <summary>
        /// Super-global id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Assigned name
        /// </summary>
        [NotNull]
        public string Name { get; set; }
        /// <summary>
        /// CroppedStart, CroppedEnd and Begin are copied from V33 without any frame-rate
        /// conversion.
        /// </summary>
        public int CroppedStart { get; set; }
        public int CroppedEnd { get; set; }
        /// <summary>
        /// The recording settings that were used in Blockshot to record this clip/take
        /// </summary>
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        /// <summary>
        /// Whether any phoneme sampling/lip-sync filter is enabled on this clip
        /// </summary>
        /// <remarks>
        /// Because the global Blockshot state can be changed by the user, actual serialized lip sync filter state will be ignored down the systems.
        /// </remarks>
        public bool HasLipSyncFilter { get; set; }
        /// <summary>
        /// This is copied unchanged from the V33 clip.
        /// </summary>
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// The sample data the clip was sampled using (only for clips on audio tracks)
        /// </summary>
        /// <seealso cref="AnimationBundle"/>
        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }
        /// <summary>
        /// Optional id of the associated BrilemexClip
        /// </summary>
        /// <seealso cref="V33.BrilemexClip"/>
        public int? BrilemexId { get; set; }
        public int Begin { get; set; }
        /// <summary>
        /// Other clips with the same group id
        /// </summary>
        [NotNull]
        public List<int> GroupIds { get; set; }
        /// <summary>
        /// Is this clip actually a pose?
        /// </summary>
        /// <remarks>
        /// Poses have special UI handling in Blockshot, but no additional properties.
        /// </remarks>
        public bool IsPose { get; set; }
        /// <summary>
        /// <see cref="UnityEngine.SkinnedMeshRenderer.GetBlendShapeWeight"/> on each blend shape when the chin is comfortably resting.
        /// </summary>
        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }
        /// <summary>
        /// Reach animations available for this clip
        /// </summary>
        /// <remarks>
        /// May be empty for unprocessed clips.
        /// </remarks>
        /// <seealso cref="ReachAnimation"/>
        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }
        /// <summary>
        /// Salient animations available for this clip
        /// </summary>
        /// <remarks>
        /// May be empty for unprocessed clips.
        /// </remarks>
        /// <seealso cref="SalientAnimation"/>
        [NotNull]
        public List<SalientAnimation> SalientAnimations { get; set; }

        /// <summary>
        /// Both offsets are Unity value types, so each clip holds its own copy.
        /// </summary>
        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }

        /// <summary>
        /// Upgrades a V33 clip to V34
        /// </summary>
        /// <param name="old">V33 clip</param>
        /// <returns>V34 clip</returns>
        [NotNull]
        public static Clip Upgrade([NotNull] V33.Clip old) {
            // V33 stored a list of lip sync filters, while V34 keeps only whether that list was
            // non-empty. Which filters they were is lost and cannot be recovered by a later
            // downgrade. A GroupIds list containing only the clip's own Id becomes empty, so a
            // clip that is alone in its group saves as having no group. Any other list, including
            // one with duplicates, is shared by reference with the V33 clip.
            // RestingFaceBlendShapes is shared by reference in the same way.
            return new Clip {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = V34.RecordingSettings.Upgrade(old.RecordingSettings),
                HasLipSyncFilter = old.LipSyncFilters.Count > 0,
                TakeReferenceId = old.TakeReferenceId,
                AnimationBundleSample =
                    old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds =
                    old.GroupIds.Count == 1 && old.GroupIds[0] == old.Id ? new List<int>() : old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset
            };
        }
    }
}
