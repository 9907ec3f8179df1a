// Stand-in for Final IK (RootMotion.FinalIK): the solver base, effectors and bend constraints (no IK solving).
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
	/// <summary>The solver base: weights, the update callbacks and the stored default pose of its bones.</summary>
	public abstract class IKSolver
	{
		public delegate void UpdateDelegate();

		public float IKPositionWeight = 1f;
		public UpdateDelegate OnPreUpdate;
		public UpdateDelegate OnPostUpdate;

		private readonly List<(Transform bone, Vector3 localPosition, Quaternion localRotation)> defaultLocalState = new();

		protected abstract IEnumerable<Transform> Bones { get; }

		/// <summary>Runs OnPreUpdate and OnPostUpdate; the bones stay where the program put them.</summary>
		public void Update()
		{
			OnPreUpdate?.Invoke();
			OnPostUpdate?.Invoke();
		}

		/// <summary>Remembers the bones' current local positions and rotations as their default state.</summary>
		public void StoreDefaultLocalState()
		{
			defaultLocalState.Clear();
			foreach (var bone in Bones)
				if (bone != null) defaultLocalState.Add((bone, bone.localPosition, bone.localRotation));
		}

		/// <summary>Puts the bones back to the default state last stored.</summary>
		public void FixTransforms()
		{
			foreach (var (bone, localPosition, localRotation) in defaultLocalState)
			{
				if (bone == null) continue;
				bone.localPosition = localPosition;
				bone.localRotation = localRotation;
			}
		}
	}

	public enum FullBodyBipedChain { LeftArm, RightArm, LeftLeg, RightLeg }

	/// <summary>An effector: the bone it acts on, its goal and weights.</summary>
	public class IKEffector
	{
		public Transform bone;
		public Transform target;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public float positionWeight;
		public float rotationWeight;
	}

	/// <summary>The bend of a three-bone limb towards a goal or direction.</summary>
	public class IKConstraintBend
	{
		public Transform bone1, bone2, bone3;
		public Transform bendGoal;
		public Vector3 direction = Vector3.right;
		public float weight;
	}

	public class FBIKChain
	{
		public IKConstraintBend bendConstraint = new IKConstraintBend();
	}

	public class IKMappingLimb
	{
		public float maintainRotationWeight;
	}
}
