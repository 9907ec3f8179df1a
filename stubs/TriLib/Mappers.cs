// Stand-in for TriLib (TriLibCore.Mappers): humanoid and root bone mappers.
using System.Collections.Generic;
using TriLibCore.Extensions;
using TriLibCore.General;
using UnityEngine;

namespace TriLibCore.Mappers
{
	/// <summary>Maps the loaded model's bones to human bones.</summary>
	public class HumanoidAvatarMapper : ScriptableObject
	{
		public virtual Dictionary<BoneMapping, Transform> Map(AssetLoaderContext assetLoaderContext)
			=> new Dictionary<BoneMapping, Transform>();

		/// <summary>Runs after mapping, before the avatar is built: puts the limbs in a T-pose when the options ask for it.</summary>
		public virtual void PostSetup(AssetLoaderContext assetLoaderContext, Dictionary<BoneMapping, Transform> mapping)
		{
			if (assetLoaderContext.Options == null || !assetLoaderContext.Options.EnforceTPose) return;
			var bones = new Dictionary<HumanBodyBones, Transform>();
			foreach (var pair in mapping)
				if (pair.Value != null) bones[pair.Key.HumanBone] = pair.Value;
			var root = assetLoaderContext.RootGameObject.transform;
			Vector3 left = -root.right, right = root.right, down = -root.up;
			Straighten(bones, left, HumanBodyBones.LeftUpperArm, HumanBodyBones.LeftLowerArm, HumanBodyBones.LeftHand);
			Straighten(bones, right, HumanBodyBones.RightUpperArm, HumanBodyBones.RightLowerArm, HumanBodyBones.RightHand);
			Straighten(bones, down, HumanBodyBones.LeftUpperLeg, HumanBodyBones.LeftLowerLeg, HumanBodyBones.LeftFoot);
			Straighten(bones, down, HumanBodyBones.RightUpperLeg, HumanBodyBones.RightLowerLeg, HumanBodyBones.RightFoot);
		}

		/// <summary>Turns each bone of the chain so that the next one lies along the direction.</summary>
		private static void Straighten(Dictionary<HumanBodyBones, Transform> bones, Vector3 direction, params HumanBodyBones[] chain)
		{
			for (var i = 0; i < chain.Length - 1; i++)
			{
				if (!bones.TryGetValue(chain[i], out var bone) || !bones.TryGetValue(chain[i + 1], out var next)) return;
				var current = next.position - bone.position;
				if (current.sqrMagnitude > 0f)
					bone.rotation = Quaternion.FromToRotation(current, direction) * bone.rotation;
			}
		}
	}

	/// <summary>Maps human bones by the bone names listed for each.</summary>
	public class ByNameHumanoidAvatarMapper : HumanoidAvatarMapper
	{
		public List<BoneMapping> BonesMapping = new List<BoneMapping>();
		public StringComparisonMode stringComparisonMode;
		public bool CaseInsensitive = true;

		public override Dictionary<BoneMapping, Transform> Map(AssetLoaderContext assetLoaderContext)
		{
			var mapping = new Dictionary<BoneMapping, Transform>();
			foreach (var boneMapping in BonesMapping)
			{
				if (boneMapping.BoneNames == null) continue;
				foreach (var boneName in boneMapping.BoneNames)
				{
					var bone = assetLoaderContext.RootGameObject.transform.FindDeepChild(boneName, stringComparisonMode, CaseInsensitive);
					if (bone == null) continue;
					mapping[boneMapping] = bone;
					break;
				}
			}
			return mapping;
		}
	}

	/// <summary>Picks the root bone among the avatar's bones.</summary>
	public class RootBoneMapper : ScriptableObject
	{
		/// <summary>The first of the bones, or null when there are none.</summary>
		public virtual Transform Map(AssetLoaderContext assetLoaderContext, IList<Transform> avatarBones)
			=> avatarBones != null && avatarBones.Count > 0 ? avatarBones[0] : null;
	}
}
