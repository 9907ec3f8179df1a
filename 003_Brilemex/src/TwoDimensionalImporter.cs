/*
 * Loads a color image and a depth image from two paths by web request and hands them to a single
 * mesh-generation instance, which it creates once and reuses. It also keeps a TextureMeshSource
 * record that mirrors the instance's position, rotation, scale and height. Each setter changes the
 * spawned object and writes the new value into that record when one exists, and each getter
 * returns a default while nothing is spawned. LoadTextures fetches both images one after the
 * other, spawns the instance, builds a fresh record and registers it with the CurrentProject found
 * in Awake. RestoreSnapshot instead rebuilds the instance from a record it is given.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Networking;

namespace Brilemex
{
    public sealed class TwoDimensionalImporter : MonoBehaviour
    {
        [SerializeField] private GameObject OriginalGizmo;
        [SerializeField] private TwoDimensionalMeshGeneration Prefab;
        /// <summary>
        /// Found in Awake, and read only when a load finishes, to register the new record.
        /// </summary>
        private CurrentProject _currentProject;
        /// <summary>
        /// Setters write through to this record so that it matches the spawned transform and
        /// height; it is replaced by RestoreSnapshot and after each load.
        /// </summary>
        [CanBeNull] private TextureMeshSource TrackableObjectData;
        /// <summary>
        /// Created on the first Spawn and reactivated on later calls; Hide only deactivates it, so
        /// there is never more than one.
        /// </summary>
        [CanBeNull] private TwoDimensionalMeshGeneration Spawned;

        public void SetHeight(float intensity)
        {
            if (Spawned == null)
                return;
            
            // The mesh stores the intensity as its depth scalar and rebuilds itself, so each call
            // regenerates the whole grid.
            Spawned.SetHeight(intensity);
            if (TrackableObjectData != null)
                TrackableObjectData.DepthFactor = intensity;
        }

        public void SetUniformScale(float scale)
        {
            if (Spawned == null)
                return;

            var newScale = new Vector3(scale, scale, scale);
            Spawned.transform.localScale = newScale;
            if (TrackableObjectData != null)
                TrackableObjectData.Scale = newScale;
        }

        public float GetHeight()
        {
            if (Spawned == null)
                return 0;
            return Spawned.GetHeight();
        }

        public Vector3 GetPosition()
        {
            // Unity's bool conversion is false both for null and for a destroyed object.
            if (Spawned)
                return Spawned.transform.position;
            return Vector3.zero;
        }

        public Vector3 GetRotation()
        {
            if (Spawned)
                return Spawned.transform.rotation.eulerAngles;
            return Vector3.zero;
        }

        public float GetScale()
        {
            // Returns only the x component, which matches the whole scale while scale is set
            // through SetUniformScale.
            if (Spawned)
                return Spawned.transform.localScale.x;
            return 1.0f;
        }

        public void Hide()
        {
            if (Spawned != null)
                Spawned.gameObject.SetActive(false);
        }

        public void RestoreSnapshot(TextureMeshSource trackableObjectData)
        {
            TrackableObjectData = trackableObjectData;
            
            // Spawn the images with loaded images
            Spawn(trackableObjectData.Texture, trackableObjectData.Depth);
            
            // Spawn runs first because it assigns Spawned; the transform is then overwritten from
            // the record, and SetHeight rebuilds the mesh with the stored depth factor. Unlike a
            // load, nothing is registered with the project.
            var twoDTransform = Spawned.transform;
            twoDTransform.position = trackableObjectData.Position;
            twoDTransform.rotation = trackableObjectData.Rotation;
            twoDTransform.localScale = trackableObjectData.Scale;
            SetHeight(trackableObjectData.DepthFactor);
        }

        public void LoadTextures(string pathToTexture, string pathToDepth)
        {
            // Returns at once; the object appears only after both requests complete.
            StartCoroutine(LoadTwoDRoutine(pathToTexture, pathToDepth));
        }

        public void SetPositionX(float xPos)
        {
            if (Spawned == null)
                return;

            // transform.position returns a copy, so one axis is changed on the copy and the whole
            // vector is assigned back.
            var position = Spawned.transform.position;
            position.x = xPos;
            Spawned.transform.position = position;
            if (TrackableObjectData != null)
                TrackableObjectData.Position = position;
        }

        public void SetPositionY(float yPos)
        {
            if (Spawned == null)
                return;

            var position = Spawned.transform.position;
            position.y = yPos;
            Spawned.transform.position = position;
            if (TrackableObjectData != null)
                TrackableObjectData.Position = position;
        }

        public void SetPositionZ(float zPos)
        {
            if (Spawned == null)
                return;

            var position = Spawned.transform.position;
            position.z = zPos;
            Spawned.transform.position = position;
            if (TrackableObjectData != null)
                TrackableObjectData.Position = position;
        }

        public void SetRotationX(float xRot)
        {
            if (Spawned == null)
                return;

            // The angles read back are Unity's own decomposition in the 0–360 range, so setting
            // one axis can change how the other two read; for example, x set to 120 reads back as
            // 60 with y and z at 180.
            var eulerAngles = Spawned.transform.eulerAngles;
            eulerAngles.x = xRot;
            var newQuaternion = Quaternion.Euler(eulerAngles);
            Spawned.transform.rotation = newQuaternion;
            if (TrackableObjectData != null)
                TrackableObjectData.Rotation = newQuaternion;
        }

        public void SetRotationY(float yRot)
        {
            if (Spawned == null)
                return;

            var eulerAngles = Spawned.transform.eulerAngles;
            eulerAngles.y = yRot;
            var newQuaternion = Quaternion.Euler(eulerAngles);
            Spawned.transform.rotation = newQuaternion;
            if (TrackableObjectData != null)
                TrackableObjectData.Rotation = newQuaternion;
        }

        public void SetRotationZ(float zRot)
        {
            if (Spawned == null)
                return;

            var eulerAngles = Spawned.transform.eulerAngles;
            eulerAngles.z = zRot;
            var newQuaternion = Quaternion.Euler(eulerAngles);
            Spawned.transform.rotation = newQuaternion;
            if (TrackableObjectData != null)
                TrackableObjectData.Rotation = newQuaternion;
        }

        private void Awake()
        {
            // Includes inactive objects, so the project is found even if it starts disabled.
            _currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        // Load with webrequest & coroutine
        private IEnumerator LoadTwoDRoutine(string pathToTexture, string pathToDepth)
        {
            // The 2×2 size is only a starting size; LoadImage resizes the texture to the decoded
            // image. If the request fails, the texture stays 2×2 and is still used.
            Texture2D colorImage = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            using (UnityWebRequest request = UnityWebRequest.Get(pathToTexture))
            {
                // The depth request starts only after this one finishes, so the two downloads run
                // one after the other.
                yield return request.SendWebRequest();

                // A null or empty error string is treated as success.
                if (string.IsNullOrEmpty(request.error))
                {
                    ImageConversion.LoadImage(colorImage, request.downloadHandler.data);
                    colorImage.mipMapBias = -1000f;
                    // Passing false uploads the pixels without generating mip levels; the texture
                    // was created without them.
                    colorImage.Apply(false);
                }
                else
                    Debug.LogError(request.error);
            }

            Texture2D depthImage = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            using (UnityWebRequest request = UnityWebRequest.Get(pathToDepth))
            {
                yield return request.SendWebRequest();

                if (string.IsNullOrEmpty(request.error))
                {
                    ImageConversion.LoadImage(depthImage, request.downloadHandler.data);
                    depthImage.mipMapBias = -1000f;
                    depthImage.Apply(false);
                }
                else
                    Debug.LogError(request.error);
            }

            // This step runs even when a request failed. The record captures the transform just
            // after Spawn, which is the prefab's transform for a new instance or the previous one
            // for a reused instance.
            Spawn(colorImage, depthImage);
            TrackableObjectData = new TextureMeshSource(colorImage, depthImage,
                Spawned.transform.position, Spawned.transform.rotation,
                Spawned.transform.localScale, Spawned.GetHeight());
            
            _currentProject.RegisterPendingCommand(TrackableObjectData);
        }

        private void Spawn(Texture2D colorImage, Texture2D depthImage)
        {
            if (Spawned == null)
                Spawned = Instantiate(Prefab);
            else
                Spawned.gameObject.SetActive(true);

            // Each call creates a new material with the URP Unlit shader that shows the color
            // image; the depth image is passed separately and shapes the geometry.
            var urpUnlitMaterial = new Material(Shader.Find("Universal Render Pipeline/Unlit"));
            urpUnlitMaterial.mainTexture = colorImage;
            Spawned.SetTexture(depthImage, urpUnlitMaterial);

            OriginalGizmo.SetActive(false);
            
            // force skybox update
            DynamicGI.UpdateEnvironment();
        }
    }
}
