// Stand-in for TriLib (TriLibCore.AssetLoader): loads glTF/GLB models through SharpGLTF into GameObjects, Animator and Avatar.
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
	/// whose humanoid Avatar is built from the options' mapper. Other formats are reported as an error.
	/// </summary>
	public static class AssetLoader
	{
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
				if (context.FileExtension == ".glb")
					model = ModelRoot.ReadGLB(stream, settings);
				else if (context.FileExtension == ".gltf")
					model = ModelRoot.Load(filename, settings);
				else
					throw new NotSupportedException($"Cannot load \"{filename}\": only glTF and GLB models can be loaded.");
				Build(context, model, filename, wrapperGameObject);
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

			var rootModel = new RootModel(root.name);
			context.GameObjects[rootModel] = root;
			foreach (var animation in model.LogicalAnimations)
				rootModel.AllAnimations.Add(ReadAnimation(animation, nodes));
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
			var local = node.LocalTransform;
			gameObject.transform.localPosition = ToUnityPosition(local.Translation);
			gameObject.transform.localRotation = ToUnityRotation(local.Rotation);
			gameObject.transform.localScale = new Vector3(local.Scale.X, local.Scale.Y, local.Scale.Z);
			nodes[node] = nodeModel;
			context.GameObjects[nodeModel] = gameObject;
			foreach (var child in node.VisualChildren)
				AddNode(context, nodes, child, gameObject.transform);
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
				limit = new UnityEngine.HumanLimit { useDefaultValues = true }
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
