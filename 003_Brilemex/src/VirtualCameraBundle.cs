/*
 * Sets up and tears down one virtual camera. Initialize registers the capture camera with the
 * launcher and gives it a fresh render texture of the requested size. It shows that texture in a
 * preview panel and moves the desktop preview under the shared parent, hiding the children already
 * there. Release undoes the registration, frees the texture and destroys the preview, the camera
 * rig and this object, so it needs Initialize to have set the launcher first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class VirtualCameraBundle : MonoBehaviour
    {
        [SerializeField] AspectRatioFitter previewAspectFitter;
        [SerializeField] Camera captureCamera;
        [SerializeField] Material tvPostProcessMaterial;
        [SerializeField] RenderTexture cameraTexturePrefab;
        [SerializeField] RawImage cameraPanelRawImage;
        [SerializeField] UnityLikeCamera unityLikeCamera;
        [SerializeField] VirtualCameraPreviewDesktop flatScreenPreviewDesktop;
        VirtualCameraInstantiation launcher;

        public void Initialize(int width, int height, VirtualCameraInstantiation launchData, Transform flatPreviewParent) // CALLED AFTER Instantiate BY launcher.
        {
            launcher = launchData;
            launcher.RuntimeCameras.Add(captureCamera);
            // Preparing fires after the camera joins RuntimeCameras but before the new texture is
            // assigned to it.
            launcher.Preparing.Invoke();
            RenderTexture cameraTexture = Instantiate(cameraTexturePrefab);
            // The copy is released before resizing because a created render texture cannot change
            // size. Create then allocates it at width by height.
            cameraTexture.Release();
            cameraTexture.width = width;
            cameraTexture.height = height;
            cameraTexture.Create();
            captureCamera.targetTexture = cameraTexture;

            // Children are hidden before the preview is reparented, so only the previews already
            // under the parent are affected.
            foreach (Transform child in flatPreviewParent) child.gameObject.SetActive(false);
            flatScreenPreviewDesktop.transform.SetParent(flatPreviewParent);

            cameraPanelRawImage.texture = cameraTexture;
            // Width over height, so a portrait texture keeps its portrait shape in the preview.
            previewAspectFitter.aspectRatio = (float)width / (float)height;
        }

        public void Release()
        {
            launcher.RuntimeCameras.Remove(captureCamera);
            RenderTexture cameraTexture = captureCamera.targetTexture;
            captureCamera.targetTexture = null;
            if (cameraTexture != null)
            {
                cameraTexture.Release();
                Destroy(cameraTexture);
            }
            Destroy(flatScreenPreviewDesktop.gameObject);
            Destroy(unityLikeCamera.gameObject);
            Destroy(gameObject);
        }
    }
}
