/*
 * Resets an avatar to a fixed humanoid rest pose while letting each hand keep part of its captured
 * finger pose. Apply reads the current muscles through the HumanPoseHandler and asks
 * FistBlendWeight for a weight per hand. It then captures the bones into a HumanPoseSnapshot,
 * writes RestPose, blends the two finger bone groups and applies the snapshot. FistBlendWeight
 * scores how far a hand's finger muscles sit from RestPose with six InverseLerp checks, keeps the
 * lowest score, and maps it through the FistFilterThreshold and FistFilterFactor settings.
 * RestPose is the one piece of shared state: it is both the reset target and the reference for
 * every distance.
 */
using UnityEngine;

namespace Brilemex
{

    /// <summary>
    /// Holds no instance state, so callers supply the Animator, handler, pose buffer and snapshot
    /// on every Apply call.
    /// </summary>
    public static class PoseAdjuster
    {
        /// <summary>
        /// Rest pose with body position, body rotation and one muscle value per humanoid muscle
        /// index; DistanceFromRest reads muscles by index, so the array must cover every index that
        /// GetFingerMuscle can return.
        /// </summary>
        private static HumanPose RestPose =
            new HumanPose
            {
                bodyPosition = new Vector3(
                    x: 3.37608e-05f,
                    y: 0.6890786f,
                    z: -1.197987e-06f
                ),
                bodyRotation = new Quaternion(
                    x: 0.1408428f,
                    y: -8.940697e-08f,
                    z: 0.04622547f,
                    w: 0.9889523f
                ),
                muscles = new[]
                {
                    -0.1547012f,
                    -0.04690375f,
                    -0.05073982f,
                    0.2308304f,
                    -0.0109112f,
                    -0.1558348f,
                    0.4284646f,
                    -0.1455944f,
                    -0.4053602f,
                    0.2003796f,
                    0.1113392f,
                    0.1653988f,
                    0.4317505f,
                    -0.03611026f,
                    0.2209221f,
                    0f,
                    0f,
                    0f,
                    0f,
                    0f,
                    0f,
                    -0.0476553f,
                    0.2585019f,
                    0.1185809f,
                    0.6914859f,
                    -0.02330961f,
                    -0.1056143f,
                    -0.2606317f,
                    -0.002062034f,
                    0.02441191f,
                    0.05312045f,
                    -0.03499249f,
                    0.8206861f,
                    0.1730875f,
                    0.01243349f,
                    -0.3133408f,
                    -0.003832216f,
                    -0.9010056f,
                    -0.5149549f,
                    -0.5632281f,
                    0.4810071f,
                    0.2129294f,
                    0.6693416f,
                    -0.2670154f,
                    0.4430736f,
                    0.435127f,
                    0.8034632f,
                    0.07271868f,
                    0.5963306f,
                    0.1752635f,
                    1.101317f,
                    -0.1020398f,
                    0.6722748f,
                    0.1271927f,
                    -0.4262465f,
                    -1.451816f,
                    -0.711988f,
                    -0.02086718f,
                    -1.486667f,
                    -1.140602f,
                    -0.516276f,
                    -0.9083953f,
                    -0.7541578f,
                    -1.102636f,
                    -0.633397f,
                    -0.9058177f,
                    -0.2047807f,
                    -1.181411f,
                    -0.3356298f,
                    -0.8924509f,
                    -0.3108664f,
                    -1.346795f,
                    -0.4913251f,
                    -1.056906f,
                    -0.7265365f,
                    -1.338134f,
                    -0.7257465f,
                    -0.03400028f,
                    -1.815269f,
                    -1.143334f,
                    -0.4335185f,
                    -0.8179858f,
                    -0.6611199f,
                    -1.092538f,
                    -0.4210601f,
                    -0.9359289f,
                    -0.2045689f,
                    -1.173032f,
                    -0.5777154f,
                    -0.9540353f,
                    -0.3105989f,
                    -1.341523f,
                    -0.5682005f,
                    -1.141312f,
                    -0.5288523f
                }
            };
    
