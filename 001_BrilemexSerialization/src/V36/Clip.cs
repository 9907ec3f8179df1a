/*
 * Defines the V36 clip and converts a V35 clip into it; Track.Upgrade calls it for each clip on a
 * track. Settings, reach animations and salient animations go through their own upgrades. Ids,
 * frame values and offsets are copied as they are, so links to takes, characters and groups stay
 * the same.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V36
{
    /// <summary>
    /// A clip placed on a track. TakeReferenceId and BrilemexId link it to a take and to a
    /// character by id.
    /// </summary>
    public sealed class Clip
    {
        public int Id { get; set; }
        [NotNull] public string Name { get; set; }
        public int CroppedStart { get; set; }
        public int CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// A null BrilemexId means the clip is bound to no character, and that is kept through
        /// the upgrade.
        /// </summary>
        public int? BrilemexId { get; set; }
        public int Begin { get; set; }
        [NotNull] public List<int> GroupIds { get; set; }
        public bool IsPose { get; set; }
        [NotNull] public float[] RestingFaceBlendShapes { get; set; }
        [NotNull] public List<ReachAnimation> ReachAnimations { get; set; }
        [NotNull] public List<SalientAnimation> SalientAnimations { get; set; }
        public Vector3 RotationOffset { get; set; }
        public Vector3 PositionOffset { get; set; }

        /// <summary>
        /// GroupIds and RestingFaceBlendShapes are the same list and array objects as in old, so
        /// changing one after the upgrade changes the other. The Vector3 offsets are structs and
        /// are copied by value. ReachAnimations and SalientAnimations must be non-null in old, or
        /// Select throws ArgumentNullException.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V35.Clip old)
        {
            return new Clip
            {
                Id                    = old.Id,
                Name                  = old.Name,
                CroppedStart          = old.CroppedStart,
                CroppedEnd            = old.CroppedEnd,
                RecordingSettings     = RecordingSettings.Upgrade(old.RecordingSettings),
                TakeReferenceId       = old.TakeReferenceId,
                BrilemexId          = old.BrilemexId,
                Begin                 = old.Begin,
                GroupIds              = old.GroupIds,
                IsPose                = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset,
            };
        }
    }
}
