/*
 * Keeps the app at 60 fps but renders only every sixth frame while idle, which gives 60/6 = 10
 * rendered frames per second. Every frame is rendered while the user interacts, a clip is
 * painting, the timeline plays, a hotkey is held, or ForceFullFramerate is set.
 */
#nullable enable

using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class DynamicallySetTargetFramerate : MonoBehaviour
    {
        [SerializeField]
        private bool tempHighFrameRate;
        
        public bool ForceFullFramerate
        {
            get => tempHighFrameRate;
            set => tempHighFrameRate = value;
        }

        private TakePlayback takePlayback = null!;
        private TimelinePlayback timelinePlayback = null!;

        private void Awake()
        {
            // Inactive objects are included so that playback components on disabled objects are
            // still found, because Update reads both of them every frame.
            takePlayback = FindAnyObjectByType<TakePlayback>(FindObjectsInactive.Include);
            timelinePlayback = FindAnyObjectByType<TimelinePlayback>(FindObjectsInactive.Include);
        }
        
        void Start()
        {
            // Vsync is turned off so that targetFrameRate takes effect.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
            OnDemandRendering.renderFrameInterval = 6;
        }

        void Update()
        {
            if (Input.GetMouseButton(0) ||
                Input.GetMouseButton(1) ||
                Input.GetMouseButton(2) ||
                Input.mouseScrollDelta != Vector2.zero ||
                takePlayback.Clip?.IsPainting == true ||
                timelinePlayback.State.Playing || 
                InputHandlers.hotkeys.Any(h => h.GetAnyKey()) ||
                ForceFullFramerate
               )
            {
                OnDemandRendering.renderFrameInterval = 1;
            }
            else
            {
                // Update keeps running at 60 per second while rendering is throttled, so input is
                // still checked every frame.
                OnDemandRendering.renderFrameInterval = 6;
            }
        }
    }
}
