/*
 * Builds a runtime humanoid rig from a skeleton definition. It creates one GameObject per joint
 * under a root object, an optional skinned mesh, a Unity humanoid Avatar with its Animator and
 * HumanPoseHandler, and a FullBodyBipedIK component that is used here only to pin the feet. After
 * construction, poses pass through one cached FullHumanPose: another rig, a clip or an IK source
 * fills it, and ApplyFullPose writes it back as muscles plus an optional foot-IK pass. Dispose
 * releases the pose handler and destroys the root object.
 */
using System.Collections.Generic;
using System.Linq;
using Brilemex.Serialization;
using Unity.Collections;
using UnityEngine;
using Material = UnityEngine.Material;
using Object = UnityEngine.Object;
using SkinnedMeshRenderer = UnityEngine.SkinnedMeshRenderer;
using HumanBodyBones = UnityEngine.HumanBodyBones;
using RootMotion.FinalIK;

namespace Brilemex
{
	public sealed class BrilemexRig : System.IDisposable
	{
		/// <summary>
		/// Root object of the rig; joints with no parent index are attached directly to it.
		/// </summary>
		private readonly GameObject gameObject;
		/// <summary>
		/// Scratch pose shared by ApplyLayer, PullFromSource, CaptureIkGoals and SampleLayer; each
		/// of these calls overwrites it.
		/// </summary>
		private FullHumanPose mostRecentData;
		/// <summary>
		/// Solver kept at zero weight and zero iterations, so it only acts during the manual solve
		/// in ApplyPoseWithIk.
		/// </summary>
		private FullBodyBipedIK fbbik;

