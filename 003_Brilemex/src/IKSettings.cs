/*
 * Asset holding a VR IK solver configuration, created from the IK/Settings asset menu.
 */
using RootMotion.FinalIK;
using UnityEngine;

namespace Brilemex
{
    [CreateAssetMenu(fileName = "IKSettings", menuName = "IK/Settings", order = 1)]
    public sealed class IKSettings : ScriptableObject
    {
        public IKSolverVR IkSolver;
    }
}
