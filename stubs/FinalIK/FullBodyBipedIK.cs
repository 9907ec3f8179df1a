// Stand-in for Final IK (RootMotion.FinalIK): the full body biped IK component, without a solver.
using UnityEngine;

namespace RootMotion.FinalIK
{
	/// <summary>Holds the solver for a biped; each update runs the solver's callbacks and moves no bone.</summary>
	public class FullBodyBipedIK : MonoBehaviour
	{
		public BipedReferences references = new BipedReferences();
		public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
		/// <summary>When true, each frame first puts the bones back to their stored default local state.</summary>
		public bool fixTransforms = true;

		public void SetReferences(BipedReferences references, Transform rootNode)
		{
			this.references = references;
			solver.SetToReferences(references, rootNode);
		}

		/// <summary>Runs one solver update at a time the caller chooses.</summary>
		public void UpdateSolverExternal()
		{
			solver.Update();
		}

		private void Update()
		{
			if (fixTransforms) solver.FixTransforms();
		}

		private void LateUpdate()
		{
			solver.Update();
		}
	}
}
