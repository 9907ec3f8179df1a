/*
 * Brings rigs, characters, skyboxes, videos and whole projects into the current project, mostly
 * from single-file dialogs that return quietly when cancelled. ImportRig picks a model source,
 * instantiates it (falling back to the prime prefab when the file is missing), wraps it in a
 * Brilemex and inserts it into ProjectData.Brilemexs. When the new rig is the only one, it also
 * becomes the owner of takes and clips that have none, and it draws a palette colour from a shared
 * counter. ImportAndSelectRig adds selection and an avatar check on top of it. LoadProject
 * discards undo history and the current ProjectData before deserializing, and falls back to
 * ResetProject on any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brilemex.Serialization;
using TriLibCore.SFB;
using UnityEngine;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        /// <summary>
        /// index is the insertion position in ProjectData.Brilemexs, so it must lie between 0 and
        /// Count; otherwise Insert throws and the catch below reports the error and rethrows it.
        /// </summary>
        public Brilemex ImportRig(int index, BrilemexModelType type, string path, bool open)
        {
            try
            {
                // Default, Roblox and Motorica map to fixed paths and ignore the path argument.
                // DemoAsset treats path as a file name, so "Hero.fbx" resolves to
                // streamingAssetsPath/DemoAssets/Characters/Hero.fbx. Every other type uses path
                // unchanged.
                var resolvedPath = type switch
                {
                    BrilemexModelType.Default => Brilemex.PrimePath,
                    BrilemexModelType.Roblox => Brilemex.R15Path,
                    BrilemexModelType.Motorica => Brilemex.MotoricaPath,
                    BrilemexModelType.DemoAsset => Path.Combine(
                        Application.streamingAssetsPath, "DemoAssets", "Characters", path
                    ),
                    _ => path
                };

                GameObject instance = null;

                // Builtin models that pass HasVideoPath are instantiated from path directly,
                // without the file-existence check used below.
                if (type == BrilemexModelType.Builtin && HasVideoPath(path))
                {
                    instance = InstantiateModel(path);
                }
                else if (type == BrilemexModelType.Default)
                {
                    instance = Instantiate(PrimePrefab);
                    // path is overwritten so the created brilemex records the prime path whatever
                    // path was passed in.
                    path = Brilemex.PrimePath;
                }
                else if (Path.GetExtension(path).ToLower() == ".fbx" && File.Exists(resolvedPath))
                {
                    // An FBX recognised as the default model is swapped for the prime prefab and
                    // retyped to Default, so naming and colouring below treat it as Prime, while
                    // path keeps the file's own path.
                    if (ModelImporter.IsDefaultFbxModel(resolvedPath))
                    {
                        type = BrilemexModelType.Default;
                        instance = Instantiate(PrimePrefab);
                    }
                }

                // Stays null unless the file is missing, and it is copied to ModelPath below, so a
                // successful load leaves ModelPath null.
                string relativePath = null;
                if (instance == null)
                {
                    // Every case left without an instance reaches this check, including Roblox and
                    // Motorica, whose fixed resolvedPath is tested here.
                    if (!File.Exists(resolvedPath))
                    {
                        Debug.LogWarning($"Cannot import brilemex from {path} as the file does not exist.");
                        LoadingOverlay.Logger.ShowError("Cannot import brilemex from\n\n" + path +
                                                    "\n\n as the file does not exist. Please relink in Rigs->Highlighted path.",
                            null, null
                        );
                        //Path no longer exists, use prime as a failsafe measure and just define the original path for relinking purposes
                        relativePath = path;
                        path = Brilemex.PrimePath;
                        type = BrilemexModelType.Default;
                        instance = Instantiate(PrimePrefab);
                    }
                    else
                    {
                        //Load the model directly
                        instance = ModelImporter.LoadModel(resolvedPath);
                    }
                }

                // Create receives the brilemex list before this brilemex has been inserted into
                // it.
                var brilemex = Brilemex.Create(instance, path, open, Filter, ProjectData.Brilemexs);
                brilemex.ModelPath = relativePath;
                brilemex.ModelType = type;
                // Default and Roblox get fixed display names; other types keep the name Create
                // assigned.
                brilemex.UserName = type switch
                {
                    BrilemexModelType.Default => "Prime",
                    BrilemexModelType.Roblox => "Roblox-style",
                    _ => brilemex.UserName
                };

                // Inserting before the checks below means Count already includes this brilemex, so
                // Count == 1 means it is the only one.
                ProjectData.Brilemexs.Insert(index, brilemex);

                //Assign ourselves as the brilemex of takes and clips that have none.
                if (ProjectData.Brilemexs.Count == 1)
                {
                    foreach (var take in ProjectData.Takes)
                    {
                        if (take.Brilemex == null)
                        {
                            take.Brilemex = brilemex;
                        }
                    }

                    // Clips on every track of Model.Tracks that have no Avatar are given this
                    // brilemex, just as ownerless takes are above.
                    foreach (var track in Model.Tracks)
                    {
                        foreach (var clip in track.Clips)
                        {
                            if (clip.Avatar == null)
                            {
                                clip.Avatar = brilemex;
                            }
                        }
                    }
                }

                //Assign this brilemex an incrementing color
                if (brilemex.ModelType != BrilemexModelType.Imported && ProjectData.Brilemexs.Count > 1)
                {
                    // The loop breaks after the first uncoloured match, so at most one earlier
                    // brilemex is coloured per import.
                    foreach (var secondBrilemex in ProjectData.Brilemexs)
                    {
                        // Only brilemexs of the same model type compete for colours here, and
                        // Imported models are excluded from colouring altogether.
                        if (secondBrilemex.ModelType == brilemex.ModelType)
                        {
                            // A brilemex imported alone keeps ColorIndex -1. Example: a lone Prime
                            // at -1 with NextPrimeColor 0 receives colour 0 when a second Prime
                            // arrives, the newcomer receives 1, and the counter ends at 2.
                            if (secondBrilemex.ColorIndex == -1)
                            {
                                secondBrilemex.SetColorIndex(ProjectData.NextPrimeColor);
                                ProjectData.NextPrimeColor =
                                    (ProjectData.NextPrimeColor + 1) %
                                    SegmentationPanels.ColorPalette.Count;
                                break;
                            }
                        }
                    }

                    // The same counter serves every non-Imported model type, so Roblox and Prime
                    // rigs share one colour sequence.
                    brilemex.SetColorIndex(ProjectData.NextPrimeColor);
                    // NextPrimeColor wraps around the palette. With 6 palette colours, index 5 is
                    // followed by 0, so colours repeat after six brilemexs.
                    ProjectData.NextPrimeColor = (ProjectData.NextPrimeColor + 1) %
                                                 SegmentationPanels.ColorPalette.Count;
                }

                return brilemex;
            }
            catch (Exception e)
            {
                LoadingOverlay.Logger.ShowError("Failed to import rig.", e, null);
                // Rethrow after the alert so callers such as ImportAndSelectRig never receive a
                // null brilemex.
                throw;
            }
        }

        /// <summary>
        /// Passes the current count as the index, so the character is appended at the end of the
        /// list.
        /// </summary>
        public void ImportCharacter()
        {
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Character", "",
                CharacterFileFilters, false);
            // An empty result or a first entry without data means the dialog was cancelled, and
            // the method returns with no side effects.
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            StartCoroutine(ImportCharacter(ProjectData.Brilemexs.Count, BrilemexModelType.Imported,
                paths[0].Name, IsBusy));
        }

        /// <summary>
        /// Two dialogs run in sequence, and cancelling either aborts the whole import, so a texture
        /// is never imported without its depth map.
        /// </summary>
        public void ImportSkyboxWithDepth()
        {
            // Both initial values are always replaced by dialog results before the coroutine
            // starts, or the method returns first.
            var texturePath = "";
            var depthMapPath = "";
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Skybox Texture", "",
                ImageFilters, false);
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            texturePath = paths[0].Name;

            paths = StandaloneFileBrowser.OpenFilePanel("Import Skybox Depth Map Texture", "",
                ImageFilters, false);
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            depthMapPath = paths[0].Name;

            StartCoroutine(ImportSkyboxTexture(texturePath, depthMapPath));
        }

        /// <summary>
        /// A single image with no depth map, passed to the one-argument ImportSkybox.
        /// </summary>
        public void ImportSkyboxTexture()
        {
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Skybox Texture", "",
                ImageFilters, false);
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            StartCoroutine(ImportSkybox(paths[0].Name));
        }

        /// <summary>
        /// Same two-step dialog flow as ImportSkyboxWithDepth, but both paths go to the
        /// two-argument ImportSkybox coroutine instead.
        /// </summary>
        public void ImportProcessedSkyboxWithDepth()
        {
            var texturePath = "";
            var depthMapPath = "";
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Skybox Texture", "",
                ImageFilters, false);
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            texturePath = paths[0].Name;

            paths = StandaloneFileBrowser.OpenFilePanel("Import Skybox Depth Map Texture", "",
                ImageFilters, false);
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            depthMapPath = paths[0].Name;

            StartCoroutine(ImportSkybox(texturePath, depthMapPath));
        }

        /// <summary>
        /// The ImportVideos coroutine is wrapped in a task labelled "Importing..."; its arguments
        /// are reordered, with disablePreview moving before index and colorIndex, which pass
        /// through as given.
        /// </summary>
        public void ImportFiles(IReadOnlyList<string> paths,
            int index = -1, int colorIndex = -1, bool disablePreview = false)
        {
            Layout.StartTask(
                new CoroutineRunner2(
                    ImportVideos(paths, disablePreview, index, colorIndex),
                    "Importing...", null, null, false));
        }

        public void ImportVideos()
        {
            // Switches to Takes mode before the dialog opens, so the mode changes even if the user
            // cancels.
            ActiveTake = BrilemexProject.Mode.Takes;
            var paths = StandaloneFileBrowser.OpenFilePanel("Import Video", "",
                VideoExtensionFilters,
                true);
            // Multi-select is enabled, but only the first entry is checked for data.
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            string[] files = new string[paths.Count];
            for (int i = 0; i < paths.Count; i++)
            {
                files[i] = paths[i].Name;
            }

            ImportFiles(files, -1, -1, false);
            // ImportFiles only starts a task, so this refresh can run before the import coroutine
            // has finished.
            FlatUi.LeftSide.Tabs.Refresh();
        }

        public Brilemex ImportAndSelectRig(int index,
            BrilemexModelType type,
            string path, bool open)
        {
            // If ImportRig throws, the exception reaches the caller and the selection is left
            // unchanged.
            Brilemex brilemex = ImportRig(index, type, path, open);
            ProjectData.SelectedBrilemex = brilemex;
            // A null avatar on the rig's Animator gets a warning naming the rig, but the brilemex
            // stays imported and selected.
            if (brilemex.PoseVisualizer.Animator.avatar == null)
            {
                LoadingOverlay.Logger.ShowError(
                    "Could not automatically generate a humanoid avatar. \nPlease configure avatar (Select character in Timeline Preview>Avatar mapping) to be able to play animations and record with the imported model: \n" +
                    brilemex.UserName, null, null);
            }

            // Re-seeks the timeline at its current time so the newly selected rig is evaluated
            // there.
            Timeline.SeekCurrentNoAdvance();
            return brilemex;
        }

        public int GetNextTakeNumber()
        {
            // Post-increment returns the stored number and then advances it: with 5 stored, this
            // returns 5 and leaves 6.
            return ProjectData.NextAvailableTakeNumber++;
        }

        public void LoadProject(string p)
        {
            // Items, undo and redo stacks and the old ProjectData are cleared before
            // deserializing, so a failed load cannot return to the previous project.
            Items.Clear();
            UndoHistory.UndoStack.Clear();
            UndoHistory.RedoStack.Clear();
            ProjectData.Dispose();
            try
            {
                //Create project
                var proj = ProjectDeserializer.Deserialize(p);
                // LoadModel is passed to Load as a method group, presumably for rebuilding model
                // instances during loading.
                ProjectData = BrilemexProject.Load(proj, LoadModel);

                foreach (var take in ProjectData.Takes)
                {
                    // Takes without a video are skipped by the null-conditional call.
                    take.AnimationBundle.Video?.GeneratePreviewSprite();
                }

                foreach (var texture in ProjectData.SkyboxTextures)
                {
                    AssetImporter.ApplySnapshot(texture);
                }

                foreach (var image in ProjectData.TwoDimensionalTextures)
                {
                    Importer2D.RestoreSnapshot(image);
                }

                // When saved DirectionalLight data exists, its active state and transform are
                // applied to ModelRoot.
                if (ProjectData.DirectionalLight != null)
                {
                    ModelRoot.SetActive(
                        ProjectData.DirectionalLight.Active);
                    ModelRoot.transform.position =
                        ProjectData.DirectionalLight.Position;
                    ModelRoot.transform.rotation =
                        ProjectData.DirectionalLight.Rotation;
                    ModelRoot.transform.localScale =
                        ProjectData.DirectionalLight.Scale;
                }
            }
            catch (Exception e)
            {
                LoadingOverlay.Logger.ShowError("An error occurred while loading the project.", e, null);
                Debug.LogException(e);
                // ResetProject replaces the partially loaded state, so the steps below still run
                // against a usable ProjectData.
                ResetProject();
                p = null;
            }

            // After a failed load ProjectPath is cleared, so it never points at the file that
            // failed to load.
            ProjectPath = p;
            // These steps run after both success and failure, refreshing the cameras and every
            // clip's salient states from whichever ProjectData is now current.
            PreviewCamera.ViewRenderersBack();
            MainCamera.ViewRenderersBack();

            foreach (var track in ProjectData.Timeline.Tracks)
            {
                foreach (var clip in track.Clips)
                {
                    clip.UpdateSalientStates();
                }
            }

            Timeline.SeekCurrentNoAdvance();
        }

        public void OpenProject()
        {
            // Only one file can be picked; a cancelled dialog returns before anything is cleared
            // or loaded.
            var paths = StandaloneFileBrowser.OpenFilePanel("Open Project", "",
                ProjectFileFilters, false);
            if (paths.Count == 0 ||
                !paths[0].HasData)
            {
                return;
            }

            LoadProject(paths[0].Name);
            FlatUi.LeftSide.Tabs.Refresh();
        }
    }
}
