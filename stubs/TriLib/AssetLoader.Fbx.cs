// Stand-in for TriLib (TriLibCore.AssetLoader): FBX models, read by the FBX SDK stand-in's reader into the same objects as glTF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Fbx;
using TriLibCore.Interfaces;
using UnityEngine;

namespace TriLibCore
{
	public static partial class AssetLoader
	{
		/// <summary>
		/// Builds an FBX file (binary or ASCII) as a glTF one: the node hierarchy with Unity's axes (X mirrored) and
		/// metres (the file's unit scale), each rotation in XYZ Euler order between the node's pre- and post-rotation,
		/// meshes as data (vertices, triangles, blend-shape channels, skin), and each animation stack's first layer
		/// as curves sampled at the key times.
		/// </summary>
		private static void BuildFbx(AssetLoaderContext context, Stream stream, string filename, GameObject wrapperGameObject)
		{
			var bytes = new MemoryStream();
			stream.CopyTo(bytes);
			var scene = FbxScene.Create(null, filename);
			FbxSceneFile.Read(FbxBinary.Read(bytes.ToArray()), scene, true);
			var unit = (float)scene.GetGlobalSettings().SystemUnit.ScaleFactor / 100f;

			var root = new GameObject(Path.GetFileNameWithoutExtension(filename));
			if (wrapperGameObject != null) root.transform.SetParent(wrapperGameObject.transform, false);
			context.RootGameObject = root;
			var nodes = new Dictionary<FbxNode, NodeModel>();
			foreach (var child in scene.GetRootNode().Children)
				AddFbxNode(context, nodes, child, root.transform, unit);
			if (context.Options.ImportMeshes)
				foreach (var pair in nodes)
					if (pair.Key.GetMesh()?.Data != null) AddFbxMesh(context, scene, pair.Key, nodes, unit);
			AddRootModel(context, scene.AnimStacks.Select(stack => ReadFbxAnimation(stack, nodes, unit)));
		}

		private static void AddFbxNode(AssetLoaderContext context, Dictionary<FbxNode, NodeModel> nodes, FbxNode node, Transform parent, float unit)
		{
			var nodeModel = new NodeModel(node.GetName());
			var gameObject = new GameObject(nodeModel.Name);
			gameObject.transform.SetParent(parent, false);
			gameObject.transform.localPosition = FbxPosition(node.LclTranslation.Value, 0, unit);
			gameObject.transform.localRotation = FbxRotation(node, node.LclRotation.Value);
			gameObject.transform.localScale = FbxScale(node.LclScaling.Value);
			nodes[node] = nodeModel;
			context.GameObjects[nodeModel] = gameObject;
			foreach (var child in node.Children)
				AddFbxNode(context, nodes, child, gameObject.transform, unit);
		}

		private static Vector3 FbxPosition(double[] v, int i, float unit) => new Vector3(-(float)v[i] * unit, (float)v[i + 1] * unit, (float)v[i + 2] * unit);

		private static Vector3 FbxScale(double[] v) => new Vector3((float)v[0], (float)v[1], (float)v[2]);

		/// <summary>Pre-rotation × Euler rotation (X first, then Y, then Z) × inverse post-rotation, with X mirrored.</summary>
		private static Quaternion FbxRotation(FbxNode node, double[] euler)
		{
			var q = FbxEuler(node.PreRotation.X, node.PreRotation.Y, node.PreRotation.Z) * FbxEuler(euler[0], euler[1], euler[2])
				* Quaternion.Inverse(FbxEuler(node.PostRotation.X, node.PostRotation.Y, node.PostRotation.Z));
			return new Quaternion(q.x, -q.y, -q.z, q.w);
		}

		private static Quaternion FbxEuler(double x, double y, double z)
			=> Quaternion.AngleAxis((float)z, Vector3.forward) * Quaternion.AngleAxis((float)y, Vector3.up) * Quaternion.AngleAxis((float)x, Vector3.right);

		/// <summary>An FBX matrix (16 numbers, translation last) as a Unity matrix, with X mirrored on both sides and the translation in metres.</summary>
		private static Matrix4x4 FbxMatrix(double[] v, float unit)
		{
			var result = Matrix4x4.identity;
			for (var r = 0; v.Length == 16 && r < 4; r++)
			for (var c = 0; c < 4; c++)
				result[r, c] = (float)v[c * 4 + r] * (r == 0 ? -1 : 1) * (c == 0 ? -1 : 1) * (c == 3 && r < 3 ? unit : 1);
			return result;
		}

