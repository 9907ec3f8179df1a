using System.Linq;
using JetBrains.Annotations;
using V2 = Brilemex.Serialization.V2;

namespace Brilemex.Serialization.V3 {
    /// <summary>
    /// Root object for the animation studio app project files.
    /// </summary>
    public sealed class SerializedProject {
        /// <summary>
        /// All humanoid animations captured with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<HumanAnimation> HumanAnimations { get; set; }
        /// <summary>
        /// All blend shape animations captured with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<FacialAnimation> FacialAnimations { get; set; }
        /// <summary>
        /// All lip-sync animations captured with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<LipSyncAnimation> LipSyncAnimations { get; set; }
        /// <summary>
        /// Deduplicated audio clip assets with <see cref="AudioClipAnimation" />s.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<AudioClipAnimation> AudioClipAnimations { get; set; }
        /// <summary>
        /// All transform animation captured with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<TransformAnimation> TransformAnimations { get; set; }
        /// <summary>
        /// All video animations captured with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// The next available object ID that should be used for any new object.
        /// </summary>
        public int NextAvailableId { get; set; }
        /// <summary>
        /// The next available take number when generating a new take name.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        /// <summary>
        /// All brilemex assets used with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<Brilemex> AnimatableBrilemexs { get; set; }
        /// <summary>
        /// All prop assets used with this project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<Prop> AnimatableProps { get; set; }
        /// <summary>
        /// All takes of the project.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<Take> Takes { get; set; }
        /// <summary>
        /// The timeline of clips showing the sequence of takes to play.
        /// </summary>
        [NotNull] public Timeline Timeline { get; set; }
        /// <summary>
        /// Upgrade using old version.
        /// </summary>
        public static SerializedProject Upgrade(V2.SerializedProject old) {
            // In the previous format, animations were stored inside each take. Here they are
            // pulled into project-level lists, and takes refer to them by Id through
            // AnimationBundle.
            var humanAnimations = new System.Collections.Generic.List<HumanAnimation>();
            var facialAnimations = new System.Collections.Generic.List<FacialAnimation>();
            var lipSyncAnimations = new System.Collections.Generic.List<LipSyncAnimation>();
            var audioClipAnimations = new System.Collections.Generic.List<AudioClipAnimation>();
            var transformAnimations = new System.Collections.Generic.List<TransformAnimation>();
            // No video animations are produced by this upgrade, so this list always stays empty.
            // This matches the empty VideoAnimationIds and Video = false set on every upgraded
            // take.
            var videoAnimations = new System.Collections.Generic.List<VideoAnimation>();
            // Takes can share the same animation object, so each Id is upgraded only once. The
            // first take that carries an Id wins, and later takes with the same Id reuse that
            // entry. The All scan is linear per insert, so cost grows quadratically with the
            // number of distinct animations.
            foreach (var take in old.Takes) {
                // A null animation on a take adds nothing here, and the matching Id in the take's
                // bundle is left null as well.
                if (take.HumanAnimation != null && humanAnimations.All(a => a.Id != take.HumanAnimation.Id))
                    humanAnimations.Add(HumanAnimation.Upgrade(take.HumanAnimation));
                if (take.FacialAnimation != null && facialAnimations.All(a => a.Id != take.FacialAnimation.Id))
                    facialAnimations.Add(FacialAnimation.Upgrade(take.FacialAnimation));
                if (take.LipSyncAnimation != null && lipSyncAnimations.All(a => a.Id != take.LipSyncAnimation.Id))
                    lipSyncAnimations.Add(LipSyncAnimation.Upgrade(take.LipSyncAnimation));
                // Deduplicating by Id keeps one audio clip entry per Id, which is what the
                // AudioClipAnimations list promises.
                if (take.AudioClipAnimation != null && audioClipAnimations.All(a => a.Id != take.AudioClipAnimation.Id))
                    audioClipAnimations.Add(AudioClipAnimation.Upgrade(take.AudioClipAnimation));
                // Ids must be kept unchanged because Take.Upgrade writes the same old Ids into
                // AnimationBundle. Renumbering here would leave takes pointing at missing
                // animations.
                if (take.TransformAnimation != null && transformAnimations.All(a => a.Id != take.TransformAnimation.Id))
                    transformAnimations.Add(TransformAnimation.Upgrade(take.TransformAnimation));
            }

            // The old single Animatables list is split by its type discriminator. The Id is kept
            // so Take.AnimatableId still resolves. Any entry that is neither a brilemex nor a
            // prop is not carried over.
            var brilemexs = old.Animatables.Where(a =>
                a.Type == V2.Animatable.TypeDiscriminator.Brilemex).Select(a =>
                new Brilemex {Id = a.Id, Path = a.Path, Bytes = a.Bytes}).ToList();
            
            // Path and Bytes are assigned, not copied, so the new prop shares the old byte array.
            var props = old.Animatables.Where(a =>
                a.Type == V2.Animatable.TypeDiscriminator.Prop).Select(a =>
                new Prop {Id = a.Id, Path = a.Path, Bytes = a.Bytes}).ToList();

            // NextAvailableId is carried over as-is. Because no new Ids are allocated during the
            // upgrade, it still stays ahead of every existing Id.
            return new SerializedProject {
                HumanAnimations = humanAnimations,
                FacialAnimations = facialAnimations,
                LipSyncAnimations = lipSyncAnimations,
                AudioClipAnimations = audioClipAnimations,
                TransformAnimations = transformAnimations,
                VideoAnimations = videoAnimations,
                NextAvailableId = old.NextAvailableId,
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                AnimatableBrilemexs = brilemexs,
                AnimatableProps = props,
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = Timeline.Upgrade(old.Timeline)
            };
        }
    }