        /// <summary>
        /// Measures how closed each hand is, resets the avatar to the rest pose and blends the captured
        /// finger bones back in, weighted per hand.
        /// </summary>
        /// <param name="anim">The avatar's Animator component</param>
        /// <param name="poseHandler">The pose handler bound to the avatar</param>
        /// <param name="pose">A pose struct that receives the avatar's current pose</param>
        /// <param name="snapshot">A snapshot used to capture and blend the bone transforms.</param>
        public static void Apply
            (
                Animator anim,
                HumanPoseHandler poseHandler,
                ref HumanPose pose,
                HumanPoseSnapshot snapshot
            )
        {
            // The weights are measured from this freshly read pose, and after Apply the caller's
            // pose still holds these values rather than the rest pose that was written.
            poseHandler.GetHumanPose(ref pose);
            // ToggleState.Off selects the muscles for the left-hand weight and ToggleState.On
            // those for the right, matching the bone groups used below.
            var leftWeight = FistBlendWeight(pose, ToggleState.Off);
            var rightWeight = FistBlendWeight(pose, ToggleState.On);
            // The capture must happen before SetHumanPose, or the snapshot would hold the rest
            // pose instead of the pose the weights were measured from.
            snapshot.CaptureFromAnimator(anim);
            // From here the animator holds RestPose, which is what the two blend calls below read
            // from the animator.
            poseHandler.SetHumanPose(ref RestPose);
            // Each call passes the animator, now at rest, one hand's finger bone group and that
            // hand's weight to the snapshot; the two groups are blended independently.
            snapshot.BlendBonesFromAnimator(anim, BoneGroups.LeftFingerBones, leftWeight);
            snapshot.BlendBonesFromAnimator(anim, BoneGroups.RightFingerBones, rightWeight);
            // Nothing is written back to the animator from the blend until this call.
            snapshot.ApplyToAnimator(anim);
        }

        /// <summary>
        /// Returns 0 unless the hand scores above the threshold, then rises to at most factor, and
        /// never leaves 0..1. Example: threshold 0.5, factor 0.8, closeness 0.75 gives InverseLerp
        /// 0.5, Lerp 0.4, result 0.4.
        /// </summary>
        private static float FistBlendWeight(HumanPose pose, ToggleState side)
        {
            var threshold = Settings.FistFilterThreshold.Value;
            var factor = Settings.FistFilterFactor.Value;
            // Each score is in 0..1 and equals 1 when the relevant joints are close to RestPose,
            // so the minimum is set by whichever check is least satisfied. Example: primary max
            // distance 0.4, secondary 0.6 gives scores 0.8, 0.7, 0.78, 1, 1, 1, so closeness is
            // 0.7.
            var closeness = Mathf.Clamp01
                (
                    Min
                    (
                        PrimaryJointsNearRest(pose, side),
                        SecondaryJointsNearRest(pose, side),
                        SecondaryJointsNearRestLoose(pose, side),
                        PrimaryJointsWithinLimit(pose, side),
                        SecondaryJointsWithinLimit(pose, side),
                        SecondaryJointsWithinLimitAlt(pose, side)
                    )
                );
            // The negated comparison also returns 0 when closeness equals the threshold; with a
            // threshold of 1 or more, closeness can never exceed it, so the weight is always 0.
            if (!(closeness > threshold))
            {
                return 0f;
            }

            // InverseLerp rescales threshold..1 to 0..1, so just above the threshold the weight
            // starts near 0; a factor above 1 is capped by the outer Clamp01 and a negative factor
            // yields 0.
            return Mathf.Clamp01(Mathf.Lerp(0f, factor, Mathf.InverseLerp(threshold, 1f, closeness)));
        }

        /// <summary>
        /// Absolute gap between one muscle of the given pose and the same muscle of RestPose, using
        /// the SymbolKind value as the array index; pose.muscles must be long enough for that
        /// index.
        /// </summary>
        private static float DistanceFromRest(HumanPose pose, SymbolKind muscle)
        {
            var current = pose.muscles[(int)muscle];
            var rest = RestPose.muscles[(int)muscle];
            return Mathf.Abs(current - rest);
        }