		/// <summary>
		/// The steps run in a fixed order: bind-pose positions, then parenting, skinning, T-pose,
		/// avatar build, and a reset back to the T-pose. Each step reads the transforms the step
		/// before it left.
		/// </summary>
		public BrilemexRig(SkeletonDefinition def, bool createMesh)
		{
			// Create gameObject
			gameObject = new GameObject(def.Name);
			var bones = new GameObject[def.JointCount];

			for (var i = 0; i < def.JointCount; i++)
			{
				bones[i] = new GameObject(def.JointNames[i]);
			}
			Bones = bones;

			// Step 0: Move skeleton to bindpose world position so we can extract the localspace definition below.
			for (var i = 0; i < def.JointCount; i++)
			{
				// World positions are set before parenting so that SetParent with
				// worldPositionStays true turns them into local offsets.
				bones[i].transform.position = def.BindPose[i];
			}

			// Step 1: Set the parent-child hierarchy.
			for (var i = 0; i < def.JointCount; i++)
			{
				// Every bone already exists, so parent indices may point forward or backward in
				// the array.
				var parent = def.ParentIndices[i] is { } parentIndex ? bones[parentIndex] : gameObject;
				bones[i].transform.SetParent(parent.transform, true);
			}

			// Step 2: Create the mesh and skin it.
			static int Comparison(BoneWeight1 a, BoneWeight1 b)
			{
				return b.weight.CompareTo(a.weight);
			}
			if (createMesh && def != null && def.MeshVertices != null && def.MeshTriangles != null && def.BoneWeights != null)
			{
				var mesh = new Mesh
				{
					vertices = def.MeshVertices,
					triangles = def.MeshTriangles,
				};

				// Every vertex lists a weight for every joint, so the count is stored in a byte
				// and must fit in 0 to 255.
				var bonesPerVertex = new NativeArray<byte>(def.MeshVertices.Length, Allocator.Temp, NativeArrayOptions.ClearMemory);
				for (var i = 0; i < def.MeshVertices.Length; i++)
				{
					bonesPerVertex[i] = (byte)def.JointCount;
				}

				// Vertex-major layout: vertex i's weights start at i * JointCount. For example,
				// with 3 joints, vertex 2 uses slots 6 to 8.
				var bonesPerVertexBones = new NativeArray<BoneWeight1>(def.MeshVertices.Length * def.JointCount, Allocator.Temp, NativeArrayOptions.ClearMemory);

				var bonesPerVertexSorter = new List<BoneWeight1>(def.JointCount);
				for (var i = 0; i < def.MeshVertices.Length; i++)
				{
					bonesPerVertexSorter.Clear();
					for (var j = 0; j < def.JointCount; j++)
					{
						var bw = bonesPerVertexBones[i * def.JointCount + j];
						bw.boneIndex = j;
						bw.weight = def.BoneWeights[i, j];
						bonesPerVertexSorter.Add(bw);
					}

					// Bones with higher weights come first.
					bonesPerVertexSorter.Sort(Comparison);

					for (var j = 0; j < def.JointCount; j++)
					{
						bonesPerVertexBones[i * def.JointCount + j] = bonesPerVertexSorter[j];
					}
				}

				var bindPoses = new Matrix4x4[def.JointCount];
				for (var i = 0; i < def.JointCount; i++)
				{
					// Computed while the skeleton is still in its bind pose from Step 0. The
					// matrix maps root space into each bone's space.
					bindPoses[i] = bones[i].transform.worldToLocalMatrix * gameObject.transform.localToWorldMatrix;
				}

				mesh.bindposes = bindPoses;
				mesh.SetBoneWeights(bonesPerVertex, bonesPerVertexBones);
				mesh.RecalculateBounds();
				mesh.RecalculateNormals();
				mesh.RecalculateTangents();
				mesh.RecalculateUVDistributionMetrics();
				var smr = gameObject.AddComponent<SkinnedMeshRenderer>();
				smr.material = new Material(Shader.Find("Universal Render Pipeline/Lit"));
				smr.bones = bones.Select(g => g.transform).ToArray();
				smr.sharedMesh = mesh;
				smr.rootBone = bones[def.HumanIndices[HumanBodyBones.Hips]].transform;
			}

			// Step 3: Set up the bones in their T-pose local rotations
			gameObject.transform.localPosition = def.TPoseRootPosition;
			// AvatarBuilder reads the current local transforms as the reference pose, so the
			// T-pose must be in place before the build.
			for (var i = 0; i < def.JointCount; i++)
			{
				bones[i].transform.localRotation = def.TPoseRotations[i];
			}

			// Human bones map joint names to Unity bone names through HumanTrait.BoneName, indexed
			// by the enum value. The skeleton list takes every transform under the root, including
			// the root itself.
			var avatar = AvatarBuilder.BuildHumanAvatar(gameObject, new HumanDescription
			{
				human = def.HumanIndices.Select((pair) =>
				{
					var bone = new HumanBone
					{
						boneName = def.JointNames[pair.Value],
						humanName = HumanTrait.BoneName[(int) pair.Key],
					};
					bone.limit.useDefaultValues = true;
					return bone;
				}).ToArray(),
				skeleton = gameObject.GetComponentsInChildren<Transform>().Select((t) => new SkeletonBone
				{
					name = t.name,
					position = t.localPosition,
					rotation = t.localRotation,
					scale = t.localScale,
				}).ToArray(),

				upperArmTwist = .5f,
				lowerArmTwist = .5f,
				upperLegTwist = .5f,
				lowerLegTwist = .5f,
				armStretch = 0.05f,
				legStretch = .05f,
				feetSpacing = 0,
				hasTranslationDoF = false,
			});
			RigAnimator = gameObject.AddComponent<Animator>();
			RigAnimator.avatar = avatar;
			RigAnimator.applyRootMotion = true;
			HumanPoser = new HumanPoseHandler(RigAnimator.avatar, RigAnimator.transform);

			// Step 4: Move the bones back to their bind pose positions.
			for (var i = 0; i < def.JointCount; i++)
			{
				bones[i].transform.position = def.BindPose[i];
			}

			gameObject.transform.localPosition = Vector3.zero;
			// The root is back at the origin, so the root offset is moved onto the hips instead.
			bones[def.HumanIndices[HumanBodyBones.Hips]].transform.localPosition += def.TPoseRootPosition;

			var pose = new HumanPose
			{
				bodyPosition = default(Vector3),
				bodyRotation = default(Quaternion),
				muscles = new float[HumanTrait.MuscleCount],
			};

			// Sets every muscle to zero, with a default body position and rotation.
			HumanPoser.SetHumanPose(ref pose);

			// Step 6: IK

			RootMotion.BipedReferences biped = null;
			// References are detected from the Animator's humanoid bone mapping.
			RootMotion.BipedReferences.AutoDetectReferences(ref biped, RigAnimator.transform, RootMotion.BipedReferences.AutoDetectParams.Default);
			fbbik = RigAnimator.gameObject.AddComponent<FullBodyBipedIK>();
			fbbik.SetReferences(biped, null);

			// Disable IK generally
			fbbik.solver.leftFootEffector.positionWeight = 1;
			fbbik.solver.leftFootEffector.rotationWeight = 1;
			fbbik.solver.rightFootEffector.positionWeight = 1;
			fbbik.solver.rightFootEffector.rotationWeight = 1;
			// The foot weights stay at 1 so that raising IKPositionWeight pins both feet fully.
			// Zero iterations and no transform fixing keep the component passive.
			fbbik.solver.iterations = 0;
			fbbik.fixTransforms = false;
			fbbik.solver.IKPositionWeight = 0;

			// Step 5: Reset the pose

			for (var i = 0; i < def.JointCount; i++)
			{
				bones[i].transform.localRotation = Quaternion.identity;
			}

			for (var i = 0; i < def.JointCount; i++)
			{
				// Children are detached so that moving bone i to its bind-pose world position does
				// not carry its descendants. Reattaching with worldPositionStays keeps them in
				// place and recomputes their local offsets.
				var storage = new Transform[bones[i].transform.childCount];
				for (var j = storage.Length - 1; j >= 0; j--)
				{
					storage[j] = bones[i].transform.GetChild(j);
					storage[j].SetParent(null, true);
				}

				bones[i].transform.position = def.BindPose[i];

				foreach (var s in storage)
				{
					s.SetParent(bones[i].transform, true);
				}
			}

			gameObject.transform.localPosition = Vector3.zero;
			// Reapplies the T-pose rotations on top of the reset positions, leaving the rig in its
			// reference pose.
			bones[def.HumanIndices[HumanBodyBones.Hips]].transform.localPosition += def.TPoseRootPosition;
			for (var i = 0; i < def.JointCount; i++)
			{
				bones[i].transform.localRotation = def.TPoseRotations[i];
			}
		}

