using System;
using System.Collections.Generic;
using System.IO;
using Brilemex.AnimationIO;
using Brilemex.Panels;
using TriLibCore;
using TriLibCore.Interfaces;
using TriLibCore.SFB;
using UnityEngine;
using UnityEngine.Serialization;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        [SerializeField] NamedGameObject[] VideoEntries;

        [SerializeField] GameObject PrimePrefab;
        [SerializeField] GameObject ModelRoot;
        [SerializeField, FormerlySerializedAs("flatUI")] FlatUI flatUi;
        GameObject[] FootLockCircles;
        
        [SerializeField] Preface preface;

        [SerializeField] SkyboxImporter AssetImporter;
        [SerializeField] public UnityLikeCamera MainCamera;
        [SerializeField] public UnityLikeCamera PreviewCamera;
        [SerializeField] TwoDimensionalImporter Importer2D;
        PoseEditor2 sessionState;
        RigAdjustmentController toolState;
        [SerializeField, FormerlySerializedAs("takePlayback")] TakePlayback takePlayback;
        [SerializeField, FormerlySerializedAs("timelinePlayback")] TimelinePlayback timelinePlayback;
        VideoSegmentationSession PendingJob;
        CalibrationService importMode;
        ClipFilter clipFilter;
        bool isBusy;
        AnimationExporter selectionState;
        IPanelBuilder PanelService;
        PanelHandle FlatUiPanel;
        PreviewMocapProvider navigator;
        ChangeWatcher timerState;
        ExportLimitPolicy projectController;
        TaskRunner layoutState;
        CameraCapture overlayState;
        bool isDirty;

        public FlatUI FlatUi
        {
            get => flatUi;
            private set => flatUi = value;
        }

        public PoseEditor2 Session
        {
            get => sessionState;
            private set => sessionState = value;
        }

        public RigAdjustmentController Toolbar
        {
            get => toolState;
            private set => toolState = value;
        }

        public TakePlayback Playback
        {
            get => takePlayback;
            private set => takePlayback = value;
        }

        public TimelinePlayback Timeline
        {
            get => timelinePlayback;
            private set => timelinePlayback = value;
        }

        string ProjectPath
        {
            get => SavedLocationPreference.Value;
            set => SavedLocationPreference.Value = value;
        }

        public string ProjectName
        {
            get
            {
                // With no saved path, a fixed placeholder name is shown; otherwise the file name
                // without its extension.
                return ProjectPath != null ? Path.GetFileNameWithoutExtension(ProjectPath) : "Untitled Project";
            }
        }

        public TrackedList2<RuntimeClip> Items => characterList;

        public Timebase Avatar => ProjectData.FrameRate;

        public TimelineController Model => ProjectData.Timeline;

        public CalibrationService Mode
        {
            get => importMode;
            private set => importMode = value;
        }

        public ClipFilter Filter
        {
            get => clipFilter;
            private set => clipFilter = value;
        }

        public bool IsBusy
        {
            get => isBusy;
            set => isBusy = value;
        }

        public AnimationExporter Selection
        {
            get => selectionState;
            private set => selectionState = value;
        }

        /// <summary>
        /// Backed by UnsavedChangesPreference, so this value persists as a preference rather than
        /// living on this instance.
        /// </summary>
        public bool IsLoaded
        {
            get => UnsavedChangesPreference.Value;
            set => UnsavedChangesPreference.Value = value;
        }

        public PreviewMocapProvider Navigator
        {
            get => navigator;
            private set => navigator = value;
        }

        public ChangeWatcher Timer
        {
            get => timerState;
            private set => timerState = value;
        }

        public ExportLimitPolicy Controller
        {
            get => projectController;
            private set => projectController = value;
        }

        public BrilemexProject ProjectData
        {
            get => ProjectPreference.Value;
            private set => ProjectPreference.Value = value;
        }

        public TaskRunner Layout
        {
            get => layoutState;
            private set => layoutState = value;
        }

        public CameraCapture Overlay
        {
            get => overlayState;
            private set => overlayState = value;
        }

        public BrilemexProject.Mode ActiveTake
        {
            get => ProjectData.ActiveSection;
            set => ProjectData.ActiveSection = value;
        }

        public bool IsDirty
        {
            get => isDirty;
            set => isDirty = value;
        }

        /// <summary>
        /// Poses the bound model objects to the curves' values at one frame. Each binding's Model
        /// must be a key in assetLoaderContext.GameObjects, or the lookup throws.
        /// </summary>
        public static void ApplyAnimationAtTime(AssetLoaderContext assetLoaderContext, IAnimation timelineClip,
            float frame)
        {
            // Walks bindings backwards; the order only matters for the inner loop, which removes
            // curves while iterating.
            for (var j = timelineClip.AnimationCurveBindings.Count - 1; j >= 0; j--)
            {
                var animationCurveBinding = timelineClip.AnimationCurveBindings[j];
                var model = animationCurveBinding.Model;
                var modelGameObject = assetLoaderContext.GameObjects[model];

                // Starts from the current local pose so any channel without a curve keeps its
                // present value.
                Vector3 localPosition = modelGameObject.transform.localPosition;
                Quaternion localRotation = modelGameObject.transform.localRotation;

                // Backward iteration keeps index i valid after Remove drops the current curve,
                // since only later-indexed entries shift down.
                for (var i = animationCurveBinding.AnimationCurves.Count - 1; i >= 0; i--)
                {
                    IAnimationCurve animationCurve = animationCurveBinding.AnimationCurves[i];

                    // Blend shape curves are skipped with a warning each time and stay in the
                    // list, so the warning repeats on every call.
                    if (animationCurve.Property.StartsWith("blendShape."))
                    {
                        Debug.LogWarning("BlendShape animation import not yet supported");
                        continue;
                    }

                    // frame is passed straight to AnimationCurve.Evaluate, so it must be in the
                    // curve's own time units, not a frame count converted elsewhere.
                    float val = animationCurve.AnimationCurve.Evaluate(frame);

                    switch (animationCurve.Property)
                    {
                        // position
                        case "localPosition.x": localPosition.x = val; break;
                        case "localPosition.y": localPosition.y = val; break;
                        case "localPosition.z": localPosition.z = val; break;
                        // rotation
                        case "localRotation.x": localRotation.x = val; break;
                        case "localRotation.y": localRotation.y = val; break;
                        case "localRotation.z": localRotation.z = val; break;
                        case "localRotation.w": localRotation.w = val; break;
                        // scale
                        case "localScale.x":
                            animationCurveBinding.AnimationCurves.Remove(animationCurve);
                            continue;
                        case "localScale.y":
                            animationCurveBinding.AnimationCurves.Remove(animationCurve);
                            continue;
                        case "localScale.z":
                            animationCurveBinding.AnimationCurves.Remove(animationCurve);
                            continue;
                        default: Debug.LogError("Unknown property: " + animationCurve.Property); break;
                    }
                }

                // The pose is written back after all curves, so partial position or rotation
                // updates from several curves combine into one assignment.
                modelGameObject.transform.localPosition = localPosition;
                modelGameObject.transform.localRotation = localRotation;
            }
        }

        public Dictionary<string, Action<CurrentProject>> Commands
        {
            get => commandHandlers;
            private set => commandHandlers = value;
        }

        public void RegisterPendingCommand(TextureMeshSource source)
        {
            ProjectData.TwoDimensionalTextures.Add(source);
        }

        public void RegisterLoadedCommand(TextureMeshSource source)
        {
            ProjectData.SkyboxTextures.Add(source);
        }

        /// <summary>
        /// Rebuilds Items from ProjectData.SelectedClips, adding copies so edits to Items do not
        /// touch the project's clips. Track is assigned explicitly on each copy.
        /// </summary>
        public void RefreshItems()
        {
            Items.Clear();
            foreach (RuntimeClip clip in ProjectData.SelectedClips)
            {
                var copy = new RuntimeClip(clip) { Track = clip.Track };
                Items.Add(copy);
            }
        }

        public void ShowMessageDialog(string title, string message, string okText = "OK", Action onOk = null,
            string cancelText = "Cancel", Action onCancel = null, RectTransform parent = null)
        {
            // The two trailing true arguments are fixed for every dialog shown through this
            // method; callers cannot change them.
            FlatUi.Notifications.DialogPanel.Show(message, title, okText, onOk, cancelText, onCancel, parent, true, true);
        }

        /// <summary>
        /// Imports a model file and turns each animation with curve bindings into a take, adds it
        /// to ProjectData.Takes, and returns the takes it added. Returns an empty list when no
        /// avatar can be built.
        /// </summary>
        public List<PlayableTake> LoadAnimationsFromFile(string path, string takeName)
        {
            AssetLoaderContext context = ModelImporter.LoadModelFromFile(path);
            // GetComponent<Animator>() is dereferenced directly, so a root without an Animator
            // throws rather than reaching the avatar check.
            var avatar = context.RootGameObject == null ? null : context.RootGameObject.GetComponent<Animator>().avatar;
            if (avatar == null)
            {
                LoadingOverlay.Logger.ShowError("Loaded file could not generate an avatar. Cannot generate brilemex animations without it. Please refer to our FAQ on our website.", null, null);
                return new List<PlayableTake>();
            }

            var takes = new List<PlayableTake>();
            foreach (IAnimation animation in context.RootModel.AllAnimations)
            {
                if (animation.AnimationCurveBindings == null) continue;

                PlayableTake take = ExtractAnimationClip(context, animation);
                if (take == null) continue;

                // A non-blank takeName overrides the name of every take from this file, so a file
                // with several animations yields takes sharing one name.
                if (!string.IsNullOrWhiteSpace(takeName))
                {
                    take.Name = takeName;
                }
                ProjectData.Takes.Add(take);
                takes.Add(take);
            }

            // The loaded hierarchy is only needed to extract the curves; it is destroyed once all
            // takes are built. The early-return path above does not destroy it.
            Destroy(context.RootGameObject);
            return takes;
        }

        public void ImportAnimations()
        {
            // Single selection only; an empty result or a first entry without data cancels
            // silently.
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Animations", "", CharacterFileFilters, false);
            if (paths.Count == 0 || !paths[0].HasData) return;
            StartCoroutine(ImportAnimation(paths[0].Name));
        }

        public void ImportAudio()
        {
            // Same single-file selection as ImportAnimations, but the chosen file goes to
            // ImportAudio(string).
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Audio", "", WavFilters, false);
            if (paths.Count == 0 || !paths[0].HasData) return;
            StartCoroutine(ImportAudio(paths[0].Name));
        }
    }
}
