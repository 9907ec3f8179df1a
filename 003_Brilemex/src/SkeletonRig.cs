using UnityEngine;
using System.Collections.Generic;

namespace Brilemex
{
	/// <summary>
	/// Builds a fixed 42-bone rig under one root object and keeps a humanoid avatar for it. Dispose
	/// destroys the root and its pose handler.
	/// </summary>
	public sealed class SkeletonRig : System.IDisposable
	{
		/// <summary>
		/// Must match the length of Skeleton.BoneNames and Skeleton.ParentIndices, and the 42 used
		/// for the avatar skeleton array.
		/// </summary>
		private const int BoneCount = 42;
		
		private readonly HumanDescription RigDescription;
		
		
		
		[JetBrains.Annotations.NotNull]
		public Animator Animator => animator;
		private readonly Animator animator;
		
		[JetBrains.Annotations.NotNull, JetBrains.Annotations.ItemNotNull]
		public IReadOnlyList<GameObject> Bones => bones;
		private readonly IReadOnlyList<GameObject> bones;
		
		[JetBrains.Annotations.NotNull]
		public GameObject RigRoot => rigRoot;
		private readonly GameObject rigRoot = new GameObject("AldatiaRig");
		
		
		
		[JetBrains.Annotations.NotNull]
		public HumanPoseHandler PoseHandler { get; private set; }
		
		[JetBrains.Annotations.NotNull]
		private readonly Dictionary<string, Transform> extraBones = new Dictionary<string, Transform>();
		
		public SkeletonRig()
		{
			GameObject[] boneObjects = new GameObject[BoneCount];
			for(int i = 0; i < BoneCount; i++)
				boneObjects[i] = new GameObject(Skeleton.BoneNames[i]);
			bones = boneObjects;
			
			// Bones are parented only after every object exists, so a parent index may point at a
			// later bone. A null parent index puts the bone directly under the rig root.
			for(int i = 0; i < BoneCount; i++)
			{
				GameObject parent = Skeleton.ParentIndices[i] is int parentIndex
					? Bones[parentIndex]
					: RigRoot; // As root
				
				Bones[i].transform.SetParent(parent.transform, false);
			}
			
			List<HumanBone> humanBones = new List<HumanBone>();
			// Only the humanoid slots that Skeleton.ToIndex maps to a bone are described. A -1
			// result leaves that slot out of the avatar.
			for(int i = 0; i < HumanTrait.BoneCount; i++)
			{
				int sourceIndex = Skeleton.ToIndex((HumanBodyBones)i);
				if(sourceIndex == -1) continue;
				humanBones.Add(new HumanBone
				{
					boneName = Skeleton.BoneNames[sourceIndex],
					humanName = HumanTrait.BoneName[i],
					limit =
					{
						useDefaultValues = true // Users can untick it if they want.
					},
				});
			}
            
			RigDescription = new HumanDescription
			{
				human = humanBones.ToArray(),

				// The root bone and its 42 children.
				skeleton = new SkeletonBone[1 + BoneCount],
				
				// We use 0.5 for these values since they make the twist extraction the most accurate,
				// as it uses the “swing-twist” decomposition method. Unity’s humanoid retargeting algorithm
				// sometimes momentarily snaps to 90 or 180 degrees, which causes the bones to wrongly alternate
				// between being extreme or being neutrally aligned with the humanoid rig.
				// The problem with that is that twist rotation extraction doesn’t work well when the bones
				// are exactly 90 or 180 degrees off, as it will be unable to detect the correct twist angle
				// to extract. So by intentionally misaligning the bones approximately halfway off 90 or 180
				// degrees, we can avoid this issue.
				upperArmTwist = 0.5f,
				lowerArmTwist = 0.5f,
				upperLegTwist = 0.5f,
				lowerLegTwist = 0.5f,

				// The official docs are missing information about what the scale of these values is.
				// Just be careful with this.
				armStretch = 0.05f,
				legStretch = 0.05f,
				feetSpacing = 0,

				// Translation DoF is unsupported by Unity’s Humanoid Biped rigging system,
				// and does nothing but confuse IK target locations.
				hasTranslationDoF = false,
			};
			
			
			animator = RigRoot.AddComponent<Animator>();
			Animator.applyRootMotion = true;
			
			// The avatar and PoseHandler are first built from the T-pose, so PoseHandler is set
			// before the constructor returns.
			UpdateAvatarTo(TPose);
		}
		
		public void Dispose()
		{
			PoseHandler.Dispose();
			if(Animator && Animator.avatar)
				Object.Destroy(Animator.avatar);
			
			if(RigRoot)
				Object.Destroy(RigRoot);
		}
		
		public Skeleton ReadPose()
		{
			Skeleton pose = default(Skeleton);
			
			// Only the first Count landmarks are read, each with confidence 1.
			for(int i = 0; i < pose.Count; i++)
			{
				pose[i] = new Landmark(Bones[i].transform.position, 1f);
			}
			
			return pose;
		}
		
