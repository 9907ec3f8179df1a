using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TriLibCore.SFB;
using Brilemex.Panels;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        public void ResetProject()
        {
            AssetImporter.ApplySkyboxToRenderSettings();
            Importer2D.Hide();

            // The old project is disposed before it is replaced. The new one starts with three
            // identically configured default tracks.
            ProjectData.Dispose();
            ProjectData = new BrilemexProject();
            ProjectData.Timeline.Tracks.Add(new TimelineTrack("Track 1", ProjectData.FrameRate, null, true, false, true, true, false, false, false, false, false));
            ProjectData.Timeline.Tracks.Add(new TimelineTrack("Track 2", ProjectData.FrameRate, null, true, false, true, true, false, false, false, false, false));
            ProjectData.Timeline.Tracks.Add(new TimelineTrack("Track 3", ProjectData.FrameRate, null, true, false, true, true, false, false, false, false, false));

            ImportRig(ProjectData.Brilemexs.Count, BrilemexModelType.Default, Brilemex.PrimePath, false);

            Items.Clear();
            // Undo and redo are cleared so no entry can act on the disposed project.
            UndoHistory.UndoStack.Clear();
            UndoHistory.RedoStack.Clear();

            // A null path makes the next SaveProject fall through to Save As.
            ProjectPath = null;
            IsLoaded = false;

            PreviewCamera.ViewRenderersBack();
            MainCamera.ViewRenderersBack();
        }

        public void RelinkCharacter(Brilemex brilemex)
        {
            IList<ItemWithStream> paths = StandaloneFileBrowser.OpenFilePanel("Relink Character", "", CharacterFileFilters, false);
            // An empty selection or an entry without data is treated as cancel. Only the first
            // chosen file is used.
            if (paths.Count == 0 || !paths[0].HasData)
            {
                return;
            }

            StartCoroutine(RelinkRig(brilemex, paths[0].Name));
        }

        public void RelinkVideo(VideoAnimationAsset video)
        {
            string videoFileName = Path.GetFileName(video.Path);

            IList<ItemWithStream> paths = StandaloneFileBrowser.OpenFilePanel("Relink Video: " + videoFileName, "", VideoExtensionFilters, false);

            if (paths.Count == 0 || !paths[0].HasData)
            {
                return;
            }

            RunVideoImport(video, paths[0].Name);
        }

        public void RemoveModel(Brilemex brilemex)
        {
            // The brilemex is removed first so the LastOrDefault fallbacks below can never pick
            // it again. If no brilemex is left, selections, takes and clips become null.
            ProjectData.Brilemexs.Remove(brilemex);
            if (ProjectData.SelectedBrilemex == brilemex)
            {
                ProjectData.SelectedBrilemex = ProjectData.Brilemexs.LastOrDefault();
            }
            if (Selection.SelectedRig == brilemex)
            {
                Selection.SelectedRig = ProjectData.Brilemexs.LastOrDefault();
            }

            foreach (PlayableTake take in ProjectData.Takes)
            {
                if (take.Brilemex == brilemex)
                {
                    // Takes and clips follow the active brilemex when there is one, otherwise
                    // the first remaining brilemex.
                    take.Brilemex = Selection.SelectedRig ?? ProjectData.Brilemexs.FirstOrDefault();
                }
            }
            foreach (TimelineTrack track in Model.Tracks)
            {
                // Clips are only reassigned, never removed, so iterating in either direction is
                // fine.
                for (int i = track.Clips.Count - 1; i >= 0; i--)
                {
                    if (track.Clips[i].Avatar == brilemex)
                    {
                        track.Clips[i].Avatar = Selection.SelectedRig ?? ProjectData.Brilemexs.FirstOrDefault();
                    }
                    // Its pose offsets go with it: a clip is saved with the offsets of the project's rigs only.
                    track.Clips[i].AvatarPoseOffsets.Remove(brilemex);
                }
            }

            // Dispose runs last, after every project reference has been moved off this brilemex.
            brilemex.Dispose();
        }

        public void ShowSaveFileDialog(
                 string title,
                 string defaultName,
                 ExtensionFilter[] extensionsFilter,
                 string initialDirectory = "",
                 Action<string> okCallback = null,
                 Action cancelCallback = null)
        {
            var path = StandaloneFileBrowser.SaveFilePanel(
                title,
                initialDirectory,
                defaultName,
                extensionsFilter
            );

            // A null result or one without data means the dialog was cancelled; neither callback
            // is invoked.
            if (path == null || !path.HasData)
            {
                return;
            }

            // Emulate "defaultExtension": if exactly one filter and one extension,
            // ensure the selected name ends with "." + ext.
            if (extensionsFilter.Length == 1
                && extensionsFilter[0].Extensions.Length == 1
                && Path.GetExtension(path.Name) != "." + extensionsFilter[0].Extensions[0])
            {
                // For example, "Scene" becomes "Scene.brilemex" when the only filter lists just
                // "brilemex".
                path.Name += "." + extensionsFilter[0].Extensions[0];
            }

            // Overwrite check
            if (File.Exists(path.Name))
            {
                // This returns straight away. okCallback runs later, only if the user picks
                // Replace.
                ShowMessageDialog(
                    "Confirm Save As",
                    $"\"{Path.GetFileName(path.Name)}\" already exists.\nDo you want to replace it?",
                    "Replace",
                    () => okCallback?.Invoke(path.Name),
                    "Cancel",
                    cancelCallback,
                    null
                );
                return;
            }

            okCallback?.Invoke(path.Name);
        }

        public void SaveProjectAs()
        {
            ShowSaveFileDialog(
                      "Save Project",
                      "Brilemex Project",
                      new[] {
                        new ExtensionFilter("Brilemex Projects (*.brilemex)", "brilemex")},
                      "",
                      SaveProjectAs,
                      null
              );
        }

        public void SaveProjectToPath(string projectPath)
        {
            // The light transform is captured before serializing so that the written file includes
            // it.
            ProjectData.DirectionalLight = new DirectionalLightSnapshot(
                ModelRoot.gameObject.activeSelf,
                ModelRoot.transform.position,
                ModelRoot.transform.rotation,
                ModelRoot.transform.localScale
            );

            ProjectDeserializer.WriteToFile(
                ProjectData.ToSerialized(),
                projectPath,
                true
            );
            // IsLoaded goes false once a save completes, and listeners are told the path may have
            // changed.
            ProjectPath = projectPath;
            IsLoaded = false;
            PathChanged.Invoke();
        }

        public void SaveProject()
        {
            // A missing or deleted target file falls back to Save As rather than recreating the
            // file silently.
            if (ProjectPath != null && File.Exists(ProjectPath))
            {
                UI.Notification($"Saving to {ProjectPath}");
                Layout.StartTask(new LoadingOperation2(SaveProject2, $"Saving project as {Path.GetFileName(ProjectPath)}..."));
            }
            else
            {
                SaveProjectAs();
            }
        }

        /// <summary>
        /// With confirmation, the person check runs inside a loading operation and then calls back
        /// in with withConfirmation false, so the prompt is shown at most once. If segmentation is
        /// already running, the prompt is skipped.
        /// </summary>
        public void CalibrateVideo(PlayableTake take, bool withConfirmation)
        {
            PlayableTake takeToCalibrate = take;

            if (withConfirmation && !Mode.Cache.RunningSegmentation)
            {
                Layout.StartTask(new LoadingOperation2((() =>
                {
                    if (CalibrationService.HasPersonInFrame(takeToCalibrate, Mode.Cache.CurrentFrame))
                    {
                        ShowMessageDialog(
                            "Run Segmentation?",
                            "This video appears to contain multiple people.\nDo you want to run segmentation (multi-person) first?",
                            "Run Segmentation",
                            () =>
                            {
                                // The flag must be set before the nested call so that it takes the
                                // segmentation branch below instead of single-frame calibration.
                                Mode.Cache.RunningSegmentation = true;
                                CalibrateVideo(takeToCalibrate, false);
                            },
                            "Calibrate As-Is",
                            () =>
                            {
                                CalibrateVideo(takeToCalibrate, false);
                            },
                            null);
                    }
                    else
                    {
                        CalibrateVideo(takeToCalibrate, false);
                    }
                }), $"Calibrating...")
                );
                return;
            }

#if BRILEMEX_SEGMENTATION // VideoSegmentationSession is out of the build (see README)
            if (Mode.Cache.RunningSegmentation)
            {
                // The main flat UI stays hidden while the segmentation panel is up. Both the
                // Cancelled and Finished handlers must switch it back on.
                FlatUiPanel.Root.gameObject.SetActive(false);
                PendingJob = new VideoSegmentationSession(Layout, takeToCalibrate, Timer);

                IPanelBuilder crayonPanelBuilder
                  = SegmentationPanels.BuildSegmentationPanel(PendingJob, PendingJob.State);
                PanelHandle crayonPanel = crayonPanelBuilder.Attach(((Component)FlatUi).transform, 0);
                // Anchors 0..1 with zero offset and size stretch the panel to fill its parent
                // exactly.
                crayonPanel.Root.anchorMin = Vector2.zero;
                crayonPanel.Root.anchorMax = Vector2.one;
                crayonPanel.Root.anchoredPosition = Vector2.zero;
                crayonPanel.Root.sizeDelta = Vector2.zero;

                PendingJob.Cancelled += () =>
                {
                    // The job is disposed and cleared before the panel and builder, so no handler
                    // sees a half-torn-down panel still pointing at a live job.
                    PendingJob.Dispose();
                    PendingJob = null;
                    crayonPanel.Dispose();
                    crayonPanelBuilder.Dispose();
                    FlatUiPanel.Root.gameObject.SetActive(true);
                };
                PendingJob.Finished += (paths, frameIndex, videoIndex) =>
                {
                    PendingJob.Dispose();
                    PendingJob = null;
                    crayonPanel.Dispose();
                    crayonPanelBuilder.Dispose();
                    FlatUiPanel.Root.gameObject.SetActive(true);

                    // The import runs only after the UI is restored, so it works against the
                    // normal layout.
                    StartCoroutine(ImportVideos(paths, true, frameIndex, videoIndex));
                };

                return;
            }

#endif
            // Calibration without segmentation works on the frame currently shown in the cache,
            // not on the whole take.
            Layout.EnqueueTask(Mode.CalibrateFrame(takeToCalibrate, Mode.Cache.CurrentFrame));
        }

        /// <summary>
        /// Duration is the largest keyframe time over all curves and bindings, or 0 when there are
        /// no keys. For example, keys at 0.5, 2.0 and 1.25 give 2.0.
        /// </summary>
        static float GetAnimationDuration(TriLibCore.Interfaces.IAnimation animationData)
        {
            var lastFrameOfVideo = 0f;
            foreach (var animationBinding in animationData.AnimationCurveBindings)
            {
                foreach (var curve in animationBinding.AnimationCurves)
                {
                    foreach (var keyframe in curve.AnimationCurve.keys)
                    {
                        if (keyframe.time > lastFrameOfVideo)
                        {
                            lastFrameOfVideo = keyframe.time;
                        }
                    }
                }

            }

            return lastFrameOfVideo;
        }
    }
}
