using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Video;
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed partial class CurrentProject : MonoBehaviour
    {
        /// <summary>
        /// Imports a new background skybox.
        /// </summary>
        /// <param name="pathToTexture">The path to la "lat-lon" image to apply as the skybox.</param>
        public IEnumerator ImportSkybox(string pathToTexture, string pathToDepth)
        {
            using (LoadingOverlay.Display("Importing skybox..."))
            {
                // Two frames pass before loading, whereas the other imports yield only once.
                yield return null;

                // Wait one frame to allow for UI update
                yield return null;

                // Failures are reported and logged here, and the overlay still closes because of
                // the using block.
                try
                {
                    Importer2D.LoadTextures(pathToTexture, pathToDepth);
                }
                catch (Exception ex)
                {
                    LoadingOverlay.Logger.ShowError("There was an error importing your texture(s).", ex, null);
                    Debug.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Imports an animation file.
        /// </summary>
        /// <param name="path">The path to the file to load.</param>
        public IEnumerator ImportAnimation(string path)
        {
            using (LoadingOverlay.Display("Importing animation(s)..."))
            {
                // Wait one frame to allow for UI update
                yield return null;

                UndoHistory.RunCommand(new ImportTakeCommand(path, ""));
            }
        }

        /// <summary>
        /// Imports a character file.
        /// </summary>
        /// <param name="index">The starting index of the character in its file.</param>
        /// <param name="path">The path to the file to load.</param>
        /// <param name="enforceTPoseOnImport">Whether or not to reset the model to T-pose after loading.</param>
        public IEnumerator ImportCharacter(int index, BrilemexModelType modelType, string path, bool enforceTPoseOnImport)
        {
            using (LoadingOverlay.Display("Importing character..."))
            {
                // Wait one frame to allow for UI update
                yield return null;

                UndoHistory.RunCommand(new ImportModelCommand(index, modelType, path, enforceTPoseOnImport));
            }
        }

        /// <summary>
        /// This method sets up videos for project import.
        /// </summary>
        /// <param name="paths">The paths to the videos.</param>
        /// <param name="createRigs">Whether or not to create rigs for the videos.</param>
        /// <param name="calibrationFrame">Which frame index in the takes is the calibration frame.</param>
        /// <param name="calibrationVideoIndex">Which video index in the paths is the calibration take.</param>
        public IEnumerator ImportVideos(IReadOnlyList<string> paths, bool createRigs, int calibrationFrame, int calibrationVideoIndex)
        {
            var errors = new string[paths.Count];
            var videoPlayerErrorDelegates = new VideoPlayer.ErrorEventHandler[paths.Count];
            var videoPlayers = new VideoPlayer[paths.Count];
            var takes = new PlayableTake[paths.Count];

            yield return null;

            // Start loading all videos simultaneously.
            for (int i = 0; i < paths.Count; i++)
            {
                videoPlayers[i] = VideoPlayerPool.Rent();
                videoPlayers[i].renderMode = VideoRenderMode.APIOnly;
                videoPlayers[i].audioOutputMode = VideoAudioOutputMode.None;

                // Copy the loop index so each handler writes its own slot; capturing i directly
                // would leave every handler writing errors[paths.Count].
                int errorIndex = i;
                videoPlayerErrorDelegates[i] = (source, message) => errors[errorIndex] = message;
                videoPlayers[i].errorReceived += videoPlayerErrorDelegates[i];
                videoPlayers[i].url = paths[i];
                videoPlayers[i].Prepare();
            }

            // We need to wait for all of them to load to get the number of frames.
            for (int i = 0; i < paths.Count; i++)
            {
                // Both exits matter: a player that fails to prepare never sets isPrepared, so only
                // the captured error message ends its wait. Waiting in index order still covers
                // every player, since all of them started preparing in the previous loop.
                while (!videoPlayers[i].isPrepared && errors[i] == null)
                {
                    yield return null;
                }
            }

            // Detach the handlers before the players go back to the pool, so a later renter's
            // errors cannot land in this call's array.
            for (int i = 0; i < paths.Count; i++)
            {
                videoPlayers[i].errorReceived -= videoPlayerErrorDelegates[i];
            }

            for (int i = 0; i < paths.Count; i++)
            {
                if (errors[i] == null)
                {
                    // This blocks the frame until the probe completes, because the result is read
                    // synchronously inside the coroutine.
                    var (width, height, frameRate, frameCount) = VideoReader.ProbeVideoAsync(paths[i], CancellationToken.None).ConfigureAwait(true).GetAwaiter().GetResult();

                    Brilemex avatar;
                    // With several videos and rig creation on, the i-th successful path goes to
                    // the i-th existing rig in project order, and a new rig is appended only when
                    // there are fewer rigs than that index. A failed video leaves its rig slot
                    // unused.
                    if (createRigs && paths.Count > 1)
                    {
                        int rigIndex = 0;
                        avatar = null;
                        foreach (Brilemex existing in ProjectData.Brilemexs)
                        {
                            if (existing.ModelType == BrilemexModelType.Default)
                            {
                                if (rigIndex == i)
                                {
                                    avatar = existing;
                                    break;
                                }
                                rigIndex++;
                            }
                        }

                        if (avatar == null)
                        {
                            avatar = ImportRig(ProjectData.Brilemexs.Count, BrilemexModelType.Default, Brilemex.PrimePath, false);
                        }
                    }
                    else
                    {
                        // This is null when the project has no brilemexs and no selection, and
                        // the take is then added with no avatar.
                        avatar = ProjectData.SelectedBrilemex ?? ProjectData.Brilemexs.FirstOrDefault();
                    }

                    takes[i] = ProjectData.AddTake(paths[i], width, height, new Timebase(frameRate), frameCount, avatar);
                    // Each successful import becomes the current take in turn, so the last
                    // successful path ends up current.
                    ProjectData.SelectedTake = takes[i];
                }
            }

            // All players are returned, including failed ones, after the probes and take creation
            // are done.
            for (int i = 0; i < paths.Count; i++)
            {
                VideoPlayerPool.Return(videoPlayers[i]);
            }

            // If any video failed, calibration is skipped completely and only the conversion
            // prompt runs, even when the calibration video itself loaded.
            if (errors.Any(e => e != null))
            {
                var confirmVideoConversionPanel = FindAnyObjectByType<ConfirmVideoConversionPanel>(FindObjectsInactive.Include);

                var errorCount = errors.Count(e => e != null);
                // Failed paths are gathered in their original order for transcoding, which happens
                // only if the panel's callback is invoked.
                var failedPaths = new string[errorCount];
                int failureIndex = 0;
                for (int i = 0; i < paths.Count; i++)
                {
                    if (errors[i] != null)
                    {
                        failedPaths[failureIndex] = paths[i];
                        failureIndex++;
                    }
                }

                confirmVideoConversionPanel.Show(() =>
                {
                    try
                    {
                        StartCoroutine(ConvertModels(failedPaths, new Progress<float>(), CancellationToken.None, converted => StartCoroutine(ImportVideos(converted, createRigs, calibrationFrame, calibrationVideoIndex))));
                    }
                    catch (Exception ex)
                    {
                        LoadingOverlay.Logger.ShowError("There was a problem transcoding your video.", ex, null);
                        Debug.LogException(ex);
                    }
                });
            }
            else if (calibrationVideoIndex != -1 && calibrationFrame != -1)
            {
                // This assumes calibrationVideoIndex lies within paths; because no error occurred
                // on this branch, takes[calibrationVideoIndex] has been filled.
                ILoadingTask calibrationTask = Mode.CalibrateFrame(takes[calibrationVideoIndex], calibrationFrame);
                // The take is synced to the timeline only after the calibration task raises
                // Finished.
                calibrationTask.Finished += () => Timeline.SeekCurrentNoAdvance();
                Layout.StartTask(calibrationTask);
            }

            if (createRigs)
            {
                Timeline.SeekCurrentNoAdvance();
            }
        }

        private IEnumerator RelinkRig(Brilemex brilemex, string path)
        {
            using (LoadingOverlay.Display("Re-linking rig..."))
            {
                // Wait one frame to allow for UI update
                yield return null;

                // Record the position before removal so the replacement model is loaded into the
                // same slot.
                int index = ProjectData.Brilemexs.IndexOf(brilemex);

                RemoveModel(brilemex);
                // Note that the replacement is loaded as an imported model, not the default rig.
                Brilemex newBrilemex = ImportRig(index, BrilemexModelType.Imported, path, brilemex.EnforceTPoseOnImport);

                foreach (var track in Model.Tracks)
                {
                    foreach (RuntimeClip clip in track.Clips)
                    {
                        // Clips still point at the removed instance, so every clip bound to it on
                        // every track is moved to the new model; other clips are left as they are.
                        if (clip.Avatar != null && clip.Avatar == brilemex)
                        {
                            clip.Avatar = newBrilemex;
                        }
                    }
                }
            }
        }
    }
}
