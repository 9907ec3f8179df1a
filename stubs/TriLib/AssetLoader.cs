// Stand-in for TriLib (TriLibCore.AssetLoader): loads glTF/GLB models through SharpGLTF (FBX: AssetLoader.Fbx.cs) into GameObjects, Animator and Avatar.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SharpGLTF.Schema2;
using SharpGLTF.Validation;
using TriLibCore.General;
using TriLibCore.Interfaces;
using UnityEngine;
using Animation = SharpGLTF.Schema2.Animation;

namespace TriLibCore
{
	/// <summary>
	/// Loads glTF and GLB files: the node hierarchy with local positions, rotations and scales (turned from
	/// glTF's right-handed axes into Unity's by mirroring X), the node animations as curves, and an Animator
	/// whose humanoid Avatar is built from the options' mapper. FBX files are built the same way (AssetLoader.Fbx.cs);
	/// other formats are reported as an error.
	/// </summary>
	public static partial class AssetLoader
	{
		/// <summary>
		/// Both arguments are ignored here, and the options come straight from CreateInstance with
		/// the class's own field values, whereas TriLib's CreateDefaultLoaderOptions also fills in
		/// its default settings.
		/// </summary>
		public static AssetLoaderOptions CreateDefaultLoaderOptions(bool generateAssets = false, bool supressWarning = false)
			=> ScriptableObject.CreateInstance<AssetLoaderOptions>();

		/// <summary>Loads now, on this thread; on failure calls onError and returns a context without a root object.</summary>
		public static AssetLoaderContext LoadModelFromStreamNoThread(Stream stream, string filename, string fileExtension,
			Action<IContextualizedError> onError, GameObject wrapperGameObject = null, AssetLoaderOptions assetLoaderOptions = null,
			object customContextData = null)
		{
			var context = new AssetLoaderContext
			{
				Options = assetLoaderOptions != null ? assetLoaderOptions : CreateDefaultLoaderOptions(),
				FileExtension = (fileExtension ?? Path.GetExtension(filename)).ToLowerInvariant()
			};
			try
			{
				ModelRoot model;
				var settings = new ReadSettings { Validation = ValidationMode.TryFix };
				// The extension alone picks the reader, and only .glb, .gltf and .fbx get one; any
				// other extension throws and reaches onError. TriLib itself also loads other
				// formats such as OBJ and STL.
				if (context.FileExtension == ".glb")
					model = ModelRoot.ReadGLB(stream, settings);
				else if (context.FileExtension == ".gltf")
					model = ModelRoot.Load(filename, settings);
				else if (context.FileExtension == ".fbx")
					model = null;
				else
					throw new NotSupportedException($"Cannot load \"{filename}\": only glTF, GLB and FBX models can be loaded.");
				if (model == null) BuildFbx(context, stream, filename, wrapperGameObject);
				else Build(context, model, filename, wrapperGameObject);
			}
			catch (Exception exception)
			{
				if (context.RootGameObject != null) UnityEngine.Object.Destroy(context.RootGameObject);
				context.RootGameObject = null;
				var error = new ContextualizedError(exception, context);
				if (onError == null) throw error;
				onError(error);
			}
			return context;
		}

		private static void Build(AssetLoaderContext context, ModelRoot model, string filename, GameObject wrapperGameObject)
		{
			var root = new GameObject(Path.GetFileNameWithoutExtension(filename));
			if (wrapperGameObject != null) root.transform.SetParent(wrapperGameObject.transform, false);
			context.RootGameObject = root;
			var nodes = new Dictionary<Node, NodeModel>();
			var scene = model.DefaultScene ?? model.LogicalScenes.FirstOrDefault();
			if (scene != null)
				foreach (var node in scene.VisualChildren)
					AddNode(context, nodes, node, root.transform);

			if (context.Options.ImportMeshes)
				foreach (var pair in nodes)
					if (pair.Key.Mesh != null) AddMesh(context, pair.Key, nodes);

			AddRootModel(context, model.LogicalAnimations.Select(animation => ReadAnimation(animation, nodes)));
		}

		/// <summary>The root model with the file's animations, and the root's Animator with a humanoid Avatar when asked.</summary>
		private static void AddRootModel(AssetLoaderContext context, IEnumerable<IAnimation> animations)
		{
			var root = context.RootGameObject;
			var rootModel = new RootModel(root.name);
			context.GameObjects[rootModel] = root;
			foreach (var animation in animations)
				rootModel.AllAnimations.Add(animation);
			context.RootModel = rootModel;

			var animator = root.AddComponent<Animator>();
			if (context.Options.AnimationType == AnimationType.Humanoid && context.Options.HumanoidAvatarMapper != null)
				animator.avatar = BuildHumanoidAvatar(context);
		}

