/*
 * Plain value type bundling a humanoid body pose with four transform poses.
 */
using UnityEngine;

namespace Brilemex
{
    public struct PoseSnapshot {
        public HumanPose BodyPose;
        public Pose ReferencePose;
        public Pose CurrentPose;
        public Pose StartPose;
        public Pose EndPose;
    };
}
