/*
 * Upgrades a version 29 take to version 30 by copying its fields and delegating the nested parts
 * to RecordingSettings.Upgrade, AnimationBundle.Upgrade and Interval.Upgrade. Interval.Upgrade is
 * applied to each entry of HumanMotionFromMocap. Ids such as BrilemexId and
 * CalibrationTakeReferenceId are copied unchanged, so references from a take to models and other
 * takes keep the same ids.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V30
{
    public sealed class Take
    {
        public int Id { get; set; }

        [NotNull] public string Name { get; set; } = null!;
        public int? BrilemexId { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; } = null!;
        [NotNull] public AnimationBundle AnimationBundle { get; set; } = null!;
        public int? In { get; set; }
        public int? Out { get; set; }
        public float CurrentTime { get; set; }
        public int? CalibrationTakeReferenceId { get; set; }
        [NotNull] public string CurrentLensPreset { get; set; } = null!;
        /// <summary>
        /// Rebuilt one interval at a time in the original order; a null list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        [NotNull] public List<Interval> HumanMotionFromMocap { get; set; } = null!;
        public bool IsPose { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V29.Take old)
        {
            return new Take
            {
                Id = old.Id,
                BrilemexId = old.BrilemexId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
                CurrentLensPreset = old.CurrentLensPreset,
                HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
                IsPose = old.IsPose,
            };
        }
    }

    public sealed class Interval
    {
        /// <summary>
        /// Copied without checking that From does not exceed To.
        /// </summary>
        public int From { get; set; }
        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V29.Interval old)
        {
            return new Interval
            {
                From = old.From,
                To = old.To
            };
        }
    }
    
    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        /// <summary>
        /// Bone flags are assigned without conversion, so their count and order stay those of the
        /// V29 data.
        /// </summary>
        [NotNull] public bool[] HumanBones { get; set; } = null!;

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V29.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                HumanBones = old.HumanBones,
            };
        }
    }
}
