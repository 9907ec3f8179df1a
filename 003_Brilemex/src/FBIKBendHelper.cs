using RootMotion.FinalIK;
using UnityEngine;

namespace Brilemex
{
    public static class FBIKBendHelper
    {
        /// <summary>/// Sets the direction of a bend goal./// </summary>
        /// <param name="chain">The chain to set.</param>
        /// <param name="position">The position of the bend goal.</param>
        public static void SetBendDirection(this FBIKChain chain, Vector3 position)
        {
            // Direction is measured from the midpoint of bone1 and bone3; a zero vector is ignored
            // so the previous direction is kept.
            Vector3 _bendDirection = position - (chain.bendConstraint.bone1.position + chain.bendConstraint.bone3.position) / 2f;
            if (_bendDirection != Vector3.zero) chain.bendConstraint.direction = _bendDirection;
        }
        
        /// <summary>
        /// Gets the bend goal position for this chain.
        /// </summary>
        /// <returns>The position of the bend goal.</returns>
        public static Vector3 GetBendPolePosition(this FBIKChain chain)
        {
            Vector3 mid = (chain.bendConstraint.bone1.position + chain.bendConstraint.bone3.position) / 2f;
            // Places the pole 0.2 units beyond the middle bone's distance from the midpoint, so it
            // lies outside the limb.
            return mid + chain.GetBendDirection() * (Vector3.Distance(mid, chain.bendConstraint.bone2.position) + 0.2f);
        }

        public static Vector3 GetBendDirection(this FBIKChain c)
        {
            Vector3 pos1 = c.bendConstraint.bone1.position;
            Vector3 pos2 = c.bendConstraint.bone2.position;
            Vector3 axis = c.bendConstraint.bone3.position - pos1;

            // When bone1 and bone3 coincide there is no axis; fall back to the bone1 to bone2
            // direction, or to Vector3.right if that is zero too.
            if (axis.sqrMagnitude == 0)
            {
                Debug.LogWarning("IKConstraintBend: bone1 and bone3 are in the same position.");
                Vector3 dir = pos2 - pos1;

                return dir.sqrMagnitude > 0 ? dir.normalized : Vector3.right;
            }

            // Project pos2 onto axis to get projectedPointOnAxis
            Vector3 projection = Vector3.Project(pos2 - pos1, axis);
            Vector3 projectedPointOnAxis = pos1 + projection;
            // The part of bone1-to-bone2 perpendicular to the limb axis gives the bend direction.
            Vector3 vectorToProjectedPoint = pos2 - projectedPointOnAxis;

            // Below this threshold the limb is straight, so the stored direction is returned
            // unnormalized.
            if (vectorToProjectedPoint.sqrMagnitude < 1e-10f)
            {
                Debug.LogWarning("IKConstraintBend: Bones are collinear, so bend direction is undefined. Returning the current 'direction' value as a fallback.");
                return c.bendConstraint.direction;
            }

            return vectorToProjectedPoint.normalized;
        }
    }
}
