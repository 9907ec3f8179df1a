using UnityEngine;

namespace Brilemex
{
    public static class PoseExtensions
    {
        /// <summary>
        /// Inverts the specified <paramref name="pose"/> such that all rotations and positions are reversed.  
        /// </summary> 
        public static Pose Inverted(this Pose pose)
        {
            var inverseRotation = Quaternion.Inverse(pose.rotation);
            // The position must be rotated by the inverse rotation so composing the pose with its
            // inverse gives identity.
            return new Pose(inverseRotation * -pose.position, inverseRotation);
        }
    }
}