		private static void AddNode(AssetLoaderContext context, Dictionary<Node, NodeModel> nodes, Node node, Transform parent)
		{
			var nodeModel = new NodeModel(string.IsNullOrEmpty(node.Name) ? "Node" + node.LogicalIndex : node.Name);
			var gameObject = new GameObject(nodeModel.Name);
			gameObject.transform.SetParent(parent, false);
			var local = node.LocalTransform.GetDecomposed();
			gameObject.transform.localPosition = ToUnityPosition(local.Translation);
			gameObject.transform.localRotation = ToUnityRotation(local.Rotation);
			gameObject.transform.localScale = new Vector3(local.Scale.X, local.Scale.Y, local.Scale.Z);
			nodes[node] = nodeModel;
			context.GameObjects[nodeModel] = gameObject;
			foreach (var child in node.VisualChildren)
				AddNode(context, nodes, child, gameObject.transform);
		}

		/// <summary>
		/// The node's mesh as data: vertices, triangles, normals, first UVs, blend shapes (named from the mesh
		/// extras "targetNames") and, for a skinned node, bones, bind poses and weights.
		/// </summary>
		private static void AddMesh(AssetLoaderContext context, Node node, Dictionary<Node, NodeModel> nodes)
		{
			var options = context.Options;
			var gameObject = context.GameObjects[nodes[node]];
			var vertices = new List<Vector3>();
			var normals = new List<Vector3>();
			var uvs = new List<Vector2>();
			var weights = new List<BoneWeight>();
			var triangles = new List<int>();
			var targetNames = node.Mesh.Extras is System.Text.Json.Nodes.JsonObject extras && extras["targetNames"] is System.Text.Json.Nodes.JsonArray names
				? names.GetValues<string>().ToList() : new List<string>();
			var shapeDeltas = new Dictionary<int, List<Vector3>>();
			foreach (var primitive in node.Mesh.Primitives)
			{
				var positions = primitive.GetVertexAccessor("POSITION")?.AsVector3Array();
				if (positions == null) continue;
				var start = vertices.Count;
				vertices.AddRange(positions.Select(ToUnityPosition));
				var primitiveNormals = primitive.GetVertexAccessor("NORMAL")?.AsVector3Array();
				if (options.ImportNormals && primitiveNormals != null) normals.AddRange(primitiveNormals.Select(ToUnityPosition));
				var texCoords = primitive.GetVertexAccessor("TEXCOORD_0")?.AsVector2Array();
				if (texCoords != null) uvs.AddRange(texCoords.Select(t => new Vector2(t.X, 1f - t.Y)));
				var joints = primitive.GetVertexAccessor("JOINTS_0")?.AsVector4Array();
				var jointWeights = primitive.GetVertexAccessor("WEIGHTS_0")?.AsVector4Array();
				if (joints != null && jointWeights != null)
					for (var v = 0; v < joints.Count; v++)
						weights.Add(new BoneWeight
						{
							boneIndex0 = (int)joints[v].X, boneIndex1 = (int)joints[v].Y, boneIndex2 = (int)joints[v].Z, boneIndex3 = (int)joints[v].W,
							weight0 = jointWeights[v].X, weight1 = jointWeights[v].Y, weight2 = jointWeights[v].Z, weight3 = jointWeights[v].W
						});
				// Mirroring X turns the winding around, so each triangle's last two corners swap.
				foreach (var (a, b, c) in primitive.GetTriangleIndices())
					triangles.AddRange(new[] { start + a, start + c, start + b });
				for (var t = 0; options.ImportBlendShapes && t < primitive.MorphTargetsCount; t++)
				{
					if (!shapeDeltas.TryGetValue(t, out var deltas)) shapeDeltas[t] = deltas = new List<Vector3>();
					while (deltas.Count < start) deltas.Add(Vector3.zero);
					var morph = primitive.GetMorphTargetAccessors(t);
					if (morph.TryGetValue("POSITION", out var accessor)) deltas.AddRange(accessor.AsVector3Array().Select(ToUnityPosition));
					else deltas.AddRange(Enumerable.Repeat(Vector3.zero, positions.Count));
				}
			}
			var mesh = new UnityEngine.Mesh { name = node.Mesh.Name ?? gameObject.name };
			mesh.vertices = vertices.ToArray();
			if (normals.Count == vertices.Count) mesh.normals = normals.ToArray();
			if (uvs.Count == vertices.Count) mesh.uv = uvs.ToArray();
			mesh.triangles = triangles.ToArray();
			foreach (var pair in shapeDeltas.OrderBy(p => p.Key))
			{
				while (pair.Value.Count < vertices.Count) pair.Value.Add(Vector3.zero);
				mesh.AddBlendShapeFrame(pair.Key < targetNames.Count ? targetNames[pair.Key] : "blendShape" + pair.Key, 100f, pair.Value.ToArray(), null, null);
			}
			mesh.RecalculateBounds();
			if (options.MarkMeshesAsDynamic) mesh.MarkDynamic();
			if (node.Skin == null)
			{
				// The renderer is given no materials or textures, so a static mesh here has
				// geometry only, unlike TriLib, which also imports the model's materials and
				// textures.
				gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;
				gameObject.AddComponent<MeshRenderer>();
				return;
			}
			var bones = new Transform[node.Skin.JointsCount];
			var bindposes = new Matrix4x4[bones.Length];
			for (var j = 0; j < bones.Length; j++)
			{
				var (joint, inverseBind) = node.Skin.GetJoint(j);
				bones[j] = nodes.TryGetValue(joint, out var jointModel) ? context.GameObjects[jointModel].transform : null;
				bindposes[j] = ToUnityMatrix(inverseBind);
			}
			mesh.bindposes = bindposes;
			if (weights.Count == vertices.Count) mesh.boneWeights = weights.ToArray();
			var renderer = gameObject.AddComponent<SkinnedMeshRenderer>();
			renderer.bones = bones;
			renderer.rootBone = bones.FirstOrDefault();
			renderer.sharedMesh = mesh;
		}

