/*
 * Builds once, on Awake, a square line grid on the XZ plane from 0 to Divisions on both axes, and
 * gives it to the MeshFilter with a new material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Brilemex {
    /// <summary>Generates a grid mesh for the 3D viewport.</summary>
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public sealed class GridMesh : MonoBehaviour {
        /// <summary>The number of grid divisions along each axis.</summary>
        [FormerlySerializedAs("GridSize")] public int Divisions;

        void Awake() {
            var meshFilter = gameObject.GetComponent<MeshFilter>();
            var mesh = new Mesh();
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            // Each pass adds four vertices and two segments, at x = i along Z and at z = i along
            // X, so its indices start at 4 * i; Divisions = 2 gives 6 lines.
            for (var i = 0; i <= Divisions; i += 1) {
                vertices.Add(new Vector3(i, 0, 0));
                vertices.Add(new Vector3(i, 0, Divisions));
                indices.Add(4 * i);
                indices.Add(4 * i + 1);
                vertices.Add(new Vector3(0, 0, i));
                vertices.Add(new Vector3(Divisions, 0, i));
                indices.Add(4 * i + 2);
                indices.Add(4 * i + 3);
            }
            mesh.vertices = vertices.ToArray();
            // Lines topology reads the indices in pairs, each pair drawing one segment.
            mesh.SetIndices(indices.ToArray(), MeshTopology.Lines, 0);
            meshFilter.mesh = mesh;
            var meshRenderer = gameObject.GetComponent<MeshRenderer>();
            meshRenderer.material = new Material(Shader.Find("Sprites/Default")) { color = new Color(250, 250, 250) };
        }
    }
}
