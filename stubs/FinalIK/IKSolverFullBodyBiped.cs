// Stand-in for Final IK (RootMotion.FinalIK): the full body biped solver's effectors, chains and mappings (no IK solving).
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
	/// <summary>Effectors, chains and limb mappings of a biped, bound to the bones of its references.</summary>
	public class IKSolverFullBodyBiped : IKSolver
	{
		public int iterations = 4;
		public IKEffector bodyEffector = new IKEffector();
		public IKEffector leftShoulderEffector = new IKEffector(), rightShoulderEffector = new IKEffector();
		public IKEffector leftThighEffector = new IKEffector(), rightThighEffector = new IKEffector();
		public IKEffector leftHandEffector = new IKEffector(), rightHandEffector = new IKEffector();
		public IKEffector leftFootEffector = new IKEffector(), rightFootEffector = new IKEffector();
		public FBIKChain leftArmChain = new FBIKChain(), rightArmChain = new FBIKChain();
		public FBIKChain leftLegChain = new FBIKChain(), rightLegChain = new FBIKChain();
		public IKMappingLimb leftArmMapping = new IKMappingLimb(), rightArmMapping = new IKMappingLimb();

		private BipedReferences references = new BipedReferences();

		private IEnumerable<IKEffector> Effectors => new[]
		{
			bodyEffector, leftShoulderEffector, rightShoulderEffector, leftThighEffector, rightThighEffector,
			leftHandEffector, rightHandEffector, leftFootEffector, rightFootEffector
		};

		protected override IEnumerable<Transform> Bones
		{
			get
			{
				var r = references;
				var bones = new List<Transform> { r.pelvis, r.leftThigh, r.leftCalf, r.leftFoot, r.rightThigh, r.rightCalf, r.rightFoot,
					r.leftUpperArm, r.leftForearm, r.leftHand, r.rightUpperArm, r.rightForearm, r.rightHand, r.head };
				bones.AddRange(r.spine);
				return bones;
			}
		}

		/// <summary>Binds effectors and chains to the bones, places the effectors on them and stores the default pose.</summary>
		public void SetToReferences(BipedReferences references, Transform rootNode)
		{
			this.references = references ?? new BipedReferences();
			var r = this.references;
			bodyEffector.bone = r.pelvis;
			leftShoulderEffector.bone = r.leftUpperArm;
			rightShoulderEffector.bone = r.rightUpperArm;
			leftThighEffector.bone = r.leftThigh;
			rightThighEffector.bone = r.rightThigh;
			leftHandEffector.bone = r.leftHand;
			rightHandEffector.bone = r.rightHand;
			leftFootEffector.bone = r.leftFoot;
			rightFootEffector.bone = r.rightFoot;
			Bind(leftArmChain, r.leftUpperArm, r.leftForearm, r.leftHand);
			Bind(rightArmChain, r.rightUpperArm, r.rightForearm, r.rightHand);
			Bind(leftLegChain, r.leftThigh, r.leftCalf, r.leftFoot);
			Bind(rightLegChain, r.rightThigh, r.rightCalf, r.rightFoot);
			foreach (var effector in Effectors)
			{
				if (effector.bone == null) continue;
				effector.position = effector.bone.position;
				effector.rotation = effector.bone.rotation;
			}
			StoreDefaultLocalState();
		}

		private static void Bind(FBIKChain chain, Transform bone1, Transform bone2, Transform bone3)
		{
			chain.bendConstraint.bone1 = bone1;
			chain.bendConstraint.bone2 = bone2;
			chain.bendConstraint.bone3 = bone3;
		}

		/// <summary>The effector acting on the given bone, or null.</summary>
		public IKEffector GetEffector(Transform t)
		{
			foreach (var effector in Effectors)
				if (effector.bone == t) return effector;
			return null;
		}

		public IKEffector GetEndEffector(FullBodyBipedChain c)
		{
			switch (c)
			{
				case FullBodyBipedChain.LeftArm: return leftHandEffector;
				case FullBodyBipedChain.RightArm: return rightHandEffector;
				case FullBodyBipedChain.LeftLeg: return leftFootEffector;
				default: return rightFootEffector;
			}
		}

		public IKConstraintBend GetBendConstraint(FullBodyBipedChain limb) => GetChain(limb).bendConstraint;

		private FBIKChain GetChain(FullBodyBipedChain c)
		{
			switch (c)
			{
				case FullBodyBipedChain.LeftArm: return leftArmChain;
				case FullBodyBipedChain.RightArm: return rightArmChain;
				case FullBodyBipedChain.LeftLeg: return leftLegChain;
				default: return rightLegChain;
			}
		}
	}

	/// <summary>Stand-in for the VR body solver; the program only names the type.</summary>
	public class IKSolverVR
	{
	}
}
