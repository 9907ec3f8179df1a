/*
 * Builds two skeletons from one tracked pose: one from the 2D image points with z set to zero, and
 * one from the world points mapped through the inverse of the camera-to-world extrinsics and then
 * NegationHelper.InvertVector. Both go through Create, which maps tracker landmark indices onto
 * skeleton slots and derives pelvis, spine and neck slots by averaging and interpolating
 * left/right pairs.
 */
using System;
using UnityEngine;

namespace Brilemex {
    public static class CurveBuilder {
        /// <summary>
        /// Indices into the pose's ImagePoints and WorldPoints arrays.
        /// </summary>
        const int nose = 0;
        const int left_eye = 2;
        const int right_eye = 5;
        const int left_ear = 7;
        const int right_ear = 8;
        const int mouth_left = 9;
        const int mouth_right = 10;
        const int left_shoulder = 11;
        const int right_shoulder = 12;
        const int left_elbow = 13;
        const int right_elbow = 14;
        const int left_wrist = 15;
        const int right_wrist = 16;
        const int left_pinky = 17;
        const int right_pinky = 18;
        const int left_index = 19;
        const int right_index = 20;
        const int left_thumb = 21;
        const int right_thumb = 22;
        const int left_hip = 23;
        const int right_hip = 24;
        const int left_knee = 25;
        const int right_knee = 26;
        const int left_ankle = 27;
        const int right_ankle = 28;
        const int left_heel = 29;
        const int right_heel = 30;
        const int left_foot_index = 31;
        const int right_foot_index = 32;
        /// <summary>
        /// Item1 holds the image-space skeleton and Item2 the one built from world points.
        /// </summary>
        public static (Skeleton, Skeleton) BuildOutlines(PoseTracker.Pose2 person, CameraExtrinsics camera_to_world) {

            var pin = Create(i => new Vector3(person.ImagePoints[i].x, person.ImagePoints[i].y, 0f));
            // The inverse is computed once here, so the many f calls inside Create reuse it rather
            // than inverting per point.
            var matrix2 = ((Matrix4x4)camera_to_world).inverse;
            var pin2 = Create(i => NegationHelper.InvertVector(matrix2.MultiplyPoint3x4(person.WorldPoints[i])));

            return (pin, pin2);
        }
        /// <summary>
        /// f maps a tracker index to a position and is called again for each use of an index; each
        /// slot from 0 through 41 is assigned exactly once.
        /// </summary>
        static Skeleton Create(Func<int, Vector3> f) {
            var ret = default(Skeleton);
            var mid_hip = Average(f(left_hip), f(right_hip));
            var mid_shoulder = Average(f(left_shoulder), f(right_shoulder));
            var mid_ear = Average(f(left_ear), f(right_ear));

            Set(ref ret, 0, mid_hip);
            // Spine slots lie on the hip-to-shoulder segment: with mid hip at y=0 and mid shoulder
            // at y=1, slots 3, 6 and 9 land at y=0.26, 0.48 and 0.86.
            Set(ref ret, 3, Vector3.Lerp(mid_hip, mid_shoulder, 0.26f));
            Set(ref ret, 6, Vector3.Lerp(mid_hip, mid_shoulder, 0.48f));
            Set(ref ret, 9, Vector3.Lerp(mid_hip, mid_shoulder, 0.86f));
            // Neck and head slots continue from the shoulder midpoint toward the ear midpoint.
            Set(ref ret, 12, Vector3.Lerp(mid_shoulder, mid_ear, 0.12f));
            Set(ref ret, 15, Vector3.Lerp(mid_shoulder, mid_ear, 0.63f));
            Set(ref ret, 22, Average(f(mouth_left), f(mouth_right)));

            // Each pelvis slot sits 75% of the way from the hip midpoint to that side's hip.
            Set(ref ret, 1, Vector3.Lerp(mid_hip, f(left_hip), 0.75f));
            Set(ref ret, 2, Vector3.Lerp(mid_hip, f(right_hip), 0.75f));
            Set(ref ret, 13, Vector3.Lerp(mid_shoulder, f(left_shoulder), 0.16f));
            Set(ref ret, 14, Vector3.Lerp(mid_shoulder, f(right_shoulder), 0.16f));

            Set(ref ret, 16, f(left_shoulder));
            Set(ref ret, 17, f(right_shoulder));
            Set(ref ret, 18, f(left_elbow));
            Set(ref ret, 19, f(right_elbow));
            Set(ref ret, 20, f(left_wrist));
            Set(ref ret, 21, f(right_wrist));

            Set(ref ret, 4, f(left_knee));
            Set(ref ret, 5, f(right_knee));
            Set(ref ret, 7, f(left_ankle));
            Set(ref ret, 8, f(right_ankle));
            Set(ref ret, 34, f(left_heel));
            Set(ref ret, 37, f(right_heel));

            Set(ref ret, 27, f(nose));
            // Left eye and ear go to slots 29 and 31, right ones to 28 and 30.
            Set(ref ret, 29, f(left_eye));
            Set(ref ret, 28, f(right_eye));
            Set(ref ret, 23, f(left_eye));
            Set(ref ret, 24, f(right_eye));
            Set(ref ret, 31, f(left_ear));
            Set(ref ret, 30, f(right_ear));

            // Three slots share the left foot index point.
            foreach (int i in new int[] { 10, 32, 33 }) {
                Set(ref ret, i, f(left_foot_index));
            }
            foreach (int i in new int[] { 11, 35, 36 }) {
                Set(ref ret, i, f(right_foot_index));
            }

            Set(ref ret, 38, f(left_thumb));
            Set(ref ret, 40, f(right_thumb));
            // Slots 25 and 26 take the midpoint of the index and pinky points of each hand.
            Set(ref ret, 25, Average(f(left_index), f(left_pinky)));
            Set(ref ret, 26, Average(f(right_index), f(right_pinky)));
            Set(ref ret, 39, f(left_index));
            Set(ref ret, 41, f(right_index));

            return ret;
        }
        static Vector3 Average(Vector3 a, Vector3 b) => (a+b)*0.5f;
        static void Set(ref Skeleton skeleton, int index, Vector3 p) {
            // Visibility is always 1, whatever the tracker reported.
            skeleton[index] = new Landmark() { Position = p, Visibility = 1f };
        }
    }
}
