/*
 * Time-based animation source: Evaluate fills a HumanPose for a given time, and its overloads also
 * output hand and foot poses. Has, Any and Intervals report which times the track covers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public interface IAnimationTrack
    {
        void Evaluate(float time, ref HumanPose pose);

        void Evaluate(float time, ref HumanPose pose, out Pose leftHand, out Pose rightHand);

        void Evaluate(float time, ref HumanPose pose, out Pose leftHand, out Pose rightHand, out Pose leftFoot, out Pose rightFoot);

        bool Has(float time);

        bool Any();

        List<IndexRange> Intervals();
    }
}
