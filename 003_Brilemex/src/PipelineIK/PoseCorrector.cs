/*
 * Turns the distance between the avatar's current arm muscles and a fixed reference pose into a
 * left and a right shoulder weight. CorrectPose reads the pose and gets both weights from
 * ShoulderWeight, which takes the weakest of six alignment scores. Each score is the largest
 * MuscleDeviation of four muscles, mapped through an inverted Mathf.InverseLerp. CorrectPose then
 * resets the avatar to ReferencePose and passes the two weights to the PoseWriter before applying
 * them. ReferencePose is public, static and writable, so its muscle values are shared by every
 * call and every score.
 */
using UnityEngine;

namespace Brilemex.PipelineIK {
    public static class PoseCorrector {
        /// <summary>
        /// MuscleDeviation looks up these muscle values by (int)Muscle index, so the array must
        /// reach every index MuscleMap.GetMuscle returns. Editing an entry shifts every deviation
        /// measured for that muscle and the pose the avatar is reset to.
        /// </summary>
        public static HumanPose ReferencePose = new HumanPose {
            bodyPosition = new Vector3(
                x: 3.376079565332643E-05f,
                y: 0.6890785694122314f,
                z: -1.1979870783789875E-06f
            ),
            bodyRotation = new Quaternion(
                x: 0.1408427953720093f,
                y: -8.940696716308594E-08f,
                z: 0.04622547328472137f,
                w: 0.9889522790908813f
            ),
            muscles = new float[] {
                -0.1547012f,
                -0.04690374806523323f,
                -0.05073982095718384f,
                0.2308304011821747f,
                -0.01091119926422834f,
                -0.1558347940444946f,
                0.4284646213054657f,
                -0.1455943882465363f,
                -0.4053601920604706f,
                0.200379596650619f,
                0.1113392114639282f,
                0.1653987914323807f,
                0.43175047636032f,
                -0.03611025959253311f,
                0.2209220975637436f,
                0f,
                0f,
                0f,
                0f,
                0f,
                0f,
                -0.04765529930591583f,
                0.2585018873214722f,
                0.1185809075832367f,
                0.6914858818054199f,
                -0.02330960892140865f,
                -0.1056143045425415f,
                -0.260631650686264f,
                -0.002062033768743277f,
                0.02441190928220749f,
                0.05312045291066170f,
                -0.03499249368906021f,
                0.8206860423088074f,
                0.1730874925851822f,
                0.01243349071592093f,
                -0.3133407831192017f,
                -0.003832215676084161f,
                -0.9010056257247925f,
                -0.51495492458343506f,
                -0.56322807818603516f,
                0.48100709915161133f,
                0.21292936801910400f,
                0.6693415641784668f,
                -0.26701542925834656f,
                0.4430736005306244f,
                0.43512701988220215f,
                0.8034632205963135f,
                0.07271867990493774f,
                0.5963305830955505f,
                0.17526349425315857f,
                1.1013169288635255f,
                -0.10203979909420013f,
                0.6722747683525085f,
                0.1271926909685135f,
                -0.42624652385711670f,
                -1.451815962791443f,
                -0.7119880318641663f,
                -0.02086718007922173f,
                -1.486666917800903f,
                -1.140602469444275f,
                -0.5162760019302368f,
                -0.9083952903747559f,
                -0.7541578412055969f,
                -1.1026359796524050f,
                -0.6333969831466675f,
                -0.9058176875114441f,
                -0.2047806978225708f,
                -1.1814110279083250f,
                -0.3356297910213470f,
                -0.8924509286880493f,
                -0.3108664155006409f,
                -1.3467949628829960f,
                -0.4913251101970673f,
                -1.0569059848785400f,
                -0.7265365123748779f,
                -1.3381339311599730f,
                -0.7257465124130249f,
                -0.034000278264284130f,
                -1.8152689933776860f,
                -1.1433339118957520f,
                -0.4335185289382935f,
                -0.8179858326911926f,
                -0.6611199378967285f,
                -1.0925379991531370f,
                -0.4210601151f,
                -0.9359288811f,
                -0.2045689076185226f,
                -1.173031926155090f,
                -0.5777153968811035f,
                -0.9540353417396545f,
                -0.3105989098548889f,
                -1.341523051261902f,
                -0.5682005286216736f,
                -1.141311764717102f,
                -0.5288522839546204f
            }
        };

