/*
 * The top-level V15 project holds one list for each animation kind, plus the characters, takes,
 * the timeline and NextAvailableTakeNumber. Upgrade turns a whole V14 project into this form by
 * calling each element type's Upgrade. Lists are mapped with Select and ToList, so each becomes a
 * new list of new objects in the original order. An empty list stays empty. A null list makes
 * Select throw ArgumentNullException.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V15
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
        public List<TriangulatedPoseAnimation> TriangulatedPoseAnimations { get; set; }

        [NotNull]
        public List<VideoAnimation> VideoAnimations { get; set; }

        public int NextAvailableTakeNumber { get; set; }

        [NotNull]
        public List<Brilemex> Brilemexs { get; set; }

        [NotNull]
        public List<Take> Takes { get; set; }

        [NotNull]
        public Timeline Timeline { get; set; }

        [NotNull]
        public static SerializedProject Upgrade([NotNull] V14.SerializedProject old)
        {
            // No id is renumbered anywhere in the upgrade. The references a Take holds by id,
            // BrilemexId and the ids in its AnimationBundle, therefore still match the entries
            // upgraded alongside them. NextAvailableTakeNumber is copied as it stands.
            return new SerializedProject
            {
                HumanAnimations = old.HumanAnimations.Select(HumanAnimation.Upgrade).ToList(),
                FacialAnimations = old.FacialAnimations.Select(FacialAnimation.Upgrade).ToList(),
                LipSyncAnimations = old.LipSyncAnimations.Select(LipSyncAnimation.Upgrade).ToList(),
                AudioClipAnimations = old.AudioClipAnimations.Select(AudioClipAnimation.Upgrade).ToList(),
                TransformAnimations = old.TransformAnimations.Select(TransformAnimation.Upgrade).ToList(),
                TriangulatedPoseAnimations =
                    old.TriangulatedPoseAnimations.Select(TriangulatedPoseAnimation.Upgrade).ToList(),
                VideoAnimations = old.VideoAnimations.Select(VideoAnimation.Upgrade).ToList(),
                NextAvailableTakeNumber = old.NextAvailableTakeNumber,
                Brilemexs = old.Brilemexs.Select(Brilemex.Upgrade).ToList(),
                Takes = old.Takes.Select(Take.Upgrade).ToList(),
                Timeline = global::Brilemex.Serialization.V15.Timeline.Upgrade(old.Timeline)
            };
        }
    }
}
