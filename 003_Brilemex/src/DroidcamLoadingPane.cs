/*
 * Shows a searching message with icons, then updates the pane from a device count. A count of -1
 * shows an error, 0 shows a not-found hint, and any other value hides the whole pane.
 */
#nullable enable

using TMPro;
using UnityEngine;

namespace Brilemex
{
    public sealed class DroidcamLoadingPane : MonoBehaviour
    {
        [SerializeField]
        private GameObject iconsHolder = null!;

        [SerializeField]
        private TMP_Text infoText = null!;

        public void Show()
        {
            gameObject.SetActive(true);
            iconsHolder.SetActive(true);
            // The icons are switched back on here because HandleSearchResult turns them off for
            // error and empty results.
            infoText.text = "Searching for Droidcam OBS devices please wait...";
        }

        public void HandleSearchResult(int numFound)
        {
            if (numFound == -1)
            {
                iconsHolder.SetActive(false);
                infoText.text = "Something went wrong while finding Droidcam OBS devices. Please refresh devices.";
                
            }
            else if (numFound == 0)
            {
                iconsHolder.SetActive(false);
                infoText.text = "Found no Droidcam OBS devices.\n*If you are trying to connect Droidcam OBS devices and they are not showing make sure all devices are unlocked and refresh devices or add them manually.";
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
