/*
 * A pop-up panel that turns the start and end frames of the project's frame range into humanoid
 * animation curves: muscle values, body position and rotation, and IK goal poses for both feet and
 * both hands. It is shown when the humanoid changes. When the button is clicked it runs the mode
 * chosen in the radio group and then hides itself. Standard mode keys only the two end poses. AI
 * mode steps through every frame in between and blends the foot poses linearly. Every pose read
 * depends on the `PlayFrame` call just before it, because the pose is taken from the preview
 * humanoid's pose handler after that frame has been applied.
 */
using System.Collections.Generic;
using Brilemex.Algorithms;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// 二つのポーズを補間する機能を提供するUIパネル
    /// </summary>
    public sealed class InterpolationPopUpPanel : MonoBehaviour, IPanel
    {
        /// <summary>
        /// Holds the bone toggles; their on state is copied into a `RecordingState` after each
        /// interpolation.
        /// </summary>
        [SerializeField]
        private BoneSelectionVisualization boneSelectionVisualization;

        [SerializeField]
        private Button createInterpolation;

        /// <summary>
        /// `FormerlySerializedAs` keeps values saved under the old field name, so existing scenes
        /// still bind this radio group.
        /// </summary>
        [FormerlySerializedAs("interpolationModel")]
        [SerializeField]
        private RadioGroup modelSelection;

        /// <summary>
        /// Set in `CustomAwake`, so that method must run before any button click reaches the
        /// interpolation methods.
        /// </summary>
        private CurrentProject m_CurrentProject;
        /// <summary>
        /// Starts as `Standard`, so a click before any radio change runs standard interpolation.
        /// </summary>
        private InterpolationMode m_Model = InterpolationMode.Standard;
        /// <summary>
        /// Reused as a scratch buffer by the AI path; it is overwritten on every pose read.
        /// </summary>
        private HumanPose m_InterpolatedPose;

        /// <summary>
        /// Entry point called in place of `Awake`; the listener added here is removed in
        /// `OnDestroy`.
        /// </summary>
        public void CustomAwake()
        {
            AppEvents.ResponseHumanoidChanged.AddListener(OnHumanoidChanged);
            // Includes inactive objects, so the project is found even when its GameObject is
            // disabled.
            m_CurrentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            foreach (BoneSelection bone in boneSelectionVisualization.selectedBoneSelections)
            {
                // Turns every listed bone toggle on without raising change events, so the
                // selection starts with all bones.
                bone.selectionToggle.SetIsOnWithoutNotify(true);
            }
        }
        
        private void OnStandardInterpolate()
        {
            // Returns only when both ends are missing; if only one end is set, the code carries on
            // using the fallbacks below.
            if (m_CurrentProject.frameRange.startFrame == null &&
                m_CurrentProject.frameRange.endFrame == null)
            {
                return;
            }

            if (m_CurrentProject.previewHumanoid == null)
            {
                return;
            }

            // A missing start frame becomes 0.
            int start = m_CurrentProject.frameRange.startFrame.GetValueOrDefault();
            // A missing end frame falls back to the current frame.
            int end = m_CurrentProject.frameRange.endFrame != null
                ? m_CurrentProject.frameRange.endFrame.Value
                : m_CurrentProject.frameRange.currentFrame;
            // For example, start 10 and end 40 give 30, the frame span that sets the time of the
            // last key.
            int interpolationCount = end - start;
            
            // One curve per humanoid muscle, indexed like `HumanPose.muscles`.
            var muscleCurves = new AnimationCurve[HumanTrait.MuscleCount];
            for (var i = 0; i < muscleCurves.Length; i++)
            {
                muscleCurves[i] = new AnimationCurve();
            }

            var bodyCurves = new PoseTrack();
            var leftFootCurves = new PoseTrack();
            var rightFootCurves = new PoseTrack();
            var leftHandCurves = new PoseTrack();
            var rightHandCurves = new PoseTrack();
            
            var humanoid = m_CurrentProject.previewHumanoid.poseRecorder.animator;
            var pose = new HumanPose();
            // Restores the saved pose before any frame is played, so sampling does not begin from
            // a modified pose.
            if (m_CurrentProject.activeMotion.hasSavedHumanPose)
            {
                m_CurrentProject.activeMotion.LoadSavedHumanPose();
            }
            
            // Standardの実装ではフレームの移動を行うので、最速の方法ではないように見える。
            m_CurrentProject.activeMotion.PlayFrame(start, false);
            // Reads the pose that `PlayFrame(start)` just applied to the preview humanoid.
            m_CurrentProject.previewHumanoid.poseRecorder.humanPoseHandler.GetHumanPose(ref pose);
            for (var index = 0; index < muscleCurves.Length; index++)
            {
                // Start values are keyed at time 0, so the curves are relative to the start frame
                // and not to the timeline.
                BlendShapeSampler.AddPoseMuscle(muscleCurves[index], 0f, pose.muscles[index]);
            }

            bodyCurves.Add(0f, pose.bodyPosition, pose.bodyRotation);
            // IK goal poses are derived from the sampled pose for each limb.
            leftFootCurves.Add(0f, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.LeftFoot, pose));
            rightFootCurves.Add(0f, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.RightFoot, pose));
            leftHandCurves.Add(0f, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.LeftHand, pose));
            rightHandCurves.Add(0f, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.RightHand, pose));

            m_CurrentProject.activeMotion.PlayFrame(end, false);
            m_CurrentProject.previewHumanoid.poseRecorder.humanPoseHandler.GetHumanPose(ref pose);
            // End time comes from the frame span; with 30 frames it is `ToTime(30)`, giving one
            // linear span between two keys.
            float endTime = m_CurrentProject.activeMotion.recordingTime.ToTime(interpolationCount);
            for (var i = 0; i < muscleCurves.Length; i++)
            {
                BlendShapeSampler.AddPoseMuscle(muscleCurves[i], endTime, pose.muscles[i]);
            }
            
            bodyCurves.Add(endTime, pose.bodyPosition, pose.bodyRotation);
            leftFootCurves.Add(endTime, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.LeftFoot, pose));
            rightFootCurves.Add(endTime, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.RightFoot, pose));
            leftHandCurves.Add(endTime, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.LeftHand, pose));
            rightHandCurves.Add(endTime, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.RightHand, pose));

            _ = new InterpolationResult(muscleCurves, bodyCurves, leftFootCurves, rightFootCurves, leftHandCurves, rightHandCurves);
            // Copies the current toggle state per bone, indexed by the bone's enum value.
            var selectedBones = new RecordingState(false);
            foreach (BoneSelection selection in boneSelectionVisualization.selectedBoneSelections)
            {
                selectedBones.selectedBones[(int)selection.bone] = selection.selectionToggle.isOn;
            }
        }

        /// <summary>
        /// Builds one key per frame from start up to, but not including, end; the legs are re-posed
        /// toward linearly blended foot goals.
        /// </summary>
        private void OnAIInterpolate()
        {
            if (m_CurrentProject.frameRange.startFrame == null &&
                m_CurrentProject.frameRange.endFrame == null)
            {
                return;
            }

            if (m_CurrentProject.previewHumanoid == null)
            {
                return;
            }

            int start = m_CurrentProject.frameRange.startFrame.GetValueOrDefault();
            int end = m_CurrentProject.frameRange.endFrame != null
                ? m_CurrentProject.frameRange.endFrame.Value
                : m_CurrentProject.frameRange.currentFrame;
            int interpolationCount = end - start;
            
            var muscleCurves = new AnimationCurve[HumanTrait.MuscleCount];
            for (var i = 0; i < muscleCurves.Length; i++)
            {
                muscleCurves[i] = new AnimationCurve();
            }

            var bodyCurves = new PoseTrack();
            var leftFootCurves = new PoseTrack();
            var rightFootCurves = new PoseTrack();
            var leftHandCurves = new PoseTrack();
            var rightHandCurves = new PoseTrack();
            
            var humanoid = m_CurrentProject.previewHumanoid.poseRecorder.animator;
            if (m_CurrentProject.activeMotion.hasSavedHumanPose)
            {
                m_CurrentProject.activeMotion.LoadSavedHumanPose();
            }
            
            // If we want fast interpolation, we could ignore preview.
            m_CurrentProject.activeMotion.PlayFrame(start, false);
            // Only needed to refresh the humanoid; the foot poses below come from the animator's
            // bone transforms after this frame.
            m_CurrentProject.previewHumanoid.poseRecorder.humanPoseHandler.GetHumanPose(ref m_InterpolatedPose);

            // World-space foot poses at the start frame, taken from the bone transforms.
            Pose startLeftFootPose = new Pose(humanoid.GetBoneTransform(HumanBodyBones.LeftFoot).position,
                humanoid.GetBoneTransform(HumanBodyBones.LeftFoot).rotation);
            Pose startRightFootPose = new Pose(humanoid.GetBoneTransform(HumanBodyBones.RightFoot).position,
                humanoid.GetBoneTransform(HumanBodyBones.RightFoot).rotation);
            
            // Plays the end frame only to capture the end foot poses; the loop then plays earlier
            // frames again.
            m_CurrentProject.activeMotion.PlayFrame(end, false);
            m_CurrentProject.previewHumanoid.poseRecorder.humanPoseHandler.GetHumanPose(ref m_InterpolatedPose);

            Pose endLeftFootPose = new Pose(humanoid.GetBoneTransform(HumanBodyBones.LeftFoot).position,
                humanoid.GetBoneTransform(HumanBodyBones.LeftFoot).rotation);
            Pose endRightFootPose = new Pose(humanoid.GetBoneTransform(HumanBodyBones.RightFoot).position,
                humanoid.GetBoneTransform(HumanBodyBones.RightFoot).rotation);
            
            // With a span of 30, `i` runs from 0 to 29, so the last key is at `ToTime(29)`. A span
            // of 0 or less adds no keys.
            for (int i = 0; i < interpolationCount; i ++)
            {
                // Each in-between frame is played first, so the upper body keeps the recorded
                // motion and only the legs are changed.
                m_CurrentProject.activeMotion.PlayFrame(start + i, false);
                // The blend factor is i/span; for example, i 15 of 30 gives 0.5, halfway between
                // the start and end foot poses.
                Pose stepLeftFootPose = new Pose(
                    Vector3.Lerp(startLeftFootPose.position, endLeftFootPose.position,
                        (float)i / interpolationCount),
                    Quaternion.Slerp(startLeftFootPose.rotation, endLeftFootPose.rotation,
                        (float)i / interpolationCount));
                Pose stepRightFootPose = new Pose(
                    Vector3.Lerp(startRightFootPose.position, endRightFootPose.position,
                        (float)i / interpolationCount),
                    Quaternion.Slerp(startRightFootPose.rotation, endRightFootPose.rotation,
                        (float)i / interpolationCount));
                
                // Passes the blended foot poses with both weights at 1, then reads back the
                // adjusted pose.
                m_CurrentProject.previewHumanoid.poseRecorder.InterpolateLegPose(stepLeftFootPose, stepRightFootPose, 1f, 1f);
                m_CurrentProject.previewHumanoid.poseRecorder.humanPoseHandler.GetHumanPose(ref m_InterpolatedPose);
                // Time is measured from the start frame, so frame `start + i` is keyed at
                // `ToTime(i)`.
                float time = m_CurrentProject.activeMotion.recordingTime.ToTime(i);

                for (var index = 0; index < muscleCurves.Length; index++)
                {
                    BlendShapeSampler.AddPoseMuscle(muscleCurves[index], time, m_InterpolatedPose.muscles[index]);
                }
            
                bodyCurves.Add(time, m_InterpolatedPose.bodyPosition, m_InterpolatedPose.bodyRotation);
                leftFootCurves.Add(time, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.LeftFoot, m_InterpolatedPose));
                rightFootCurves.Add(time, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.RightFoot, m_InterpolatedPose));
                leftHandCurves.Add(time, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.LeftHand, m_InterpolatedPose));
                rightHandCurves.Add(time, IkGoalSampler.GetGoalPose(humanoid, AvatarIKGoal.RightHand, m_InterpolatedPose));
            }

            _ = new InterpolationResult(muscleCurves, bodyCurves, leftFootCurves, rightFootCurves, leftHandCurves, rightHandCurves);
            var selectedBones = new RecordingState(false);
            foreach (BoneSelection selection in boneSelectionVisualization.selectedBoneSelections)
            {
                selectedBones.selectedBones[(int)selection.bone] = selection.selectionToggle.isOn;
            }
        }
        
        /// <summary>
        /// The values match the two radio toggles handled in `ModelOnActiveToggleChanged`.
        /// </summary>
        private enum InterpolationMode
        {
            Standard = 0,
            AI = 1,
        }

        /// <summary>
        /// Removes the listener added in `CustomAwake`.
        /// </summary>
        private void OnDestroy()
        {
            AppEvents.ResponseHumanoidChanged.RemoveListener(OnHumanoidChanged);
        }

        /// <summary>
        /// Undoes the subscriptions made in `OnEnable`, so hiding the panel stops it from reacting
        /// to clicks and radio changes.
        /// </summary>
        private void OnDisable()
        {
            modelSelection.ActiveToggleChanged -= ModelOnActiveToggleChanged;
            createInterpolation.onClick.RemoveListener(OnCreateInterpolationButtonClicked);
        }

        private void OnEnable()
        {
            modelSelection.ActiveToggleChanged += ModelOnActiveToggleChanged;
            createInterpolation.onClick.AddListener(OnCreateInterpolationButtonClicked);
        }

        /// <summary>
        /// Runs the chosen mode, then hides the panel; if an exception is thrown, the panel stays
        /// visible.
        /// </summary>
        private void OnCreateInterpolationButtonClicked()
        {
            switch (m_Model)
            {
                case InterpolationMode.Standard:
                    OnStandardInterpolate();
                    break;
                case InterpolationMode.AI:
                    OnAIInterpolate();
                    break;
                default:
                    throw new SessionDisposedException();
            }
            
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Maps the toggle's GameObject name to a mode; any other name throws.
        /// </summary>
        private void ModelOnActiveToggleChanged(Toggle selected)
        {
            switch (selected.name)
            {
                case "StandardInterpolate":
                    m_Model = InterpolationMode.Standard;
                    break;
                case "AIInterpolate":
                    m_Model = InterpolationMode.AI;
                    break;
                default:
                    throw new SessionDisposedException();
            }
        }

        /// <summary>
        /// Shows the panel whenever the humanoid changes, which also triggers `OnEnable` and its
        /// subscriptions.
        /// </summary>
        private void OnHumanoidChanged()
        {
            gameObject.SetActive(true);
        }
    }
}
