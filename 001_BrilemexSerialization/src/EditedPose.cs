using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization {
    /// <summary>
    /// Edited posture stored as a body pose plus effector poses keyed by IK goal.
    /// </summary>
    public sealed class EditedPose {
        /// <summary>
        /// Root-body transform.
        /// </summary>
        public HumanPose BodyPose {get;set;}

        /// <summary>
        /// Effector transforms expressed in their parent bone local space.
        /// </summary>
        [NotNull]
        public Dictionary<AvatarIKGoal, Pose> EffectorPoses {get;set;}

        /// <summary>
        /// Convert a V46 alterred avatar posture into its V9 form.
        /// </summary>
        public static EditedPose Upgrade([NotNull] global::Brilemex.Serialization.V46.EditedPose old) {
            // EffectorPoses is the same dictionary instance as in the old record, so mutations
            // reach both.
            return new EditedPose {
                BodyPose = old.BodyPose,
                EffectorPoses = old.EffectorPoses
            };
        }
    }
}
