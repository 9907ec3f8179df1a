// Stand-in for TriLib (TriLibCore): the loader's options, its context and its error.
using System;
using System.Collections.Generic;
using TriLibCore.General;
using TriLibCore.Interfaces;
using TriLibCore.Mappers;
using UnityEngine;

namespace TriLibCore
{
	/// <summary>What one load produced: the root object, an object per model node and the animations.</summary>
	public class AssetLoaderContext
	{
		public AssetLoaderOptions Options;
		public GameObject RootGameObject;
		public IRootModel RootModel;
		public string FileExtension;
		public Dictionary<IModel, GameObject> GameObjects = new Dictionary<IModel, GameObject>();
		public Dictionary<string, Material> LoadedMaterials = new Dictionary<string, Material>();
		public Dictionary<string, Material> GeneratedMaterials = new Dictionary<string, Material>();
	}

	/// <summary>The options a load runs with. Materials, textures and meshes are not built by this stand-in.</summary>
	public class AssetLoaderOptions : ScriptableObject
	{
		public AnimationType AnimationType = AnimationType.Generic;
		public HumanoidAvatarMapper HumanoidAvatarMapper;
		public RootBoneMapper RootBoneMapper;
		public bool EnforceTPose;
		public bool MarkMeshesAsDynamic;
		public bool AddAssetUnloader;
		public bool ImportMeshes = true;
		public bool ImportBlendShapes = true;
		public bool ImportColors = true;
		public bool ImportMaterials = true;
		public bool ImportNormals = true;
		public bool ImportTextures = true;
		public bool ImportVisibility = true;
		public bool ShowLoadingWarnings = true;
		public bool MarkTexturesNoLongerReadable = true;
	}

	public interface IContextualizedError
	{
		Exception GetInnerException();
	}

	/// <summary>A load error with the context it happened in.</summary>
	public class ContextualizedError : Exception, IContextualizedError
	{
		public AssetLoaderContext Context { get; }

		public ContextualizedError(Exception innerException, AssetLoaderContext context)
			: base(innerException.Message, innerException)
		{
			Context = context;
		}

		public Exception GetInnerException() => InnerException;
	}
}