		/// <summary>The objects of the file's other records that are connected to the given one, by record name and type.</summary>
		private static IEnumerable<FbxAsciiNode> Connected(FbxScene scene, long parentId, string type)
		{
			var ids = new HashSet<long>(scene.OtherConnections.Where(c => c.Long(2) == parentId).Select(c => c.Long(1)));
			return scene.OtherObjects.Where(o => ids.Contains(o.Long(0)) && o.String(2) == type);
		}

		/// <summary>
		/// The node's geometry as data: vertices, polygons as triangle fans, each blend-shape channel (named as the
		/// channel) with its shape's deltas, and for a skin its clusters as bones, bind poses and the four largest weights.
		/// </summary>
		private static void AddFbxMesh(AssetLoaderContext context, FbxScene scene, FbxNode node, Dictionary<FbxNode, NodeModel> nodes, float unit)
		{
			var geometry = node.GetMesh();
			var gameObject = context.GameObjects[nodes[node]];
			var positions = geometry.Data.Child("Vertices")?.Numbers() ?? new double[0];
			var vertices = Enumerable.Range(0, positions.Length / 3).Select(v => FbxPosition(positions, v * 3, unit)).ToArray();
			var triangles = new List<int>();
			var polygon = new List<int>();
			foreach (var number in geometry.Data.Child("PolygonVertexIndex")?.Numbers() ?? new double[0])
			{
				var index = (int)number;
				polygon.Add(index < 0 ? ~index : index);
				if (index >= 0) continue;
				// Mirroring X turns the winding around, so each triangle's last two corners swap.
				for (var k = 1; k + 1 < polygon.Count; k++) triangles.AddRange(new[] { polygon[0], polygon[k + 1], polygon[k] });
				polygon.Clear();
			}
			var mesh = new UnityEngine.Mesh { name = geometry.GetName() };
			mesh.vertices = vertices;
			mesh.triangles = triangles.ToArray();
			foreach (var channel in geometry.Deformers.OfType<FbxBlendShape>().SelectMany(b => b.Channels))
			{
				if (!context.Options.ImportBlendShapes) break;
				var deltas = new Vector3[vertices.Length];
				foreach (var shape in Connected(scene, channel.Id, "Shape"))
				{
					var indexes = shape.Child("Indexes")?.Numbers() ?? new double[0];
					var offsets = shape.Child("Vertices")?.Numbers() ?? new double[0];
					for (var i = 0; i < indexes.Length && i * 3 + 2 < offsets.Length; i++)
						if (indexes[i] < deltas.Length) deltas[(int)indexes[i]] = FbxPosition(offsets, i * 3, unit);
				}
				mesh.AddBlendShapeFrame(channel.GetName(), 100f, deltas, null, null);
			}
			mesh.RecalculateBounds();
			if (context.Options.MarkMeshesAsDynamic) mesh.MarkDynamic();
			var skin = geometry.Deformers.FirstOrDefault(d => d.Data?.String(2) == "Skin");
			if (skin == null)
			{
				gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
				gameObject.AddComponent<MeshRenderer>();
				return;
			}
			var objects = nodes.ToDictionary(pair => pair.Key.Id, pair => context.GameObjects[pair.Value].transform);
			var bones = new List<Transform>();
			var bindposes = new List<Matrix4x4>();
			var influences = vertices.Select(_ => new List<(int bone, float weight)>()).ToArray();
			foreach (var cluster in Connected(scene, skin.Id, "Cluster"))
			{
				var boneId = scene.OtherConnections.FirstOrDefault(c => c.Long(2) == cluster.Long(0) && objects.ContainsKey(c.Long(1)))?.Long(1);
				if (boneId == null) continue;
				var indexes = cluster.Child("Indexes")?.Numbers() ?? new double[0];
				var weights = cluster.Child("Weights")?.Numbers() ?? new double[0];
				for (var i = 0; i < indexes.Length && i < weights.Length; i++)
					if (indexes[i] < influences.Length) influences[(int)indexes[i]].Add((bones.Count, (float)weights[i]));
				var link = FbxMatrix(cluster.Child("TransformLink")?.Numbers() ?? new double[0], unit);
				bindposes.Add(link.inverse * FbxMatrix(cluster.Child("Transform")?.Numbers() ?? new double[0], unit));
				bones.Add(objects[boneId.Value]);
			}
			mesh.bindposes = bindposes.ToArray();
			mesh.boneWeights = influences.Select(list =>
			{
				var top = list.OrderByDescending(w => w.weight).Concat(Enumerable.Repeat((bone: 0, weight: 0f), 4)).Take(4).ToArray();
				return new BoneWeight
				{
					boneIndex0 = top[0].bone, boneIndex1 = top[1].bone, boneIndex2 = top[2].bone, boneIndex3 = top[3].bone,
					weight0 = top[0].weight, weight1 = top[1].weight, weight2 = top[2].weight, weight3 = top[3].weight
				};
			}).ToArray();
			var renderer = gameObject.AddComponent<SkinnedMeshRenderer>();
			renderer.bones = bones.ToArray();
			renderer.rootBone = bones.FirstOrDefault();
			renderer.sharedMesh = mesh;
		}

