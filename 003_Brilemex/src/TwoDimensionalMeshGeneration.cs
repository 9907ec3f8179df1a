/*
 * Turns a depth texture into a height-field mesh. The grid has textureResolution columns and
 * resolution rows, with x spread over meshScale, y over scale3D, and z set to each sampled pixel's
 * grayscale times depthScalar. SetTexture stores the depth image and material and builds the mesh,
 * and SetHeight changes the scalar and rebuilds it. Update rebuilds every frame while AutoUpdate
 * is set and the loading overlay is hidden. A single Mesh object is cleared and refilled on each
 * build.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class TwoDimensionalMeshGeneration : MonoBehaviour
    {
        /// <summary>
        /// Multiplies grayscale values in the 0–1 range; with the default −100, a grayscale of 0.5
        /// puts a vertex at z = −50.
        /// </summary>
        [SerializeField] private float depthScalar = -100f;
        /// <summary>
        /// Row count; textureResolution is the column count, so the defaults give 256 × 128 = 32768
        /// vertices, within the 65535 limit of the default 16-bit index format.
        /// </summary>
        [SerializeField] private int resolution = 128;
        [Header("Scale is used in 2D only")]
        [SerializeField] private float meshScale = 256f;
        [SerializeField] private float scale3D = 128f;
        [SerializeField] private int textureResolution = 256;
        public bool AutoUpdate;
        [SerializeField] private MeshFilter meshFilter;
        [SerializeField] private MeshRenderer meshRenderer;
        [SerializeField] private Texture2D depth;
        private bool _isTextured;
        /// <summary>
        /// Kept across rebuilds so that a new Mesh is not allocated each time.
        /// </summary>
        private Mesh _generatedMesh;

        public bool IsTextured
        {
            get => _isTextured;
            private set => _isTextured = value;
        }

        public void SetHeight(float intensity)
        {
            depthScalar = intensity;
            GenerateMesh();
        }

        [Availability(StepKind.Step2, LogLevel.Warning)]
        public void GenerateMesh()
        {
            if (_generatedMesh == null)
                _generatedMesh = new Mesh();
            else
                _generatedMesh.Clear();
            Mesh mesh = _generatedMesh;

            // Create mesh
            int vertexCount = textureResolution * resolution;
            Vector3[] vertices = new Vector3[vertexCount];
            Vector2[] uvs = new Vector2[vertexCount];
            // Step between sampled pixels; a 1024-wide depth image at 256 columns samples every
            // 4th pixel. Sample positions are truncated to whole pixels.
            float textureWin = (float)depth.width / textureResolution;
            float textureHin = (float)depth.height / resolution;

            for (int y = 0; y < resolution; y++)
            {
                for (int x = 0; x < textureResolution; x++)
                {
                    // Map grid coordinates
                    var xpos = ((float)x / textureResolution) * meshScale;
                    // Positions divide by the full count, so with the defaults x runs from 0 to
                    // 255, not 256.
                    var ypos = ((float)y / resolution) * scale3D;

                    // read the texture to get depth information
                    var pixelDepth = depth.GetPixel((int)(x * textureWin), (int)(y * textureHin)).grayscale;
                    var depthOffset = pixelDepth * depthScalar;

                    // Row-major index: vertex (x, y) sits at y × columns + x.
                    var vertexIndex = y * textureResolution + x;
                    vertices[vertexIndex] = new Vector3(xpos, ypos, depthOffset);
                    // UVs divide by count − 1, so the last column and row map exactly to 1, unlike
                    // the positions.
                    uvs[vertexIndex] = new Vector2((float)x / (textureResolution - 1),
                        (float)y / (resolution - 1));
                }
            }

            mesh.vertices = vertices;
            mesh.uv = uvs;

            // Each grid cell gives two triangles, or six indices; the defaults give 255 × 127 × 6
            // = 194310.
            int[] triangles = new int[(textureResolution - 1) * (resolution - 1) * 6];
            int trisVertIndex = 0;

            for (int y = 0; y < resolution - 1; y++)
            {
                for (int x = 0; x < textureResolution - 1; x++)
                {
                    int firstIndex = y * textureResolution + x;

                    // With 256 columns, the cell at (0,0) gives triangles (0, 257, 1) and (0, 256,
                    // 257), both wound the same way.
                    triangles[trisVertIndex + 0] = firstIndex;
                    triangles[trisVertIndex + 1] = firstIndex + textureResolution + 1;
                    triangles[trisVertIndex + 2] = firstIndex + 1;
                    triangles[trisVertIndex + 3] = firstIndex;
                    triangles[trisVertIndex + 4] = firstIndex + textureResolution;
                    triangles[trisVertIndex + 5] = firstIndex + textureResolution + 1;

                    trisVertIndex += 6;
                }
            }

            mesh.triangles = triangles;
            // Normals are recomputed from the new z values so that lighting follows the depth.
            mesh.RecalculateNormals();

            meshFilter.mesh = mesh;
        }

        public float GetHeight()
        {
            return depthScalar;
        }

        public void SetTexture(Texture2D texture2d, Material texture)
        {
            // The depth image must be stored before GenerateMesh reads it; IsTextured becomes true
            // only after the build succeeds.
            depth = texture2d;
            meshRenderer.material = texture;
            GenerateMesh();
            IsTextured = true;
        }

        private void Update()
        {
            // Rebuilding is skipped while the loading overlay is shown.
            if (LoadingOverlay.IsDisplayed)
                return;

            if (!AutoUpdate)
                return;

            GenerateMesh();
        }
    }
}
