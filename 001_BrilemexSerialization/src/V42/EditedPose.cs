/*
 * An edited pose made of a HumanPose plus a Pose per AvatarIKGoal. Upgrade copies the struct and
 * shares the effector dictionary with the old object.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class EditedPose
    {
        [NotNull]
        public Dictionary<AvatarIKGoal, Pose> EffectorPoses { get; set; }
        public HumanPose BodyPose { get; set; }
        
        public static EditedPose Upgrade([NotNull] V41.EditedPose old) =>
            new EditedPose { BodyPose = old.BodyPose, EffectorPoses = old.EffectorPoses };
    }
}