    /// <summary>
    /// Represents a brilemex model to be renderable and animated.
    /// </summary>
    public sealed class Brilemex {
        /// <summary>
        /// Id this was allocated on the current project.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Path of the asset.
        /// </summary>
        [NotNull] public string Path { get; set; } = null!;
         /// <summary>
        /// Raw bytes of the asset.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; } = null!;
    }

    /// <summary>
    /// Represents a prop model to be renderable and animated.
    /// </summary>
    public sealed class Prop {
        /// <summary>
        /// Id this was allocated on the current project.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Path of the asset.
        /// </summary>
        [NotNull] public string Path { get; set; } = null!;
        /// <summary>
        /// Raw bytes of the asset.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; } = null!;
    }

    /// <summary>
    /// A take combines multiple animations assigned to an animatable, a <see cref="Brilemex" /> or a <see cref="Prop" />,
    /// and describes how these animations should be played.
    /// </summary>
    public sealed class Take {
        /// <summary>
        /// Upgrade using the old version.
        /// </summary>
        [NotNull] public static Take Upgrade([NotNull] V2.Take old) => new Take {
            AnimatableId = old.AnimatableId,
            Name = old.Name,
            In = old.In,
            Out = old.Out,
            CurrentTime = old.CurrentTime,
            RecordingSettings = V3.RecordingSettings.Upgrade(old.RecordingSettings),
            AnimationBundle = new AnimationBundle {
                HumanAnimationId = old.HumanAnimation?.Id,
                FacialAnimationId = old.FacialAnimation?.Id,
                LipSyncAnimationId = old.LipSyncAnimation?.Id,
                AudioClipAnimationId = old.AudioClipAnimation?.Id,
                TransformAnimationId = old.TransformAnimation?.Id,
                VideoAnimationIds = new System.Collections.Generic.List<int>()
            }
        };
        /// <summary>
        /// The id of the animatable this take is assigned to, if any.
        /// </summary>
        public int? AnimatableId { get; set; }
        /// <summary>
        /// The user visible name of the take.
        /// </summary>
        [NotNull] public string Name { get; set; } = null!;
        /// <summary>
        /// Start of the clip-in relative to the full animation playback time, if the value is non-null.
        /// </summary>
        public float? In { get; set; }
        /// <summary>
        /// End of the clip-out relative to the full animation playback time, if the value is non-null.
        /// </summary>
        public float? Out { get; set; }
        /// <summary>
        /// Playback time of the take.
        /// </summary>
        public float CurrentTime { get; set; }
        /// <summary>
        /// Settings describing how the take was recorded.
        /// </summary>
        [NotNull] public RecordingSettings RecordingSettings { get; set; } = null!;
        /// <summary>
        /// The animations attached to this take.
        /// </summary>
        [NotNull] public AnimationBundle AnimationBundle  { get; set; } = null!;
    }

