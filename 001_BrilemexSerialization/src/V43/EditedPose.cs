/*
 * Holds a V43 edited pose, made of a body HumanPose plus one pose per IK goal, copied from V42.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V43
{
    public sealed class EditedPose
    {
        public HumanPose BodyPose { get; set; }

        [NotNull]
        public Dictionary<AvatarIKGoal, Pose> EffectorPoses { get; set; }

        public static EditedPose Upgrade([NotNull] V42.EditedPose old)
        {
            // EffectorPoses is assigned by reference, so the V42 and V43 poses share one
            // dictionary.
            return new EditedPose
            {
                BodyPose = old.BodyPose,
                EffectorPoses = old.EffectorPoses
            };
        }
    }
}
