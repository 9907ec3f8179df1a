/*
 * Moves the timeline preview container between two parents to enter or leave fullscreen, hiding
 * the black screen and panel button while fullscreen and restoring them on exit.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Brilemex
{
    public sealed class FullscreenTimelinePreview : MonoBehaviour
    {
        [SerializeField] private Transform _startingParent;
        [SerializeField] private GameObject _panelButton;
        [SerializeField] private GameObject _blackScreen;
        [SerializeField] private TimelinePreviewPanel _tprev;
        [SerializeField] private Transform _containerToDisplace;
        [SerializeField] private Transform _tprevContainer;

        /// <summary>
        /// Starts false, so the first toggle enters fullscreen; each call flips it.
        /// </summary>
        private bool _fullscreenMode;

        public void ToggleFullscreen()
        {
            if (_fullscreenMode)
            {
                _tprevContainer.SetParent(_tprev.transform);
                _tprevContainer.SetAsFirstSibling();
                // Runs after the container's own SetAsFirstSibling, so if both share a parent this
                // one ends up first and the container second.
                _containerToDisplace.SetAsFirstSibling();

                _blackScreen.SetActive(true);
                _panelButton.SetActive(true);
                _fullscreenMode = false;
            }
            else
            {
                _tprevContainer.SetParent(_startingParent);

                _blackScreen.SetActive(false);
                _panelButton.SetActive(false);
                _fullscreenMode = true;
            }
        }
    }
}
