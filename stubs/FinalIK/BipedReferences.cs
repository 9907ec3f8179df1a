// Stand-in for Final IK (RootMotion): the biped bone references, detected from a humanoid Animator.
using UnityEngine;

namespace RootMotion
{
	/// <summary>The bones of a biped, as AutoDetectReferences finds them under a root.</summary>
	public class BipedReferences
	{
		public enum AutoDetectParams { Default }

		public Transform root, pelvis;
		public Transform leftThigh, leftCalf, leftFoot, rightThigh, rightCalf, rightFoot;
		public Transform leftUpperArm, leftForearm, leftHand, rightUpperArm, rightForearm, rightHand;
		public Transform head;
		public Transform[] spine = new Transform[0];

		/// <summary>Fills the references from the humanoid Animator on or under root; returns whether a biped was found.</summary>
		public static bool AutoDetectReferences(ref BipedReferences references, Transform root, AutoDetectParams autoDetectParams)
		{
			if (references == null) references = new BipedReferences();
			references.root = root;
			var animator = root.GetComponent<Animator>();
			if (animator == null) animator = root.GetComponentInChildren<Animator>();
			if (animator == null || !animator.isHuman) return false;
			Transform Bone(HumanBodyBones b) => animator.GetBoneTransform(b);
			references.pelvis = Bone(HumanBodyBones.Hips);
			references.leftThigh = Bone(HumanBodyBones.LeftUpperLeg);
			references.leftCalf = Bone(HumanBodyBones.LeftLowerLeg);
			references.leftFoot = Bone(HumanBodyBones.LeftFoot);
			references.rightThigh = Bone(HumanBodyBones.RightUpperLeg);
			references.rightCalf = Bone(HumanBodyBones.RightLowerLeg);
			references.rightFoot = Bone(HumanBodyBones.RightFoot);
			references.leftUpperArm = Bone(HumanBodyBones.LeftUpperArm);
			references.leftForearm = Bone(HumanBodyBones.LeftLowerArm);
			references.leftHand = Bone(HumanBodyBones.LeftHand);
			references.rightUpperArm = Bone(HumanBodyBones.RightUpperArm);
			references.rightForearm = Bone(HumanBodyBones.RightLowerArm);
			references.rightHand = Bone(HumanBodyBones.RightHand);
			references.head = Bone(HumanBodyBones.Head);
			var spine = new System.Collections.Generic.List<Transform>();
			foreach (var b in new[] { HumanBodyBones.Spine, HumanBodyBones.Chest, HumanBodyBones.UpperChest, HumanBodyBones.Neck })
				if (Bone(b) != null) spine.Add(Bone(b));
			references.spine = spine.ToArray();
			return references.pelvis != null;
		}
	}
}
