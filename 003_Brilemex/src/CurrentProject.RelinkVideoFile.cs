/*
 * Checks a replacement video file against a video animation asset, and points the asset at the
 * file only if it matches. A pooled VideoPlayer is prepared on the path, and the coroutine waits
 * each frame until it is ready or the local error handler has set an error. On success the file is
 * probed for frame count, size and frame rate, and any mismatch is reported instead of relinking.
 * A preparation error opens the video conversion panel instead.
 */
using Brilemex;
using Brilemex.Serialization;
using RootMotion.FinalIK;
using System;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Brilemex
{
public sealed partial class CurrentProject : MonoBehaviour
{
    private IEnumerator RelinkVideoFile(string path, VideoAnimationAsset videoAnimation)
    {
        // The overlay is disposed when this block exits, whichever branch runs.
        using (LoadingOverlay.Display("Re-linking video..."))
        {
            yield return null;

            VideoPlayer video_player = VideoPlayerPool.Rent();
            // This player draws nothing and plays no sound; it only tests whether the file can be
            // prepared.
            video_player.renderMode = VideoRenderMode.APIOnly;
            video_player.audioOutputMode = VideoAudioOutputMode.None;

            Exception error = null;
            // The handler is attached before the URL is set and Prepare is called, so errors
            // raised during preparation are caught.
            video_player.errorReceived += OnVideoError;

            video_player.url = path;
            video_player.Prepare();

            // The loop ends when the player is ready or OnVideoError has stored an error,
            // whichever comes first.
            while (!video_player.isPrepared && error == null)
            {
                yield return null;
            }

            // Detaching here means a later renter of this pooled player cannot write into this
            // coroutine's captured error.
            video_player.errorReceived -= OnVideoError;

            if (error == null)
            {
                (int width, int height, decimal frame_rate, int frame_count) =
                    VideoReader.ProbeVideoAsync(path, default)
                    .ConfigureAwait(true)
                    .GetAwaiter()
                    .GetResult();

                string issues = "";
                // Duration is stored as a frame count, so it is compared directly with the probed
                // count.
                if (videoAnimation.Duration != frame_count)
                {
                    issues +=
                        $"\n" +
                        $" - Original video had {videoAnimation.Duration} " +
                        $"frames, but this video has {frame_count}.";
                }
                if (videoAnimation.OriginalWidth != width || videoAnimation.OriginalHeight != height)
                {
                    issues +=
                        $"\n" +
                        $" - Original video had dimensions " +
                        $"{videoAnimation.OriginalWidth}x{videoAnimation.OriginalHeight}," +
                        $" but this video has {width}x{height}.";
                }
                // The tolerance absorbs rounding: 29.97 against 29.9702 passes, but 29.97 against
                // 30 differs by 0.03 and is reported.
                if (Math.Abs(videoAnimation.FrameRate.AsDouble() - (double)frame_rate) > 0.01)
                {
                    issues +=
                        $"\n" +
                        $" - Original video had frame rate " +
                        $"{videoAnimation.FrameRate.AsDouble()}" +
                        $", but this video has {(double)frame_rate}.";
                }
                // Any single mismatch leaves the asset's path unchanged.
                if (issues != "")
                {
                    LoadingOverlay.Logger.ShowError(
                        "This video file differs from the original:" + issues + ".",
                        null,
                        null
                    );
                }
                else
                {
                    videoAnimation.Path = path;

                    UI.Notification("Successfully relinked video path!");
                }
            }
            else
            {
                // The empty callback means closing the panel triggers nothing further here.
                FindAnyObjectByType<ConfirmVideoConversionPanel>(FindObjectsInactive.Include)
                .Show(
                    () => { }
                );
            }

            // Both branches reach this line, so the player goes back to the pool after success,
            // mismatch or error.
            VideoPlayerPool.Return(video_player);
            yield break;

            // A local function captures both error and path; assigning error is what ends the wait
            // loop above.
            void OnVideoError(VideoPlayer _, string message)
            {
                error = new Exception(
                    $"BRILEMEX: Failed to load video {path}.\n" +
                    $"Error message was {message}"
                );
            }
        }
    }
}
}
