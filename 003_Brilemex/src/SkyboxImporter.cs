using System.Collections;
using System.IO;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.Networking;

namespace Brilemex
{
    /// <summary>
    /// The GameObject with this script is meant to be an indicator of the user's perspective for skybox imports
    /// Disables regular skybox, activates hemisphere, adds correct materials
    /// </summary>
    public sealed class SkyboxImporter : MonoBehaviour
    {
        [SerializeField]
        private Material           skyboxMaterial;

        [SerializeField]
        private DirectionalLightController skyboxLight;

        [SerializeField]
        private GameObject         underHemisphere;

        [SerializeField]
        private Material           skyMaterial;

        [SerializeField]
        private SkyboxMeshGeneration  skyboxMeshPrefab;

        // Project instance to add this skybox to when it's done importing
        private CurrentProject    currentProject;

        // In-memory representation of skybox mesh fields which are relevant to the serializer
        // Should be registered with the current project once done importing 
        [CanBeNull] private TextureMeshSource serializableSkybox;

        // Instance that manipulates the rendered skybox mesh
        // Should be set to the prefab instance once it's finished instantiating
        [CanBeNull] private SkyboxMeshGeneration createdSkyboxMesh;
        
        // Ambient light of Unity scene at start
        private float             skyboxAmbientIntensity;
        
        /// <summary>
        /// Calculates the brightest area of an image (so the skybox projection can be aimed at this brightest area)
        /// </summary>
        public static Rect FindBrightestRect(Texture2D image, int width, int height)
        {
            // Summed-area table with a zero first row and column, so any rectangle sum needs no
            // bounds checks. Indices run 0..width and 0..height inclusive.
            float[,] integral = new float[image.width + 1, image.height + 1];
            float[,] brightnesses = new float[image.width + 1, image.height + 1];
            for (int x = 0; x < image.width; x++)
            {
                for (int y = 0; y < image.height; y++)
                {
                    // brightnesses holds the running column sum: after this line it is the sum of
                    // pixels (x, 0..y).
                    brightnesses[x + 1, y + 1] = BrightnessFromColor(image.GetPixel(x, y));
                    brightnesses[x + 1, y + 1] += brightnesses[x + 1, y]; // +column
                    // integral[x+1, y+1] = column sum at x plus integral of the column to the
                    // left, i.e. the sum over pixels (0..x, 0..y).
                    integral[x + 1, y + 1] = brightnesses[x + 1, y + 1] + integral[x, y + 1]; // +row
                }
            }

            // Starting at zero means an all-black image, or one too small for any window, returns
            // the corner rectangle at (0, 0).
            float maxBrightness = 0;
            // set starting point in the corner
            float startX = 0;
            float startY = 0;

            // Loops stop one short of image.width - width, so the rightmost and bottom window
            // positions are never tested. If the image is smaller than the window, neither loop
            // runs.
            for (int x = 0; x < image.width - width; x++)
            {
                for (int y = 0; y < image.height - height; y++)
                {
                    // sum the rectangle by grabbing 4 corner values from integral image
                    float currentBrightness = integral[x + width + 1, y + height + 1] + integral[x, y] -
                                              integral[x, y + height + 1] - integral[x + width + 1, y];
                    // Strict comparison keeps the first window found on ties, scanning column by
                    // column from the lower-left corner.
                    if (currentBrightness > maxBrightness)
                    {
                        maxBrightness = currentBrightness;
                        startX = x;
                        startY = y;
                    }
                }
            }

            // Position is in pixel coordinates with y counted from the bottom, as GetPixel uses.
            return new Rect(startX, startY, width, height);
        }
        
        /// <summary>
        /// Sets the height scale of the skybox mesh
        /// </summary>
        public void SetSkyboxExposure(float hemisphereRadius)
        {
            // Without a created mesh nothing is stored, so the value is also not saved to the
            // project.
            if (createdSkyboxMesh == null) return; // To serialize this change, should call this function with this set
            
            createdSkyboxMesh.SetHeightScale(hemisphereRadius);
            if (serializableSkybox != null)
                serializableSkybox.DepthFactor = hemisphereRadius;
        }

        /// <summary>
        /// Sets the scale of the skybox, which scales along all axes
        /// </summary>
        public void SetUniformScale(float screenScale)
        {
            if (createdSkyboxMesh == null) return; // To serialize this change, should call this function with this set

            // Scale is always uniform, which lets GetScale read only the x component.
            Vector3 newScale = new (screenScale, screenScale, screenScale);
            createdSkyboxMesh.transform.localScale = newScale;
            if (serializableSkybox != null)
                serializableSkybox.Scale = newScale;
        }

        /// <summary>
        /// Returns the height scale of the skybox mesh
        /// This value is used by the Unity UI
        /// </summary>
        public float GetOpacity()
        {
            // Returns 0 before any mesh exists, so the UI shows zero until an import or snapshot
            // finishes.
            return createdSkyboxMesh == null ? 0 : createdSkyboxMesh.GetHeightScale();
        }
        
