// Stand-in for Final IK (RootMotion.FinalIK): the head effector of a full body biped IK, without a solver.
using UnityEngine;

namespace RootMotion.FinalIK
{
	/// <summary>Keeps the head effector's settings; it moves no bone.</summary>
	public class FBBIKHeadEffector : MonoBehaviour
	{
		[System.Serializable]
		public class BendBone
		{
			public Transform transform;
			public float weight = 0.5f;
		}

		public FullBodyBipedIK ik;
		public float positionWeight = 1f;
		public float rotationWeight = 1f;
		public BendBone[] bendBones = new BendBone[0];
		public Transform[] CCDBones = new Transform[0];
	}
}
