using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brilemex.AnimationIO;
using TriLibCore.SFB;
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        public readonly LicenseValidator AppSettings = new LicenseValidator();

        public readonly UnityEvent PathChanged = new UnityEvent();

        private readonly List<Reaction> Disposables = new List<Reaction>();

        /// <summary>
        /// Default data that is used to serialize/deserialize the project.
        /// </summary>
        private readonly StateCell<BrilemexProject> ProjectPreference = new StateCell<BrilemexProject>(new(), null, "Project");

        /// <summary>
        /// During runtime the file location which the user opens/saves the project to.
        /// </summary>
        private readonly StateCell<string> SavedLocationPreference = new StateCell<string>(null, null, "PathToSavedLocation");

        private readonly TrackedList2<RuntimeClip> characterList = new();

        private readonly StateCell<bool> UnsavedChangesPreference = new StateCell<bool>(false, null, "HasUnsavedChanges");

        private Dictionary<string, Action<CurrentProject>> commandHandlers = new Dictionary<string, Action<CurrentProject>>();

        private static readonly ExtensionFilter[] WavFilters = { new ExtensionFilter("*.wav", "wav") };

        private static readonly ExtensionFilter[] CharacterFileFilters =
        {
            new ExtensionFilter("3D models (*.fbx;*.gltf;*.glb;*.vrm)", "fbx", "gltf", "glb", "vrm")
        };

        private static readonly ExtensionFilter[] ProjectFileFilters =
        {
            new ExtensionFilter("*.brilemex", "brilemex", "mar")
        };

        private static readonly ExtensionFilter[] ImageFilters =
        {
            new ExtensionFilter("Images (*.png, *.jpg, *.jpeg, *.gif, *.tga, *.bmp, *.psd, *.exr, *.tif, *.tiff)",
                "png", "jpg", "jpeg", "gif", "tga", "bmp", "psd", "exr", "tif", "tiff")
        };

        private static readonly ExtensionFilter[] VideoExtensionFilters =
        {
            new ExtensionFilter("Video files (*.asf;*.avi;*.dv;*.m4v;*.mov;*.mp4;*.mpg;*.mpeg;*.ogv;*.vp8;*.webm;*.wmv)",
                "asf", "avi", "dv", "m4v", "mov", "mp4", "mpg", "mpeg", "ogv", "vp8", "webm", "wmv")
        };

        private void Update()
        {
            // Warns only while the window has focus; 10f / 150f is about 66.7 ms, so this fires
            // below roughly 15 frames per second.
            if (Settings.WarnAboutFrameRate && Time.unscaledDeltaTime > (10f / 150f) && Application.isFocused)
            {
                Debug.LogWarning($"Low frame rate ({Time.unscaledDeltaTime * 1000f}ms).");
            }

            // A layout exception is logged and shown in a popup but does not stop the rest of this
            // frame's upkeep.
            try
            {
                Layout.Tick();
            } 
            catch(Exception e)
            {
                Debug.LogException(e);
                LoadingOverlay.Logger.ShowException(e, null);
            }

            // While the layout or the loading overlay is busy, recording, shortcuts, foot shadows
            // and the graph flush below are all skipped for this frame.
            if (Layout.IsTaskRunning)
            {
                return;
            }

            if (LoadingOverlay.IsDisplayed)
            {
                return;
            }

            // When recording is not selected, any pending recording is saved before the source is
            // cleared, and a running countdown is cancelled by setting it to -1.
            if (!ProjectData.IsRecordingSelected)
            {
                if (Overlay.ShouldRecord)
                {
                    Overlay.SaveRecording(this);
                }

                if (Overlay.IsRecordingActive)
                {
                    Overlay.ClearSource();
                }

                if (Overlay.Countdown >= 0)
                {
                    Overlay.Countdown = -1;
                }
            }
            else if (!Overlay.IsRecordingActive)
            {
                // The webcam source is attached only once, while no recording is active, and only
                // if a webcam is selected; the microphone may be null. A webcam that can't be
                // attached is deselected, as its dropdown shows it, so the error shows once.
                if (ProjectData.SelectedWebcam is { } webcam)
                {
                    try
                    {
                        Overlay.SetSource(webcam, ProjectData.SelectedMicrophone);
                    }
                    catch (Exception e)
                    {
                        ProjectData.SelectedWebcam = null;
                        LoadingOverlay.Logger.ShowException(e, null);
                    }
                }
            }

            // A countdown of 0 or more means a capture is pending; it drops by one each second,
            // and the frame is grabbed when it goes below zero.
            if (Overlay.Countdown >= 0)
            {
                // The first frame of a countdown only starts the timer, so each step lasts a full
                // second from that point.
                if (!Overlay.FrameTimer.IsRunning)
                {
                    Overlay.FrameTimer.Restart();
                }
                else if (Overlay.FrameTimer.ElapsedMilliseconds >= 1000)
                {
                    Overlay.Countdown--;
                    if (Overlay.Countdown < 0)
                    {
                        Overlay.FrameTimer.Reset();

                        bool framePopulated = false;
                        // The latest frame may still be empty (zero width or height), so up to 10
                        // reads are tried within this same frame before giving up with a warning.
                        for (var attempt = 0; attempt < 10; attempt++)
                        {
                            var (width, height, data, _) = Overlay.GetLatestFrameRgb();
                            if (width != 0 && height != 0)
                            {
                                Layout.StartTask(Mode.CalibratePixels(this, width, height, data));
                                framePopulated = true;
                                break;
                            }
                        }

                        if (!framePopulated)
                        {
                            UI.Notification("Failed to get frame from webcam.");
                        }
                    }
                    else
                    {
                        Overlay.FrameTimer.Restart();
                    }
                }
            }

#if BRILEMEX_SEGMENTATION
            PendingJob?.ProcessTick();
#endif

            // Licence validation runs every frame while the licence overlay is hidden and stops
            // while it is shown.
            if (!preface.LicenseOverlay.gameObject.activeInHierarchy)
            {
                AppSettings.Validate(this, preface.LicenseOverlay);
            }

            if (InputHandlers.hkSave.GetAnyKeyDown())
            {
                SaveProject();
            }

            if (InputHandlers.hkSaveAs.GetAnyKeyDown())
            {
                SaveProjectAs();
            }

            if (InputHandlers.hkLoadProject.GetAnyKeyDown())
            {
                OpenProject();
            }

            if (InputHandlers.hkNewProject.GetAnyKeyDown())
            {
                ResetProject();
            }

            if (InputHandlers.hkDeleteClips.GetAnyKeyDown())
            {
                Timeline.SelectAllKeys();
            }

            // Redo is checked first and undo sits in the else branch, so when both shortcuts
            // trigger in one frame only redo runs.
            if (InputHandlers.hkRedo.GetAnyKeyDown())
            {
                UndoHistory.Redo();
            }
            else if (InputHandlers.hkUndo.GetAnyKeyDown())
            {
                UndoHistory.Undo();
            }

            if (InputHandlers.hkInterpolateY.GetAnyKeyDown())
            {
                InterpolateYValues();
            }

            if (InputHandlers.hkToggleSkeletonVis.GetAnyKeyDown())
            {
                Settings.EnableMocapVisualization.Value = !Settings.EnableMocapVisualization;
            }

            // This check runs every frame; an unsupported plugin version shows the message again
            // each time it throws.
            try
            {
                Filter.ConnectionManager.Update();
            }
            catch(ConnectionFatalException)
            {
                LoadingOverlay.Logger.ShowError("DCC Plugin version is not supported. Make sure you have the latest version of Brilemex and the DCC Plugin installed. Available at https://downloads.example", null, null);
            }

            // Foot shadows are placed only when exactly one clip is selected and its avatar's rig
            // is humanoid.
            if (ProjectData.SelectedClips.Count == 1)
            {
                var clip = ProjectData.SelectedClips[0];
                if (clip != null)
                {
                    var brilemex = clip.Avatar;
                    if (brilemex is not null)
                    {
                        var rig = brilemex.PoseVisualizer;
                        if (rig != null)
                        {
                            var animator = rig.Animator;
                            if (animator is not null)
                            {
                                var avatar = animator.avatar;
                                if (avatar is not null)
                                {
                                    if (avatar.isHuman)
                                    {
                                        // The shadow's half size is scaled from the foot spacing;
                                        // a spacing of 0.25 gives 0.3 on X and Z.
                                        var shadowHalfSize = brilemex.FootSpacing * 1.2f;

                                        for(int i = 0; i < 2; i++)
                                        {
                                            var itemPosition = brilemex.PoseVisualizer.Animator.GetBoneTransform(BoneGroups.FootSet[i]).position;
                                            var otherPosition = brilemex.PoseVisualizer.Animator.GetBoneTransform(BoneGroups.ToeBones[i])?.position;
                                            // The shadow sits midway between foot and toe, or
                                            // under the foot alone when the rig has no toe bone.
                                            var center = otherPosition is null ? itemPosition : (itemPosition + otherPosition.Value) / 2f;
                                            var adjustedCenter = center;
                                            // The two shadows get heights 0 and 0.0002 so they do
                                            // not sit at the same depth where they overlap.
                                            adjustedCenter.y = i * 0.0002f;
                                            FootLockCircles[i].transform.localPosition = adjustedCenter;
                                            FootLockCircles[i].transform.localScale = new Vector3(shadowHalfSize, 0.0004f, shadowHalfSize);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The recording frame goes to the selected brilemex, or to the first one when none
            // is selected, and is forwarded only while the filter is connected.
            if (ProjectData.IsRecordingSelected)
            {
                Overlay.ProcessFrame(ProjectData.SelectedBrilemex ?? ProjectData.Brilemexs.FirstOrDefault());

                if (Filter.Connected)
                {
                    Filter.TriggerPreview();
                }
            }

            // Recompute is flushed last so that changes made by the shortcuts and recording above
            // are applied in this same frame.
            ReactiveGraph.Instance.FlushRecompute();
        }

        private Brilemex LoadModel(global::Brilemex.Serialization.BrilemexModelType loadType, string assetUri, bool select) => ImportRig(0, loadType, assetUri, select);

        private void SaveProjectAs(string path) {
            void Save()
            {
                SaveProjectToPath(path);
            }

            Layout.StartTask(new LoadingOperation2(Save, $"Saving project as {Path.GetFileName(path)}..."));
        }

        private void SaveProject2()
        {
            SaveProjectToPath(ProjectPath);
        }

        private void InitializeUi()
        {
            MocapTools.ApplyMocapToClips(this);
        }

        private void AssignActiveAvatar()
        {
            var filterToSet = Filter;

            var brilemexCount = ProjectData.Brilemexs.Count;
            // With several brilemexs the first selected clip's avatar is used, falling back to
            // the first brilemex; with none the target is null.
            filterToSet.Rig = brilemexCount switch
            {
                > 1 => ProjectData.SelectedClips.Count > 0
                    ? ProjectData.SelectedClips[0].Avatar?.PoseVisualizer ?? ProjectData.Brilemexs[0].PoseVisualizer
                    : ProjectData.Brilemexs[0].PoseVisualizer,
                1 => ProjectData.Brilemexs[0].PoseVisualizer,
                _ => null
            };
        }

        // Another version's model conversion: nothing calls it and its converter (BrilemexConversion) is not in this program.
#if BRILEMEX_MODEL_CONVERSION
        /// <summary>
        /// Groups the input paths by folder and file name so that model files sharing a name map to
        /// one .Brilemex output. Conversions run on worker tasks while this coroutine yields once
        /// per group and reports progress.
        /// </summary>
        internal static IEnumerator ConvertModelsAsync(IReadOnlyList<string> paths, Action<IReadOnlyList<string>> convertedCallback, IProgress<float> progress, CancellationToken cancellation)
        {
            Dictionary<(string folderPath, string fileNameNoExt), List<string>> pathsByFolder = new();
            for (int i = 0; i < paths.Count; i++)
            {
                if (cancellation.IsCancellationRequested)
                {
                    yield break;
                }

                var path = paths[i];
                // The match is case-sensitive, so only the exact ".Brilemex" suffix takes this
                // branch. If the same folder and name key is already present, the path joins
                // that group.
                if (paths[i].EndsWith(".Brilemex"))
                {
                    if (pathsByFolder.TryGetValue((Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)), out var existingGroup))
                        existingGroup.Add(path);
                    else
                        pathsByFolder.Add((Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path)), new() { path });
                    continue;
                }

                (string, string) folderKey = (Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
                bool anyKeyAlreadyAdded = false;
                for (int j = 0; j < pathsByFolder.Keys.Count; j++)
                {
                    if (pathsByFolder.Keys.ElementAt(j).folderPath == folderKey.Item1
                        && pathsByFolder.Keys.ElementAt(j).fileNameNoExt == folderKey.Item2)
                    {
                        anyKeyAlreadyAdded = true;
                    }
                }

                if (!anyKeyAlreadyAdded)
                {
                    pathsByFolder.Add(folderKey, new() { path });
                }
                else if (pathsByFolder.TryGetValue(folderKey, out var sameFolder))
                {
                    sameFolder.Add(path);
                }
            }

            List<Task<bool>> conversions = new();
            int convertedSoFar = 0;
            for (int i = 0; i < pathsByFolder.Keys.Count; i++)
            {
                (string folderPath, string fileNameNoExt) keys = pathsByFolder.Keys.ElementAt(i);
                List<string> sameFileName = pathsByFolder[keys];
                // If the .Brilemex output already exists, the .Brilemex entries in the group
                // are counted as done and are not converted again.
                bool brilemexExists = File.Exists($"{keys.folderPath}/{keys.fileNameNoExt}.Brilemex");
                foreach (string path in sameFileName)
                {
                    if (cancellation.IsCancellationRequested)
                    {
                        yield break;
                    }

                    if (brilemexExists && path.EndsWith(".Brilemex"))
                    {
                        convertedSoFar++;
                        convertedCallback(sameFileName.ToList());
                        continue;
                    }

                    // glTF and VRM are both converted as "glb". Any other extension throws, which
                    // ends the coroutine.
                    string extension = Path.GetExtension(path) switch
                    {
                        ".fbx" => "fbx",
                        ".gltf" => "glb",
                        ".glb" => "glb",
                        ".vrm" => "glb",
                        _ => throw new NotSupportedException("Unsupported file format."),
                    };
                    string newPath = $"{keys.folderPath}/{keys.fileNameNoExt}.Brilemex";

                    conversions.Add(Task.Run(() =>
                    {
                        return BrilemexConversion.To3dModel(path, newPath, extension, cancellation);
                    }));
                }

                yield return null;
            }

            // Progress is the number of skipped and finished files divided by all input paths. For
            // example, 2 skipped and 3 finished out of 10 reports 0.5.
            while (conversions.Any(x => !x.IsCompleted))
            {
                int completed = conversions.Count(x => x.IsCompleted);
                progress?.Report((convertedSoFar + completed) / (float)paths.Count);
                yield return null;
            }

            // The callback receives the full input list only after every task has completed,
            // whatever each task returned.
            convertedCallback(paths);
        }
#endif
    }
}