        /// <summary>
        /// The weights are computed from the freshly read pose before SetHumanPose replaces the
        /// avatar's pose with the reference, and Capture is called before that replacement.
        /// </summary>
        public static void CorrectPose(
            Animator animator,
            HumanPoseHandler poseHandler,
            ref HumanPose pose,
            PoseWriter writer
        ) {
            // Fills the caller's pose from the avatar; both weights below are computed from these
            // values, not from what the caller passed in.
            poseHandler.GetHumanPose(ref pose);

            // Compute shoulder weights from the current pose
            float leftShoulderWeight = ShoulderWeight(
                pose, Side.Left
            );
            float rightShoulderWeight = ShoulderWeight(
                pose, Side.Right
            );

            writer.Capture(animator);
            poseHandler.SetHumanPose(
                ref ReferencePose
            );

            writer.SetParameter(animator,
              AnimatorParameter.LeftShoulderWeight,
              leftShoulderWeight);

            writer.SetParameter(animator,
              AnimatorParameter.RightShoulderWeight,
              rightShoulderWeight);
            // Apply runs only after both shoulder parameters have been set.
            writer.Apply(animator);


        }

        /*****
         * Measures how close the shoulder muscles of the given side are to the reference pose.
         * Returns 1 when the largest deviation is at most 0.2 and 0 when it reaches 2.
         *****/
        private static float ShoulderAlignment(HumanPose pose, Side bone) {
            // Worked example: a largest deviation of 1.1 gives (1.1 - 2) / (0.2 - 2) = 0.5.
            // InverseLerp clamps, so any deviation below 0.2 still gives 1.
            return Mathf.InverseLerp(
                2f, // inMax
                0.2f, // inMin
                Max4(
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderDownUp, bone)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderFrontBack, bone)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmDownUp, bone)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmFrontBack, bone)))
            );
        }

        // Absolute difference between a muscle of the pose and the same muscle of the reference pose.
        private static float MuscleDeviation(HumanPose pose, Muscle muscle) {
            // Both arrays are indexed by the same muscle number, so the index must be in range for
            // the avatar's pose and for ReferencePose.
            float currentCoefficient = pose.muscles[(int)muscle];
            float referenceCoefficient = ReferencePose.muscles[(int)muscle];
            return Mathf.Abs(currentCoefficient - referenceCoefficient);
        }

        /*****
         * Weight in [0, 1] for a shoulder bone.
         *
         * The smallest of the neck, head, shoulder, upper arm, lower arm and hand alignments is taken.
         * At or below the alignment threshold the weight is 0; above it the weight rises towards
         * the default weight as the alignment approaches 1.
         *****/
        private static float ShoulderWeight(HumanPose pose, Side boneLandmark) {
            // Both values are read from the registry on every call, so a change to them applies
            // from the next call on.
            float poseAlignmentThreshold = ModelRegistry.ShoulderAlignmentThreshold.Value;
            float defaultWeight = ModelRegistry.ShoulderDefaultWeight.Value;
            
            // Compute per-bone alignment from muscles
            float neckError = NeckAlignment(pose, boneLandmark);
            float headError = HeadAlignment(pose, boneLandmark);
            float shoulderError = ShoulderAlignment(pose, boneLandmark);
            float upperArmError = UpperArmAlignment(pose, boneLandmark);
            float lowerArmError = LowerArmAlignment(pose, boneLandmark);
            float handError = HandAlignment(pose, boneLandmark);
            // Head and Shoulder, Hand and LowerArm read the same four muscles, with Head's 2-to-0
            // range the strictest. UpperArm reads Neck's muscles with a looser range. So the
            // minimum always equals NeckAlignment or HeadAlignment. The clamp leaves it unchanged
            // because every input is already in [0, 1].
            float meaningfullError = Mathf.Clamp01(Min6(neckError, headError, shoulderError, upperArmError, lowerArmError, handError));

            // The comparison is strict: an alignment equal to the threshold gives 0. A threshold
            // of 1 or more makes every weight 0, because the alignment never exceeds 1.
            if (meaningfullError > poseAlignmentThreshold) {
              // Example with threshold 0.5 and default weight 0.8: an alignment of 0.75 gives an
              // InverseLerp of 0.5 and a weight of 0.4, and an alignment of 1 gives the full 0.8.
              // The outer clamp caps the result at 1 when the default weight is larger than 1.
              return Mathf.Clamp01(
                        Mathf.Lerp(
                          0f,
                          defaultWeight,
                          Mathf.InverseLerp(poseAlignmentThreshold, 1f, meaningfullError)));
            } else {
              return 0f;
            }
        }
        
        
        /// <summary>
        /// Reads the same four shoulder and arm muscles as ShoulderAlignment but with a lower bound
        /// of 0. Only an exact match scores 1, and a largest deviation of 1 scores 0.5.
        /// </summary>
        private static float HeadAlignment(HumanPose pose, Side side) {
            return Mathf.InverseLerp(
                2f, // inMax
                0.0f, // inMin
                Max4(
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderDownUp, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderFrontBack, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmDownUp, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmFrontBack, side)))
            );
        }

        // Returns the largest of four values.
        private static float Max4(
                float v1,
                float v2,
                float v3,
                float v4
        ) {
            float maxValue = v1;
            if (v2 > maxValue) {
                maxValue = v2;
            }
            if (v3 > maxValue) {
                maxValue = v3;
            }
            if (v4 > maxValue) {
                maxValue = v4;
            }
            return maxValue;
        }

        // Returns the smallest of six values.
        private static float Min6(
                float v1,
                float v2,
                float v3,
                float v4,
                float v5,
                float v6
        ) {
            float minValue = v1;
            if (v2 < minValue) {
                minValue = v2;
            }
            if (v3 < minValue) {
                minValue = v3;
            }
            if (v4 < minValue) {
                minValue = v4;
            }
            if (v5 < minValue) {
                minValue = v5;
            }
            if (v6 < minValue) {
                minValue = v6;
            }
            return minValue;
        }

        // The further the muscles deviate from the reference pose, the lower the alignment.
        private static float NeckAlignment(HumanPose pose, Side neckLandmark) {
            // Reads the arm twist, forearm stretch, forearm twist and hand down-up muscles of the
            // given side. A largest deviation of 0.5 gives (0.5 - 2) / (0 - 2) = 0.75.
            return Mathf.InverseLerp(
                2f, // inMax
                0f, // inMin
                Max4(
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmTwistInOut, neckLandmark)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ForearmStretch, neckLandmark)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ForearmTwistInOut, neckLandmark)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.HandDownUp, neckLandmark))
                )
            );
        }
        
        /// <summary>
        /// With bounds 2 and 1, any deviation up to 1 scores a full 1 and a deviation of 1.5 scores
        /// 0.5. This score only starts to drop once a muscle is more than 1 away from the
        /// reference.
        /// </summary>
        private static float HandAlignment(HumanPose pose, Side side) {
            return Mathf.InverseLerp(
                2f, // inMax
                1.0f, // inMin
                Max4(
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderDownUp, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderFrontBack, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmDownUp, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmFrontBack, side)))
            );
        }
        
        /// <summary>
        /// Uses the same muscles and bounds as HandAlignment, so for a given pose and side both
        /// return the same value.
        /// </summary>
        private static float LowerArmAlignment(HumanPose pose, Side side) {
            return Mathf.InverseLerp(
                2f, // inMax
                1.0f, // inMin
                Max4(
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderDownUp, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ShoulderFrontBack, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmDownUp, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmFrontBack, side)))
            );
        }
        
        /// <summary>
        /// Reads NeckAlignment's four muscles with the looser 2-to-1 range, so for the same pose it
        /// never scores below NeckAlignment.
        /// </summary>
        private static float UpperArmAlignment(HumanPose pose, Side side) {
            return Mathf.InverseLerp(
                2f, // inMax
                1.0f, // inMin
                Max4(
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ArmTwistInOut, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ForearmStretch, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.ForearmTwistInOut, side)),
                    MuscleDeviation(pose, MuscleMap.GetMuscle(BodySegment.HandDownUp, side)))
            );
        }
        
    }
}
