/*
 * Opens the streaming panel by raising AppState.OpenRequested when the button is clicked.
 */
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using UnityEngine;

namespace Brilemex
{
    public sealed class OpenBrilemexStreaming : MonoBehaviour
    {
        [SerializeField] private Button _streamingButton;

        /// <summary>
        /// Removing the listener on disable keeps repeated enables from adding duplicate click
        /// handlers.
        /// </summary>
        private void OnDisable()
        {
            _streamingButton.onClick.RemoveListener(OpenStreamingPanel);
        }

        private void OnEnable()
        {
            _streamingButton.onClick.AddListener(OpenStreamingPanel);
        }

        private void OpenStreamingPanel() => AppState.OpenRequested.Invoke();
    }
}