    /// <summary>
    /// Represents recording settings associated with a take.
    /// </summary>
    public sealed class RecordingSettings {
        /// <summary>
        /// Did we record facial animation in this take?
        /// </summary>
        public bool Facial { get; set; }
        /// <summary>
        /// Did we record lip-sync animation in this take?
        /// </summary>
        public bool LipSync { get; set; }
        /// <summary>
        /// Is there audio embedded in this take?
        /// </summary>
        public bool Audio { get; set; }
        /// <summary>
        /// Did we record upper body in this take?
        /// </summary>
        public bool UpperBody { get; set; }
        /// <summary>
        /// Did we record fingers in this take?
        /// </summary>
        public bool Fingers { get; set; }
        /// <summary>
        /// Did we record lower body in this take?
        /// </summary>
        public bool LowerBody { get; set; }
        /// <summary>
        /// Whether video data is attached to this take or not.
        /// </summary>
        public bool Video { get; set; }
        /// <summary>
        /// Upgrade using old version.
        /// </summary>
        [NotNull] public static RecordingSettings Upgrade([NotNull] V2.RecordingSettings old) => new RecordingSettings {
            Facial = old.Facial,
            LipSync = old.LipSync,
            Audio = old.Audio,
            UpperBody = old.UpperBody,
            Fingers = old.Fingers,
            LowerBody = old.LowerBody,
            Video = false,
        };
    }

    /// <summary>
    /// A bundle of the animation ids used by a take.
    /// </summary>
    public sealed class AnimationBundle {
        /// <summary>
        /// Humanoid animation id.
        /// </summary>
        [CanBeNull] public int? HumanAnimationId { get; set; }
        /// <summary>
        /// Facial animation id.
        /// </summary>
        [CanBeNull] public int? FacialAnimationId { get; set; }
        /// <summary>
        /// Lip-sync animation id.
        /// </summary>
        [CanBeNull] public int? LipSyncAnimationId { get; set; }
        /// <summary>
        /// AudioClip animation id.
        /// </summary>
        [CanBeNull] public int? AudioClipAnimationId { get; set; }
        /// <summary>
        /// Transform animation id, used for transformations on arbitrary objects like props.
        /// </summary>
        [CanBeNull] public int? TransformAnimationId { get; set; }
        /// <summary>
        /// Video animation ids.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<int> VideoAnimationIds { get; set; } = null!;
    }

    /// <summary>
    /// Represents Animation of muscle group values in Humanoid Space,
    /// together with the body, both hands and both feet.
    /// </summary>
    public sealed class HumanAnimation {
        /// <summary>
        /// The object identifier for the animation.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// One curve per muscle in <see cref="UnityEngine.HumanTrait" /> space.
        /// </summary>
        [NotNull] public UnityEngine.AnimationCurve[] Muscles { get; set; } = null!;
        /// <summary>
        /// Body pose animation.
        /// </summary>
        [NotNull] public PoseAnimation Body { get; set; } = null!;
        /// <summary>
        /// Left foot pose animation.
        /// </summary>
        [NotNull] public PoseAnimation LeftFoot { get; set; } = null!;
        /// <summary>
        /// Right foot pose animation.
        /// </summary>
        [NotNull] public PoseAnimation RightFoot { get; set; } = null!;
        /// <summary>
        /// Left hand pose animation.
        /// </summary>
        [NotNull] public PoseAnimation LeftHand { get; set; } = null!;
        /// <summary>
        /// Right hand pose animation.
        /// </summary>
        [NotNull] public PoseAnimation RightHand { get; set; } = null!;
        /// <summary>
        /// Upgrade using old version.
        /// </summary>
        [NotNull] public static HumanAnimation Upgrade([NotNull] V2.HumanAnimation old) => new HumanAnimation {
            Id = old.Id,
            Muscles = old.Muscles,
            Body = PoseAnimation.Upgrade(old.Body),
            LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
            RightFoot = PoseAnimation.Upgrade(old.RightFoot),
            LeftHand = PoseAnimation.Upgrade(old.LeftHand),
            RightHand = PoseAnimation.Upgrade(old.RightHand)
        };
    }
    