		public void ApplyPose(Skeleton positions)
		{
			// Each call starts again from the default rest layout, so lengths from an earlier call
			// do not carry over.
			Skeleton scaledRest = Skeleton.Default;
			
			// Scale the rig pose to match the new positions' bone lengths.
			
			RigRoot.transform.position = Vector3.zero;
			
			// Zero rotations
			for(int i = 0; i < BoneCount; i++)
			{
				Bones[i].transform.localRotation = Quaternion.identity;
			}
			
			// Zero positions
			for(int i = 0; i < BoneCount; i++)
			{
				Bones[i].transform.position = scaledRest[i].Position;
			}
			
			// Modify lengths
			for(int i = 0; i < BoneCount; i++)
			{
				// Each child keeps its rest direction from its parent and takes the measured
				// parent-to-child distance. Because parents are set before their children, the
				// change in a parent's length moves the whole subtree. A zero-length rest offset
				// normalizes to zero, and that bone collapses onto its parent.
				if(Skeleton.ParentIndices[i] is { } parentIndex)
				{
					float scale = Vector3.Distance(positions[parentIndex].Position, positions[i].Position);
					Vector3 boneCorrectionDirection = Bones[i].transform.localPosition.normalized;
					
					Bones[i].transform.localPosition = boneCorrectionDirection * scale;
				}
			}
			
			
			// Collect the position of each bone
			for(int i = 0; i < BoneCount; i++)
			{
				scaledRest[i] = new Landmark(Bones[i].transform.position, 1f);
			}
			
			
			// Adjust Y offset to match the feet to floor.
			
			// Find the lowest Y values in the inputs.
			float restMin = float.PositiveInfinity;
			float posMin = float.PositiveInfinity;
			// The shift that follows lifts the lowest scaled point to the lowest T-pose height.
			// For example, a scaled minimum of -0.1 and a T-pose minimum of 0.05 move every bone
			// up by 0.15.
			for(int i = 0; i < BoneCount; i++)
			{
				if(scaledRest[i].Position.y < restMin)
				{
					restMin = scaledRest[i].Position.y;
				}
				if(TPose[i].Position.y < posMin)
				{
					posMin = TPose[i].Position.y;
				}
			}
			
			// Apply the values to every bone
			for(int i = 0; i < BoneCount; i++)
			{
				// Warp them into place
				scaledRest[i] = new Landmark(scaledRest[i].Position + new Vector3(0, -restMin + posMin, 0), 1f);
			}
			
			
			// Draws the final bone segments in the Scene view only; this has no effect on the rig.
			for(int i = 0; i < BoneCount; i++)
			{
				if(Skeleton.ParentIndices[i] is { } parentIndex)
				{
					Vector3 start = scaledRest[parentIndex].Position;
					Vector3 end = scaledRest[i].Position;
					
					Debug.DrawLine(start, end, Color.cyan);
				}
			}
			
			
			
			UpdateAvatarTo(scaledRest);
		}
		
		[JetBrains.Annotations.CanBeNull]
		private static Transform FindTransformRootFirst(
			[JetBrains.Annotations.NotNull] Transform transform,
			[JetBrains.Annotations.NotNull] string name
		)
		{
			if(transform.name == name) return transform;
			
			for(int i = 0; i < transform.childCount; i++)
			{
				Transform found = FindTransformRootFirst(transform.GetChild(i), name);
				if(found != null) return found;
			}
			
			return null;
		}
		
		private void UpdateAvatarTo(Skeleton positions)
		{
			// Rotations are reset and positions are set in world space with the root at the
			// origin. As a result, the stored local positions are the offsets from each parent.
			RigRoot.transform.position = Vector3.zero;
			
			for(int i = 0; i < BoneCount; i++)
			{
				Bones[i].transform.localRotation = Quaternion.identity;
			}
			
			// Set the pose
			for(int i = 0; i < BoneCount; i++)
			{
				Bones[i].transform.position = positions[i].Position;
			}
			
			// Collect the transform of the root
			RigDescription.skeleton[0].name ??= RigRoot.name;
			RigDescription.skeleton[0].position = RigRoot.transform.localPosition;
			RigDescription.skeleton[0].rotation = RigRoot.transform.localRotation;
			RigDescription.skeleton[0].scale = RigRoot.transform.localScale;
			
			// Collect the transform of each bone
			for(int i = 0; i < BoneCount; i++)
			{
				RigDescription.skeleton[i + 1].name ??= bones[i].name;
				RigDescription.skeleton[i + 1].position = bones[i].transform.localPosition;
				RigDescription.skeleton[i + 1].rotation = bones[i].transform.localRotation;
				RigDescription.skeleton[i + 1].scale = bones[i].transform.localScale;
			}
			
			Avatar avatar = AvatarBuilder.BuildHumanAvatar(RigRoot, RigDescription);
			Avatar oldAvatar = Animator.avatar;
			Animator.avatar = avatar;
			
			
			// Non-humanoidal children of bones
			
			EditExtraBonesFromAvatar();
			
			
			// The old handler is bound to the replaced avatar, so it is disposed before a new one
			// is made for the current avatar.
			PoseHandler?.Dispose();
			PoseHandler = new HumanPoseHandler(Animator.avatar, Animator.transform);
			if(oldAvatar)
				Object.Destroy(oldAvatar);
		}
		
		/// <summary>
		/// Copies every described transform back onto the matching scene object. Lookups are cached
		/// by name, including misses. After the first miss, that bone falls back to the hierarchy
		/// root; each later miss is logged and skipped.
		/// </summary>
		void EditExtraBonesFromAvatar()
		{
			Transform animatorTransform = Animator.transform;
			
			bool searchedFromRoot = false;
			foreach(SkeletonBone bone in RigDescription.skeleton)
			{
				if(!extraBones.ContainsKey(bone.name))
				{
					extraBones.Add(bone.name, FindTransformRootFirst(animatorTransform, bone.name));
				}
				
				Transform transform = extraBones[bone.name];
				
				if(transform == null)
				{
					// The bone may exist elsewhere, such as at the root.
					if(!searchedFromRoot)
					{
						transform = Animator.transform.root;
						searchedFromRoot = true;
					}
					else
					{
						Debug.LogError("Failed to find bone " + bone.name);
						
						continue;
					}
				}
				
				transform.localPosition = bone.position;
				transform.localRotation = bone.rotation;
				transform.localScale = bone.scale;
			}
		}
		
		
		
		private static readonly Skeleton TPose = Skeleton.Default;
	}
}