		/// <summary>A glTF matrix (row vectors) as a Unity matrix (column vectors), with X mirrored on both sides.</summary>
		private static Matrix4x4 ToUnityMatrix(System.Numerics.Matrix4x4 m)
		{
			float[,] n =
			{
				{ m.M11, m.M12, m.M13, m.M14 }, { m.M21, m.M22, m.M23, m.M24 },
				{ m.M31, m.M32, m.M33, m.M34 }, { m.M41, m.M42, m.M43, m.M44 }
			};
			var result = new Matrix4x4();
			for (var r = 0; r < 4; r++)
			for (var c = 0; c < 4; c++)
				result[r, c] = n[c, r] * (r == 0 ? -1 : 1) * (c == 0 ? -1 : 1);
			return result;
		}

		private static Vector3 ToUnityPosition(System.Numerics.Vector3 v) => new Vector3(-v.X, v.Y, v.Z);

		private static Quaternion ToUnityRotation(System.Numerics.Quaternion q) => new Quaternion(q.X, -q.Y, -q.Z, q.W);

		/// <summary>One curve binding per animated node, with a curve per component of each animated property.</summary>
		private static IAnimation ReadAnimation(Animation animation, Dictionary<Node, NodeModel> nodes)
		{
			var result = new AnimationData(animation.Name ?? "Animation" + animation.LogicalIndex);
			var bindings = new Dictionary<NodeModel, CurveBinding>();
			var times = new SortedSet<float>();
			foreach (var channel in animation.Channels)
			{
				if (channel.TargetNode == null || !nodes.TryGetValue(channel.TargetNode, out var nodeModel)) continue;
				if (!bindings.TryGetValue(nodeModel, out var binding))
				{
					binding = new CurveBinding(nodeModel);
					bindings.Add(nodeModel, binding);
					result.AnimationCurveBindings.Add(binding);
				}
				switch (channel.TargetNodePath)
				{
					case PropertyPath.translation:
						AddCurves(binding, "localPosition", new[] { "x", "y", "z" }, channel.GetTranslationSampler(),
							v => { var u = ToUnityPosition(v); return new[] { u.x, u.y, u.z }; }, times);
						break;
					case PropertyPath.rotation:
						AddCurves(binding, "localRotation", new[] { "x", "y", "z", "w" }, channel.GetRotationSampler(),
							q => { var u = ToUnityRotation(q); return new[] { u.x, u.y, u.z, u.w }; }, times);
						break;
					case PropertyPath.scale:
						AddCurves(binding, "localScale", new[] { "x", "y", "z" }, channel.GetScaleSampler(),
							v => new[] { v.X, v.Y, v.Z }, times);
						break;
				}
			}
			result.FrameRate = EstimateFrameRate(times);
			return result;
		}

