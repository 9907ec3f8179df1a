/*
 * Holds one V43 timeline clip and builds it from V42. Upgrade copies the ids, crop points, begin
 * frame, flags and offsets directly. It converts recording settings, reach animations and the four
 * salient animations through their own V43 Upgrade methods. UpgradeSalientAnimation takes a list
 * of V42 animations and picks the first one of a given region. If none matches, it upgrades an
 * empty animation of that region, so it returns a result even for an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V43
{
    public sealed class Clip
    {
        public int Begin { get; set; }

        public int CroppedEnd { get; set; }

        public int CroppedStart { get; set; }

        [NotNull]
        public List<int> GroupIds { get; set; }

        public int Id { get; set; }

        public bool IsPose { get; set; }

        public int? BrilemexId { get; set; }

        [NotNull]
        public string Name { get; set; }

        public Vector3 PositionOffset { get; set; }

        [NotNull]
        public List<ReachAnimation> ReachAnimations { get; set; }

        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        [NotNull]
        public float[] RestingFaceBlendShapes { get; set; }

        public Vector3 RotationOffset { get; set; }

        [NotNull]
        public SalientAnimation SalientBody { get; set; }

        [NotNull]
        public SalientAnimation SalientFace { get; set; }

        [NotNull]
        public SalientAnimation SalientLeftFingers { get; set; }

        [NotNull]
        public SalientAnimation SalientRightFingers { get; set; }

        public int TakeReferenceId { get; set; }

        [NotNull]
        public static Clip Upgrade([NotNull] V42.Clip old)
        {
            // GroupIds and RestingFaceBlendShapes are assigned by reference, so this list and
            // array are shared with the V42 clip. The Vector3 offsets are structs, so they are
            // copied.
            return new Clip
            {
                Id = old.Id,
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = V43.RecordingSettings.Upgrade(old.RecordingSettings),
                TakeReferenceId = old.TakeReferenceId,
                BrilemexId = old.BrilemexId,
                Begin = old.Begin,
                GroupIds = old.GroupIds,
                IsPose = old.IsPose,
                RestingFaceBlendShapes = old.RestingFaceBlendShapes,
                ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientBody = SalientAnimation.Upgrade(old.SalientBody),
                SalientFace = SalientAnimation.Upgrade(old.SalientFace),
                SalientLeftFingers = SalientAnimation.Upgrade(old.SalientLeftFingers),
                SalientRightFingers = SalientAnimation.Upgrade(old.SalientRightFingers),
                RotationOffset = old.RotationOffset,
                PositionOffset = old.PositionOffset
            };
        }

        /// <summary>
        /// If two entries share the region, only the first is used. With an empty list, or none of
        /// that region, a new entry with no poses is built and upgraded.
        /// </summary>
        private static SalientAnimation UpgradeSalientAnimation(IReadOnlyList<V42.SalientAnimation> animations,
                                                                V42.SalientRegion region)
        {
            var animation = animations.FirstOrDefault(a => a.Type == region);

            if (animation == null)
            {
                // The fallback gives SalientAnimation.Upgrade a non-null pose list, since its
                // Select over Poses would throw on null.
                animation = new V42.SalientAnimation
                {
                    Poses = new List<V42.SalientPose>(),
                    Type = region
                };
            }

            return SalientAnimation.Upgrade(animation);
        }
    }
}
