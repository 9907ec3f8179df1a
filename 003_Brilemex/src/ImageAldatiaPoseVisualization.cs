/*
 * Draws pose landmarks over a RawImage by uploading their positions to a shader material as a
 * 42-entry vector array. Awake requires a Graphic and a RawImage and removes the component if
 * either is missing. Otherwise it creates a material from the named shader and assigns it, and
 * OnDestroy frees that material. SetLandmarks passes each landmark through the video
 * transformation and then a vertical flip before uploading; it clears everything instead when the
 * mocap visualization setting is off. ClearLandmarks writes (-1, -1) into every slot and uploads
 * once, then skips repeated calls until SetLandmarks runs again.
 */
using System;
using Brilemex.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class ImageAldatiaPoseVisualization : MonoBehaviour
    {
        public void ClearLandmarks()
        {
            // The flag starts true, so a clear before any SetLandmarks call leaves the array at
            // its zeroed initial values and uploads nothing.
            if (_hasCleared) return;
            _hasCleared = true;

            for (int i = 0; i < _landmarks.Length; i++)
            {
                // Every slot is reset, including slots that the last SetLandmarks call never
                // filled.
                _landmarks[i] = new Vector4(-1, -1, 0, 0);
            }

            UpdateMaterialProperties();
        }

        public void SetLandmarks(
            IItemList landmarks,
            VideoTransformation transformation = VideoTransformation.None)
        {
            if (!(bool)Settings.EnableMocapVisualization)
            {
                ClearLandmarks();
                return;
            }

            // Resetting the flag lets the next ClearLandmarks call take effect.
            _hasCleared = false;

            // Only the first Count slots are overwritten, and slots beyond them keep their earlier
            // values; Count must not exceed 42.
            for (int i = 0; i < landmarks.Count; i++)
            {
                // The Vector3 widens to a Vector4 with w set to 0. For example, Rotate90 maps
                // (0.2, 0.7) to (0.7, 0.8), and the flip then gives (0.7, 0.2).
                _landmarks[i] = FlipVertical(
                    ApplyVideoTransformation(landmarks[i].Position, transformation));
            }

            UpdateMaterialProperties();
        }

        private void UpdateMaterialProperties()
        {
            // The radii, width, outline and colours are re-sent with every upload along with the
            // landmark array.
            _rawImage?.materialForRendering?.SetVectorArray("_Landmarks", _landmarks);
            _rawImage?.materialForRendering?.SetFloat("_BodyLandmarkRadius", _bodyLandmarkRadius);
            _rawImage?.materialForRendering?.SetFloat("_FingerLandmarkRadius", _fingerLandmarkRadius);
            _rawImage?.materialForRendering?.SetFloat("_ConnectionWidth", _netWidth);
            _rawImage?.materialForRendering?.SetFloat("_OutlineSize", _outlineSize);
            _rawImage?.materialForRendering?.SetColor("_Color", Color.white);
            _rawImage?.materialForRendering?.SetColor("_OutlineColor", Color.black);
        }

        public static Vector3 FlipVertical(Vector3 value)
        {
            return new Vector3(value.x, 1 - value.y, value.z);
        }

        /// <summary>
        /// Coordinates are treated as normalized, so 1 - v mirrors an axis and swapping x and y
        /// turns the image by a quarter. The z value passes through unchanged.
        /// </summary>
        public static Vector3 ApplyVideoTransformation(Vector3 position, VideoTransformation transformation)
        {
            switch (transformation)
            {
                case VideoTransformation.None:
                    return position;
                case VideoTransformation.Rotate90:
                    return new Vector3(position.y, 1 - position.x, position.z);
                case VideoTransformation.Rotate270:
                    return new Vector3(1 - position.y, position.x, position.z);
                case VideoTransformation.Rotate180:
                    return new Vector3(1 - position.x, 1 - position.y, position.z);
                case VideoTransformation.FlipX:
                    return new Vector3(1 - position.x, position.y, position.z);
                case VideoTransformation.FlipY:
                    return new Vector3(position.x, 1 - position.y, position.z);
                case VideoTransformation.Rotate90FlipX:
                    return new Vector3(1 - position.y, 1 - position.x, position.z);
                case VideoTransformation.Rotate270FlipX:
                    return new Vector3(position.y, position.x, position.z);
                default:
                    throw new ArgumentOutOfRangeException(nameof(transformation), transformation, null);
            }
        }

        private void Awake()
        {
            var graphic = GetComponent<Graphic>();

            if (graphic == null)
            {
                Debug.LogError("ImageAldatiaPoseVisualization must be attached to a graphic.", gameObject);
                Destroy(this);
                return;
            }

            _rawImage = GetComponent<RawImage>();

            if (_rawImage == null)
            {
                Debug.LogError("ImageAldatiaPoseVisualization must be attached to a raw image.", gameObject);
                Destroy(this);
                return;
            }

            // Each instance gets its own material, so the landmark arrays of different images do
            // not interfere.
            _material = new Material(Shader.Find("UI/ImageAldatiaPoseVisualization"));
            graphic.material = _material;
        }

        private void OnDestroy()
        {
            if (_material)
            {
                Destroy(_material);
            }
        }

        private const float _bodyLandmarkRadius = 3;
        private const float _netWidth = 2;
        private const float _fingerLandmarkRadius = 1;
        private const float _outlineSize = 1;

        /// <summary>
        /// The size is fixed, and SetVectorArray uploads all 42 entries every time.
        /// </summary>
        private readonly Vector4[] _landmarks = new Vector4[42];
        private RawImage _rawImage;
        private Material _material;
        private bool _hasCleared = true;
    }
}
