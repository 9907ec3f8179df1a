/*
 * Draws the path of both feet across every clip on the project timeline as two line renderers.
 * UpdateFeetLines saves the pose animator's state, then places the animator at each clip's offsets
 * and samples the body motion frame by frame. For each frame it turns both foot curves into IK
 * goal positions and collects them. Afterwards the saved state is put back and the collected
 * points replace the renderers' points.
 */
namespace Brilemex
{
    using JetBrains.Annotations;
    using System.Collections.Generic;
    using UnityEngine;

    public sealed class FeetLineRendererVisualization : MonoBehaviour
    {
        [SerializeField] private CurrentProject project;
        [SerializeField] private LineRenderer leftFootLineRenderer;
        [SerializeField] private Transform model;
        [SerializeField] private LineRenderer rightFootLineRenderer;

        /// <summary>
        /// Both lists get one point per sampled frame of every clip, in track and clip order. As a
        /// result, each line runs straight from the end of one clip to the start of the next.
        /// </summary>
        [NotNull] private readonly List<Vector3> leftFootPositions = new List<Vector3>();
        [NotNull] private readonly List<Vector3> rightFootPositions = new List<Vector3>();
        private readonly HumanPoseSnapshot poseSnapshot = new HumanPoseSnapshot();
        private HumanPose pose;

        [Availability]
        public void HideLines()
        {
            if (leftFootLineRenderer != null)
            {
                leftFootLineRenderer.gameObject.SetActive(false);
            }
            if (rightFootLineRenderer != null)
            {
                rightFootLineRenderer.gameObject.SetActive(false);
            }
            if (model != null)
            {
                model.gameObject.SetActive(false);
            }
        }

        [Availability]
        public void ShowLines()
        {
            leftFootLineRenderer.gameObject.SetActive(true);
            rightFootLineRenderer.gameObject.SetActive(true);
            model.gameObject.SetActive(true);
        }

        [Availability]
        public void UpdateFeetLines(Brilemex brilemex)
        {
            if (brilemex == null)
            {
                return;
            }

            // The lists are cleared before the handler check, so an early return there leaves them
            // empty while the renderers keep their old points.
            leftFootPositions.Clear();
            rightFootPositions.Clear();

            if (brilemex.TakeVisualizer.PoseHandler == null
                || brilemex.PoseVisualizer.PoseHandler == null)
            {
                return;
            }

            // The sampling loop drives the animator through every clip frame. Its state is
            // captured here and applied back afterwards, so the visible pose does not stay on the
            // last sampled frame.
            poseSnapshot.Clear();
            poseSnapshot.CaptureFromAnimator(brilemex.PoseVisualizer.Animator);

            var gameObjectHumanPoseHandler = brilemex.PoseVisualizer.PoseHandler;
            gameObjectHumanPoseHandler.GetHumanPose(ref pose);

            foreach (TimelineTrack track in project.Model.Tracks)
            {
                foreach (RuntimeClip clip in track.Clips)
                {
                    HumanMotionClip sampleFrame = clip.Take.AnimationBundle.Body;
                    // With a frame count of 3, steps 0, 1 and 2 are sampled, each at
                    // FramesToSeconds(step).
                    int frameCount = project.Avatar.RoundToFrames(sampleFrame.GetDuration());

                    var unitySampleAnimator = brilemex.PoseVisualizer.Animator;
                    // The clip's offsets stay on the animator only while its frames are sampled.
                    // After the clip they are reset to the origin and identity, not to the
                    // transform's earlier values.
                    unitySampleAnimator.transform.position = clip.PositionOffset;
                    unitySampleAnimator.transform.rotation = Quaternion.Euler(clip.RotationOffset);

                    for (int step = 0; step < frameCount; step++)
                    {
                        var time = project.Avatar.FramesToSeconds(step);

                        sampleFrame.Evaluate(time, ref pose);
                        gameObjectHumanPoseHandler.SetHumanPose(ref pose);

                        var clipLeftFootPose = new Pose(sampleFrame.LeftFoot.EvaluatePosition(time), sampleFrame.LeftFoot.EvaluateRotation(time));
                        var leftFootBottomHeight = new Vector3(unitySampleAnimator.leftFeetBottomHeight, 0, 0);
                        // The foot position is shifted along the foot's own x axis by the
                        // animator's foot bottom height. For a height of 0.1, it moves 0.1 units
                        // along rotation * (1, 0, 0).
                        clipLeftFootPose.position += clipLeftFootPose.rotation * leftFootBottomHeight;
                        var adjustedLeftFootPose = AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.LeftFoot, unitySampleAnimator, pose, clipLeftFootPose);

                        var clipRightFootPose = new Pose(sampleFrame.RightFoot.EvaluatePosition(time), sampleFrame.RightFoot.EvaluateRotation(time));
                        var rightFootBottomHeight = new Vector3(unitySampleAnimator.rightFeetBottomHeight, 0, 0);
                        clipRightFootPose.position += clipRightFootPose.rotation * rightFootBottomHeight;
                        var adjustedRightFootPose = AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.RightFoot, unitySampleAnimator, pose, clipRightFootPose);

                        leftFootPositions.Add(adjustedLeftFootPose.position);
                        rightFootPositions.Add(adjustedRightFootPose.position);
                    }

                    unitySampleAnimator.transform.position = Vector3.zero;
                    unitySampleAnimator.transform.rotation = Quaternion.identity;
                }
            }

            poseSnapshot.ApplyToAnimator(brilemex.PoseVisualizer.Animator);

            // If either list is empty, the renderers keep their previous points.
            if (leftFootPositions.Count == 0)
            {
                return;
            }
            if (rightFootPositions.Count == 0)
            {
                return;
            }

            leftFootLineRenderer.positionCount = leftFootPositions.Count;
            leftFootLineRenderer.SetPositions(leftFootPositions.ToArray());
            rightFootLineRenderer.positionCount = rightFootPositions.Count;
            rightFootLineRenderer.SetPositions(rightFootPositions.ToArray());
        }
    }
}
