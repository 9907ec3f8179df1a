/*
 * Loads 3D model files into Unity scene objects through TriLib and inspects FBX and glTF files
 * directly. LoadModelFromFile reads a file with cached geometry-only options. LoadModel uses
 * cached full options and passes the result to SetupLoadedModel, which renames the root, turns on
 * root motion, rebuilds a humanoid avatar from the current pose and patches eye materials.
 * IsVrm0Model reparses glTF-family files with SharpGLTF to detect VRM 0.x data, and
 * IsDefaultFbxModel reads FBX metadata with the FBX SDK. Both option sets are static, created on
 * first use and shared by every later call.
 */
using System;
using JetBrains.Annotations;
using System.IO;
using System.Linq;
using TriLibCore;
using TriLibCore.Extensions;
using TriLibCore.General;
using TriLibCore.Interfaces;
using UnityEngine;
using SharpGLTF.Schema2;
using SharpGLTF.Validation;
using System.Collections.Generic;

namespace Brilemex
{
    public static class ModelImporter
    {
        /// <summary>
        /// Full options for LoadModel, built once by GetLoaderOptions and then reused, so
        /// EnforceTPose holds whatever value the last caller passed.
        /// </summary>
        private static AssetLoaderOptions _loaderOptions;
        /// <summary>
        /// Options for LoadModelFromFile, built once by GetFileLoaderOptions, with materials,
        /// textures, normals and colours switched off.
        /// </summary>
        private static AssetLoaderOptions _fileLoaderOptions;

        /// <summary>
        /// The shader property ID is looked up once, so each SetColor call in
        /// FixGenesis9EyeMaterials avoids a string lookup.
        /// </summary>
        private static readonly int BaseColorPropertyId = Shader.PropertyToID("_BaseColor");

