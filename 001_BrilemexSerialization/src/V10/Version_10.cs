/*
 * Defines the version-10 shape of a saved project and the conversion of a version-9 project into
 * it. SerializedProject.Upgrade is the entry point. It maps each list element by element through
 * the matching type's static Upgrade, keeping order and count, and hands the timeline to
 * Timeline.Upgrade. Brilemex.Upgrade goes one level deeper by upgrading its blend-shape remapping
 * list. It is also where version 10 adds data the input lacks: both eye remap values start as
 * fresh objects.
 */
using System.Linq;
using Brilemex.Serialization.V9;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V10
{
    /// <summary>
    /// Root of a version-10 project. Every list is marked not-null, so an empty project is meant to
    /// hold empty lists rather than nulls.
    /// </summary>
    public sealed class SerializedProject
    {
        [NotNull] public System.Collections.Generic.List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public System.Collections.Generic.List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public System.Collections.Generic.List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public System.Collections.Generic.List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public System.Collections.Generic.List<TransformAnimation> TransformAnimations { get; set; }
        [NotNull] public System.Collections.Generic.List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [NotNull] public System.Collections.Generic.List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Counter for numbering new takes. Upgrade copies it unchanged, so numbering continues
        /// from where the version-9 project stopped.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public System.Collections.Generic.List<Brilemex> Brilemexs { get; set; }
        [NotNull] public System.Collections.Generic.List<Prop> Props { get; set; }
        [NotNull] public System.Collections.Generic.List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }

        /// <summary>
        /// Expects old, each of its lists and its timeline to be non-null, because Select on a null
        /// list throws ArgumentNullException. Select keeps element order, so index i in an old list
        /// maps to index i in the new one.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade([NotNull] V9.SerializedProject old) => new SerializedProject
        {
            HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
            FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
            LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
            AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
            TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
            TriangulatedPoseAnimations = old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(),
            VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
            NextAvailableTakeNumber = old.NextAvailableTakeNumber,
            Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
            Props = old.Props.Select(Prop.Upgrade).ToList(),
            Takes = old.Takes.Select(Take.Upgrade).ToList(),
            Timeline = Timeline.Upgrade(old.Timeline)
        };
    }

    public sealed class Brilemex
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public UnityEngine.Vector3 FootOffset { get; set; }
        public UnityEngine.Quaternion RotationOffset { get; set; }
        [NotNull] public System.Collections.Generic.List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        /// <summary>
        /// Upgrade fills each eye with its own new instance rather than sharing one object between
        /// left and right.
        /// </summary>
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }

        /// <summary>
        /// Id, Path and both offsets are copied. The remapping list is upgraded entry by entry in
        /// order. Both eye values are built fresh rather than taken from the input, so after an
        /// upgrade MinVertical, MaxVertical, MinHorizontal and MaxHorizontal are all zero for each
        /// eye.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V9.Brilemex old) => new Brilemex
        {
            Id = old.Id,
            Path = old.Path,
            FootOffset = old.FootOffset,
            RotationOffset = old.RotationOffset,
            AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
            LeftEyeRemapValues = new EyeRemapValues(),
            RightEyeRemapValues = new EyeRemapValues()
        };
    }

    /// <summary>
    /// Vertical and horizontal bounds for one eye. It has no Upgrade because the conversion only
    /// ever creates it with default values.
    /// </summary>
    public sealed class EyeRemapValues
    {
        public float MinVertical { get; set; }
        public float MaxVertical { get; set; }
        public float MinHorizontal { get; set; }
        public float MaxHorizontal { get; set; }
    }

    public sealed class RemappingBlendShapeApple
    {
        [NotNull] public string AppleName { get; set; }
        public float MinRemapping { get; set; }
        public float MaxRemapping { get; set; }

        /// <summary>
        /// Copies the name and both bounds field for field. Nothing here checks that MinRemapping
        /// is at most MaxRemapping.
        /// </summary>
        [NotNull]
        public static RemappingBlendShapeApple Upgrade([NotNull] V9.RemappingBlendShapeApple old) => new RemappingBlendShapeApple
        {
            AppleName = old.AppleName,
            MinRemapping = old.MinRemapping,
            MaxRemapping = old.MaxRemapping
        };
    }

    public sealed class Prop
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }

        /// <summary>
        /// Copies Id and Path unchanged, so references to a prop by Id stay valid after the
        /// upgrade.
        /// </summary>
        public static Prop Upgrade([NotNull] V9.Prop old) => new Prop
        {
            Id = old.Id,
            Path = old.Path
        };
    }
}