        /// <summary>
        /// Gets the scale of the skybox, which is always uniform along each axis
        /// This value is used by the Unity UI
        /// </summary>
        public float GetScale()
        {
            return createdSkyboxMesh == null ? 0 : createdSkyboxMesh.transform.localScale.x;
        }

        /// <summary>
        /// Gets the rotation about the Y axis of the skybox hemisphere
        /// This value is used by the Unity UI
        /// </summary>
        public float GetRotationY()
        {
            // eulerAngles.y is in degrees in the range 0 to 360, so a value set as -90 reads back
            // as 270.
            return createdSkyboxMesh == null ? 0 : createdSkyboxMesh.transform.eulerAngles.y;
        }

        public void ApplySnapshot(TextureMeshSource skybox)
        {
            // Assigned first so the setters called below write into this snapshot object, not the
            // previous one.
            serializableSkybox = skybox;
            
            // The one-argument overload sets the sky material and aims the light; the two-argument
            // one builds or reactivates the mesh. Both are needed, and the mesh must exist before
            // its transform is read below.
            SetHemisphereTexture(skybox.Texture);
            if (skybox.Depth == null) return; // without a depth map there is no mesh, as at import
            SetHemisphereTexture(skybox.Texture, skybox.Depth);

            Transform meshTransform = createdSkyboxMesh.transform;
            meshTransform.position = skybox.Position;
            meshTransform.rotation = skybox.Rotation;
            meshTransform.localScale = skybox.Scale;
            // Applied last because it only takes effect once createdSkyboxMesh is set by the call
            // above.
            SetSkyboxExposure(skybox.DepthFactor);
        }

        /// <summary>
        /// Given the file paths to the skybox texture and optionally, the depth texture, loads the skybox textures
        /// from them and then render a mesh using them
        /// </summary>
        /// <param name="pathToTexture">File path to the 2D skybox texture</param>
        /// <param name="pathToDepth">File path to the 2D depth texture if it exists</param>
        public void LoadSkybox(string pathToTexture, string pathToDepth = null) => StartCoroutine(SetSkyboxAfterImportingTextures(pathToTexture, pathToDepth));

        /// <summary>
        /// Disables hemisphere, enables regular skybox again (ie undoes all the effects of this controller)
        /// </summary>
        [Availability]
        public void ApplySkyboxToRenderSettings()
        {
            // Reverses SetHemisphereTexture: shows the ground hemisphere, hides the mesh, and
            // restores the ambient intensity cached in Awake.
            underHemisphere.SetActive(true);
            if (createdSkyboxMesh != null)
                createdSkyboxMesh.gameObject.SetActive(false);
            RenderSettings.skybox = skyMaterial;
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
            RenderSettings.ambientIntensity = skyboxAmbientIntensity;
            RenderSettings.fog = true;
            RenderSettings.fogDensity = 0.03f;
            // Needed so ambient lighting is rebuilt from the restored sky material.
            DynamicGI.UpdateEnvironment();
        }

        /// <summary>
        /// Sets the height of the skybox hemisphere
        /// </summary>
        /// <param name="height">Hemisphere Y position</param>
        public void SetHeight(float height)
        {
            if (createdSkyboxMesh == null) return; // To serialize this change, should call this function with this set

            // X and Z are always reset to zero, so the mesh stays centred on the vertical axis.
            Vector3 newPosition = new(0, height, 0);
            createdSkyboxMesh.transform.position = newPosition;
            if (serializableSkybox != null)
                serializableSkybox.Position = newPosition;
        }

        /// <summary>
        /// Rotates the at the Y axis
        /// </summary>
        /// <param name="rotationYAxis">New value of Y rotation</param>
        public void SetRotationY(float rotationYAxis)
        {
            if (createdSkyboxMesh == null) return; // To serialize this change, should call this function with this set

            // Only Y is replaced; the existing X and Z angles are kept.
            Vector3 eulerRotation = createdSkyboxMesh.transform.eulerAngles;
            eulerRotation.y = rotationYAxis;
            Quaternion rotation = Quaternion.Euler(eulerRotation);
            createdSkyboxMesh.transform.rotation = rotation;
            if (serializableSkybox != null)
                serializableSkybox.Rotation = rotation;
        }

        /// <summary>
        /// Calculates RGB average of a given color to get an approximate brightness
        /// </summary>
        /// <param name="color">Color to calculate</param>
        private static float BrightnessFromColor(Color color)
        {
            // Unweighted average, range 0 to 1 for standard colours; pure red, green or blue all
            // count as 1/3.
            return (color.r + color.g + color.b) / 3;
        }

        /// <summary>
        /// Caches the ambient intensity of the scene at the start
        /// </summary>
        private void Awake()
        {
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            // Must be read before any import switches the ambient mode, so
            // ApplySkyboxToRenderSettings can restore it.
            skyboxAmbientIntensity = RenderSettings.ambientIntensity;
        }

