using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
	/// <summary>
	/// Body muscle pose plus four end-effector poses. Being a struct, it can be copied by value.
	/// </summary>
	public struct FullHumanPose {
		public HumanPose body;
		public Pose leftHand;
		public Pose rightHand;
		public Pose leftFoot;
		public Pose rightFoot;

        /// <summary>
        /// Convert a V46 FullHumanPose to its V9 form.
        /// </summary>
        public static FullHumanPose Upgrade(global::Brilemex.Serialization.V46.FullHumanPose old) {
            // HumanPose holds arrays, so the copy shares its muscle array with the old pose.
            return new FullHumanPose {
                body = old.body,
                leftHand = old.leftHand,
                rightHand = old.rightHand,
                leftFoot = old.leftFoot,
                rightFoot = old.rightFoot
            };
        }
	}
    /// <summary>
    /// A single key on a salient track. EditedPose is null when the posture was not edited.
    /// </summary>
    public sealed class SalientPose {
        /// <summary>
        /// Alterred avatar posture.
        /// </summary>
        public FullHumanPose? EditedPose {get;set;}

        /// <summary>
        /// Absolute frame.
        /// </summary>
        public int Frame {get;set;}

        /// <summary>
        /// Type of this key.
        /// </summary>
        public KeyType Type {get;set;}

        /// <summary>
        /// Convert a V46 SalientPose into its V9 form.
        /// </summary>
        public static SalientPose Upgrade([NotNull] global::Brilemex.Serialization.V46.SalientPose old) {
            // The null check keeps an absent edit as null. Calling Value on an empty nullable
            // would throw instead.
            return new SalientPose {
                Type = (KeyType) old.Type,
                Frame = old.Frame,
                EditedPose = old.EditedPose == null ? (FullHumanPose?) null : FullHumanPose.Upgrade(old.EditedPose.Value)
            };
        }
    }
}