        /// <summary>
        /// Loads a file synchronously with the file options and returns the whole loader context,
        /// with no avatar rebuild or material fix.
        /// </summary>
        public static AssetLoaderContext LoadModelFromFile([NotNull] string path)
        {
            // Paths with this prefix are rejected before any FileStream is opened on them.
            if (path.StartsWith("jar:file://"))
            {
                throw new InvalidOperationException();
            }
            
            AssetLoaderContext result;
            // .vrm files are glTF binary containers, so the loader is told ".glb"; for example
            // "Avatar.VRM" becomes ".vrm" after ToLower and then ".glb".
            var extension = Path.GetExtension(path).ToLower();
            if (extension == ".vrm")
            {
                extension = ".glb";
            }
            
            // The stream is disposed when the using block ends, right after the load call returns.
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                result = AssetLoader.LoadModelFromStreamNoThread(fileStream, path, extension,
                    OnLoadError, null, GetFileLoaderOptions());
                
                // Naming and root motion are applied only when a root object was produced.
                if (result.RootGameObject != null)
                {
                    // The root takes the file name with its extension, so "C:/models/hero.fbx"
                    // gives "hero.fbx".
                    result.RootGameObject.name = Path.GetFileName(path);
                    var animator = result.RootGameObject.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.applyRootMotion = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads with the shared full options, with EnforceTPose set to false, and returns the root
        /// object after SetupLoadedModel has prepared it.
        /// </summary>
        public static GameObject LoadModel(string path)
        {
            var extension = Path.GetExtension(path).ToLower();
            if (extension == ".vrm")
            {
                extension = ".glb";
            }

            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var styledCharacter = AssetLoader.LoadModelFromStreamNoThread(fileStream, path, extension,
                    OnLoadError, null, GetLoaderOptions(false));
                
                return SetupLoadedModel(styledCharacter, path);
            }
        }

        /// <summary>
        /// Returns true only when every fixed author, title, subject, comment and
        /// original-application field matches, the last-saved application name and vendor equal
        /// this app's product and company names, and the root node has exactly one child named
        /// "Prime". A file that cannot be opened or imported throws ExportException instead of
        /// returning false.
        /// </summary>
        public static bool IsDefaultFbxModel(string path)
        {
            using (var manager = Autodesk.Fbx.FbxManager.Create())
            {
                // Only global settings are imported; materials, textures and animation are turned
                // off because the check needs only the scene info and the node tree.
                var ioSettings = Autodesk.Fbx.FbxIOSettings.Create(manager, Autodesk.Fbx.Globals.IOSROOT);
                ioSettings.SetBoolProp(Autodesk.Fbx.Globals.IMP_FBX_GLOBAL_SETTINGS, true);
                ioSettings.SetBoolProp(Autodesk.Fbx.Globals.IMP_FBX_MATERIAL, false);
                ioSettings.SetBoolProp(Autodesk.Fbx.Globals.IMP_FBX_TEXTURE, false);
                ioSettings.SetBoolProp(Autodesk.Fbx.Globals.IMP_FBX_ANIMATION, false);
                manager.SetIOSettings(ioSettings);
                var filename = Path.GetFileName(path);
                using (var importer = Autodesk.Fbx.FbxImporter.Create(manager, ""))
                {
                    // A format of -1 lets the SDK detect the file format itself.
                    if (!importer.Initialize(path, -1, manager.GetIOSettings()))
                    {
                        throw new ExportException("Failed to initialize fbx importer with path " + path + ".");
                    }
                    var scene = Autodesk.Fbx.FbxScene.Create(manager, filename);
                    if (!importer.Import(scene))
                    {
                        throw new ExportException("Failed to import existing fbx file."); 
                    }
                    
                    var sceneInfo = scene.GetSceneInfo();
                    // The conditions are joined with &&, so evaluation stops at the first
                    // mismatch. Because the last-saved fields are compared with
                    // Application.productName and companyName, a file saved by a differently named
                    // build fails.
                    return sceneInfo.mAuthor == "Brilemex ApS"
                        && sceneInfo.mComment == "BRILEMEX DEFAULT MODEL - xbMNR8fThVYaP3UnmEuKY0vYIBRevzkI" 
                        && sceneInfo.mSubject == "Prime"
                        && sceneInfo.mTitle == "Brilemex Default Model"
                        && sceneInfo.LastSaved_ApplicationName.GetString() == Application.productName
                        && sceneInfo.LastSaved_ApplicationVendor.GetString() == Application.companyName
                        && sceneInfo.Original_ApplicationName.GetString() == "Brilemex"
                        && sceneInfo.Original_ApplicationVendor.GetString() == "Brilemex ApS"
                        && sceneInfo.Original_FileName.GetString() == "BRILEMEX DEFAULT MODEL - xbMNR8fThVYaP3UnmEuKY0vYIBRevzkI"
                        && scene.GetRootNode().GetChildCount() == 1
                        && scene.GetRootNode().GetChild(0).GetName() == "Prime";
                }
            }
        }

        /// <summary>
        /// Acts only on a model that has objects named Genesis9, Genesis9Tear.Shape and
        /// Genesis9Eyes.Shape. For each of the three eye overlay materials it needs both the loaded
        /// material and its generated "_alpha" copy, and it sets both base colours to Color.clear,
        /// which is RGBA (0, 0, 0, 0).
        /// </summary>
        private static void FixGenesis9EyeMaterials(AssetLoaderContext result)
        {
            const string eyeballShapeSkinName = "Genesis9Eyes.Shape";
            
            if (result.GameObjects.Values.Any(g => g.name == "Genesis9")
                && result.GameObjects.Values.Any(g => g.name == "Genesis9Tear.Shape"))
            {
                if (result.GameObjects.Values.Any(g => g.name == eyeballShapeSkinName))
                {
                    var materialNames = new[] { "EyeMoisture Left", "EyeMoisture Right", "Tear" };
                    foreach (var materialName in materialNames)
                    {
                        // If a name is missing from either collection, it is skipped and neither
                        // material is changed.
                        var originalMaterial = result.LoadedMaterials.Values.FirstOrDefault(m => m.name == materialName);
                        var createdMaterial = result.GeneratedMaterials.Values.FirstOrDefault(m => m.name == materialName + "_alpha");
                        if (originalMaterial != null && createdMaterial != null)
                        {
                            originalMaterial.SetColor(BaseColorPropertyId, Color.clear);
                            createdMaterial.SetColor(BaseColorPropertyId, Color.clear);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Poses, then re-rigs a humanoid. The pose must be set before the skeleton is captured,
        /// because the rebuilt avatar takes each transform's current local position, rotation and
        /// scale.
        /// </summary>
        private static void PrepareHumanoidAvatar([NotNull] AssetLoaderContext result, [NotNull] Animator animator,
            [CanBeNull] IAnimation animation, string path)
        {
            if (animation != null)
            {    
                // Remove T-pose to allow applying animations later in the pipeline
                CurrentProject.ApplyAnimationAtTime(result, animation, 0);
            }

            // IsVrm0Model reparses the file at path, so for glTF-family extensions this step reads
            // the file a second time.
            if (IsVrm0Model(result, path))
            {    
                // Rotate VRM character by 180 degrees
                animator.GetBoneTransform(HumanBodyBones.Hips).Rotate(Vector3.up, 180f, Space.World);
            }
            
            var humanDescription = animator.avatar.humanDescription;
            // GetComponentsInChildren includes the animator's own transform and leaves out
            // inactive children, so the skeleton covers the root plus every active descendant.
            humanDescription.skeleton = animator.GetComponentsInChildren<Transform>().Select(t => new SkeletonBone
            {
                name = t.name,
                position = t.localPosition,
                rotation = t.localRotation,
                scale = t.localScale
            }).ToArray();
            
            // Building the avatar from this description makes the current pose, including the VRM
            // hips rotation, its default skeleton pose.
            animator.avatar = AvatarBuilder.BuildHumanAvatar(animator.gameObject, humanDescription);
            
            AvatarIKPoseUtility.ApplySkeletonPose(animator);
        }
        
        /// <summary>
        /// After the first call this returns the cached instance. The options keep meshes, blend
        /// shapes and a humanoid rig, skip colours, materials, normals, textures and visibility,
        /// and turn T-pose enforcement off.
        /// </summary>
        private static AssetLoaderOptions GetFileLoaderOptions()
        {
            if (_fileLoaderOptions != null)
            {
                return _fileLoaderOptions;
            }
            
            _fileLoaderOptions = AssetLoader.CreateDefaultLoaderOptions(false, true);
            _fileLoaderOptions.AnimationType = AnimationType.Humanoid;
            _fileLoaderOptions.RootBoneMapper = AvatarPresets.RootBoneMapper;
            _fileLoaderOptions.HumanoidAvatarMapper = AvatarPresets.BestPresetMapper;
            _fileLoaderOptions.MarkMeshesAsDynamic = true;
            _fileLoaderOptions.AddAssetUnloader = true;
            _fileLoaderOptions.EnforceTPose = false;
            _fileLoaderOptions.ImportMeshes = true;
            _fileLoaderOptions.ImportBlendShapes = true;
            _fileLoaderOptions.ImportColors = false;
            _fileLoaderOptions.ImportMaterials = false;
            _fileLoaderOptions.ImportNormals = false;
            _fileLoaderOptions.ImportTextures = false;
            _fileLoaderOptions.ImportVisibility = false;
            _fileLoaderOptions.ShowLoadingWarnings = false;
            return _fileLoaderOptions;
        }

        /// <summary>
        /// Returns the first animation in list order that has at least one curve with a key.
        /// AnimationCurve.length is the key count, so a clip whose curves all have zero keys is
        /// passed over.
        /// </summary>
        [CanBeNull]
        private static IAnimation FindFirstNonEmptyAnimation([CanBeNull] IList<IAnimation> animations)
        {
            if (animations == null)
            {
                return null;
            }

            for (var i = 0; i < animations.Count; i++)
            {
                var animation = animations[i];
                if (animation.AnimationCurveBindings == null)
                {
                    return null;
                }
                for (var j = 0; j < animation.AnimationCurveBindings.Count; j++)
                {
                    var animationCurveBinding = animation.AnimationCurveBindings[j];
                    for (var k = 0; k < animationCurveBinding.AnimationCurves.Count; k++)
                    {
                        if (animationCurveBinding.AnimationCurves[k].AnimationCurve.length != 0)
                        {
                            return animation;
                        }
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Names the root after the file and turns on root motion. For a humanoid animator it then
        /// samples the first animation with keys and rebuilds the avatar. The Genesis9 eye fix runs
        /// for every model.
        /// </summary>
        private static GameObject SetupLoadedModel(AssetLoaderContext result, string path)
        {
            result.RootGameObject.name = Path.GetFileName(path);
            var animator = result.RootGameObject.GetComponent<Animator>();
            if (animator != null)
            {
                animator.applyRootMotion = true;
            }
            
            if (animator != null && animator.isHuman)
            {
                // A null result is allowed, and PrepareHumanoidAvatar then skips the posing step.
                var animation = FindFirstNonEmptyAnimation(result.RootModel.AllAnimations);
                PrepareHumanoidAvatar(result, animator, animation, path);
            }
            
            FixGenesis9EyeMaterials(result);
            return result.RootGameObject;
        }
        
        /// <summary>
        /// The extension is recognised by reflection as an UnknownNode whose Name property is
        /// "VRM". The match uses the full type name string and an exact, case-sensitive name.
        /// </summary>
        private static bool IsVrmExtension(SharpGLTF.IO.JsonSerializable jsonSerializable)
        {
            var type = jsonSerializable.GetType();
            if (type.FullName == "SharpGLTF.IO.UnknownNode" && (string) type.GetProperty("Name").GetValue(jsonSerializable) == "VRM")
            {
                return true;
            }
            return false;
        }

        private static bool IsVrm0Model(AssetLoaderContext loaderContext, string path)
        {
            // Any other extension returns false before the file is parsed.
            if (loaderContext.FileExtension != ".vrm" && loaderContext.FileExtension != ".glb" && loaderContext.FileExtension != ".gltf")
            {
                return false;
            }

            // TryFix validation lets SharpGLTF load files with fixable schema problems instead of
            // rejecting them.
            var extensions = ModelRoot.Load(path, new ReadSettings { Validation = ValidationMode.TryFix }).Extensions;
            var jsonSerializable = extensions.FirstOrDefault(IsVrmExtension);
            if (jsonSerializable == null)
            {
                return false;
            }
            
            // specVersion is read by reflection from the extension's Properties dictionary, and
            // only the exact string "0.0" counts as VRM 0.x. A missing key throws, and VRM 1.0
            // files use a separate extension name, so they already return false at the lookup
            // above.
            return (string) ((IReadOnlyDictionary<string, System.Text.Json.Nodes.JsonNode>) jsonSerializable.GetType().GetProperty("Properties").GetValue(jsonSerializable))["specVersion"] == "0.0";
        }

        /// <summary>
        /// Full options: humanoid rig mapping, dynamic meshes, an asset unloader, textures left
        /// readable and loading warnings hidden.
        /// </summary>
        public static AssetLoaderOptions GetLoaderOptions(bool enforceTPose)
        {
            // Unlike GetFileLoaderOptions, the cache test relies on the type's conversion to bool.
            // Each call also writes enforceTPose into the shared instance, so a later call changes
            // the options that earlier callers still hold.
            if (_loaderOptions)
            {
                _loaderOptions.EnforceTPose = enforceTPose;
                return _loaderOptions;
            }
            
            _loaderOptions = AssetLoader.CreateDefaultLoaderOptions(false, true);
            _loaderOptions.AnimationType = AnimationType.Humanoid;
            _loaderOptions.RootBoneMapper = AvatarPresets.RootBoneMapper;
            _loaderOptions.HumanoidAvatarMapper = AvatarPresets.BestPresetMapper;
            _loaderOptions.MarkMeshesAsDynamic = true;
            _loaderOptions.AddAssetUnloader = true;
            _loaderOptions.EnforceTPose = enforceTPose;
            _loaderOptions.MarkTexturesNoLongerReadable = false;
            _loaderOptions.ShowLoadingWarnings = false;
            return _loaderOptions;
        }
        
        /// <summary>
        /// Logs the contextual error and then its inner exception as separate entries; nothing is
        /// rethrown from here.
        /// </summary>
        private static void OnLoadError(IContextualizedError contextualizedError)
        {
            var innerException = contextualizedError.GetInnerException();
            Debug.LogError(contextualizedError);
            Debug.LogException(innerException);
        }
    }
}