        private void SetFogValues(Texture2D skyboxTexture)
        {
            // 50x50 pixel window. Example: on a 2048x1024 image a window starting at (1000, 600)
            // has centre (1025, 625), giving the normalized point (0.50, 0.61).
            Rect brightestRegion = FindBrightestRect(skyboxTexture, 50, 50);
            Vector2 normalizedPoint = new Vector2(brightestRegion.center.x / skyboxTexture.width, brightestRegion.center.y / skyboxTexture.height);
            skyboxLight.SetDirectionFromPoint(normalizedPoint);
            skyboxLight.gameObject.SetActive(true);
        }

        /// <summary>
        /// Loads a texture based on a file path, then applies that texture to the skybox
        /// </summary>
        /// <param name="pathToTexture"></param>
        /// <param name="pathToDepth"></param>
        private IEnumerator SetSkyboxAfterImportingTextures(string pathToTexture, [CanBeNull] string pathToDepth)
        {
            // 2x2 is a placeholder size; LoadImage resizes the texture to the decoded image.
            Texture2D colorTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            using (UnityWebRequest www = UnityWebRequest.Get(pathToTexture))
            {
                yield return www.SendWebRequest();

                // On failure the colour texture stays a 2x2 blank and the sky material is not
                // changed, but the snapshot below is still built from it.
                if (string.IsNullOrEmpty(www.error))
                {
                    ImageConversion.LoadImage(colorTexture, www.downloadHandler.data);
                    // A strongly negative bias forces the sharpest level; with mipmaps disabled it
                    // has no effect on level choice.
                    colorTexture.mipMapBias = -1000; // Sharpens texture
                    colorTexture.Apply(false);
                    SetHemisphereTexture(colorTexture);
                }
                else
                {
                    Debug.LogError(www.error);
                }
            }

            // Stays null when no depth path is given, and the snapshot then records no depth.
            Texture2D depthTexture = null;  
            
            // If depth map exists, load that, too.
            if (!string.IsNullOrEmpty(pathToDepth))
            {
                depthTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                using (UnityWebRequest www = UnityWebRequest.Get(pathToDepth))
                {
                    yield return www.SendWebRequest();

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ImageConversion.LoadImage(depthTexture, www.downloadHandler.data);
                        depthTexture.mipMapBias = -1000; // Sharpens texture
                        depthTexture.Apply(false);
                        // The mesh is only created here, after a depth map loads. Without a depth
                        // path, createdSkyboxMesh remains unset unless an earlier import or
                        // snapshot made it, and the next line would then fail.
                        SetHemisphereTexture(colorTexture, depthTexture);
                    }
                    else
                    {
                        Debug.LogError(www.error);
                    }
                }
            }

            // Current mesh transform and height scale are captured so the registered snapshot
            // starts in step with the scene.
            serializableSkybox = createdSkyboxMesh == null ? new TextureMeshSource(colorTexture, depthTexture) : new TextureMeshSource(colorTexture, depthTexture, createdSkyboxMesh.transform.position, createdSkyboxMesh.transform.rotation, createdSkyboxMesh.transform.localScale, createdSkyboxMesh.GetHeightScale());
            currentProject.RegisterLoadedCommand(serializableSkybox);
        }

        /// <summary>
        /// Sets material of skybox to given texture, and turns on the hemisphere
        /// </summary>
        /// <param name="skyboxImage">The 2D texture to set</param>
        private void SetHemisphereTexture(Texture2D skyboxImage)
        {
            // Sets the sky material to the image and disables fog so the panorama is not tinted.
            skyboxMaterial.SetTexture("_Tex", skyboxImage);
            RenderSettings.skybox = skyboxMaterial;
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Skybox;
            RenderSettings.fog = false;
            SetFogValues(skyboxImage);
            DynamicGI.UpdateEnvironment();
            // Hidden because the imported image replaces the ground view.
            underHemisphere.SetActive(false);

        }
        
        /// <summary>
        /// Creates the skybox mesh renderer
        /// </summary>
        private void SetHemisphereTexture(Texture2D skyboxImage, Texture2D depthImage)
        {
            // A new material is made on every call, so repeated imports each allocate one.
            Material skyboxMaterialA = new (Shader.Find("Universal Render Pipeline/Unlit"))
            {
                mainTexture = skyboxImage
            };
            
            // The mesh is reused across imports; only the first call instantiates the prefab.
            if (createdSkyboxMesh == null)
                createdSkyboxMesh = Instantiate(skyboxMeshPrefab);
            else
                createdSkyboxMesh.gameObject.SetActive(true);
            
            createdSkyboxMesh.SetHeightMapAndMaterial(depthImage, skyboxMaterialA);
            underHemisphere.SetActive(false);
        }
    }
}