		/// <summary>
		/// The stack's first layer: for each animated node, its translation, rotation and scale sampled at the key times
		/// of their curves (a component without a curve keeps the node's value), as Unity curves with straight segments.
		/// </summary>
		private static IAnimation ReadFbxAnimation(FbxAnimStack stack, Dictionary<FbxNode, NodeModel> nodes, float unit)
		{
			var result = new AnimationData(stack.GetName());
			var layer = stack.Layers.FirstOrDefault();
			var times = new SortedSet<float>();
			foreach (var pair in nodes)
			{
				var node = pair.Key;
				CurveBinding binding = null;
				var previous = Quaternion.identity;
				foreach (var (property, name) in new[] { (node.LclTranslation, "localPosition"), (node.LclRotation, "localRotation"), (node.LclScaling, "localScale") })
				{
					if (layer == null || !property.Curves.TryGetValue(layer, out var curves) || curves.Count == 0) continue;
					if (binding == null) result.AnimationCurveBindings.Add(binding = new CurveBinding(pair.Value));
					var ticks = new SortedSet<long>(curves.Values.SelectMany(curve => curve.Keys.Select(k => k.Time)));
					var components = name == "localRotation" ? new[] { "x", "y", "z", "w" } : new[] { "x", "y", "z" };
					var keys = components.Select(_ => new List<Keyframe>()).ToArray();
					foreach (var tick in ticks)
					{
						var value = new double[3];
						for (var c = 0; c < 3; c++)
							value[c] = curves.TryGetValue("XYZ".Substring(c, 1), out var curve) ? Evaluate(curve, tick) : property.Value[c];
						float[] sample;
						if (name == "localPosition") { var p = FbxPosition(value, 0, unit); sample = new[] { p.x, p.y, p.z }; }
						else if (name == "localScale") { var s = FbxScale(value); sample = new[] { s.x, s.y, s.z }; }
						else
						{
							// The sign that keeps each quaternion nearest the one before, so the curves don't jump.
							var q = FbxRotation(node, value);
							if (Quaternion.Dot(q, previous) < 0) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
							previous = q;
							sample = new[] { q.x, q.y, q.z, q.w };
						}
						var time = (float)((double)tick / FbxTime.TicksPerSecond);
						times.Add(time);
						for (var c = 0; c < components.Length; c++) keys[c].Add(new Keyframe { time = time, value = sample[c] });
					}
					for (var c = 0; c < components.Length; c++)
					{
						SetLinearTangents(keys[c], false);
						binding.AnimationCurves.Add(new CurveData(name + "." + components[c], new AnimationCurve(keys[c].ToArray())));
					}
				}
			}
			result.FrameRate = EstimateFrameRate(times);
			return result;
		}

		/// <summary>The curve's value at the time: its keys joined by straight lines, held before the first and after the last.</summary>
		private static double Evaluate(FbxAnimCurve curve, long ticks)
		{
			var keys = curve.Keys;
			if (keys.Count == 0) return 0;
			var next = keys.FindIndex(k => k.Time >= ticks);
			if (next < 0) return keys[keys.Count - 1].Value;
			if (next == 0 || keys[next].Time == ticks) return keys[next].Value;
			var (a, b) = (keys[next - 1], keys[next]);
			return a.Value + (b.Value - a.Value) * (double)(ticks - a.Time) / (b.Time - a.Time);
		}
	}
}