		public Animator RigAnimator { get; }
		public IReadOnlyList<GameObject> Bones { get; }
		public HumanPoseHandler HumanPoser { get; }

		/// <summary>
		/// Captures this rig's current pose into the cache and hands it to the clip; the clip's
		/// result is not applied to the rig here.
		/// </summary>
		public void ApplyLayer(HumanMotionClip p, float power)
		{
			CapturePose(ref mostRecentData);
			p.Sample(power, mostRecentData);
		}

		public void Dispose()
		{
			HumanPoser.Dispose();
			if (gameObject)
			{
				Object.Destroy(gameObject);
			}
		}

		public void PullFromSource(HumanoidIkRig source)
		{
			// With no pose handler on the source, nothing is applied and the cache keeps its
			// earlier contents.
			if (source.PoseHandler != null)
			{
				source.FillFullPose(ref mostRecentData);
				ApplyFullPose(mostRecentData);
			}
		}

		public void CopyPoseFrom(BrilemexRig other)
		{
			CaptureIkGoals(other.RigAnimator, other.HumanPoser);
		}

		/// <summary>
		/// Reads the body pose and the four IK goals from the given Animator and handler into the
		/// cache, then applies them to this rig.
		/// </summary>
		public void CaptureIkGoals(Animator a, HumanPoseHandler p)
		{
			p.GetHumanPose(ref mostRecentData.body);
			mostRecentData.leftHand =
				AvatarIKPoseUtility.GetIKPoseForGoal(a, AvatarIKGoal.LeftHand, mostRecentData.body);
			mostRecentData.rightHand =
				AvatarIKPoseUtility.GetIKPoseForGoal(a, AvatarIKGoal.RightHand, mostRecentData.body);
			mostRecentData.leftFoot =
				AvatarIKPoseUtility.GetIKPoseForGoal(a, AvatarIKGoal.LeftFoot, mostRecentData.body);
			mostRecentData.rightFoot =
				AvatarIKPoseUtility.GetIKPoseForGoal(a, AvatarIKGoal.RightFoot, mostRecentData.body);
			p.GetHumanPose(ref mostRecentData.body);
			ApplyFullPose(mostRecentData);
		}

