// Stand-in for the Unity engine: Mesh, holding its vertex data, indices, bone weights and blend shapes; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public struct BoneWeight1
    {
        public float weight { get; set; }
        public int boneIndex { get; set; }
    }

    public struct BoneWeight
    {
        public float weight0 { get; set; }
        public float weight1 { get; set; }
        public float weight2 { get; set; }
        public float weight3 { get; set; }
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        sealed class BlendShape { public string name; public List<(float weight, Vector3[] dv, Vector3[] dn, Vector3[] dt)> frames = new List<(float, Vector3[], Vector3[], Vector3[])>(); }

        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_UV = new Vector2[0], m_UV2 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        List<(int[] indices, MeshTopology topology)> m_SubMeshes = new List<(int[], MeshTopology)> { (new int[0], MeshTopology.Triangles) };
        Matrix4x4[] m_Bindposes = new Matrix4x4[0];
        byte[] m_BonesPerVertex = new byte[0];
        BoneWeight1[] m_Weights = new BoneWeight1[0];
        List<BlendShape> m_BlendShapes = new List<BlendShape>();

        public Mesh() { }

        internal override Object CloneAsset()
        {
            var m = (Mesh)base.CloneAsset();
            m.m_SubMeshes = m_SubMeshes.Select(s => ((int[])s.indices.Clone(), s.topology)).ToList();
            m.m_BlendShapes = new List<BlendShape>(m_BlendShapes);
            return m;
        }

        public bool isReadable => true;
        public Bounds bounds { get; set; }
        public int vertexCount => m_Vertices.Length;
        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector4[] tangents { get => (Vector4[])m_Tangents.Clone(); set => m_Tangents = (Vector4[])(value ?? new Vector4[0]).Clone(); }
        /// <summary>
        /// Any length is kept here with no error; Unity logs an error and rejects a uv, normal,
        /// tangent or color array whose length differs from the vertex count.
        /// </summary>
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public Vector2[] uv2 { get => (Vector2[])m_UV2.Clone(); set => m_UV2 = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])(value ?? new Color[0]).Clone(); }
        public Color32[] colors32 { get => Array.ConvertAll(m_Colors, c => (Color32)c); set => m_Colors = Array.ConvertAll(value ?? new Color32[0], c => (Color)c); }
        public Matrix4x4[] bindposes { get => (Matrix4x4[])m_Bindposes.Clone(); set => m_Bindposes = (Matrix4x4[])(value ?? new Matrix4x4[0]).Clone(); }
        public int[] triangles
        {
            get => m_SubMeshes.Where(s => s.topology == MeshTopology.Triangles).SelectMany(s => s.indices).ToArray();
            // No index is checked against the vertex count here; Unity logs an error and refuses
            // indices that point past the vertex array.
            set { m_SubMeshes.Clear(); m_SubMeshes.Add(((int[])value.Clone(), MeshTopology.Triangles)); RecalculateBounds(); }
        }
        public int subMeshCount
        {
            get => m_SubMeshes.Count;
            set { while (m_SubMeshes.Count < value) m_SubMeshes.Add((new int[0], MeshTopology.Triangles)); if (m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
        }

        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
        public void SetVertices(Vector3[] inVertices) => vertices = inVertices;
        public void SetNormals(List<Vector3> inNormals) => normals = inNormals.ToArray();
        /// <summary>
        /// Any channel other than 0 writes uv2 here; Unity keeps eight channels, so channel 2 and
        /// above go to uv3 and beyond.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else uv2 = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) => colors = inColors.ToArray();
        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds = true) => SetIndices(triangles, MeshTopology.Triangles, submesh, calculateBounds);
        public void SetTriangles(List<int> triangles, int submesh) => SetTriangles(triangles.ToArray(), submesh);
        public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].indices.Clone();
        public int[] GetIndices(int submesh) => (int[])m_SubMeshes[submesh].indices.Clone();
        public MeshTopology GetTopology(int submesh) => m_SubMeshes[submesh].topology;
        public void SetIndices(int[] indices, MeshTopology topology, int submesh, bool calculateBounds = true)
        {
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            m_SubMeshes[submesh] = ((int[])indices.Clone(), topology);
            if (calculateBounds) RecalculateBounds();
        }

        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0]; m_UV = new Vector2[0]; m_UV2 = new Vector2[0];
            m_Colors = new Color[0]; m_SubMeshes = new List<(int[], MeshTopology)> { (new int[0], MeshTopology.Triangles) };
            m_BonesPerVertex = new byte[0]; m_Weights = new BoneWeight1[0]; m_BlendShapes.Clear();
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Vertex normals as the normalized sum of the normals of the triangles around each vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            var tris = triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                var face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += face; n[b] += face; n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        public void RecalculateTangents()
        {
            var t = new Vector4[m_Vertices.Length];
            for (int i = 0; i < t.Length; i++)
            {
                var normal = i < m_Normals.Length ? m_Normals[i] : Vector3.up;
                // The tangent here ignores the UVs and is just a direction perpendicular to the
                // normal, with w always 1; Unity derives tangents from the UVs and normals.
                var tan = Vector3.Cross(normal, Mathf.Abs(normal.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
                t[i] = new Vector4(tan.x, tan.y, tan.z, 1f);
            }
            m_Tangents = t;
        }

        public void RecalculateUVDistributionMetrics(float uvAreaThreshold = 1e-9f) { }
        /// <summary>
        /// Optimize leaves vertex and index order as it is here; Unity may reorder both.
        /// </summary>
        public void Optimize() { }
        public void MarkDynamic() { }
        /// <summary>
        /// Does nothing here, so isReadable stays true and the vertex data stays reachable; in
        /// Unity, passing true frees the CPU copy and makes the mesh unreadable.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        // Bone weights
        public void SetBoneWeights(NativeArray<byte> bonesPerVertex, NativeArray<BoneWeight1> weights)
        {
            m_BonesPerVertex = bonesPerVertex.ToArray();
            m_Weights = weights.ToArray();
        }
        public NativeArray<byte> GetBonesPerVertex() => ToNative(m_BonesPerVertex);
        public NativeArray<BoneWeight1> GetAllBoneWeights() => ToNative(m_Weights);
        public BoneWeight[] boneWeights
        {
            get
            {
                var result = new BoneWeight[m_BonesPerVertex.Length];
                int k = 0;
                for (int v = 0; v < result.Length; v++)
                {
                    var w = new BoneWeight();
                    for (int j = 0; j < m_BonesPerVertex[v]; j++, k++)
                        switch (j)
                        {
                            case 0: w.boneIndex0 = m_Weights[k].boneIndex; w.weight0 = m_Weights[k].weight; break;
                            case 1: w.boneIndex1 = m_Weights[k].boneIndex; w.weight1 = m_Weights[k].weight; break;
                            case 2: w.boneIndex2 = m_Weights[k].boneIndex; w.weight2 = m_Weights[k].weight; break;
                            case 3: w.boneIndex3 = m_Weights[k].boneIndex; w.weight3 = m_Weights[k].weight; break;
                        }
                    result[v] = w;
                }
                return result;
            }
            set
            {
                var per = new List<byte>(); var all = new List<BoneWeight1>();
                foreach (var w in value)
                {
                    byte n = 0;
                    foreach (var (i, wt) in new[] { (w.boneIndex0, w.weight0), (w.boneIndex1, w.weight1), (w.boneIndex2, w.weight2), (w.boneIndex3, w.weight3) })
                        if (wt > 0f) { all.Add(new BoneWeight1 { boneIndex = i, weight = wt }); n++; }
                    per.Add(n);
                }
                m_BonesPerVertex = per.ToArray(); m_Weights = all.ToArray();
            }
        }

        static NativeArray<T> ToNative<T>(T[] data) where T : struct
        {
            var a = new NativeArray<T>(data.Length, Allocator.Temp);
            for (int i = 0; i < data.Length; i++) a[i] = data[i];
            return a;
        }

        internal (int count, BoneWeight1[] weights, byte[] perVertex) Skin => (m_Weights.Length, m_Weights, m_BonesPerVertex);

        // Blend shapes
        public int blendShapeCount => m_BlendShapes.Count;
        public string GetBlendShapeName(int shapeIndex) => m_BlendShapes[shapeIndex].name;
        public int GetBlendShapeIndex(string blendShapeName) => m_BlendShapes.FindIndex(b => b.name == blendShapeName);
        public int GetBlendShapeFrameCount(int shapeIndex) => m_BlendShapes[shapeIndex].frames.Count;
        public float GetBlendShapeFrameWeight(int shapeIndex, int frameIndex) => m_BlendShapes[shapeIndex].frames[frameIndex].weight;
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            var shape = m_BlendShapes.Find(b => b.name == shapeName);
            if (shape == null) m_BlendShapes.Add(shape = new BlendShape { name = shapeName });
            // Nothing is checked here; Unity refuses a frame whose weight is not above the shape's
            // last frame, or whose delta arrays differ in length from the vertex count.
            shape.frames.Add((frameWeight, (Vector3[])deltaVertices?.Clone(), (Vector3[])deltaNormals?.Clone(), (Vector3[])deltaTangents?.Clone()));
        }
        public void GetBlendShapeFrameVertices(int shapeIndex, int frameIndex, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            var f = m_BlendShapes[shapeIndex].frames[frameIndex];
            f.dv?.CopyTo(deltaVertices, 0);
            if (deltaNormals != null) f.dn?.CopyTo(deltaNormals, 0);
            if (deltaTangents != null) f.dt?.CopyTo(deltaTangents, 0);
        }
        public void ClearBlendShapes() => m_BlendShapes.Clear();

        // The last frame's vertex deltas of each shape, for baking.
        internal Vector3[] BlendShapeDelta(int shape) => m_BlendShapes[shape].frames.Count > 0 ? m_BlendShapes[shape].frames[^1].dv : null;

        /// <summary>Appends the meshes (moved by their matrices when useMatrices) into this one.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true, bool hasLightmapData = false)
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var uvs = new List<Vector2>(); var cols = new List<Color>();
            var merged = new List<int>(); var subs = new List<(int[], MeshTopology)>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                var m = useMatrices ? ci.transform : Matrix4x4.identity;
                int offset = v.Count;
                v.AddRange(ci.mesh.m_Vertices.Select(p => m.MultiplyPoint3x4(p)));
                n.AddRange(ci.mesh.m_Normals.Select(p => m.MultiplyVector(p).normalized));
                uvs.AddRange(ci.mesh.m_UV);
                cols.AddRange(ci.mesh.m_Colors);
                var idx = ci.mesh.GetIndices(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)).Select(i => i + offset).ToArray();
                if (mergeSubMeshes) merged.AddRange(idx); else subs.Add((idx, ci.mesh.GetTopology(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1))));
            }
            // Clear drops tangents, uv2, bone weights and blend shapes, and only positions,
            // normals, the first uv and colors are rebuilt below, whereas Unity's CombineMeshes
            // also carries tangents and the second uv channel over.
            Clear();
            m_Vertices = v.ToArray();
            m_Normals = n.Count == v.Count ? n.ToArray() : new Vector3[0];
            m_UV = uvs.Count == v.Count ? uvs.ToArray() : new Vector2[0];
            m_Colors = cols.Count == v.Count ? cols.ToArray() : new Color[0];
            m_SubMeshes = mergeSubMeshes ? new List<(int[], MeshTopology)> { (merged.ToArray(), MeshTopology.Triangles) } : subs;
            RecalculateBounds();
        }

        // A blank mesh for GameObject.CreatePrimitive (the primitive's art is not modelled).
        internal static Mesh Primitive(PrimitiveType type) => new Mesh { name = type.ToString(), bounds = new Bounds(Vector3.zero, Vector3.one) };
    }
}
