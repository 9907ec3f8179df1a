/*
 * Sets up and tears down the project component, and brings imported animation and video data into
 * the project. Awake builds the flat UI panel, two hidden foot-lock marker discs and the service
 * objects, wires UI and connection events, then resets the project. OnDestroy removes the
 * temporary modules folder and then disposes those services and every registered reaction.
 * ExtractAnimationClip samples an imported animation frame by frame into muscle curves and IK goal
 * tracks to build a playable take. SwitchProject clears items and undo history, disposes the old
 * project data and adopts the new project and path.
 */
using Brilemex.AnimationIO;
using static Brilemex.CameraCalibration;
using Brilemex.Panels;
using Brilemex.Serialization;
using SimpleFileBrowser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using TriLibCore;
using TriLibCore.General;
using TriLibCore.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        private void Awake()
        {
            // Both this line and the next look up a scene object named FlatUI; the panel is
            // attached under it at index 0 and then stretched to fill it.
            PanelService = PanelLayouts.BuildFlatUiPanels();
            FlatUiPanel = PanelService.Attach(GameObject.Find("FlatUI").transform, 0);
            LayoutUtility2.StretchToParent(FlatUiPanel.Root, GameObject.Find("FlatUI").transform);

            // Create ground contact marker pool (2 flat cylinder markers for ground-lock feet)
            FootLockCircles = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                FootLockCircles[i] = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
                FootLockCircles[i].GetComponent<MeshRenderer>().material = Resources.Load<Material>("boneMaterial");
                FootLockCircles[i].name = (i == 0 ? "LeftFootLockCircle" : "RightFootLockCircle");
                // Unity's cylinder primitive is 1 unit wide and 2 units tall, so this scale gives
                // a 1-unit disc only 0.0008 units thick.
                FootLockCircles[i].transform.localScale = new Vector3(1.0f, 0.0004f, 1.0f);
                FootLockCircles[i].layer = 20;
                // Markers start hidden.
                FootLockCircles[i].gameObject.SetActive(false);
            }
            // Reading renderer.material gives each marker its own material instance, so the two
            // colors do not overwrite each other.
            FootLockCircles[0].GetComponentInChildren<MeshRenderer>().material.color = ReachIntervalIndicator.PrimaryColor;
            FootLockCircles[1].GetComponentInChildren<MeshRenderer>().material.color = ReachIntervalIndicator.SecondaryColor;

            this.Controller = new ExportLimitPolicy(AppSettings);
            this.Navigator = new PreviewMocapProvider();
            this.Timer = new ChangeWatcher();
            // CalibrationService takes the ChangeWatcher, so Timer must be created before this
            // line.
            this.Mode = new CalibrationService(Timer);
            this.Layout = new TaskRunner();
            this.Filter = new ClipFilter();
            this.Toolbar = new RigAdjustmentController(this);
            this.Session = new PoseEditor2(this);
            // Connection changes on the clip filter only raise user notifications here.
            this.Filter.ConnectionEstablished += () => UI.Notification("DCC plugin connected.");
            this.Filter.ConnectionLost += () => UI.Notification("DCC plugin disconnected.");
            this.Selection = new AnimationExporter(this);
            this.FlatUi.LeftSide.ActionButtons.PrimaryButton.onClick.AddListener(InitializeUi);
            Application.targetFrameRate = 30;

            new GameObject("MaximizeWindowOnStartup").AddComponent<MaximizeWindowOnStartup>();
            this.MainCamera.ActiveProject = this;
            this.PreviewCamera.ActiveProject = this;
            this.ResetProject();
            // Reactions added to Disposables are disposed and the list cleared in OnDestroy.
            this.Disposables.Add(new Reaction(AssignActiveAvatar, null, null));
        }

        private void ConvertVideos(IReadOnlyList<string> videoPaths, Action<IReadOnlyList<string>> onConverted)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            Progress<float> progress = new Progress<float>();
            // The same progress object and cancellation source go to both the conversion coroutine
            // and the task wrapper; onConverted is handed to ConvertModels.
            Layout.StartTask(new CoroutineRunner2(ConvertModels(videoPaths, progress, cancellationTokenSource.Token, onConverted), "Converting video(s)...", progress, cancellationTokenSource, false));
        }

        private bool HasVideoPath(string path)
        {
            // Matches the entry name exactly against the given path.
            return Array.Exists(VideoEntries, entry => entry.Name == path);
        }

        private PlayableTake ExtractAnimationClip(AssetLoaderContext context, IAnimation animation)
        {
            Animator animator = context.RootGameObject.GetComponent<Animator>();
            // The pose handler reads the muscle pose from the imported model's own avatar and
            // transform hierarchy.
            HumanPoseHandler poseHandler = new HumanPoseHandler(animator.avatar, animator.transform);
            AnimationCurve[] muscleCurves = new AnimationCurve[HumanTrait.MuscleCount];
            for (int i = 0; i < muscleCurves.Length; i++)
            {
                muscleCurves[i] = new AnimationCurve();
            }

            PoseTrack bodyTrack = new PoseTrack();
            PoseTrack leftFootTrack = new PoseTrack();
            PoseTrack rightFootTrack = new PoseTrack();
            PoseTrack leftHandTrack = new PoseTrack();
            PoseTrack rightHandTrack = new PoseTrack();

            float frameRate = animation.FrameRate;
            float duration = GetAnimationDuration(animation);
            // A zero-length animation yields no take, so callers get null.
            if (duration == 0f)
            {
                return null;
            }

            // Samples at fixed 1/frameRate steps from 0 up to duration; for example 30 fps over 1
            // second gives about 31 samples.
            for (float time = 0f; time <= duration; time += 1f / frameRate)
            {
                ApplyAnimationAtTime(context, animation, time);
                HumanPose pose = default;
                poseHandler.GetHumanPose(ref pose);
                Vector3 scale = animator.transform.localScale;
                // Horizontal body position is divided by the root's local x and z scale, leaving y
                // unchanged; with scale 2, x = 0.5 becomes 0.25.
                pose.bodyPosition = new Vector3(pose.bodyPosition.x / scale.x, pose.bodyPosition.y, pose.bodyPosition.z / scale.z);

                for (int m = 0; m < muscleCurves.Length; m++)
                {
                    // Each sample adds one key to every muscle curve at the same time.
                    CurveKeyUtility.AddKey(muscleCurves[m], time, pose.muscles[m]);
                }

                bodyTrack.AddKey(time, pose.bodyPosition, pose.bodyRotation);
                leftFootTrack.AddPose(time, AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.LeftFoot, pose));
                rightFootTrack.AddPose(time, AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.RightFoot, pose));
                leftHandTrack.AddPose(time, AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.LeftHand, pose));
                rightHandTrack.AddPose(time, AvatarIKPoseUtility.GetIKPoseForGoal(animator, AvatarIKGoal.RightHand, pose));
            }

            // The clip is built against the project's Avatar, not the imported animator's avatar.
            HumanMotionClip motion = new HumanMotionClip(Avatar, muscleCurves, bodyTrack, leftFootTrack, rightFootTrack, leftHandTrack, rightHandTrack);
            AnimationSet animationSet = new AnimationSet(Avatar, null, null, null, null, null, null, null) { Body = motion };
            return new PlayableTake(ProjectData.SelectedBrilemex, animation.Name, animationSet, null, true);
        }

        #region Import and Save project
        private GameObject InstantiateModel(string path)
        {
            // Assumes an entry with exactly this name exists in VideoEntries, the same match
            // HasVideoPath tests; the found entry's GameObject is cloned.
            return Instantiate(Array.Find(VideoEntries, entry => entry.Name == path).GameObject);
        }

        private void InterpolateYValues()
        {
            foreach (TimelineTrack track in Model.Tracks)
            {
                foreach (RuntimeClip clip in track.Clips)
                {
                    // With no In mark the range starts at frame 0, and with no Out mark it runs to
                    // Model.Duration.
                    int selectionStart = Model.In.GetValueOrDefault();
                    int selectionEnd = Model.Out ?? Model.Duration;
                    // Frames are converted to clip-local seconds; for example In = 60,
                    // ClipStartOffset = 30 at 30 fps gives 1 second.
                    float startTime = clip.FrameRate.FramesToSeconds(selectionStart - clip.ClipStartOffset);
                    float endTime = clip.FrameRate.FramesToSeconds(selectionEnd - clip.ClipStartOffset);
                    bool interpolated = false;

                    HumanMotionClip motion = clip.Take.AnimationBundle.Body;
                    if (motion != null)
                    {
                        AnimationCurve yCurve = motion.Body.PositionCurve.Y;
                        // Walking backwards means RemoveKey never shifts indices that are still to
                        // be visited.
                        for (int i = yCurve.length - 1; i >= 0; i--)
                        {
                            Keyframe key = yCurve[i];
                            // The range is half-open, so a key exactly at endTime is kept, and the
                            // curve then spans the gap between the remaining neighbours.
                            if (key.time >= startTime && key.time < endTime)
                            {
                                yCurve.RemoveKey(i);
                            }
                        }
                        // This is set whenever the clip has body motion, even if no key fell in
                        // the range, so the notice is shown once per such clip.
                        interpolated = true;
                    }

                    if (interpolated)
                    {
                        UI.Notification("Interpolated Y values.");
                    }
                }
            }
        }

        private void OnDestroy()
        {
            try
            {
                // Deletes the temporary modules folder recursively; a missing folder is ignored,
                // and any other error is logged so the teardown below still runs.
                Directory.Delete(ModuleInstaller.TempModulesPath, true);
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }

            Toolbar.Dispose();
            // Overlay may be null, unlike the other services disposed here.
            Overlay?.Dispose();
            Navigator.Dispose();
            Timer.UnhookChanges();
            Layout.Dispose();
            Filter.Dispose();
            foreach (Reaction reaction in Disposables)
            {
                reaction.Dispose();
            }
            // The list is cleared only after every reaction has been disposed.
            Disposables.Clear();
            FlatUiPanel.Dispose();
            PanelService.Dispose();
        }

        private void RunVideoImport(VideoAnimationAsset videoAnimation, string path)
        {
            // The relink coroutine runs on this component, so it depends on this object staying
            // alive.
            StartCoroutine(RelinkVideoFile(path, videoAnimation));
        }

        private void SwitchProject(BrilemexProject project, string path)
        {
            // Items and both undo stacks are emptied before the current project data is disposed.
            Items.Clear();
            UndoHistory.UndoStack.Clear();
            UndoHistory.RedoStack.Clear();

            UnityEngine.Debug.Log("dISPOSING PROJECT");
            // The old project is disposed before the new project and path are assigned.
            ProjectData.Dispose();
            UnityEngine.Debug.Log("Setting new project");
            ProjectData = project;
            ProjectPath = path;

            // Both cameras run ViewRenderersBack only after the new project is in place.
            PreviewCamera.ViewRenderersBack();
            MainCamera.ViewRenderersBack();
            UnityEngine.Debug.Log("Setting new project");
        }
        #endregion

        private void ShowPendingAnnouncement()
        {
            // Only the first pending announcement is shown; an empty list does nothing.
            IReadOnlyList<Hosts.Announcement> announcements = Hosts.PendingAnnouncements;
            if (announcements.Count == 0)
            {
                return;
            }

            ShowAnnouncement(announcements[0]);
        }
    }
}
