/*
 * Describes one clip placed on a track and upgrades it from V36. Most fields, including GroupIds
 * and RestingFaceBlendShapes, are carried over directly. RecordingSettings is converted by its own
 * Upgrade, and the reach and salient animation lists are rebuilt element by element into new V37
 * lists. Track.Upgrade calls Clip.Upgrade for every clip on a track.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int CroppedStart { get; set; }
        public int CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// Nullable; the V36 value is copied unchanged, so a clip without one keeps null.
        /// </summary>
        public int? BrilemexId { get; set; }
        public int Begin { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public List<SalientAnimation> SalientAnimations { get; set; }
        /// <summary>
        /// RotationOffset and PositionOffset are Unity Vector3 structs, so assigning them copies
        /// the values.
        /// </summary>
        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }

        /// <summary>
        /// ReachAnimations and SalientAnimations must be non-null. A null V36 list makes Select
        /// throw ArgumentNullException, and that exception also aborts the upgrade of the enclosing
        /// track.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V36.Clip old) =>
            new Clip()
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = V37.RecordingSettings.Upgrade(old.RecordingSettings),
                TakeReferenceId = old.TakeReferenceId,
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset,
            };
    }
}
