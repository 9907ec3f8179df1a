using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Debug = UnityEngine.Debug;
using Material = UnityEngine.Material;
using Object = System.Object;
using Texture = UnityEngine.Texture;

namespace Brilemex
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public sealed class SkyboxMeshGeneration : MonoBehaviour
    {
        
        [SerializeField] private MeshFilter _meshFilter;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private float _depthModifier = -0.8f;
        [SerializeField] private int _longitudeCells = 256;
        [SerializeField] private int _latitudeCells = 128;
        [SerializeField] private Texture2D _texture2D;
        private bool _isReady;
        private Mesh _generatedMesh;

        public Texture2D HeightTexture
        {
            get => _texture2D;
            private set => _texture2D = value;
        }
        public bool IsBuilt
        {
            get => _isReady;
            private set => _isReady = value;
        }
        

        /// <param name="depthModifier">Values can be both positive and negative,
        /// a value of 0 will not have any distortion.</param>
        public void SetHeightScale(float depthModifier)
        {
            _depthModifier = depthModifier;
            RecalculateMeshWithTexture();
        }

        /// <summary>
        /// Returns the factor that multiplies the texture's grayscale values
        /// </summary>
        public float GetHeightScale()
        {
            return _depthModifier;
        }

        public void SetHeightMapAndMaterial(Texture2D texture2D, Material material)
        {
            HeightTexture = texture2D;
            meshRenderer.material = material;
            RecalculateMeshWithTexture();
            IsBuilt = true;
        }

        /// <summary>
        /// Converts the latitude and longitude from degrees to radians,
        /// and then from the coordinates to a position it into 3D space using spherical coordinates.
        /// The height is distorted more the closer the latitude is to the poles.
        /// </summary>
        private static Vector3 CoordinatesToPos(float latitude, float longitude, float height)
        {
            var latitudeRadians = Mathf.Deg2Rad * latitude;
            var longitudeRadians = Mathf.Deg2Rad * longitude;
            var x = Mathf.Cos(latitudeRadians) * Mathf.Cos(longitudeRadians);
            var y = Mathf.Sin(latitudeRadians);
            var z = Mathf.Cos(latitudeRadians) * Mathf.Sin(longitudeRadians);
            var distanceToCenter = Mathf.Sqrt(x * x + y * y + z * z);
            var distanceToEdges = Mathf.Abs(latitude / 90);
            // Pushes points near the poles back by up to half the height; at latitude 45 with
            // height 0.4 the offset is 0.4 * 0.5 * -0.5 = -0.1.
            var distortionOffset = height * distanceToEdges * -0.5f;
            // The unit-sphere point has length 1, so this scale is height plus the pole offset,
            // and the result is the point times (1 + scale).
            var scale = (height / distanceToCenter) + distortionOffset;

            return new Vector3(x, y, z) + scale * new Vector3(x, y, z);
        }

        /// <summary>
        /// We generate the mesh to fit with -90/90 pitch and -180/180 yaw
        /// Since it will be a skybox, the rotation will align with Quaternion.identity
        /// </summary>
        [Availability(StepKind.Step2, LogLevel.Warning)]
        private void RecalculateMeshWithTexture()
        {
            var mesh = new Mesh();
            // One extra row and column of vertices so the seam and both poles get their own copies
            // with u or v equal to 1; 256 by 128 cells gives 257 * 129 = 33153 vertices.
            var totalVerts = (_longitudeCells + 1) * (_latitudeCells + 1);
            var verts = new Vector3[totalVerts];
            var uv = new UnityEngine.Vector2[totalVerts];
            // Pixels per cell along each axis; sample positions are truncated to whole pixels.
            var xStride = (float)HeightTexture.width / _longitudeCells;
            var yStride = (float)HeightTexture.height / _latitudeCells;
            for (var i = 0; i <= _latitudeCells; i++)
            for (var j = 0; j <= _longitudeCells; j++)
            {
                var lat = (float)i / _latitudeCells * 180f - 90f; //Changes vertical Pitch from -90, +90
                var lon = (float)j / _longitudeCells * 360f - 180f; //Changes horizontal Yaw from -180, +180
                // Grayscale is 0 to 1, so the radial push ranges from 0 to the height scale,
                // inward when the scale is negative.
                var spherical = HeightTexture.GetPixel((int)(j * xStride), (int)(i * yStride)).grayscale * _depthModifier;
                var pos3D = CoordinatesToPos(lat, lon, spherical);
                verts[i * (_longitudeCells + 1) + j] = pos3D;
                uv[i * (_longitudeCells + 1) + j] = new UnityEngine.Vector2(((float)j) / _longitudeCells, (float)i / _latitudeCells);
                if (i == _latitudeCells) uv[((i) * (_longitudeCells + 1) + j)].y = 1f;
                if (j == _longitudeCells) uv[((i) * (_longitudeCells + 1) + j)].x = 1f;
            }
    
            mesh.vertices = verts;
            mesh.uv = uv;
            // Two triangles, six indices, per cell.
            var triangles = new int[(_longitudeCells) * _latitudeCells * 6];
            var ti = 0;
            for (var i = 0; i < _latitudeCells; i++)
            for (var j = 0; j < _longitudeCells; j++)
            {
                var index = i * (_longitudeCells + 1) + j;
                triangles[ti] = index;
                triangles[ti + 1] = index + 1;
                triangles[ti + 2] = index + _longitudeCells + 1;
                triangles[ti + 3] = index + 1; 
                triangles[ti + 4] = index + _longitudeCells + 2;
                triangles[ti + 5] = index + _longitudeCells + 1; 
                ti += 6;
            }
            mesh.triangles = triangles;
            // Normals are flipped after recalculation so lighting faces the centre, where the
            // viewer sits inside the sphere.
            mesh.RecalculateNormals();
            mesh.normals = mesh.normals
                .Select(n => -n)
                .ToArray();
            _meshFilter.mesh = mesh;
            if (_generatedMesh != null) Destroy(_generatedMesh);
            _generatedMesh = mesh;
            
        }
    }
}
