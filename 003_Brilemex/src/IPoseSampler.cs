/*
 * Contract that samples a pose, or only its position or rotation, at a time.
 */
using UnityEngine;

namespace Brilemex
{
    public interface IPoseSampler
    {
        Pose Evaluate(float time);

        Vector3 EvaluatePosition(float time);

        Quaternion EvaluateRotation(float time);
    }
}
