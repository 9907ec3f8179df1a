/*
 * Reuses VideoPlayer components instead of creating one for each use. Rent pops a returned player,
 * or adds a new one to a shared GameObject that is kept across scene loads. Either way, it
 * re-applies the same playback settings. Return only disables the player and pushes it back, so
 * Rent's reset is what restores its state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace Brilemex {
    public static class VideoPlayerPool {
        private static GameObject rootPooledObject;
        private static readonly Stack<VideoPlayer> stack = new();

        public static VideoPlayer Rent() {
            VideoPlayer result;
            if (stack.Count <= 0) {
                if (!rootPooledObject) {
                    rootPooledObject = new GameObject("VideoPlayerPool");
                    Object.DontDestroyOnLoad(rootPooledObject);
                }

                result = rootPooledObject.AddComponent<VideoPlayer>();
                // Each new player gets its own 1920x1080 target texture, and that texture stays
                // with it through later rents.
                result.targetTexture = new RenderTexture(1920, 1080, 0) {
                    name = "VideoPlayerTarget"
                };
            } else {
                result = stack.Pop();
            }

            result.enabled = true;
            result.playOnAwake = false;
            result.waitForFirstFrame = true;
            result.skipOnDrop = true;
            result.isLooping = false;
            result.renderMode = VideoRenderMode.RenderTexture;
            result.audioOutputMode = VideoAudioOutputMode.Direct;

            return result;
        }

        public static void Return(VideoPlayer videoPlayer) {
            videoPlayer.enabled = false;
            stack.Push(videoPlayer);
        }
    }
}
