/*
 * Turns an array of pose frames into a humanoid clip by posing a temporary BrilemexRig frame by
 * frame and writing its human pose into the output clip. Joint rotations arrive as axis-angle
 * vectors and positions as meters, both converted from MayaY to Unity coordinates, with the root
 * also turned half a circle. Bone rotations can pass through a per-bone one-euro filter. The whole
 * body is lowered by the lower foot height measured on the first frame, so that foot starts at
 * height zero.
 */
using System.Linq;
using UnityEngine;

namespace Brilemex {
    /// <summary>
    /// Bakes sampled poses into a humanoid animation clip.
    /// </summary>
    public static class MotionBaker {
        /// <summary>
        /// Bone indices run 0 to 57; index 0 is the root driven by the hips data.
        /// </summary>
        private const int BoneCount = 58;

        /// <summary>
        /// Samples the animation from the poses.
        /// </summary>
        /// <param name="frameRate">The animation's frame rate.</param>
        /// <param name="fromUs">The number of microseconds at the start of the animation to ignore.</param>
        /// <param name="frames">The sampled poses.</param>
        /// <param name="output">Where to write the animation.</param>
        /// <param name="progress">Reports progress as a fraction where 0 means 0% and 1 means 100%.</param>
        /// <param name="cancellationToken">Use this to cancel animation export.</param>
        public static System.Collections.IEnumerator BakeAnimation(Timebase frameRate, long fromUs, PoseFrame[] frames, HumanMotionClip output, System.IProgress<float> progress = null, System.Threading.CancellationToken cancellationToken = default) {
            // With no frames nothing is written to the output.
            if (frames.Length == 0) {
                yield break;
            }
            using var puppet = new BrilemexRig(RestPoseData.Skeleton, false);
            var animationRoot = puppet.Bones[0].transform;
            HumanPose pose = default;
            // One filter per bone so each keeps its own history; slot 0 goes unused because Pose
            // starts at bone 1.
            OneEuroFilterRotation[] filters = Enumerable.Range(0, BoneCount).Select(_ => new OneEuroFilterRotation((float)Settings.AnchorFilterMinCutoff, (float)Settings.AnchorFilterBeta, 1f)).ToArray();
            // Offset in seconds, e.g. 2500000 microseconds gives 2.5.
            decimal from = fromUs / 1000000m;
            // The first frame is posed unfiltered only to measure where the feet rest.
            Pose(puppet, frames[0], 0f, null);
            float toMove = AvatarIKPoseUtility.GetBonePose(puppet.RigAnimator, HumanBodyBones.LeftFoot).position.y;
            float toMove2 = AvatarIKPoseUtility.GetBonePose(puppet.RigAnimator, HumanBodyBones.RightFoot).position.y;
            // Takes the lower foot, e.g. left 0.08 and right 0.05 give a downward shift of 0.05.
            var moveAmmount = new Vector3(0f, Mathf.Min(toMove, toMove2), 0f);
            for (int i = 0; i < frames.Length; ++i) {
                float time = frameRate.FramesToSeconds(i);
                Pose(puppet, frames[i], time, (bool)Settings.EnableAnchorFilter ? filters : null);
                // Pose sets the root position anew each frame, so the shift applies once per frame
                // instead of accumulating.
                animationRoot.position -= moveAmmount;
                puppet.HumanPoser.GetHumanPose(ref pose);
                // Adding in decimal before the cast keeps the offset sum exact until it becomes a
                // float.
                output.ApplyToAnimator((float)(from + (decimal)time), puppet.RigAnimator, pose);
                // Reports i divided by the frame count, so the last report is (n-1)/n, just below
                // 1.
                progress?.Report((float)i / (float)frames.Length);
                // Cancellation throws only after the current frame has been written.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        private static void Pose(BrilemexRig data, PoseFrame frame, float time, OneEuroFilterRotation[] oneEuroFilters) {
            var animationRoot = data.Bones[0].transform;
            animationRoot.position = GetPosition(frame.HipsPosition);
            animationRoot.rotation = GetRotation(frame.HipsRotation, true);
            for (int humanBodyBone = 1; humanBodyBone < BoneCount; ++humanBodyBone) {
                // With finger tracking off, finger bones are held at identity instead of the
                // tracked rotation.
                Quaternion humanLocal = !(bool)Settings.FingerTracking && IsFingerBone(humanBodyBone) ? Quaternion.identity : GetRotation(frame.JointRotations[humanBodyBone], false);
                if (oneEuroFilters != null) {
                    humanLocal = oneEuroFilters[humanBodyBone].Filter(time, humanLocal);
                }
                data.Bones[humanBodyBone].transform.localRotation = humanLocal;
            }
        }

        private static bool IsFingerBone(int humanBodyBone) {
            // Indices 23 through 54 inclusive count as finger bones.
            return humanBodyBone >= 23 && humanBodyBone <= 54;
        }

        private static Vector3 GetPosition(Vector3 v) {
            var position = new PositionVector(v, Serialization.PositionUnit.Meter, Serialization.CoordinateSystem.MayaY);
            position = position.ChangeCoordinateSystem(Serialization.CoordinateSystem.Unity);
            return Change * position.ToVector3();
        }

        // Turns the view half a circle about the vertical axis.
        private static readonly Quaternion Change = Quaternion.Euler(0f, 180f, 0f);

        // The vector's magnitude is the angle in radians.
        private static Quaternion GetRotation(Vector3 v, bool changeView) {
            // Despite the name this holds degrees; below 1E-6 the rotation is identity, which
            // avoids normalizing a near-zero vector.
            float radius = v.magnitude * Mathf.Rad2Deg;
            Quaternion rotation = radius < 1E-6f ? Quaternion.identity : Quaternion.AngleAxis(radius, v.normalized);
            // The angle-axis result is read as a Unity rotation and re-expressed in the MayaY
            // coordinate system.
            Rotation converted = Rotation.FromQuaternion(rotation, Serialization.RotationOrder.XYZ, Serialization.RotationUnit.Degrees, Serialization.CoordinateSystem.Unity);
            converted = converted.ChangeCoordinateSystem(Serialization.CoordinateSystem.MayaY);
            rotation = converted.ToQuaternion();
            // Only the root rotation gets the half turn; bone-local rotations stay as converted.
            return changeView ? Change * rotation : rotation;
        }
    }
}
