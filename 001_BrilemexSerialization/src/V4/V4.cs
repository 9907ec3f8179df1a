/*
 * Builds the V4 form of a saved project from its V3 form. SerializedProject.Upgrade is the entry
 * point. It walks each V3 collection and hands every element to the matching type's static
 * Upgrade, which mostly copies fields one for one and converts nested parts such as pose
 * animations, recording settings and animation bundles. The only shared state is the project's
 * next-available-id counter. It is passed by ref through every take and then into the timeline
 * upgrade, so takes are renumbered in list order and any ids the timeline step hands out follow
 * theirs. The counter's final value becomes the V4 project's NextAvailableId.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

#pragma warning disable 1591

namespace Brilemex.Serialization.V4
{
    public sealed class SerializedProject
    {
        [NotNull]
        public List<HumanAnimation> HumanAnimations { get; set; }

        [NotNull]
        public List<FacialAnimation> FacialAnimations { get; set; }

        [NotNull]
        public List<LipSyncAnimation> LipSyncAnimations { get; set; }

        [NotNull]
        public List<AudioClipAnimation> AudioClipAnimations { get; set; }

        [NotNull]
        public List<TransformAnimation> TransformAnimations { get; set; }

        [NotNull]
        public List<VideoAnimation> VideoAnimations { get; set; }

        /// <summary>
        /// Next id to hand out. Upgrade sets it to the counter value left after the take and
        /// timeline steps, so it is above every take id assigned during the upgrade.
        /// </summary>
        public int NextAvailableId { get; set; }
        /// <summary>
        /// Copied unchanged from V3; the upgrade does not advance it.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }

        [NotNull]
        public List<Brilemex> AnimatableBrilemexs { get; set; }

        [NotNull]
        public List<Prop> AnimatableProps { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }

        /// <summary>
        /// Takes and the timeline must be upgraded before the object initializer runs, because both
        /// draw from the same counter and the timeline needs the finished take list.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V3.SerializedProject old)
        {
            // A local copy of the counter, so it can be passed by ref through the take and
            // timeline upgrades. For example, a V3 counter of 10 and three takes give take ids 10,
            // 11 and 12, and leave 13 for the timeline step.
            var nextAvailableId = old.NextAvailableId;

            // ToList makes the lambda run now, in list order, so take ids are fixed before
            // Timeline.Upgrade reads the counter and receives the takes. If the query were left
            // lazy, the counter would not yet have moved when the timeline step ran.
            var takes = old.Takes.Select(x => Take.Upgrade(x, ref nextAvailableId)).ToList();

            // Receives the already-upgraded takes together with the counter. Whatever value the
            // counter holds afterwards is stored as the project's NextAvailableId.
            var timeline = V4.Timeline.Upgrade(old.Timeline, takes, ref nextAvailableId);

            // Animation, brilemex and prop collections are converted element by element. The
            // per-element Upgrade methods shown here copy each id from V3, so only takes are
            // renumbered.
            return new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableId = nextAvailableId,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                AnimatableBrilemexs = old.AnimatableBrilemexs.Select(Brilemex.Upgrade).ToList(),
                AnimatableProps = old.AnimatableProps.Select(Prop.Upgrade).ToList(),
                Takes = takes,
                Timeline = timeline
            };
        }
    }

    public sealed class Brilemex
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        [NotNull]
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Copies the brilemex; the path and byte array are shared with the old object.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V3.Brilemex old)
        {
            return new Brilemex
            {
                Id = old.Id,
                Path = old.Path,
                Bytes = old.Bytes
            };
        }
    }

    public sealed class Prop
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        [NotNull]
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Same field-for-field copy as Brilemex.Upgrade. Path and Bytes are reference assignments,
        /// so the V4 prop refers to the same string and array as the V3 one.
        /// </summary>
        public static Prop Upgrade([NotNull] V3.Prop old)
        {
            return new Prop
            {
                Id = old.Id,
                Path = old.Path,
                Bytes = old.Bytes
            };
        }
    }

    public sealed class Take
    {
        public int Id { get; set; }

        [NotNull]
        public string Name { get; set; }

        public int? AnimatableId { get; set; }

        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }

        [NotNull]
        public AnimationBundle AnimationBundle { get; set; }

        public float? In { get; set; }
        public float? Out { get; set; }
        public float CurrentTime { get; set; }

        /// <summary>
        /// Neither calibration field is read from V3. Take.Upgrade gives every upgraded take no
        /// calibration reference and sets IsCalibrationTake to false.
        /// </summary>
        public int? CalibrationTakeReferenceId { get; set; }
        public bool IsCalibrationTake { get; set; }

        [NotNull]
        public static Take Upgrade([NotNull] V3.Take old, ref int nextAvailableId)
        {
            return new Take
            {
                Id = nextAvailableId++,
                AnimatableId = old.AnimatableId,
                Name = old.Name,
                In = old.In,
                Out = old.Out,
                CurrentTime = old.CurrentTime,
                RecordingSettings = V4.RecordingSettings.Upgrade(old.RecordingSettings),
                AnimationBundle = V4.AnimationBundle.Upgrade(old.AnimationBundle),
                CalibrationTakeReferenceId = null,
                IsCalibrationTake = false
            };
        }
    }

    public sealed class RecordingSettings
    {
        public bool Facial { get; set; }
        public bool LipSync { get; set; }
        public bool Audio { get; set; }
        public bool UpperBody { get; set; }
        public bool Fingers { get; set; }
        public bool LowerBody { get; set; }
        public bool Video { get; set; }

        [NotNull]
        public static RecordingSettings Upgrade([NotNull] V3.RecordingSettings old)
        {
            return new RecordingSettings
            {
                Facial = old.Facial,
                LipSync = old.LipSync,
                Audio = old.Audio,
                UpperBody = old.UpperBody,
                Fingers = old.Fingers,
                LowerBody = old.LowerBody,
                Video = old.Video
            };
        }
    }

    public sealed class AnimationBundle
    {
        [CanBeNull]
        public int? HumanAnimationId { get; set; }

        [CanBeNull]
        public int? FacialAnimationId { get; set; }

        [CanBeNull]
        public int? LipSyncAnimationId { get; set; }

        [CanBeNull]
        public int? AudioClipAnimationId { get; set; }

        [CanBeNull]
        public int? TransformAnimationId { get; set; }

        [NotNull]
        public List<int> VideoAnimationIds { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V3.AnimationBundle old)
        {
            return new AnimationBundle
            {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                VideoAnimationIds = old.VideoAnimationIds
            };
        }
    }

    /// <summary>
    /// An animation for a human model.
    /// </summary>
    public sealed class HumanAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation Body { get; set; }

        [NotNull]
        public PoseAnimation LeftFoot { get; set; }

        [NotNull]
        public PoseAnimation RightFoot { get; set; }

        [NotNull]
        public PoseAnimation LeftHand { get; set; }

        [NotNull]
        public PoseAnimation RightHand { get; set; }

        [NotNull]
        public static HumanAnimation Upgrade([NotNull] V3.HumanAnimation old)
        {
            return new HumanAnimation
            {
                Id = old.Id,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body),
                LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
                RightFoot = PoseAnimation.Upgrade(old.RightFoot),
                LeftHand = PoseAnimation.Upgrade(old.LeftHand),
                RightHand = PoseAnimation.Upgrade(old.RightHand)
            };
        }
    }

    /// <summary>
    /// An animation for a face.
    /// </summary>
    public sealed class FacialAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public List<(string, AnimationCurve)> BlendShapes { get; set; }

        [NotNull]
        public PoseAnimation HeadTransform { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public AnimationCurve[] Muscles { get; set; }

        [NotNull]
        public PoseAnimation Body { get; set; }

        [NotNull]
        public static FacialAnimation Upgrade([NotNull] V3.FacialAnimation old)
        {
            return new FacialAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                HeadTransform = PoseAnimation.Upgrade(old.HeadTransform),
                Duration = old.Duration,
                Muscles = old.Muscles,
                Body = PoseAnimation.Upgrade(old.Body)
            };
        }
    }

    /// <summary>
    /// An animation for an AudioClip.
    /// </summary>
    public sealed class AudioClipAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public AudioClip AudioClip { get; set; }

        [NotNull]
        public static AudioClipAnimation Upgrade([NotNull] V3.AudioClipAnimation old)
        {
            return new AudioClipAnimation
            {
                Id = old.Id,
                AudioClip = old.AudioClip
            };
        }
    }

    /// <summary>
    /// An animation for a face that drives lip sync.
    /// </summary>
    public sealed class LipSyncAnimation
    {
        public int Id { get; set; }
        [NotNull]
        public List<(string, AnimationCurve)> BlendShapes { get; set; }
        public float Duration { get; set; }

        [NotNull]
        public static LipSyncAnimation Upgrade([NotNull] V3.LipSyncAnimation old)
        {
            return new LipSyncAnimation
            {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                Duration = old.Duration
            };
        }
    }

    /// <summary>
    /// An animation for a Transform.
    /// </summary>
    public sealed class TransformAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public PoseAnimation PoseAnimation { get; set; }

        [NotNull]
        public static TransformAnimation Upgrade([NotNull] V3.TransformAnimation old)
        {
            return new TransformAnimation
            {
                Id = old.Id,
                PoseAnimation = V4.PoseAnimation.Upgrade(old.PoseAnimation)
            };
        }
    }
}