    /// <summary>
    /// Represents a keyframe animation with a series of blend shapes and a head transform.
    /// </summary>
    public sealed class FacialAnimation {
        /// <summary>
        /// The object identifier for the animation.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The list of blend shapes and their animation curves.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<(string, UnityEngine.AnimationCurve)> BlendShapes { get; set; } = null!;
        /// <summary>
        /// Pose animation of the head.
        /// </summary>
        [NotNull] public PoseAnimation HeadTransform { get; set; } = null!;
        /// <summary>
        /// The total duration of the animation in seconds.
        /// </summary>
        public float Duration { get; set; }
        /// <summary>
        /// One curve per muscle in <see cref="UnityEngine.HumanTrait" /> space.
        /// </summary>
        [NotNull] public UnityEngine.AnimationCurve[] Muscles { get; set; } = null!;
        /// <summary>
        /// Body pose animation.
        /// </summary>
        [NotNull] public PoseAnimation Body { get; set; } = null!;
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static FacialAnimation Upgrade([NotNull] V2.FacialAnimation old) {
            // Facial data saved without muscle curves gets one curve per HumanTrait muscle. This
            // keeps the array length equal to HumanTrait.MuscleCount, matching the non-null
            // contract on Muscles.
            var muscles = old.Muscles != null
                ? old.Muscles
                : new UnityEngine.AnimationCurve[UnityEngine.HumanTrait.MuscleCount];
            
            // A freshly allocated array holds only nulls, so each slot gets an empty
            // AnimationCurve. This way consumers can index any muscle without a null check. When
            // old.Muscles is present, that array is reused unchanged.
            if (old.Muscles == null)
                for (var i = 0; i < muscles.Length; i++) muscles[i] = new UnityEngine.AnimationCurve();
            
            // A missing Body becomes a PoseAnimation of empty curves rather than null, keeping the non-null
            // contract for older facial data. BlendShapes is passed through by reference, not
            // copied.
            return new FacialAnimation {
                Id = old.Id,
                BlendShapes = old.BlendShapes,
                HeadTransform = PoseAnimation.Upgrade(old.HeadTransform),
                Duration = old.Duration,
                Muscles = muscles,
                Body = PoseAnimation.Upgrade(old.Body ?? new V2.PoseAnimation {
                    Position = new[] { new UnityEngine.AnimationCurve(), new UnityEngine.AnimationCurve(), new UnityEngine.AnimationCurve() },
                    Rotation = new[] { new UnityEngine.AnimationCurve(), new UnityEngine.AnimationCurve(), new UnityEngine.AnimationCurve(), new UnityEngine.AnimationCurve() } })
            };
        }
    }

    /// <summary>
    /// Animation data that contains an audio clip asset and a numeric ID.
    /// </summary>
    public sealed class AudioClipAnimation {
        /// <summary>
        /// The object identifier for the animation.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The audio clip being animated with this animation.
        /// </summary>
        [NotNull] public UnityEngine.AudioClip AudioClip { get; set; } = null!;
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static AudioClipAnimation Upgrade([NotNull] V2.AudioClipAnimation old) => new AudioClipAnimation {
            Id = old.Id,
            AudioClip = old.AudioClip
        };
    }
    
    /// <summary>
    /// Animation data that contains animation curves to animate blend shapes of an object
    /// that may or may not be humanoid.
    /// </summary>
    public sealed class LipSyncAnimation {
        /// <summary>
        /// The object identifier for the animation.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The list of blend shapes and their animation curves.
        /// </summary>
        [NotNull] public System.Collections.Generic.List<(string, UnityEngine.AnimationCurve)> BlendShapes { get; set; } = null!;
        /// <summary>
        /// The total duration of the animation in seconds.
        /// </summary>
        public float Duration { get; set; }
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static LipSyncAnimation Upgrade([NotNull] V2.LipSyncAnimation old) => new LipSyncAnimation {
            Id = old.Id,
            BlendShapes = old.BlendShapes,
            Duration = old.Duration
        };
    }

    /// <summary>
    /// Animation data that contains a pose animation to animate generic transforms on an object
    /// that may or may not be humanoid.
    /// </summary>
    public sealed class TransformAnimation {
        /// <summary>
        /// The object identifier for the animation.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The pose animation of the transform.
        /// </summary>
        [NotNull] public PoseAnimation PoseAnimation { get; set; } = null!;
        /// <summary>
        /// Upgrade using previous version.
        /// </summary>
        [NotNull] public static TransformAnimation Upgrade([NotNull] V2.TransformAnimation old) => new TransformAnimation {
            Id = old.Id,
            PoseAnimation = V3.PoseAnimation.Upgrade(old.PoseAnimation)
        };
    }
}
