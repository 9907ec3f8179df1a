// Stand-in for the Unity engine: renderers, mesh filters, colliders, cameras, lights, canvases and audio sources keeping the values set on them; nothing is drawn or played.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { m_Materials = new[] { value }; m_Instanced = false; } }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set { m_Materials = (Material[])value.Clone(); m_Instanced = false; } }

        /// <summary>As in Unity, the first read gives this renderer its own copies of the shared materials.</summary>
        public Material material
        {
            get { Instance(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get { Instance(); return (Material[])m_Materials.Clone(); } set => sharedMaterials = value; }

        void Instance()
        {
            if (m_Instanced) return;
            m_Instanced = true;
            if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
            else m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
        }

        public virtual Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                var b = mesh != null ? mesh.bounds : new Bounds();
                // Only the mesh's size is scaled here, and rotation is ignored, so a turned object
                // keeps its unrotated extents; Unity returns the world axis-aligned box that
                // encloses the rotated mesh.
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
            }
        }
        public Matrix4x4 localToWorldMatrix => transform.localToWorldMatrix;
        public Matrix4x4 worldToLocalMatrix => transform.worldToLocalMatrix;
        /// <summary>
        /// Always false in this stub, since nothing is drawn; in Unity it is true while any camera
        /// sees the renderer.
        /// </summary>
        public bool isVisible => false;
        [field: SerializeField] public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        [field: SerializeField] public bool receiveShadows { get; set; } = true;
        [field: SerializeField] public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        [field: SerializeField] public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;
        [field: SerializeField] public bool allowOcclusionWhenDynamic { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public bool forceRenderingOff { get; set; }
        [field: SerializeField] public uint renderingLayerMask { get; set; } = 1;
    }

    public class MeshRenderer : Renderer { }

    public enum MotionVectorGenerationMode { Camera = 0, Object = 1, ForceNoMotion = 2 }
    public enum LineAlignment { View = 0, TransformZ = 1 }
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Mesh mesh { get => m_Mesh ??= new Mesh(); set => m_Mesh = value; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] float[] m_BlendShapeWeights = new float[0];
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        [field: SerializeField] public Transform[] bones { get; set; } = new Transform[0];
        [field: SerializeField] public Transform rootBone { get; set; }
        [field: SerializeField] public bool updateWhenOffscreen { get; set; }
        [field: SerializeField] public SkinQuality quality { get; set; }
        [field: SerializeField] public Bounds localBounds { get; set; }

        public float GetBlendShapeWeight(int index) => index < m_BlendShapeWeights.Length ? m_BlendShapeWeights[index] : 0f;
        public void SetBlendShapeWeight(int index, float value)
        {
            if (index < 0) return;
            if (index >= m_BlendShapeWeights.Length) Array.Resize(ref m_BlendShapeWeights, index + 1);
            m_BlendShapeWeights[index] = value;
        }

        /// <summary>
        /// As in the base class, rotation is ignored here, while Unity encloses the rotated local
        /// bounds in a world axis-aligned box.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(localBounds.center), Vector3.Scale(localBounds.size, transform.lossyScale));

        /// <summary>The mesh as posed now, in this renderer's space: blend shapes (weight in percent) then linear blend skinning.</summary>
        public void BakeMesh(Mesh mesh) => BakeMesh(mesh, false);
        public void BakeMesh(Mesh mesh, bool useScale)
        {
            var src = sharedMesh;
            mesh.Clear();
            if (src == null) return;
            var v = src.vertices;
            for (int s = 0; s < src.blendShapeCount && s < m_BlendShapeWeights.Length; s++)
            {
                var d = src.BlendShapeDelta(s);
                if (d == null || m_BlendShapeWeights[s] == 0f) continue;
                float w = m_BlendShapeWeights[s] / 100f;
                for (int i = 0; i < v.Length && i < d.Length; i++) v[i] += d[i] * w;
            }
            var (count, weights, perVertex) = src.Skin;
            var bind = src.bindposes;
            if (count > 0 && bones.Length > 0 && perVertex.Length == v.Length)
            {
                var toLocal = transform.worldToLocalMatrix;
                if (!useScale) toLocal = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, transform.lossyScale) * toLocal;
                var m = new Matrix4x4[bones.Length];
                for (int b = 0; b < bones.Length; b++)
                    m[b] = bones[b] != null && b < bind.Length ? toLocal * bones[b].localToWorldMatrix * bind[b] : Matrix4x4.identity;
                int k = 0;
                for (int i = 0; i < v.Length; i++)
                {
                    var p = Vector3.zero;
                    float total = 0f;
                    for (int j = 0; j < perVertex[i]; j++, k++)
                    {
                        var bw = weights[k];
                        if (bw.boneIndex < m.Length) { p += m[bw.boneIndex].MultiplyPoint3x4(v[i]) * bw.weight; total += bw.weight; }
                    }
                    if (total > 0f) v[i] = p / total;
                }
            }
            mesh.vertices = v;
            mesh.normals = src.normals;
            mesh.uv = src.uv;
            for (int s = 0; s < src.subMeshCount; s++) mesh.SetIndices(src.GetIndices(s), src.GetTopology(s), s, false);
            mesh.RecalculateBounds();
        }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] positions) { if (positions.Length > m_Positions.Length) Array.Resize(ref m_Positions, positions.Length); Array.Copy(positions, m_Positions, positions.Length); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(m_Positions, positions, n); return n; }
        [field: SerializeField] public bool useWorldSpace { get; set; } = true;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;
        [field: SerializeField] public float widthMultiplier { get; set; } = 1f;
        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;
        [field: SerializeField] public int numCapVertices { get; set; }
        [field: SerializeField] public int numCornerVertices { get; set; }
        [field: SerializeField] public LineAlignment alignment { get; set; }
        [field: SerializeField] public LineTextureMode textureMode { get; set; }
        [field: SerializeField] public Vector2 textureScale { get; set; } = Vector2.one;
        [field: SerializeField] public float shadowBias { get; set; }
        [field: SerializeField] public bool generateLightingData { get; set; }
        [field: SerializeField] public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }
        /// <summary>
        /// A zero-size box at the transform's position, whatever the collider's shape or size;
        /// Unity gives the world axis-aligned box around the collider.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        [field: SerializeField] public int direction { get; set; } = 1;
    }

    public class MeshCollider : Collider
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        [field: SerializeField] public bool convex { get; set; }
    }

    public class Rigidbody : Component
    {
        [field: SerializeField] public bool isKinematic { get; set; }
        [field: SerializeField] public bool useGravity { get; set; } = true;
        [field: SerializeField] public float mass { get; set; } = 1f;
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A camera's settings and projection math (rays, screen points); it renders nothing.</summary>
    public class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000f;
        [field: SerializeField] public bool orthographic { get; set; }
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
        [field: SerializeField] public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        [field: SerializeField] public float depth { get; set; }
        [field: SerializeField] public bool usePhysicalProperties { get; set; }
        [field: SerializeField] public Vector2 sensorSize { get; set; } = new Vector2(36f, 24f);
        [field: SerializeField] public Vector2 lensShift { get; set; }
        [field: SerializeField] public bool allowHDR { get; set; } = true;
        [field: SerializeField] public bool allowMSAA { get; set; } = true;
        float m_Aspect = -1f;

        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsByType<Camera>(FindObjectsSortMode.None))
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera current => null;
        public static Camera[] allCameras => Array.FindAll(Object.FindObjectsByType<Camera>(FindObjectsSortMode.None), c => c.isActiveAndEnabled);

        public float focalLength
        {
            get => sensorSize.y / (2f * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f));
            set => fieldOfView = 2f * Mathf.Atan(sensorSize.y / (2f * value)) * Mathf.Rad2Deg;
        }

        public int pixelWidth => (int)(rect.width * (targetTexture != null ? targetTexture.width : Screen.width));
        public int pixelHeight => (int)(rect.height * (targetTexture != null ? targetTexture.height : Screen.height));
        public Rect pixelRect => new Rect(rect.x * (targetTexture != null ? targetTexture.width : Screen.width), rect.y * (targetTexture != null ? targetTexture.height : Screen.height), pixelWidth, pixelHeight);
        public float aspect { get => m_Aspect > 0f ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; set => m_Aspect = value; }
        public void ResetAspect() => m_Aspect = -1f;

        public static float VerticalToHorizontalFieldOfView(float verticalFieldOfView, float aspectRatio)
            => 2f * Mathf.Atan(Mathf.Tan(verticalFieldOfView * Mathf.Deg2Rad / 2f) * aspectRatio) * Mathf.Rad2Deg;
        public static float HorizontalToVerticalFieldOfView(float horizontalFieldOfView, float aspectRatio)
            => 2f * Mathf.Atan(Mathf.Tan(horizontalFieldOfView * Mathf.Deg2Rad / 2f) / aspectRatio) * Mathf.Rad2Deg;

        public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
        public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var r = pixelRect;
            float x = (pos.x - r.x) / r.width * 2f - 1f, y = (pos.y - r.y) / r.height * 2f - 1f;
            if (orthographic)
            {
                var o = transform.TransformPoint(new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var local = new Vector3(x * t * aspect, y * t, 1f) * nearClipPlane;
            var origin = transform.TransformPoint(local);
            return new Ray(origin, (origin - transform.position).normalized);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            var r = pixelRect;
            float x, y;
            if (orthographic) { x = local.x / (orthographicSize * aspect); y = local.y / orthographicSize; }
            else
            {
                float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
                x = local.z != 0f ? local.x / (local.z * t * aspect) : 0f;
                y = local.z != 0f ? local.y / (local.z * t) : 0f;
            }
            return new Vector3(r.x + (x + 1f) / 2f * r.width, r.y + (y + 1f) / 2f * r.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var ray = ScreenPointToRay(position);
            var dir = transform.InverseTransformDirection(ray.direction);
            return orthographic ? ray.origin + ray.direction * (position.z - nearClipPlane) : transform.position + ray.direction * (dir.z != 0f ? position.z / dir.z : 0f);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var s = WorldToScreenPoint(position);
            var r = pixelRect;
            return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
        }

        public Ray ViewportPointToRay(Vector3 pos) { var r = pixelRect; return ScreenPointToRay(new Vector3(r.x + pos.x * r.width, r.y + pos.y * r.height, pos.z)); }

        /// <summary>Nothing is rendered: the target keeps its pixels.</summary>
        public void Render() { }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public sealed class Light : Behaviour
    {
        [field: SerializeField] public LightType type { get; set; } = LightType.Point;
        [field: SerializeField] public float intensity { get; set; } = 1f;
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public float range { get; set; } = 10f;
        [field: SerializeField] public float spotAngle { get; set; } = 30f;
        [field: SerializeField] public LightShadows shadows { get; set; }
        [field: SerializeField] public float shadowStrength { get; set; } = 1f;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; }
        [field: SerializeField] public Camera worldCamera { get; set; }
        [field: SerializeField] public float scaleFactor { get; set; } = 1f;
        [field: SerializeField] public float referencePixelsPerUnit { get; set; } = 100f;
        [field: SerializeField] public bool overrideSorting { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
        [field: SerializeField] public bool pixelPerfect { get; set; }
        [field: SerializeField] public float planeDistance { get; set; } = 100f;
        [field: SerializeField] public int targetDisplay { get; set; }

        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null;
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c && c != null) root = c;
                return root;
            }
        }
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

        public static event Action willRenderCanvases;
        public static void ForceUpdateCanvases() => RaiseWillRenderCanvases();

        // Raised each frame after LateUpdate, as before Unity draws the canvases.
        internal static void RaiseWillRenderCanvases()
        {
            try { willRenderCanvases?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public int materialCount { get; set; }
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public float GetAlpha() => m_Color.a;
        /// <summary>
        /// Clear, SetMaterial, SetTexture and SetMesh keep nothing in this stub; in Unity they set
        /// or reset what this renderer draws.
        /// </summary>
        public void Clear() { }
        public void SetMaterial(Material material, int index) { }
        public void SetTexture(Texture texture) { }
        public void SetMesh(Mesh mesh) { }
    }

    /// <summary>Plays nothing: the source keeps its clip and settings, and the play position follows the clock while it "plays".</summary>
    public sealed class AudioSource : Behaviour
    {
        float m_StartedAt = -1f, m_Offset;
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public float spatialBlend { get; set; }

        public bool isPlaying => m_StartedAt >= 0f && clip != null && (loop || time < clip.length);

        public float time
        {
            get
            {
                float t = m_StartedAt >= 0f ? m_Offset + (Time.realtimeSinceStartup - m_StartedAt) * pitch : m_Offset;
                return clip != null && clip.length > 0f ? (loop ? t % clip.length : Math.Min(t, clip.length)) : 0f;
            }
            set { m_Offset = value; if (m_StartedAt >= 0f) m_StartedAt = Time.realtimeSinceStartup; }
        }

        public void Play() { m_StartedAt = Time.realtimeSinceStartup; }
        /// <summary>
        /// The delay is ignored and the clock starts at once; Unity waits that many samples before
        /// playing.
        /// </summary>
        public void Play(ulong delay) => Play();
        /// <summary>
        /// Does nothing: the clip and the volume scale are ignored, and neither time nor isPlaying
        /// changes, whereas Unity plays the clip once alongside whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public void Pause() { m_Offset = time; m_StartedAt = -1f; }
        public void UnPause() => Play();
        public void Stop() { m_StartedAt = -1f; m_Offset = 0f; }
    }
}
