/*
 * Cycles through the preview tabs under tabGroup and screenshots the active tab's camera. Each
 * button handler acts on the first active child: it hides that child and shows its neighbour,
 * wrapping at both ends. A screenshot click only records the camera and sets a flag. LateUpdate
 * then captures later in the frame, writes a PNG under the persistent data folder and clears the
 * flag. Listeners are added in OnEnable and removed in OnDisable so they do not stack across
 * enables.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class VirtualCameraTabSwitcher : MonoBehaviour
    {
        public Button TabButton;
        public RectTransform TabRect;
        [SerializeField] Transform tabGroup;
        [SerializeField] Button tabRightActivationButton;
        [SerializeField] Button tabLeftActivationButton;
        [SerializeField] Button screenshotButton;
        Camera cameraToScreenshot;
        bool doScreenShot;

        /// <summary>
        /// Creates the Screenshots folder if needed and builds the file name from the size and the
        /// local time to the second, such as screen_1920x1080_ followed by that time. Two shots of
        /// the same size in the same second share a path, and the later write replaces the earlier
        /// file.
        /// </summary>
        public static string BuildScreenshotPath(int width, int height)
        {
            DirectoryInfo photoTakingPath = Directory.CreateDirectory(Application.persistentDataPath);
            string screenShotsPath = Path.Combine(photoTakingPath.FullName, "Screenshots");

            if (!Directory.Exists(screenShotsPath)) Directory.CreateDirectory(screenShotsPath);
            return Path.Combine(screenShotsPath, $"screen_{width}x{height}_{System.DateTime.Now:yyyy-MM-dd_HH-mm-ss}.png");
        }

        void LateUpdate()
        {
            if (doScreenShot)
            {
                // The camera's own target and the active render texture are both saved here so
                // they can be restored after the capture.
                RenderTexture originalTargetTexture = cameraToScreenshot.targetTexture;
                RenderTexture previousRenderTexture = RenderTexture.active;
                int width = cameraToScreenshot.targetTexture.width;
                int height = cameraToScreenshot.targetTexture.height;

                // Rendering into a temporary texture of the same size, with a 24-bit depth buffer,
                // leaves the camera's normal output untouched.
                RenderTexture captureTexture = new RenderTexture(width, height, 24);
                cameraToScreenshot.targetTexture = captureTexture;
                Texture2D image = new Texture2D(width, height, TextureFormat.RGB24, false);

                cameraToScreenshot.Render();
                // ReadPixels reads from RenderTexture.active, so the capture texture has to be
                // made active first.
                RenderTexture.active = captureTexture;
                image.ReadPixels(new Rect(0, 0, width, height), 0, 0);

                cameraToScreenshot.targetTexture = originalTargetTexture;
                RenderTexture.active = previousRenderTexture;
                Destroy(captureTexture);

                byte[] bytes = image.EncodeToPNG();
                Destroy(image);
                string path = BuildScreenshotPath(width, height);
                File.WriteAllBytes(path, bytes);
                UI.Notification("Took screenshot to: " + path);

                // Clearing the flag makes each click produce exactly one file.
                doScreenShot = false;
            }
        }

        void NextTab()
        {
            for (int i = 0; i < tabGroup.childCount; ++i)
            {
                Transform child = tabGroup.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    // Wraps to the first tab after the last one; with three tabs, index 2 goes to
                    // 0.
                    if (i + 1 < tabGroup.childCount)
                    {
                        child.gameObject.SetActive(false);
                        tabGroup.GetChild(i + 1).gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                        tabGroup.GetChild(0).gameObject.SetActive(true);
                    }
                    // Without the break, the next iteration would find the tab just activated and
                    // advance again.
                    break;
                }
            }
        }

        void OnDisable()
        {
            tabRightActivationButton.onClick.RemoveListener(NextTab);
            tabLeftActivationButton.onClick.RemoveListener(PreviousTab);
            screenshotButton.onClick.RemoveListener(TakeScreenshot);
        }

        void OnEnable()
        {
            tabRightActivationButton.onClick.AddListener(NextTab);
            tabLeftActivationButton.onClick.AddListener(PreviousTab);
            screenshotButton.onClick.AddListener(TakeScreenshot);
        }

        void PreviousTab()
        {
            for (int i = 0; i < tabGroup.childCount; ++i)
            {
                Transform child = tabGroup.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    // Wraps to the last tab before the first one; with three tabs, index 0 goes to
                    // 2.
                    if (i - 1 >= 0)
                    {
                        child.gameObject.SetActive(false);
                        tabGroup.GetChild(i - 1).gameObject.SetActive(true);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                        tabGroup.GetChild(tabGroup.childCount - 1).gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }

        void TakeScreenshot()
        {
            for (int i = 0; i < tabGroup.childCount; ++i)
            {
                Transform child = tabGroup.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    cameraToScreenshot = child.GetComponent<VirtualCameraPreviewDesktop>().PreviewCamera;
                    // When the active child has no camera, the loop goes on to check later
                    // children.
                    if (cameraToScreenshot == null) Debug.Log("cameraToScreenshot == null");
                    else
                    {
                        doScreenShot = true;
                        break;
                    }
                }
            }
        }
    }
}
