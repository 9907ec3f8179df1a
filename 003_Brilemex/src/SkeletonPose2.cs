/*
 * Holds one pose as a root position plus a per-joint rotation array that callers read and edit in
 * place.
 */
using UnityEngine;
namespace Brilemex
{
    public sealed class SkeletonPose2
    {
        private readonly Quaternion[] jointRotations;
        private Vector3 rootPosition;
        public SkeletonPose2(int jointCount)
        {
            rootPosition = Vector3.zero;
            // Elements start as default all-zero quaternions, not identity.
            jointRotations = new Quaternion[jointCount];
        }
        public SkeletonPose2(Vector3 rootPosition, Quaternion[] jointRotations)
        {
            this.rootPosition = rootPosition;
            // Stores the caller's array reference, so later changes on either side are shared.
            this.jointRotations = jointRotations;
        }
        public Quaternion[] JointRotations
        {
            get { return jointRotations; }
        }
        public Vector3 RootPosition
        {
            get { return rootPosition; }
            set { rootPosition = value; }
        }
    }
}
