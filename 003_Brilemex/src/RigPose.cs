/*
 * Plain data struct with no logic, pairing a frame index with start and end skeletons, blend-shape
 * weights and two quaternion rotation buffers.
 */
using UnityEngine;

namespace Brilemex
{
    public struct RigPose
    {
        public int FrameIndex { get; set; }
        /// <summary>
        /// Declared nullable, so either skeleton may be absent.
        /// </summary>
        public Skeleton? StartTime { get; set; }
        public Skeleton? EndTime { get; set; }
        public BlendShapeWeights Bone { get; set; }
        public RotationBuffer<Quaternion> RotationFrom { get; set; }
        public RotationBuffer<Quaternion> RotationTo { get; set; }
    }
}
