/*
 * Converts a V15 project graph into the V16 shape by building fresh V16 objects from the old ones.
 * SerializedProject.Upgrade is the entry point: it walks every top-level collection of the old
 * project and sends each element through the Upgrade of the V16 type with the same name.
 * Brilemex.Upgrade handles one entry of the Brilemexs list in the same way. Scalar and struct
 * fields are copied over, and nested objects are converted before they are placed on the new
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V16
{
    public sealed class SerializedProject
    {
        [NotNull] public List<HumanAnimation> HumanAnimations { get; set; }
        [NotNull] public List<FacialAnimation> FacialAnimations { get; set; }
        [NotNull] public List<LipSyncAnimation> LipSyncAnimations { get; set; }
        [NotNull] public List<AudioClipAnimation> AudioClipAnimations { get; set; }
        [NotNull] public List<TransformAnimation> TransformAnimations { get; set; }
        [NotNull] public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }
        [NotNull] public List<VideoAnimation> VideoAnimations { get; set; }
        /// <summary>
        /// Copied as is; no take number is recomputed from Takes during the upgrade.
        /// </summary>
        public int NextAvailableTakeNumber { get; set; }
        [NotNull] public List<Brilemex> Brilemexs { get; set; }
        [NotNull] public List<Take> Takes { get; set; }
        [NotNull] public Timeline Timeline { get; set; }

        /// <summary>
        /// Each Select keeps the element order and count of the old list, so list positions carry
        /// over unchanged. Select throws on a null source, so every list on the old project must be
        /// present, as its NotNull markings require.
        /// </summary>
        [NotNull]
        public static SerializedProject Upgrade(
            [NotNull] V15.SerializedProject old
        ) => new SerializedProject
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
            Takes = old.Takes.Select(Take.Upgrade).ToList(),
            Timeline = Timeline.Upgrade(old.Timeline),
        };
    }

    public sealed class Brilemex
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public Vector3 FootOffset { get; set; }
        public UnityEngine.Quaternion RotationOffset { get; set; }
        [NotNull] public List<RemappingBlendShapeApple> AppleNameToBlendShapeRemapping { get; set; }
        [NotNull] public EyeRemapValues LeftEyeRemapValues { get; set; }
        [NotNull] public EyeRemapValues RightEyeRemapValues { get; set; }
        /// <summary>
        /// Assigned from the old object directly rather than rebuilt element by element, unlike
        /// AppleNameToBlendShapeRemapping, because its type needs no conversion between versions.
        /// </summary>
        [NotNull] public Dictionary<UnityEngine.HumanBodyBones, Vector3> PoseOffsets { get; set; }
        public bool EnforceTPoseOnImport { get; set; }
        [NotNull] public string UserName { get; set; }

        /// <summary>
        /// The left and right eye values each go through EyeRemapValues.Upgrade separately.
        /// FootOffset and RotationOffset are Unity structs and are copied by value.
        /// </summary>
        public static Brilemex Upgrade([NotNull] V15.Brilemex old) => new Brilemex
        {
            Id = old.Id,
            Path = old.Path,
            FootOffset = old.FootOffset,
            RotationOffset = old.RotationOffset,
            AppleNameToBlendShapeRemapping = old.AppleNameToBlendShapeRemapping.Select(RemappingBlendShapeApple.Upgrade).ToList(),
            LeftEyeRemapValues = EyeRemapValues.Upgrade(old.LeftEyeRemapValues),
            RightEyeRemapValues = EyeRemapValues.Upgrade(old.RightEyeRemapValues),
            PoseOffsets = old.PoseOffsets,
            EnforceTPoseOnImport = old.EnforceTPoseOnImport,
            UserName = old.UserName,
        };
    }
}
