/*
 * Shows one of four settings panels at a time; each public method passes its panel to a shared
 * selector that activates the matching panel and hides the other three.
 */
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Simple tab switcher used for switching between certain tabs. Not meant to be used an complex, more simpler stuff like the editor or similar.
    /// </summary>
    public sealed class UITabSwitcher : MonoBehaviour
    {
        [SerializeField] private RectTransform _transformGeneral;
        [SerializeField] private GameObject _tabHighlightTransformGeneral;

        /// <summary>
        /// Only the general and input-device tabs have highlight objects; the advanced and about
        /// tabs show their panel without one.
        /// </summary>
        [SerializeField] private RectTransform _transformInputDevice;
        [SerializeField] private GameObject _tabHighlightTransformInputDevice;

        [SerializeField] private RectTransform _transformAdvanced;
        [SerializeField] private RectTransform _transformAbout;

        public void ShowGeneralTab()
        {
            HandleTabSelect(_transformGeneral);
        }

        public void ShowControlsTab()
        {
            // The controls tab is backed by the input-device panel and its highlight.
            HandleTabSelect(_transformInputDevice);
        }

        public void ShowAdvancedTab()
        {
            HandleTabSelect(_transformAdvanced);
        }

        public void ShowAboutTab()
        {
            HandleTabSelect(_transformAbout);
        }

        private void HandleTabSelect(RectTransform target)
        {
            // Every panel is set from an equality test on each call, so only the matching panel
            // stays active; both highlights turn off for advanced or about.
            _transformAdvanced.gameObject.SetActive(target == _transformAdvanced);
            _transformInputDevice.gameObject.SetActive(target == _transformInputDevice);
            _tabHighlightTransformInputDevice.SetActive(target == _transformInputDevice);
            _tabHighlightTransformGeneral.SetActive(target == _transformGeneral);
            _transformGeneral.gameObject.SetActive(target == _transformGeneral);
            _transformAbout.gameObject.SetActive(target == _transformAbout);
        }
    }
}
