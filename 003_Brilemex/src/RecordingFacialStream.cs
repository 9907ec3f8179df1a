/*
 * Records a live facial-capture stream into a new take while also posing the selected character's
 * face and eyes as frames arrive. OnEnable subscribes to the server's frame event, but frames only
 * count between StartRecording and StopRecording, which share the started flag and the curve and
 * track fields. StopRecording wraps the collected curves and tracks into an animation set and
 * appends a numbered take to the project.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brilemex
{
    public sealed class RecordingFacialStream : MonoBehaviour
    {
        [SerializeField] private CurrentProject project;
        [SerializeField] private FacialStreamingServer streamingServer;

        private Dictionary<Serialization.FaceBlendShape, AnimationCurve> curves =
            new Dictionary<Serialization.FaceBlendShape, AnimationCurve>();

        private PoseTrack headPoseTrack;
        private PoseTrack cameraPoseTrack;
        private RotationTrack leftEyeTrack;
        private RotationTrack rightEyeTrack;

        private bool started;
        private float startTime;

        public LocalizedName Sink { get; set; }

        public void StartRecording(bool ignored = false)
        {
            // Repeated starts are ignored, so the start time and collected keys are not reset
            // mid-take.
            if (started) return;

            startTime = Time.realtimeSinceStartup;
            // A fresh dictionary and fresh tracks are made on each start, so a take already added
            // keeps the objects it was built from.
            curves = new Dictionary<Serialization.FaceBlendShape, AnimationCurve>();
            // Assumes blend shape enum values 0 to 51 cover the face.
            for (int i = 0; i < 52; i++)
            {
                curves[(Serialization.FaceBlendShape)i] = new AnimationCurve();
            }

            headPoseTrack = new PoseTrack();
            cameraPoseTrack = new PoseTrack();
            leftEyeTrack = new RotationTrack();
            rightEyeTrack = new RotationTrack();
            started = true;
        }

        public void StopRecording()
        {
            if (!started) return;

            started = false;

            var animationSet = new AnimationSet(project.Avatar, null, null, null, null, null, null, null)
            {
                Face = new FacePose(curves, headPoseTrack, cameraPoseTrack, leftEyeTrack, rightEyeTrack)
            };
            // With 3 takes already present, the new one is named Facial Animation 4.
            var take = new PlayableTake(project.ProjectData.SelectedBrilemex, $"Facial Animation {project.ProjectData.Takes.Count + 1}", animationSet, null, true);

            project.ProjectData.Takes.Add(take);
        }

        private void OnDisable()
        {
            streamingServer.FrameReceived.RemoveListener(OnFrameUpdate);
        }

        private void OnEnable()
        {
            // Frames that arrive while not recording return early in OnFrameUpdate.
            streamingServer.FrameReceived.AddListener(OnFrameUpdate);
        }

        private void OnFrameUpdate(FacialStreamingServer.FacialFrame frame)
        {
            if (!started)
            {
                return;
            }

            var brilemex = project.ProjectData.SelectedBrilemex;

            // With no selected character the frame is dropped, so its keys are missing from the
            // recording as well as from the preview.
            if (brilemex is null)
            {
                return;
            }

            // Frames are stamped with Time.realtimeSinceStartup against a start taken from the same
            // clock, so key times follow frame arrival.
            var timeSinceStartOfRecording = Time.realtimeSinceStartup - startTime;

            var leftEyeTransform = brilemex.PoseVisualizer.Animator.GetBoneTransform(HumanBodyBones.LeftEye);
            var rightEyeTransform = brilemex.PoseVisualizer.Animator.GetBoneTransform(HumanBodyBones.RightEye);
            if (leftEyeTransform != null)
            {
                // The preview negates y and z and then inverts the quaternion, while the eye track
                // below stores the raw frame value.
                var rotation = Quaternion.Inverse(new Quaternion(frame.LeftEye.x, -frame.LeftEye.y, -frame.LeftEye.z, frame.LeftEye.w));
                leftEyeTransform.localRotation = rotation;
            }

            if (rightEyeTransform != null)
            {
                var rotation = Quaternion.Inverse(new Quaternion(frame.RightEye.x, -frame.RightEye.y, -frame.RightEye.z, frame.RightEye.w));
                rightEyeTransform.localRotation = rotation;
            }

            // Each frame must carry at least 52 weights, and each value both poses the rig at full
            // blend and keys its curve.
            for (int i = 0; i < 52; i++)
            {
                brilemex.PoseVisualizer.FaceRig.SetShapeWeight((Serialization.FaceBlendShape)i, frame.BlendShapes[i], 1f);
                CurveKeyUtility.AddKey(curves[(Serialization.FaceBlendShape)i], timeSinceStartOfRecording, frame.BlendShapes[i]);
            }

            headPoseTrack.AddPose(timeSinceStartOfRecording, frame.HeadPose);
            cameraPoseTrack.AddPose(timeSinceStartOfRecording, frame.CameraPose);

            leftEyeTrack.AddRotation(timeSinceStartOfRecording, frame.LeftEye);
            rightEyeTrack.AddRotation(timeSinceStartOfRecording, frame.RightEye);
        }
    }
}
