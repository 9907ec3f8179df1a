/*
 * Wraps one imported character as a component on a new root GameObject. The root holds a pose rig
 * built on the model, a take rig built on a copy, a third copy carrying a FullBodyBipedIK that
 * both rigs share, and a hidden landmark skeleton. Create builds this from an imported model.
 * FromSerialization calls a caller-supplied loader and then reapplies saved face remaps, eye
 * poses, name and color, which ToSerialized reads back from the pose rig. Avatar changes made
 * through ApplyAvatar, BuildAvatarFromRig and SetScale go through the Rig builder and push the new
 * Avatar and rotation offsets into both rigs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Brilemex.AnimationIO;
using RootMotion;
using RootMotion.FinalIK;
using TriLibCore.General;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Object that represents a loaded model and all its relevant animation info.
    /// This is convenient because a project can have multiple models loaded at once for retargeting, and they all need
    /// their own Avatar, Animator, SkinnedMeshRenderer list, etc.
    /// </summary>
    public sealed class Brilemex : MonoBehaviour, IDisposable
    {
        /// <summary>
        /// Backing cells for UserName, ModelPath and ColorIndex; the properties only read and write
        /// each cell's Value.
        /// </summary>
        private readonly StateCell<string?> _userName = new StateCell<string?>("", null, "CustomName");
        /// <summary>
        /// ModelPath reads this cell, and ToSerialized falls back to FileName when it is null.
        /// </summary>
        private readonly StateCell<string?> _brokenPath = new StateCell<string?>(null, null, "BrokenPath");
        /// <summary>
        /// -1 means no palette color; SetColorIndex stores it but skips all recoloring and
        /// renaming.
        /// </summary>
        private readonly StateCell<int> _colorIndex = new StateCell<int>(-1, null, "ColorIndex");

        public int ColorIndex
        {
            get => _colorIndex.Value;
            private set => _colorIndex.Value = value;
        }

        public string? UserName
        {
            get => _userName.Value;
            set => _userName.Value = value;
        }

        public string? ModelPath
        {
            get => _brokenPath.Value;
            set => _brokenPath.Value = value;
        }

        /// <summary>
        /// Builder holding the humanoid bone mapping and skeleton of the loaded model.
        /// </summary>
        public HumanoidAvatarBuilder Rig { get; private set; } = null!;

        /// <summary>
        /// PrimePath is what ResolveModelPath returns for the Default model type, whatever FileName
        /// holds.
        /// </summary>
        public static string PrimePath => System.IO.Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Characters", "Prime.fbx");
        public static string R15Path => System.IO.Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Characters", "R15.fbx");
        public static string MotoricaPath => System.IO.Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Characters", "Motorica.fbx");
        public static string VelberiaPath => System.IO.Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Characters", "Velberia.fbx");

        /// <summary>
        /// Distance between the feet of the take visualization.
        /// </summary>
        public float FootSpacing { get; private set; } = 0.1f;

        /// <summary>
        /// Set only by Create; when true, Create ends by calling BuildAvatarFromRig, and the flag
        /// is handed back to the loader on deserialization.
        /// </summary>
        public bool EnforceTPoseOnImport { get; private set; }

        public Serialization.BrilemexModelType ModelType { get; set; }

        /// <summary>
        /// Create stores the full path it was given here, not just the file name.
        /// </summary>
        public string FileName { get; set; } = "";

        /// <summary>
        /// Setup for visualizing the skeleton of the take.
        /// </summary>
        public HumanoidIkRig TakeVisualizer { get; private set; } = null!;

        /// <summary>
        /// Setup for visualizing the pose on top of the target model.
        /// </summary>
        public HumanoidIkRig PoseVisualizer { get; private set; } = null!;

        /// <summary>
        /// GameObject containing the landmark visualization of the model.
        /// </summary>
        public GameObject LandmarkRoot { get; private set; } = null!;

        /// <summary>
        /// Disposed and cleared by both Dispose and OnDestroy; clearing makes the second pass find
        /// nothing.
        /// </summary>
        private readonly List<Reaction> _disposables = new List<Reaction>();

        /// <summary>
        /// Restores a Brilemex from its serialized form, using the given loader to load the model itself.
        /// </summary>
        public static Brilemex FromSerialization(Serialization.Brilemex data, Func<Serialization.BrilemexModelType, string, bool, Brilemex> load)
        {
            // Everything after this line reads the loader's result, so the loader must return a
            // Brilemex whose visualizers and face rigs already exist.
            var brilemex = load(data.ModelType, data.Path, data.EnforceTPoseOnImport);
            var remappings = data.AppleNameToBlendShapeRemapping.Select(FaceRigBlendController.ShapeRemapEntry.FromApple).ToList();
            // The global weight is read once from the pose rig and scales both bounds before the
            // same range goes to both rigs, e.g. min 0.2, max 0.8, weight 0.5 gives 0.1 to 0.4.
            var weight = brilemex.PoseVisualizer.FaceRig.GlobalWeight;
            foreach (var remapping in remappings)
            {
                brilemex.PoseVisualizer.FaceRig.SetRemapRange(remapping.Shape, remapping.MinRemapping * weight, remapping.MaxRemapping * weight);
                brilemex.TakeVisualizer.FaceRig.SetRemapRange(remapping.Shape, remapping.MinRemapping * weight, remapping.MaxRemapping * weight);
            }

            // FromValues runs once per assignment, so each rig and eye gets its own range object
            // built from the same saved values.
            brilemex.PoseVisualizer.LeftTargetPose = EyeRemapRange.FromValues(data.LeftEyeRemapValues);
            brilemex.PoseVisualizer.RightTargetPose = EyeRemapRange.FromValues(data.RightEyeRemapValues);
            brilemex.TakeVisualizer.LeftTargetPose = EyeRemapRange.FromValues(data.LeftEyeRemapValues);
            brilemex.TakeVisualizer.RightTargetPose = EyeRemapRange.FromValues(data.RightEyeRemapValues);

            // The landmark skeleton is rebuilt from the pose rig's animator and starts hidden, as
            // in Create.
            brilemex.LandmarkRoot = SkeletonVisualizationFactory.CreateSkeletonVisualization(brilemex.PoseVisualizer.Animator);
            brilemex.LandmarkRoot.SetActive(false);

            // Order matters: the saved name is replaced by "Prime" for the Default type, and
            // SetColorIndex then replaces it again with "Prime <color>" unless the index is -1.
            brilemex.UserName = data.UserName;
            if (brilemex.ModelType == Serialization.BrilemexModelType.Default)
            {
                brilemex.UserName = "Prime";
            }

            brilemex.SetColorIndex(data.ColorIndex);
            return brilemex;
        }

        /// <summary>
        /// Creates a Brilemex object from a loaded model GameObject.
        /// Copies the given GameObject and establishes the pose and take visualizations with their full body IK.
        /// </summary>
        public static Brilemex Create(GameObject gameObject, string path, bool enforceTPoseOnImport, ClipFilter clipFilter, IReadOnlyCollection<Brilemex> siblings)
        {
            // The model is expected to carry an Animator; every later step reads it.
            var animator = gameObject.GetComponent<Animator>();
            // Dropping a non-humanoid or invalid avatar makes animator.isHuman false, so the
            // generic branch below handles such models.
            if (animator.avatar != null)
            {
                if (!animator.avatar.isHuman || !animator.avatar.isValid)
                {
                    animator.avatar = null;
                }
            }

            HumanoidAvatarBuilder modelHumanoidInfo;
            if (animator.isHuman)
            {
                var singleTPoseFootHeight = GetSingleTPoseFootHeight(animator);

                // Small models are scaled up by powers of ten until their measured height reaches
                // 0.2. For example, a height of 0.015 becomes 0.15 and then 1.5, giving a ratio of
                // 100. A height of zero or less, including the negative infinity returned when
                // there are no skinned meshes, leaves the ratio at 1.
                var singleToMultipleTPoseFootHeightRatio = 1f;
                while (singleTPoseFootHeight > 0f && singleTPoseFootHeight < 0.2) // arbitrary 0.2 constant
                {
                    singleTPoseFootHeight *= 10f; // allow for smaller models to influence the scale of the entire avatar
                    singleToMultipleTPoseFootHeightRatio *= 10f;
                }

                // The bone mapping is copied from the original avatar before the new avatar is
                // built from it. ApplySkeletonPose then runs against the newly assigned avatar.
                modelHumanoidInfo = HumanoidAvatarBuilder.CreateFromHierarchy(animator.gameObject, singleToMultipleTPoseFootHeightRatio);
                modelHumanoidInfo.HumanBones.AddRange(animator.avatar.humanDescription.human);

                animator.avatar = modelHumanoidInfo.BuildAvatar();
                AvatarIKPoseUtility.ApplySkeletonPose(animator);
            }
            else
            {
                // Generic models get a builder at scale 1 and no human bone mapping.
                modelHumanoidInfo = HumanoidAvatarBuilder.CreateFromHierarchy(gameObject, 1f);
            }

            // This root is named after the file part of the path and becomes the parent of every
            // copy and of the Brilemex component.
            var takeObject = new GameObject(Path.GetFileName(path));
            // This is set before the Instantiate calls below, so both copies inherit it.
            foreach (var meshRenderer in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                meshRenderer.updateWhenOffscreen = true; // if false, this bool will break retargeting because the bone locations will be wrong
            }
            // The original model becomes the pose rig, this copy becomes the take rig, and the
            // next copy carries the IK.
            var retargetTarget = Instantiate(gameObject); // copy of target object
            var visualizedRetargetTarget = Instantiate(gameObject); // copy of target carrying the full body IK

            // scales files accordingly if they're GLTF
            var scaleFactor = path.EndsWith(".glb") || path.EndsWith(".gltf") ? 0.01f : 1f;

            var brilemex = takeObject.AddComponent<Brilemex>();
            // FileName is assigned before the offsets are loaded because ResolveModelPath reads
            // it.
            brilemex.FileName = path;

            // One offset table is shared by both rigs.
            var modelTransforms = RotationOffsetTable.LoadOffsetsFromFbx(animator.avatar, brilemex.ResolveModelPath());

            var modelSeparatedSkeletonVisualizationRoot = new GameObject("TimelineLandmarkVisualization").transform;
            modelSeparatedSkeletonVisualizationRoot.SetParent(takeObject.transform, false);

            var modelSubjectSkeletonVisualizationSetup = new HumanoidIkRig(
                animator,
                modelSeparatedSkeletonVisualizationRoot,
                scaleFactor,
                modelTransforms,
                clipFilter
                );
            // The pose rig and the take rig are put on different layers, 20 and 15, to tell them
            // apart.
            GameObjectExtensions.SetLayerRecursively(modelSubjectSkeletonVisualizationSetup.Animator.gameObject, 20);
            modelSubjectSkeletonVisualizationSetup.Animator.transform.SetParent(takeObject.transform, false);

            var takeSeparatedSkeletonVisualizationRoot = new GameObject("TakeLandmarkVisualization").transform;
            takeSeparatedSkeletonVisualizationRoot.SetParent(takeObject.transform, false);

            var takeSubjectSkeletonVisualizationSetup = new HumanoidIkRig(
                retargetTarget.GetComponent<Animator>(),
                takeSeparatedSkeletonVisualizationRoot,
                scaleFactor,
                modelTransforms,
                clipFilter
                );
            GameObjectExtensions.SetLayerRecursively(takeSubjectSkeletonVisualizationSetup.Animator.gameObject, 15);
            takeSubjectSkeletonVisualizationSetup.Animator.transform.SetParent(takeObject.transform, false);

            // track name of file to avoid naming collisions
            var fileNameFromPath = Path.GetFileName(brilemex.FileName);

            // The loop appends " (n)" until no sibling name starts with the candidate. For
            // example, if a sibling "a.fbx" exists, "a.fbx" is taken and "a.fbx (1)" is free.
            // Because the match is by prefix, a sibling named "a.fbx.bak" also blocks "a.fbx".
            var name = fileNameFromPath;
            int suffix = 1;
            while (siblings.Any(m => m.UserName.StartsWith(name)))
            {
                name = $"{fileNameFromPath} ({suffix})";
                suffix++;
            }
            brilemex.UserName = name;
            brilemex.TakeVisualizer = takeSubjectSkeletonVisualizationSetup;
            brilemex.PoseVisualizer = modelSubjectSkeletonVisualizationSetup;
            brilemex.Rig = modelHumanoidInfo;
            brilemex.EnforceTPoseOnImport = enforceTPoseOnImport;
            brilemex.LandmarkRoot = SkeletonVisualizationFactory.CreateSkeletonVisualization(modelSubjectSkeletonVisualizationSetup.Animator);
            brilemex.LandmarkRoot.SetActive(false);

            // The IK lives on the third copy, and both rigs receive this same component and
            // animator further down.
            var ik = visualizedRetargetTarget.AddComponent<FullBodyBipedIK>();

            var animator2 = visualizedRetargetTarget.GetComponent<Animator>();

            if (animator2.avatar != null)
            {
                // Zeroed muscles and an identity bodyRotation put the IK copy into the avatar's
                // neutral muscle pose before biped references are auto-detected from its bones.
                var pose = new HumanPose()
                {
                    bodyPosition = Vector3.zero,
                    bodyRotation = Quaternion.identity,
                    muscles = new float[HumanTrait.MuscleCount],
                };
                using (var poseHandler = new HumanPoseHandler(animator2.avatar, animator2.transform))
                {
                    poseHandler.SetHumanPose(ref pose);
                }
            }

            // Biped references are detected from the copy's bone hierarchy after it has been put
            // into the neutral pose.
            BipedReferences references = null;
            BipedReferences.AutoDetectReferences(ref references, animator2.transform, BipedReferences.AutoDetectParams.Default);
            ik.SetReferences(references, null);

            ik.fixTransforms = false;
            ik.solver.iterations = 0; // spare us the needless computation of an IK restraint

            ik.solver.leftHandEffector.positionWeight = 1;
            ik.solver.leftArmMapping.maintainRotationWeight = 1;
            ik.solver.rightHandEffector.positionWeight = 1;
            ik.solver.rightArmMapping.maintainRotationWeight = 1;
            // With the master IKPositionWeight at 0, the hand effector and arm-mapping weights of
            // 1 only take effect once it is raised.
            ik.solver.IKPositionWeight = 0;

            animator2.transform.SetParent(takeObject.transform, false);

            // Both rigs share one IK solver and one override animator, so driving it through one
            // rig also changes what the other sees.
            modelSubjectSkeletonVisualizationSetup.FullBodyIk = ik;
            modelSubjectSkeletonVisualizationSetup.OverrideAnimator = animator2;
            takeSubjectSkeletonVisualizationSetup.FullBodyIk = ik;
            takeSubjectSkeletonVisualizationSetup.OverrideAnimator = animator2;

            // The pose rig is reset with the number of existing siblings, and the take rig with 0.
            modelSubjectSkeletonVisualizationSetup.ResetPose(siblings.Count);
            takeSubjectSkeletonVisualizationSetup.ResetPose(0);

            // The take rig starts hidden and the pose rig without outlines.
            brilemex.TakeVisualizer.Animator.gameObject.SetActive(false);
            brilemex.PoseVisualizer.DisableOutlines();

            // The take copy's feet set FootSpacing; non-humanoid models keep the 0.1 default.
            if (modelSubjectSkeletonVisualizationSetup.Animator.avatar is not null && modelSubjectSkeletonVisualizationSetup.Animator.isHuman)
            {
                brilemex.FootSpacing = Vector3.Distance(takeSubjectSkeletonVisualizationSetup.Animator.GetBoneTransform(HumanBodyBones.LeftFoot).position, takeSubjectSkeletonVisualizationSetup.Animator.GetBoneTransform(HumanBodyBones.RightFoot).position);
            }

            // This runs last because BuildAvatarFromRig reads Rig and PoseVisualizer, which are
            // assigned above.
            if (enforceTPoseOnImport)
            {
                brilemex.BuildAvatarFromRig();
            }

            return brilemex;
        }

        /// <summary>
        /// Returns null for Builtin file names outside the fixed list. Any unlisted model
        /// type returns FileName unchanged.
        /// </summary>
        public string ResolveModelPath()
        {
            switch (ModelType)
            {
                case Serialization.BrilemexModelType.Default:
                    return PrimePath;
                case Serialization.BrilemexModelType.DemoAsset:
                    return Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Characters", FileName);
                case Serialization.BrilemexModelType.Builtin:
                    if (new[]{"Dictor.fbx", "Aruna.fbx", "Borro.fbx", "General.fbx", "Ira.fbx"}.Contains(FileName))
                    {
                        return Path.Combine(Application.streamingAssetsPath, "DemoAssets", "Characters", FileName);
                    }
                    return null;
                default:
                    return FileName;
            }
        }

        /// <summary>
        /// Disposes the reactions registered by this Brilemex and destroys its GameObject.
        /// </summary>
        public void Dispose()
        {
            // Disposing here and again in OnDestroy is harmless because the list is cleared.
            foreach (var t in _disposables)
            {
                t.Dispose();
            }

            _disposables.Clear();

            // A destroyed Unity object tests false, so this skips objects already destroyed.
            // Destroy is deferred to the end of the frame, and OnDestroy then finds an empty list.
            if (gameObject)
            {
                Destroy(gameObject);
            }
        }

        public void ApplyAvatar(Avatar avatar)
        {
            // Offsets are reloaded for the new avatar. Only the pose rig's return value updates
            // FootSpacing; the take rig's is discarded.
            var offsets = RotationOffsetTable.LoadOffsetsFromFbx(avatar, ResolveModelPath());
            FootSpacing = PoseVisualizer.SetupAvatar(avatar, offsets);
            TakeVisualizer.SetupAvatar(avatar, offsets);
        }

        public Serialization.Brilemex ToSerialized(int id)
        {
            // Face remaps and eye poses are read from the pose rig only. FromSerialization writes
            // them to both rigs.
            return new Serialization.Brilemex
            {
                Id = id,
                ModelType = ModelType,
                Path = ModelPath ?? FileName,
                AppleNameToBlendShapeRemapping = PoseVisualizer.FaceRig.GetRemapEntries().Select(map => map.ToApple()).ToList(),
                LeftEyeRemapValues = PoseVisualizer.LeftTargetPose.ToValues(),
                RightEyeRemapValues = PoseVisualizer.RightTargetPose.ToValues(),
                EnforceTPoseOnImport = EnforceTPoseOnImport,
                UserName = UserName,
                ColorIndex = ColorIndex,
            };
        }

        public void SetColorIndex(int value)
        {
            ColorIndex = value;
            // Any value other than -1 is used directly as an index into both palette arrays.
            if (value != -1)
            {
                var color = SegmentationPanels.ColorPalette[value];
                var colorName = SegmentationPanels.ColorNames[value];
                foreach (var renderer in PoseVisualizer.Animator.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    // Renderers on objects named "BodyMesh" keep their color. Reading
                    // renderer.material gives each renderer its own material instance before it is
                    // tinted.
                    if (renderer.gameObject.name != "BodyMesh")
                    {
                        renderer.material.color = color;
                    }
                }

                foreach (var renderer in TakeVisualizer.Animator.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    if (renderer.gameObject.name != "BodyMesh")
                    {
                        renderer.material.color = color;
                    }
                }

                foreach (var outline in PoseVisualizer.Animator.GetComponentsInChildren<Outline>())
                {
                    outline.Rendering_Outline_color = color;
                }

                foreach (var outline in TakeVisualizer.Animator.GetComponentsInChildren<Outline>())
                {
                    outline.Rendering_Outline_color = color;
                }

                // The name is overwritten with "Prime " plus the color name, whatever the model
                // is.
                UserName = "Prime " + colorName;
            }
        }

        /// <summary>
        /// Rebuilds the avatar from the current pose of the rig and applies it if it is valid.
        /// </summary>
        public void BuildAvatarFromRig()
        {
            // The rig's stored skeleton pose is written onto the pose rig's transforms first, so
            // the mapper below works on that pose.
            AvatarIKPoseUtility.ApplySkeletonBones(PoseVisualizer.Animator, Rig.SkeletonBones);

            var importerContext = new TriLibCore.AssetLoaderContext()
            {
                Options = ModelImporter.GetLoaderOptions(true),
                RootGameObject = PoseVisualizer.Animator.gameObject
            };

            // Each human bone is keyed by its HumanBodyBones value. That value is found by the
            // bone's position in HumanTrait.BoneName, whose order matches the HumanBodyBones enum.
            // The key maps to the same-named transform under the pose rig.
            Dictionary<BoneMapping, Transform> bm = new Dictionary<BoneMapping, Transform>();
            foreach (var humanbone in Rig.HumanBones)
            {
                var boneMapping = new BoneMapping(
                    (HumanBodyBones) ReadOnlyListExtensions.IndexOf(HumanTrait.BoneName, humanbone.humanName),
                    new HumanLimit() { useDefaultValues = true },
                    new[] { humanbone.boneName }
                );

                var transform = TransformExtensions.FindChild(importerContext.RootGameObject.transform, humanbone.boneName, false);
                bm.Add(boneMapping, transform);
            }

            // The TriLib humanoid mapper's post-setup step runs on this mapping and may move the
            // bones.
            importerContext.Options.HumanoidAvatarMapper.PostSetup(importerContext, bm);

            // RigBones is refreshed from the transforms' current local values, so the next
            // BuildAvatar captures the pose left after PostSetup.
            for (int i = 0; i < Rig.RigBones.Length; ++i)
            {
                var transform = TransformExtensions.FindChild(PoseVisualizer.Animator.transform, Rig.RigBones[i].name, false);
                Rig.RigBones[i] = new SkeletonBone()
                {
                    name = Rig.RigBones[i].name,
                    position = transform.localPosition,
                    rotation = transform.localRotation,
                    scale = transform.localScale,
                };
            }

            var newAvatar = Rig.BuildAvatar();

            // An invalid result is discarded, and both rigs keep their previous avatar.
            if (newAvatar.isValid)
            {
                ApplyAvatar(newAvatar);
            }
        }

        /// <summary>
        /// Returns the vertical extent of the model's skinned meshes after aligning the hips with the model's axes.
        /// </summary>
        private static float GetSingleTPoseFootHeight(Animator animator)
        {
            // The hips-to-head direction is snapped to the nearest signed world axis to get the
            // model's up axis. Forward is the cross product of the snapped left-hand-to-right-hand
            // axis with that up axis.
            Vector3 upAxis = GetUpAxis((animator.GetBoneTransform(HumanBodyBones.Head).position - animator.GetBoneTransform(HumanBodyBones.Hips).position).normalized);
            Vector3 forwardAxis = Vector3.Cross(GetUpAxis((animator.GetBoneTransform(HumanBodyBones.RightHand).position - animator.GetBoneTransform(HumanBodyBones.LeftHand).position).normalized), upAxis);

            // This block helps us achieve a semi-t-pose-agnostic determination of model height.
            var hips = animator.GetBoneTransform(HumanBodyBones.Hips);
            if (upAxis != Vector3.up && forwardAxis != Vector3.forward)
            {
                // The hips are rotated to undo that axis frame so the model stands along world up
                // before it is measured. The rotation stays on the animator's hips after the
                // method returns.
                hips.rotation = Quaternion.Inverse(Quaternion.LookRotation(forwardAxis, upAxis)) * hips.rotation;
            }

            var meshRenderers = animator.GetComponentsInChildren<SkinnedMeshRenderer>();
            var mesh = new Mesh();

            float min = Mathf.Infinity;
            float max = Mathf.NegativeInfinity;

            // Each mesh is baked with scale and its vertices are taken to world space, so the
            // result is the total world-space height. For example, y values from -0.01 to 1.79
            // give 1.8. With no skinned meshes, min stays +Infinity and max stays -Infinity, and
            // the result is negative infinity.
            foreach (var renderer in meshRenderers)
            {
                renderer.BakeMesh(mesh, true);
                min = Mathf.Min(min, mesh.vertices.Min(v => renderer.transform.TransformPoint(v).y));
                max = Mathf.Max(max, mesh.vertices.Max(v => renderer.transform.TransformPoint(v).y));
            }

            // The temporary bake target is destroyed because Unity Mesh objects are not garbage
            // collected.
            UnityEngine.Object.Destroy(mesh);

            return max - min;
        }

        private static Vector3 GetUpAxis(Vector3 nonNormalizedAxis)
        {
            // Returns whichever of +X, +Y, +Z, -X, -Y, -Z is nearest by distance, e.g. (0.2, 0.9,
            // 0.1) gives +Y. Because of the strict comparison, ties keep the earlier candidate, so
            // a zero vector gives +X.
            Vector3 nonNormalizedCoordinateAxis = Vector3.zero;
            var minDistance = Mathf.Infinity;
            for (int positiveOrNegative = 0; positiveOrNegative < 2; positiveOrNegative++)
            {
                for (ChannelKind axis = ChannelKind.Channel0; axis <= ChannelKind.Channel2; axis++)
                {
                    var candidate = new Vector3(axis == ChannelKind.Channel0 ? 1 : 0, axis == ChannelKind.Channel1 ? 1 : 0, axis == ChannelKind.Channel2 ? 1 : 0) * (positiveOrNegative == 0 ? 1 : -1);
                    if (Vector3.Distance(nonNormalizedAxis, candidate) < minDistance)
                    {
                        minDistance = Vector3.Distance(nonNormalizedAxis, candidate);
                        nonNormalizedCoordinateAxis = candidate;
                    }
                }
            }

            return nonNormalizedCoordinateAxis;
        }

        public void SetScale(float scale)
        {
            Rig.Scale = scale;

            // Humanoid models rebuild and apply the avatar, then reseek the timeline without
            // advancing so the current frame is redrawn. This needs a CurrentProject in the scene.
            if (PoseVisualizer.Animator.isHuman)
            {
                var avatar = Rig.BuildAvatar();
                ApplyAvatar(avatar);

                UnityEngine.Object.FindAnyObjectByType<CurrentProject>().Timeline.SeekCurrentNoAdvance();
            }
            else
            {
                // Only direct children of the animator are scaled, each from the stored bone with
                // the same name. Because the stored values are never overwritten, repeated calls
                // do not compound. First throws if a child has no matching bone.
                foreach (Transform t in PoseVisualizer.Animator.transform)
                {
                    t.localScale = scale * Rig.RigBones.First(b => b.name == t.name).scale;
                    t.localPosition = scale * Rig.RigBones.First(b => b.name == t.name).position;
                }
            }

            // Landmark bones recompute their lengths after either branch has moved the bones.
            foreach (var visualizationBone in LandmarkRoot.transform.GetComponentsInChildren<SkeletonVisualizationBone>())
            {
                visualizationBone.UpdateLength();
            }
        }

        /// <summary>
        /// This also runs when Dispose destroys the GameObject; the list is empty by then.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var item in _disposables)
            {
                item.Dispose();
            }
            _disposables.Clear();
        }
    }
}
