/*
 * Builds a Unity humanoid rig from a list of bones exported by a DCC tool and uses it to apply
 * muscle poses with optional foot IK. The constructor first pads the bone list with any missing
 * required humanoid bones, placed from a built-in reference skeleton fitted to the supplied bones.
 * It then parents the bone objects under one root, builds a humanoid Avatar from that hierarchy
 * and attaches a FinalIK full-body biped solver that is kept at zero weight. Retarget reads a
 * muscle pose from another rig and hands it to SolveFootIk, which writes the pose onto this rig
 * and can pin the feet with one manual solver pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using RootMotion;
using RootMotion.FinalIK;
using UnityEngine;

namespace Brilemex.AnimationIO
{
	public sealed class DccRig : IDisposable
	{
		/// <summary>
		/// Reference position for each humanoid bone name. The Procrustes fit pairs these with
		/// DccBone.WorldPosition values, so they are treated as points in the same space; after the
		/// fit they place required bones the source does not supply.
		/// </summary>
		private static readonly IReadOnlyDictionary<DccBoneName, Vector3> CanonicalMuscleBonesMap = new Dictionary<DccBoneName, Vector3>()
		{
			{ DccBoneName.Hips, new Vector3(1.230005e-06f  , 0.9557153f  , 0.01401451f) },
			{ DccBoneName.LeftUpperLeg, new Vector3(-0.07081276f, 0.8947649f  , 0.00005954038f) },
			{ DccBoneName.RightUpperLeg, new Vector3(0.07081284f , 0.8947648f  , 0.00006335974f) },
			{ DccBoneName.LeftLowerLeg, new Vector3(-0.06916221f, 0.4900121f  , 0.0002463087f) },
			{ DccBoneName.RightLowerLeg, new Vector3(0.06915516f , 0.4900075f  , 0.0003253911f) },
			{ DccBoneName.LeftFoot, new Vector3(-0.07081233f, 0.08741397f , -0.0247415f) },
			{ DccBoneName.RightFoot, new Vector3(0.0708132f  , 0.08741444f , -0.02474197f) },
			{ DccBoneName.Spine, new Vector3(1.517206e-06f  , 1.052353f   , 0.01796442f) },
			{ DccBoneName.Chest, new Vector3(1.635681e-06f  , 1.14811f    , 0.01051483f) },
			{ DccBoneName.Neck, new Vector3(2.455353e-06f  , 1.376356f   , -0.02937599f) },
			{ DccBoneName.Head, new Vector3(1.263163e-05f  , 1.469326f   , -0.01882944f) },
			{ DccBoneName.LeftShoulder, new Vector3(-0.03678015f, 1.323736f   , -0.03010553f) },
			{ DccBoneName.RightShoulder, new Vector3(0.03678028f , 1.323735f   , -0.03010592f) },
			{ DccBoneName.LeftUpperArm, new Vector3(-0.1256465f , 1.321319f   , -0.05372659f) },
			{ DccBoneName.RightUpperArm, new Vector3(0.1256901f  , 1.321319f   , -0.05371628f) },
			{ DccBoneName.LeftLowerArm, new Vector3(-0.3831319f , 1.321319f   , -0.05372645f) },
			{ DccBoneName.RightLowerArm, new Vector3(0.3831547f  , 1.321319f   , -0.05371616f) },
			{ DccBoneName.LeftHand, new Vector3(-0.6228457f , 1.32132f    , -0.05372645f) },
			{ DccBoneName.RightHand, new Vector3(0.6228694f  , 1.321319f   , -0.05371586f) },
			{ DccBoneName.LeftToes, new Vector3(-0.06584327f, 0.0003694296f, 0.1337088f) },
			{ DccBoneName.RightToes, new Vector3(0.06578745f , 0.0003700256f, 0.1337066f) },
			{ DccBoneName.LeftEye, new Vector3(-0.0385296f , 1.530504f   , 0.06219224f) },
			{ DccBoneName.RightEye, new Vector3(0.03853206f , 1.530504f   , 0.06219224f) },
			{ DccBoneName.Jaw, new Vector3(1.263163e-05f  , 1.454926f   , 0.06217054f) },
			{ DccBoneName.LeftThumbProximal, new Vector3(-0.639849f  , 1.310199f   , -0.03617943f) },
			{ DccBoneName.LeftThumbIntermediate, new Vector3(-0.6638156f, 1.306009f   , -0.01528041f) },
			{ DccBoneName.LeftThumbDistal, new Vector3(-0.6828395f, 1.302684f   , 0.001308261f) },
			{ DccBoneName.LeftIndexProximal, new Vector3(-0.690793f  , 1.318187f   , -0.03585531f) },
			{ DccBoneName.LeftIndexIntermediate, new Vector3(-0.7172208f, 1.318187f   , -0.03585563f) },
			{ DccBoneName.LeftIndexDistal, new Vector3(-0.7391582f, 1.318187f   , -0.03585599f) },
			{ DccBoneName.LeftMiddleProximal, new Vector3(-0.6946421f, 1.32132f    , -0.05372616f) },
			{ DccBoneName.LeftMiddleIntermediate, new Vector3(-0.7198881f, 1.32132f    , -0.05372652f) },
			{ DccBoneName.LeftMiddleDistal, new Vector3(-0.7430061f, 1.32132f    , -0.05372608f) },
			{ DccBoneName.LeftRingProximal, new Vector3(-0.6912543f, 1.321357f   , -0.06874007f) },
			{ DccBoneName.LeftRingIntermediate, new Vector3(-0.7116986f, 1.321357f   , -0.06874012f) },
			{ DccBoneName.LeftRingDistal, new Vector3(-0.7333102f, 1.321357f   , -0.06874011f) },
			{ DccBoneName.LeftLittleProximal, new Vector3(-0.6837956f, 1.318154f   , -0.08295143f) },
			{ DccBoneName.LeftLittleIntermediate, new Vector3(-0.7058531f, 1.318154f   , -0.08295124f) },
			{ DccBoneName.LeftLittleDistal, new Vector3(-0.7211584f, 1.318154f   , -0.08295126f) },
			{ DccBoneName.RightThumbProximal, new Vector3(0.639861f   , 1.310214f   , -0.03616237f) },
			{ DccBoneName.RightThumbIntermediate, new Vector3(0.6638173f , 1.306027f   , -0.01527017f) },
			{ DccBoneName.RightThumbDistal, new Vector3(0.6828458f , 1.302701f   , 0.001323991f) },
			{ DccBoneName.RightIndexProximal, new Vector3(0.6908039f , 1.31819f    , -0.03583348f) },
			{ DccBoneName.RightIndexIntermediate, new Vector3(0.7172421f , 1.31819f    , -0.03583357f) },
			{ DccBoneName.RightIndexDistal, new Vector3(0.7391728f , 1.31819f    , -0.03583317f) },
			{ DccBoneName.RightMiddleProximal, new Vector3(0.69466f    , 1.321319f   , -0.05371613f) },
			{ DccBoneName.RightMiddleIntermediate, new Vector3(0.7199035f , 1.32132f    , -0.0537163f) },
			{ DccBoneName.RightMiddleDistal, new Vector3(0.7430061f , 1.321319f   , -0.0537165f) },
			{ DccBoneName.RightRingProximal, new Vector3(0.69127f    , 1.321359f   , -0.06873897f) },
			{ DccBoneName.RightRingIntermediate, new Vector3(0.7117145f , 1.321359f   , -0.06873945f) },
			{ DccBoneName.RightRingDistal, new Vector3(0.733316f  , 1.321359f   , -0.06873979f) },
			{ DccBoneName.RightLittleProximal, new Vector3(0.6838118f , 1.318156f   , -0.08295147f) },
			{ DccBoneName.RightLittleIntermediate, new Vector3(0.7058588f , 1.318156f   , -0.08295152f) },
			{ DccBoneName.RightLittleDistal, new Vector3(0.721167f  , 1.318156f   , -0.0829511f) },
			{ DccBoneName.UpperChest, new Vector3(2.067034e-06f  , 1.231347f   , -0.003529574f) },
		};

		/// <summary>
		/// Driven only through SyncIKSolver; between calls its IKPositionWeight is left at zero.
		/// </summary>
		[CanBeNull] private readonly FullBodyBipedIK _ikSolver;
		/// <summary>
		/// Root of the whole bone hierarchy and holder of the Animator and IK component, so
		/// destroying it removes the rig.
		/// </summary>
		[NotNull] private readonly GameObject _fkRigRoot;
		/// <summary>
		/// Reused buffer that Retarget fills from the source rig on each call.
		/// </summary>
		private HumanPose _retargetPose;
		
		public DccRig(CoordinateConvention coordinateConfig, [NotNull] IReadOnlyList<DccBone> dccBones, string pluginType)
		{
			CoordinateConfig = coordinateConfig;
			SourceBones = dccBones;
			PluginType = pluginType;
			// Bones keeps the source bones in their given order, followed by any filled-in
			// required bones, so the parent searches below can find every bone.
			Bones = CreateExternalDccEmulation(SourceBones);

			_fkRigRoot = new GameObject("DccRig");
			// Every bone's object already exists at its world pose, so list order does not matter
			// here. Hips goes under the root, the four bend goals go under the matching lower arm
			// or leg, and any other humanoid bone goes under its nearest ancestor that is present.
			foreach (var virtualBone in Bones)
			{
				GameObject parent = null;
				if (virtualBone.DccName == DccBoneName.Hips)
					parent = _fkRigRoot;
				else if (virtualBone.DccName == DccBoneName.LeftArmBendGoal)
					parent = Bones.First(b => b.DccName == DccBoneName.LeftLowerArm).BoneObject;
				else if (virtualBone.DccName == DccBoneName.RightArmBendGoal)
					parent = Bones.First(b => b.DccName == DccBoneName.RightLowerArm).BoneObject;
				else if (virtualBone.DccName == DccBoneName.LeftLegBendGoal)
					parent = Bones.First(b => b.DccName == DccBoneName.LeftLowerLeg).BoneObject;
				else if (virtualBone.DccName == DccBoneName.RightLegBendGoal)
					parent = Bones.First(b => b.DccName == DccBoneName.RightLowerLeg).BoneObject;
				else if (virtualBone.DccName < (DccBoneName)HumanBodyBones.LastBone)
				{
					// Casting between DccBoneName and HumanBodyBones relies on both enums sharing
					// numbering below LastBone.
					var parentMuscleType = (HumanBodyBones)virtualBone.DccName;
					do
					{
						// Walks up the humanoid hierarchy past absent bones. For example, if
						// LeftShoulder is not among Bones, LeftUpperArm's search continues to
						// LeftShoulder's own parent.
						parentMuscleType = (HumanBodyBones)HumanTrait.GetParentBone((int)parentMuscleType);
						// Stops when GetParentBone returns a value outside HumanBodyBones, which
						// leaves parent null.
						if (!Enum.IsDefined(typeof(HumanBodyBones), parentMuscleType)) break;
						foreach (var dccBone in Bones)
						{
							if (dccBone.DccName != (DccBoneName)parentMuscleType) continue;
							parent = dccBone.BoneObject;
							break;
						}
					}
					while (parent == null);
				}
				// Every bone that reaches this line needs a resolved parent. worldPositionStays is
				// true, so the bone keeps the world pose it was created with and only its local
				// values change.
				virtualBone.BoneObject.transform.SetParent(parent!.transform, true);
			}
			
			// Setup API for humanoid muscle (re-)targeting.
			var skeletonBones = new List<SkeletonBone>();
			var humanBones = new List<HumanBone>();
			foreach (var bone in Bones)
			{
				// Local values are read after reparenting, so the skeleton entries describe the
				// hierarchy just built.
				skeletonBones.Add(new SkeletonBone{ name = bone.BoneName, position = bone.BoneObject.transform.localPosition, rotation = bone.BoneObject.transform.localRotation, scale = Vector3.one});
				if (bone.DccName >= (DccBoneName)HumanBodyBones.LastBone) continue;
				// Only humanoid names get a HumanBone mapping. The bend goals and other extra
				// names appear in the skeleton but not in the human list, and HumanTrait.BoneName
				// is indexed by the shared enum value.
				humanBones.Add(new HumanBone{ boneName = bone.BoneName, humanName = HumanTrait.BoneName[(int)bone.DccName], limit = new HumanLimit{ useDefaultValues = true } });
			}
			// The root goes first in the skeleton list, identified by the same name as _fkRigRoot,
			// at an identity transform.
			skeletonBones.Insert(0, new SkeletonBone{ name = _fkRigRoot.name, position = Vector3.zero, rotation = Quaternion.identity, scale = Vector3.one});
			var humanDescription = new HumanDescription
			{
				human = humanBones.ToArray(),
				skeleton = skeletonBones.ToArray(),
				upperArmTwist = .5f,
				lowerArmTwist = .5f,
				upperLegTwist = .5f,
				lowerLegTwist = .5f,
				armStretch = .05f,
				legStretch = .05f,
				feetSpacing = 0f,
				hasTranslationDoF = false
			};
			RigAnimator = _fkRigRoot.AddComponent<Animator>();
			var humanAvatar = AvatarBuilder.BuildHumanAvatar(_fkRigRoot, humanDescription);
			// If the mapping cannot produce a humanoid avatar, an error is shown and construction
			// throws, so no rig object is returned.
			if (!humanAvatar.isHuman)
			{
				LoadingOverlay.Logger.ShowError("Invalid DCC mapping.", null, null);
				throw new MappingException("Invalid DCC mapping.");
			}
			RigAnimator.avatar = humanAvatar;
			PoseHandler = new HumanPoseHandler(RigAnimator.avatar, RigAnimator.transform);
			
			// Setup IK goals & solver.
			_ikSolver = _fkRigRoot.AddComponent<FullBodyBipedIK>();
			// A pose with every muscle at zero is applied through a temporary handler before
			// auto-detection, so that FinalIK reads its biped references from this pose rather
			// than from the imported one. The handler is disposed when the constructor ends.
			var pose = new HumanPose()
			{
				bodyPosition = default,
				bodyRotation = default,
				muscles = new float[HumanTrait.MuscleCount]
			};
			Array.Clear(pose.muscles,0,pose.muscles.Length);
			using var handlerToSetup = new HumanPoseHandler(RigAnimator.avatar, RigAnimator.transform);
			handlerToSetup.SetHumanPose(ref pose);
			
			BipedReferences biped = null;
			// Finds the biped bones under the Animator's transform and fills the references that
			// SetReferences hands to the solver.
			BipedReferences.AutoDetectReferences(ref biped, RigAnimator.transform, BipedReferences.AutoDetectParams.Default);
			_ikSolver.SetReferences(biped, null);
			
			_ikSolver.fixTransforms = false; // don't mess with DCC skeleton bones (FK) - we're just using this as an IK solver
			_ikSolver.solver.iterations = 0;
			// Full effector weights are set here, but IKPositionWeight 0 keeps the solver without
			// effect until SyncIKSolver raises it.
			_ikSolver.solver.leftFootEffector.positionWeight = 1f;
			_ikSolver.solver.leftFootEffector.rotationWeight = 1f;
			_ikSolver.solver.rightFootEffector.positionWeight = 1f;
			_ikSolver.solver.rightFootEffector.rotationWeight = 1f;
			_ikSolver.solver.IKPositionWeight = 0f;
		}

		[NotNull] public IReadOnlyList<DccBone> Bones { get; }
		[NotNull] public Animator RigAnimator { get; }
		[NotNull] public IReadOnlyList<DccBone> SourceBones { get; }
		public string PluginType { get; }
		[CanBeNull] public HumanPoseHandler PoseHandler { get; }
		public CoordinateConvention CoordinateConfig { get; set; }

		/// <summary>
		/// Destroying the root also removes every bone object parented under it. The implicit bool
		/// check skips a root that Unity has already destroyed.
		/// </summary>
		public void Dispose()
		{
			PoseHandler?.Dispose();
			if (_fkRigRoot)
				UnityEngine.Object.Destroy(_fkRigRoot);
		}

		/// <summary>
		/// Always writes the muscle pose onto this rig first. The IK pass runs only when
		/// Settings.RunFootIKPass is set, and it uses the foot reference poses to compute each
		/// foot's goal pose on the posed rig.
		/// </summary>
		public void SolveFootIk(HumanPose pose, Pose leftFootReference, Pose rightFootReference, [NotNull] IPoseFrame frame)
		{
			PoseHandler.SetHumanPose(ref pose);
			if (Settings.RunFootIKPass)
			{
				var leftIkPose = AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.LeftFoot, RigAnimator, pose, leftFootReference);
				var rightIkPose = AvatarIKPoseUtility.GetIKGoalPose(AvatarIKGoal.RightFoot, RigAnimator, pose, rightFootReference);
				// Each frame flag, indexed by HumanBodyBones, switches its foot's effector fully
				// on or off. For example, if LeftFoot is true and RightFoot is false, the weights
				// become 1 and 0, and only the left foot is pinned.
				float muscleToIkLeft = frame.HumanBones[(int)HumanBodyBones.LeftFoot] ? 1f : 0f;
				float muscleToIkRight = frame.HumanBones[(int)HumanBodyBones.RightFoot] ? 1f : 0f;
				SyncIKSolver(leftIkPose, rightIkPose, muscleToIkLeft, muscleToIkRight);
			}
		}

		/// <summary>
		/// Reads the source rig's current muscle pose and each foot pose relative to it, then
		/// applies them through SolveFootIk.
		/// </summary>
		public void Retarget([NotNull] HumanoidIkRig source, IPoseFrame frame)
		{
			source.PoseHandler.GetHumanPose(ref _retargetPose);
			var leftFootPose = AvatarIKPoseUtility.GetBoneRelativePose(source.Animator, HumanBodyBones.LeftFoot, _retargetPose);
			var rightFootPose = AvatarIKPoseUtility.GetBoneRelativePose(source.Animator, HumanBodyBones.RightFoot, _retargetPose);
			SolveFootIk(_retargetPose, leftFootPose, rightFootPose, frame);
		}

		/// <summary>
		/// Returns the source bones unchanged when they already hold enough required humanoid
		/// bones. Otherwise it appends the missing required ones, named after their enum value,
		/// with identity rotation.
		/// </summary>
		[NotNull]
		private static List<DccBone> CreateExternalDccEmulation([NotNull] IReadOnlyList<DccBone> sourceBones)
		{
			var bones = new List<DccBone>();
			int requiredBoneCount = 0;
			foreach (var bone in sourceBones)
			{
				bones.Add(bone);
				// A source bone counts only if its name is a humanoid bone that Unity marks as
				// required; bend goals and extra bones never count.
				if (bone.DccName < (DccBoneName)HumanBodyBones.LastBone && HumanTrait.RequiredBone((int)bone.DccName))
					requiredBoneCount++;
			}
			if (requiredBoneCount < HumanTrait.RequiredBoneCount)
			{
				var canonicalPositions = new Dictionary<DccBoneName, Vector3>(CanonicalMuscleBonesMap);
				// With more than two source bones, the reference skeleton is fitted onto the
				// source positions first. For example, if only Hips, Spine and Head are supplied,
				// the filled-in legs follow the fit to those three points instead of sitting at
				// the raw reference spots.
				if (sourceBones.Count > 2)
				{
					double[,] sourcePositions = GetSourcePositions(sourceBones);
					double[,] canonicalMatches = GetCanonicalPositions(sourceBones);
					Matrix4x4 alignment = ProcrustesAlignment.AlignPair(sourcePositions, canonicalMatches, 1e-08, 1024, false);
					// Keys are copied with ToArray because assigning into the dictionary while
					// enumerating its live key collection would throw.
					foreach (var name in canonicalPositions.Keys.ToArray())
						canonicalPositions[name] = alignment.MultiplyPoint(canonicalPositions[name]);
				}
				foreach (var name in canonicalPositions.Keys)
				{
					// A required bone is added only if no existing bone already carries that name.
					if (!bones.Exists(b => b.DccName == name) && HumanTrait.RequiredBone((int)name))
						bones.Add(new DccBone(name, name.ToString(), canonicalPositions[name], default, Quaternion.identity));
				}
			}
			return bones;
		}

		/// <summary>
		/// Rows follow the same filter and order as GetSourcePositions, so row i in both arrays
		/// describes the same bone, as the Procrustes pairing requires.
		/// </summary>
		private static double[,] GetCanonicalPositions([NotNull] IReadOnlyList<DccBone> bones)
		{
			bones = bones.Where(b => CanonicalMuscleBonesMap.ContainsKey(b.DccName)).ToList();
			var positions = new double[bones.Count, 3];
			for (int i = 0; i < bones.Count; i++)
				for (int axis = 0; axis < 3; axis++)
					positions[i, axis] = CanonicalMuscleBonesMap[bones[i].DccName][axis];
			return positions;
		}

		private static double[,] GetSourcePositions([NotNull] IReadOnlyList<DccBone> bones)
		{
			// Bones with no reference entry, such as the bend goals, are left out so that both
			// arrays have equal row counts.
			bones = bones.Where(b => CanonicalMuscleBonesMap.ContainsKey(b.DccName)).ToList();
			var positions = new double[bones.Count, 3];
			for (int i = 0; i < bones.Count; i++)
				for (int axis = 0; axis < 3; axis++)
					positions[i, axis] = bones[i].WorldPosition[axis];
			return positions;
		}
		
		/// <summary>
		/// Loads both foot targets and their weights, then runs one solver pass under manual
		/// control.
		/// </summary>
		private void SyncIKSolver(Pose leftIkPose, Pose rightIkPose, float muscleToIkLeft, float muscleToIkRight)
		{
			_ikSolver.solver.leftFootEffector.position = leftIkPose.position;
			_ikSolver.solver.leftFootEffector.rotation = leftIkPose.rotation;
			_ikSolver.solver.leftFootEffector.positionWeight = muscleToIkLeft;
			_ikSolver.solver.leftFootEffector.rotationWeight = muscleToIkLeft;

			_ikSolver.solver.rightFootEffector.position = rightIkPose.position;
			_ikSolver.solver.rightFootEffector.rotation = rightIkPose.rotation;
			_ikSolver.solver.rightFootEffector.positionWeight = muscleToIkRight;
			_ikSolver.solver.rightFootEffector.rotationWeight = muscleToIkRight;

			// Weight is raised only for this single UpdateSolverExternal call and dropped again
			// afterwards, so the solver does not move the bones at any other time.
			_ikSolver.solver.IKPositionWeight = 1f;
			_ikSolver.UpdateSolverExternal();
			_ikSolver.solver.IKPositionWeight = 0f;
		}

		/// <summary>
		/// One bone as supplied by the DCC, together with the scene object created for it.
		/// </summary>
		public sealed class DccBone
		{
			public DccBone(DccBoneName dccName, [NotNull] string boneName, Vector3 worldPosition, RotationOrder rotationOrder, Quaternion worldRotation)
			{
				DccName = dccName;
				BoneName = boneName;
				WorldPosition = worldPosition;
				EulerOrder = rotationOrder;
				WorldRotation = worldRotation;
				// The object is created unparented at the given world pose, which the rig
				// constructor later keeps when it reparents the object.
				BoneObject = new GameObject(boneName) { transform = { rotation = worldRotation, position = worldPosition } };
			}

			[NotNull] public string BoneName { get; set; }
			public DccBoneName DccName { get; set; }
			public GameObject BoneObject { get; set; }
			public (PositionVector, Rotation) Constraint { get; set; }
			public RotationOrder EulerOrder { get; set; }
			public Vector3 WorldPosition { get; set; }
			public Quaternion WorldRotation { get; set; }
		}
	}
}