		public void SampleLayer(HumanMotionClip snapshot, float power)
		{
			snapshot.EvaluateFull(power, ref mostRecentData);
			ApplyFullPose(mostRecentData);
		}

		public void ApplyFullPose(FullHumanPose pose)
		{
			ApplyPoseWithIk(pose.body, pose.leftHand, pose.rightHand, pose.leftFoot, pose.rightFoot);
		}

		/// <summary>
		/// Only the feet are corrected, and only when both foot goals are present; hand goals are
		/// ignored.
		/// </summary>
		public void ApplyPoseWithIk(HumanPose body, Pose? leftHand, Pose? rightHand, Pose? leftFoot, Pose? rightFoot)
		{
			HumanPoser.SetHumanPose(ref body);
			if (leftFoot is { } leftFootValue)
			{
				if (rightFoot is { } rightFootValue)
				{
					var left = leftFootValue;
					var right = rightFootValue;

					left = AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.LeftFoot, RigAnimator, body, left);
					right = AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.RightFoot, RigAnimator, body, right);


					fbbik.solver.leftFootEffector.position = left.position;
					fbbik.solver.leftFootEffector.rotation = left.rotation;

					fbbik.solver.rightFootEffector.position = right.position;
					fbbik.solver.rightFootEffector.rotation = right.rotation;


					// The weight is raised for this single external solve and restored right
					// after, so the component's own update stays inert.
					fbbik.solver.IKPositionWeight = 1;
					fbbik.UpdateSolverExternal();
					fbbik.solver.IKPositionWeight = 0;
				}
			}
		}

		public void SetBoneTargets(SkeletonPose2 skeleton)
		{
			ApplyBoneTargets(skeleton.RootPosition, skeleton.JointRotations);
		}

		/// <summary>
		/// Rotations are applied by index into Bones, so the list must not be longer than Bones; a
		/// shorter list leaves the remaining bones unchanged.
		/// </summary>
		public void ApplyBoneTargets(Vector3 rootPos, IReadOnlyList<Quaternion> transformLocalRotations)
		{
			// The hips are found through the Animator's human mapping, not through the Bones list.
			RigAnimator.GetBoneTransform(HumanBodyBones.Hips).localPosition = rootPos;
			for (var i = 0; i < transformLocalRotations.Count; i++)
			{
				Bones[i].transform.localRotation = transformLocalRotations[i];
			}
		}

		/// <summary>
		/// Fills the caller's struct. The four IK goals are derived from the body pose read on the
		/// first line.
		/// </summary>
		public void CapturePose(ref FullHumanPose poseToApplyTo)
		{
			HumanPoser.GetHumanPose(ref poseToApplyTo.body);
			poseToApplyTo.leftHand = AvatarIKPoseUtility.GetIKPoseForGoal(RigAnimator, AvatarIKGoal.LeftHand, poseToApplyTo.body);
			poseToApplyTo.rightHand = AvatarIKPoseUtility.GetIKPoseForGoal(RigAnimator, AvatarIKGoal.RightHand, poseToApplyTo.body);
			poseToApplyTo.leftFoot = AvatarIKPoseUtility.GetIKPoseForGoal(RigAnimator, AvatarIKGoal.LeftFoot, poseToApplyTo.body);
			poseToApplyTo.rightFoot = AvatarIKPoseUtility.GetIKPoseForGoal(RigAnimator, AvatarIKGoal.RightFoot, poseToApplyTo.body);
		}
	}
}
