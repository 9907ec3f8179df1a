/*
 * Marks each joint chain's lower and upper body poses valid or invalid by comparing them with the
 * next chain's poses. A pose stays valid only when its largest per-bone rotation change to the
 * following frame is below the threshold. The last chain has no successor, so its flags are left
 * unchanged.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.PipelineIK
{
    public sealed class JointAngleLimiter
    {
        private readonly float MaximumAngleThreshold;

        public JointAngleLimiter(float maxAngleThreshold)
        {
            MaximumAngleThreshold = maxAngleThreshold;
        }

        public void LimitAngles([NotNull] List<JointChain> ikFrames)
        {
            for (int i = 1; i < ikFrames.Count; i++)
            {
                ikFrames[i - 1].LowerBody
                    .IsValid = GetJointMaxAngle(ikFrames[i - 1].LowerBody, ikFrames[i].LowerBody) < MaximumAngleThreshold;
                ikFrames[i - 1].UpperBody.IsValid =
                    GetJointMaxAngle(ikFrames[i - 1].UpperBody, ikFrames[i].UpperBody) < MaximumAngleThreshold;
            }
        }

        /// <summary>
        /// Returns 0 when left has no rotations; right is indexed by left's count, so it must hold
        /// at least as many.
        /// </summary>
        private static float GetJointMaxAngle([NotNull] RotationPose left, [NotNull] RotationPose right)
        {
            float maxAngle = 0f;
            for (int i = 0; i < left.Count; i++)
            {
                float angle = Quaternion.Angle(left[i], right[i]);
                maxAngle = angle > maxAngle ? angle : maxAngle;
            }

            return maxAngle;
        }
    }
}