		private static void AddCurves<T>(CurveBinding binding, string property, string[] components, IAnimationSampler<T> sampler,
			Func<T, float[]> toComponents, SortedSet<float> times)
		{
			var keys = new List<Keyframe>[components.Length];
			for (var c = 0; c < components.Length; c++) keys[c] = new List<Keyframe>();
			if (sampler.InterpolationMode == AnimationInterpolationMode.CUBICSPLINE)
			{
				foreach (var (time, (inTangent, value, outTangent)) in sampler.GetCubicKeys())
				{
					times.Add(time);
					float[] i = toComponents(inTangent), v = toComponents(value), o = toComponents(outTangent);
					for (var c = 0; c < components.Length; c++)
						keys[c].Add(new Keyframe { time = time, value = v[c], inTangent = i[c], outTangent = o[c] });
				}
			}
			else
			{
				var step = sampler.InterpolationMode == AnimationInterpolationMode.STEP;
				foreach (var (time, value) in sampler.GetLinearKeys())
				{
					times.Add(time);
					var v = toComponents(value);
					for (var c = 0; c < components.Length; c++)
						keys[c].Add(new Keyframe { time = time, value = v[c] });
				}
				for (var c = 0; c < components.Length; c++)
					SetLinearTangents(keys[c], step);
			}
			for (var c = 0; c < components.Length; c++)
				binding.AnimationCurves.Add(new CurveData(property + "." + components[c], new AnimationCurve(keys[c].ToArray())));
		}

		/// <summary>Straight segments between keys; a step curve holds each value until the next key.</summary>
		private static void SetLinearTangents(List<Keyframe> keys, bool step)
		{
			for (var k = 0; k < keys.Count; k++)
			{
				var key = keys[k];
				if (step)
				{
					key.inTangent = float.PositiveInfinity;
					key.outTangent = float.PositiveInfinity;
				}
				else
				{
					if (k > 0) key.inTangent = Slope(keys[k - 1], keys[k]);
					if (k < keys.Count - 1) key.outTangent = Slope(keys[k], keys[k + 1]);
				}
				keys[k] = key;
			}
		}

		private static float Slope(Keyframe a, Keyframe b) => b.time > a.time ? (b.value - a.value) / (b.time - a.time) : 0f;

		/// <summary>The rate of the smallest step between key times, rounded; 30 when there is none.</summary>
		private static float EstimateFrameRate(SortedSet<float> times)
		{
			var smallest = float.MaxValue;
			float? previous = null;
			foreach (var time in times)
			{
				if (previous.HasValue && time - previous.Value > 1e-4f) smallest = Math.Min(smallest, time - previous.Value);
				previous = time;
			}
			return smallest == float.MaxValue ? 30f : Mathf.Max(1f, Mathf.Round(1f / smallest));
		}

		/// <summary>Maps the bones with the options' mapper and builds a humanoid Avatar; null when nothing maps.</summary>
		private static Avatar BuildHumanoidAvatar(AssetLoaderContext context)
		{
			var mapping = context.Options.HumanoidAvatarMapper.Map(context);
			if (mapping == null || mapping.Count == 0) return null;
			context.Options.HumanoidAvatarMapper.PostSetup(context, mapping);
			var human = mapping.Where(pair => pair.Value != null).Select(pair => new HumanBone
			{
				boneName = pair.Value.name,
				humanName = HumanTrait.BoneName[(int)pair.Key.HumanBone],
				limit = pair.Key.HumanLimit
			}).ToArray();
			var skeleton = context.RootGameObject.GetComponentsInChildren<Transform>().Select(t => new SkeletonBone
			{
				name = t.name,
				position = t.localPosition,
				rotation = t.localRotation,
				scale = t.localScale
			}).ToArray();
			var description = new HumanDescription
			{
				human = human,
				skeleton = skeleton
			};
			var avatar = AvatarBuilder.BuildHumanAvatar(context.RootGameObject, description);
			avatar.name = context.RootGameObject.name + "Avatar";
			return avatar;
		}

		private class NodeModel : IModel
		{
			public NodeModel(string name) => Name = name;
			public string Name { get; }
		}

		private sealed class RootModel : NodeModel, IRootModel
		{
			public RootModel(string name) : base(name) { }
			public IList<IAnimation> AllAnimations { get; } = new List<IAnimation>();
		}

		private sealed class AnimationData : IAnimation
		{
			public AnimationData(string name) => Name = name;
			public string Name { get; }
			public float FrameRate { get; set; }
			public IList<IAnimationCurveBinding> AnimationCurveBindings { get; } = new List<IAnimationCurveBinding>();
		}

		private sealed class CurveBinding : IAnimationCurveBinding
		{
			public CurveBinding(IModel model) => Model = model;
			public IModel Model { get; }
			public IList<IAnimationCurve> AnimationCurves { get; } = new List<IAnimationCurve>();
		}

		private sealed class CurveData : IAnimationCurve
		{
			public CurveData(string property, AnimationCurve animationCurve)
			{
				Property = property;
				AnimationCurve = animationCurve;
			}

			public string Property { get; }
			public AnimationCurve AnimationCurve { get; }
		}
	}
}