        /// <summary>
        /// Largest of four values by sequential comparison; a NaN in b, c or d fails every
        /// comparison and is skipped, while a NaN in a is returned.
        /// </summary>
        private static float Max
            (
                float a,
                float b,
                float c,
                float d
            )
        {
            var res = a;
            if (b > res)
            {
                res = b;
            }
            if (c > res)
            {
                res = c;
            }
            if (d > res)
            {
                res = d;
            }

            return res;
        }

        /// <summary>
        /// Smallest of six values by the same sequential scheme as Max, so NaN handling follows the
        /// same rule.
        /// </summary>
        private static float Min
            (
                float a,
                float b,
                float c,
                float d,
                float e,
                float f
            )
        {
            var res = a;
            if (b < res)
            {
                res = b;
            }
            if (c < res)
            {
                res = c;
            }
            if (d < res)
            {
                res = d;
            }
            if (e < res)
            {
                res = e;
            }
            if (f < res)
            {
                res = f;
            }

            return res;
        }

        /// <summary>
        /// Uses the largest distance among the Joint4, Joint8, Joint12 and Joint16 muscles of the
        /// chosen hand. InverseLerp(2, 0, m) is 1 - m/2 clamped: distance 0 gives 1, 1 gives 0.5, 2
        /// or more gives 0.
        /// </summary>
        private static float PrimaryJointsNearRest(HumanPose pose, ToggleState side)
        {
            return
                Mathf.InverseLerp
                (
                    2f,
                    0f,
                    Max(
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint4, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint8, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint12, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint16, side))
                    )
                );
        }

        /// <summary>
        /// Same mapping as PrimaryJointsNearRest but over the Joint6, Joint10, Joint14 and Joint18
        /// muscles: a largest distance of 0.6 gives 0.7.
        /// </summary>
        private static float SecondaryJointsNearRest(HumanPose pose, ToggleState side)
        {
            return
                Mathf.InverseLerp
                (
                    2f,
                    0f,
                    Max(
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint6, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint10, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint14, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint18, side))
                    )
                );
        }

        /// <summary>
        /// Same four muscles as SecondaryJointsNearRest with a lower bound of 0.2, so any distance
        /// up to 0.2 scores 1 and 1.1 scores 0.5.
        /// </summary>
        private static float SecondaryJointsNearRestLoose(HumanPose pose, ToggleState side)
        {
            return
                Mathf.InverseLerp
                (
                    2f,
                    0.2f,
                    Max(
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint6, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint10, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint14, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint18, side))
                    )
                );
        }

        /// <summary>
        /// Full score for any largest distance up to 1, falling linearly to 0 at 2; a distance of
        /// 1.5 scores 0.5.
        /// </summary>
        private static float PrimaryJointsWithinLimit(HumanPose pose, ToggleState side)
        {
            return
                Mathf.InverseLerp
                (
                    2f,
                    1f,
                    Max(
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint4, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint8, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint12, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint16, side))
                    )
                );
        }

        /// <summary>
        /// The 2-to-1 mapping of PrimaryJointsWithinLimit applied to the Joint6, Joint10, Joint14
        /// and Joint18 muscles.
        /// </summary>
        private static float SecondaryJointsWithinLimit(HumanPose pose, ToggleState side)
        {
            return
                Mathf.InverseLerp
                (
                    2f,
                    1f,
                    Max(
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint6, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint10, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint14, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint18, side))
                    )
                );
        }

        /// <summary>
        /// Scores the same four muscles over the same 2-to-1 range as SecondaryJointsWithinLimit,
        /// so for any pose it yields the same value.
        /// </summary>
        private static float SecondaryJointsWithinLimitAlt(HumanPose pose, ToggleState side)
        {
            return
                Mathf.InverseLerp
                (
                    2f,
                    1f,
                    Max(
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint6, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint10, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint14, side)),
                        DistanceFromRest(pose, MuscleRangeUtility.GetFingerMuscle(JointKind.Joint18, side))
                    )
                );
        }
    }
}
