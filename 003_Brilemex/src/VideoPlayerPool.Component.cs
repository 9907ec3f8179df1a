/*
 * Hands out VideoPlayer components that live on this object. A disabled player is reused before a
 * new one is added, and each new player gets its own copy of the default render texture. The list
 * only ever grows, so a player becomes reusable once it is disabled. Instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

namespace Brilemex
{
    public sealed class VideoPlayerPool : MonoBehaviour
    {
        [SerializeField] RenderTexture defaultVideoPlayerTexture;
        private readonly List<VideoPlayer> videoPlayerPool = new List<VideoPlayer>();
        public static VideoPlayerPool Instance { get; private set; }

        public VideoPlayer AcquirePlayer()
        {
            foreach (VideoPlayer videoPlayer in videoPlayerPool)
                if (!videoPlayer.isActiveAndEnabled)
                {
                    // Render and audio modes are set again because a previous user may have
                    // changed them, while the target texture is kept.
                    videoPlayer.enabled = true;
                    videoPlayer.renderMode = VideoRenderMode.RenderTexture;
                    videoPlayer.audioOutputMode = VideoAudioOutputMode.Direct;
                    return videoPlayer;
                }
            VideoPlayer newVideoPlayer = CreateVideoPlayer();
            videoPlayerPool.Add(newVideoPlayer);
            return newVideoPlayer;
        }

        void Awake()
        {
            Instance = this;
        }

        VideoPlayer CreateVideoPlayer()
        {
            VideoPlayer videoPlayer = gameObject.AddComponent(typeof(VideoPlayer)) as VideoPlayer;
            videoPlayer.playOnAwake = false;
            videoPlayer.waitForFirstFrame = true;
            videoPlayer.skipOnDrop = true;
            videoPlayer.isLooping = false;
            videoPlayer.renderMode = VideoRenderMode.RenderTexture;
            // Each player gets its own texture copy, so players do not draw over one another's
            // frames.
            videoPlayer.targetTexture = Instantiate(defaultVideoPlayerTexture);
            videoPlayer.audioOutputMode = VideoAudioOutputMode.Direct;
            return videoPlayer;
        }
    }
}
