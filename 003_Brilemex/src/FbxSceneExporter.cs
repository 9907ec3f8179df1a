/*
 * Reads an existing FBX file as the base scene and adds one animation stack per pose clip to it.
 * Each stack gets bone curves from FbxAnimationExporter and blend-shape weight curves from this
 * class. When the mesh setting is off, mesh subtrees that no clip bone uses are dropped. The whole
 * scene is written once, after every clip is done, and the FbxManager that owns all SDK objects is
 * disposed last.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Fbx;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Brilemex
{
    /// <summary>
    /// Imports the base file from projectPath and writes the animated result to exportPath.
    /// Anything that fails throws ExportException.
    /// </summary>
    public sealed class FbxSceneExporter : IExporter
    {
        /// <summary>
        /// Carries the working scene. It is passed by ref into the node lookup.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ExportContext
        {
            public FbxScene fbxScene;
        }

        /// <summary>
        /// Clips are added in list order. The returned path is exportPath unchanged, and it is
        /// returned only when the file was written.
        /// </summary>
        public string Export(List<PoseSample> clips, string projectPath, string exportPath)
        {
            var data = new ExportContext();
            // Every importer, exporter and scene below is created through this manager. The
            // finally block disposes it even when an ExportException escapes.
            var fbxManager = FbxManager.Create();
            try
            {
                // configure import
                var ioSettings = FbxIOSettings.Create(fbxManager, Globals.IOSROOT);
                ioSettings.SetBoolProp(Globals.IMP_FBX_GLOBAL_SETTINGS, true);
                ioSettings.SetBoolProp(Globals.IMP_FBX_MATERIAL, true);
                ioSettings.SetBoolProp(Globals.IMP_FBX_TEXTURE, true);
                // Animation is not imported, so stacks already in the base file do not come into
                // the scene. The output holds only the stacks built here.
                ioSettings.SetBoolProp(Globals.IMP_FBX_ANIMATION, false);
                fbxManager.SetIOSettings(ioSettings);

                // start with base fbx
                data.fbxScene = m_getBaseFbxScene(fbxManager, projectPath);

                // iterate over all the clips
                foreach (var clip in clips)
                {
                    // add fbx animation stack to scene for this clip
                    var fbxAnimStack = FbxAnimStack.Create(data.fbxScene, clip.Label ?? Path.GetFileNameWithoutExtension(exportPath));
                    // The stack is made current before anything is written into it.
                    data.fbxScene.SetCurrentAnimationStack(fbxAnimStack);

                    // create animation layer and assign to anim stack
                    var fbxAnimLayer = FbxAnimLayer.Create(data.fbxScene, $"Layer0");
                    fbxAnimStack.AddMember(fbxAnimLayer);

                    // make sure the directory exists
                    var exportDirectory = Path.GetDirectoryName(exportPath);
                    // GetDirectoryName returns null for a root path and "" for a bare file name, and
                    // then no directory is created.
                    if (!string.IsNullOrEmpty(exportDirectory)) Directory.CreateDirectory(exportDirectory);

                    // find the fbx node for each exported gameObject
                    var nodeForGameObjectMap = new Dictionary<GameObject, FbxNode>();

                    // Bones are matched to FBX nodes by GameObject name.
                    for (var i = 0; i < clip.Poses.Bones.Count; i++)
                    {
                        // Only bones the avatar maps get an FBX node. Missing bones stay out of
                        // the map and so are not animated.
                        if (clip.Poses.Bones[i] == null)
                        {
                            continue;
                        }

                        var exportGameObject = clip.Poses.Bones[i];
                        var exportFbxName = exportGameObject.name;

                        // find fbx export node
                        var exportFbxNode = m_findOrCreateExportFbxNode(exportFbxName, ref data);
                        // When no node has the name, the lookup returns null and that null is
                        // stored for the GameObject.
                        nodeForGameObjectMap[exportGameObject.gameObject] = exportFbxNode;
                    }
                    
                    // unload any extra unused base fbx nodes (hierarchies)
                    if (!(bool)Settings.IncludeMeshOnExport)
                    {
                        // Runs once per clip. A mesh destroyed for an earlier clip is already gone
                        // when a later clip runs.
                        m_unloadExtraBaseNodes(data.fbxScene, nodeForGameObjectMap);
                    }

                    // export the clip
                    FbxAnimationExporter.ExportAnimation(nodeForGameObjectMap, fbxAnimStack, fbxAnimLayer, clip, data.fbxScene);
                    // Blend shapes are exported after the bone animation, on the same layer.
                    m_exportBlendShapes(data.fbxScene, fbxAnimLayer, clip);
                }

                // export fbx scene
                m_exportFbx(fbxManager, data.fbxScene, exportPath);
            }
            finally
            {
                // cleanup
                fbxManager?.Dispose();
            }

            return exportPath;
        }

        /// <summary>
        /// Walks the scene breadth-first from the root. A mesh node that no exported bone maps to
        /// is marked, and its children are not visited, because they go with it.
        /// </summary>
        private static void m_unloadExtraBaseNodes(FbxScene scene, Dictionary<GameObject, FbxNode> nodeForGameObjectMap)
        {
            var nodesToUnload = new List<FbxNode>();
            var queue = new Queue<FbxNode>(new[] {scene.GetRootNode()});
            while (queue.Count > 0)
            {
                var child = queue.Dequeue();
                // ContainsValue scans the whole map, so each node check costs time in proportion
                // to the bone count.
                if (child.GetMesh() != null && !nodeForGameObjectMap.ContainsValue(child))
                {
                    nodesToUnload.Add(child);
                }
                else
                {
                    for (var i = 0; i < child.GetChildCount(); i++)
                    {
                        queue.Enqueue(child.GetChild(i));
                    }
                }
            }

            // Nodes are destroyed only after the walk, so the tree never changes while it is being
            // traversed.
            foreach (var node in nodesToUnload)
            {
                node.Destroy();
            }
        }

        /// <summary>
        /// Collects every blend-shape channel in the scene, grouped by channel name, then writes
        /// the clip's curves into them.
        /// </summary>
        private void m_exportBlendShapes(FbxScene fbxScene, FbxAnimLayer fbxAnimLayer, PoseSample clip)
        {
            var blendShapes = new Dictionary<string, List<FbxAnimCurve>>();
            var queue = new Queue<FbxNode>();
            queue.Enqueue(fbxScene.GetRootNode());
            while (queue.Count > 0)
            {
                var node = queue.Dequeue();
                var geometry = node.GetGeometry();
                if (geometry != null)
                {
                    // The counter moves only on blend-shape deformers, so it indexes among blend
                    // shapes and skips other deformer types such as skins.
                    var blendShapeIndex = 0;
                    for (var i = 0; i < geometry.GetDeformerCount(); i++)
                    {
                        if (geometry.GetDeformer(i).GetDeformerType() == FbxDeformer.EDeformerType.eBlendShape)
                        {
                            var blendShape = geometry.GetBlendShapeDeformer(blendShapeIndex++);
                            if (blendShape == null)
                            {
                                continue;
                            }
                            
                            for (var k = 0; k < blendShape.GetBlendShapeChannelCount(); k++)
                            {
                                var blendShapeChannel = blendShape.GetBlendShapeChannel(k);
                                if (!blendShapes.ContainsKey(blendShapeChannel.GetName()))
                                {
                                    blendShapes[blendShapeChannel.GetName()] = new List<FbxAnimCurve>();
                                }
                                // Passing true makes the SDK create the DeformPercent curve on
                                // this layer when it does not exist yet.
                                var fbxAnimCurve = blendShapeChannel.DeformPercent.GetCurve(fbxAnimLayer, true);
                                // Meshes that share a channel name each add a curve here, and all
                                // of them get the same keys.
                                blendShapes[blendShapeChannel.GetName()].Add(fbxAnimCurve);
                            }
                        }
                    }
                }
                for (var i = 0; i < node.GetChildCount(); i++)
                {
                    queue.Enqueue(node.GetChild(i));
                }
            }

            // A name is tried as given and then with the "shapes." prefix, so "Smile" also matches
            // a channel named "shapes.Smile". The warning shows the prefixed name.
            foreach (var (blendShapeName, curve) in clip.Curves)
            {
                var fbxName = blendShapeName;
                if (!blendShapes.ContainsKey(fbxName))
                {
                    fbxName = "shapes." + fbxName;
                }
                if (!blendShapes.ContainsKey(fbxName))
                {
                    Debug.LogWarning($"Failed to export blend shape {fbxName}.");
                    continue;
                }

                foreach (var fbxAnimCurve in blendShapes[fbxName])
                {
                    // write data to curve
                    fbxAnimCurve.KeyModifyBegin();
                    foreach (var keyframe in curve.keys)
                    {
                        // Keyframe times are snapped to the clip's frame grid before they become
                        // FbxTime values.
                        var seconds = clip.Timing.SnapSeconds(keyframe.time);
                        var fbxTime = FbxTime.FromSecondDouble(seconds);
                        // KeyAdd returns the index of the key at that time, and KeySet then sets
                        // its value, cubic interpolation and auto tangents.
                        var keyIndex = fbxAnimCurve.KeyAdd(fbxTime);

                        // write keyframe
                        fbxAnimCurve.KeySet(keyIndex, fbxTime, keyframe.value, FbxAnimCurveDef.EInterpolationType.eInterpolationCubic, FbxAnimCurveDef.ETangentMode.eTangentAuto | FbxAnimCurveDef.ETangentMode.eTangentGenericClampProgressive);
                    }
                    fbxAnimCurve.KeyModifyEnd();
                }
            }
        }

        /// <summary>
        /// The scene is named after the file name of projectPath.
        /// </summary>
        private FbxScene m_getBaseFbxScene(FbxManager fbxManager, string projectPath)
        {
            var fileName = Path.GetFileName(projectPath);
            // Importing existing file...
            using (var importer = FbxImporter.Create(fbxManager, ""))
            {
                // With -1 the SDK picks the file format. The import flags set in Export apply
                // here.
                if (!importer.Initialize(projectPath, -1, fbxManager.GetIOSettings()))
                {
                    // The using block disposes the importer even when this throws.
                    throw new ExportException($"Failed to initialize fbx importer with path {projectPath}.");
                }

                var fbxScene = FbxScene.Create(fbxManager, fileName);
                if (!importer.Import(fbxScene))
                {
                    throw new ExportException("Failed to import existing fbx file.");
                }

                return fbxScene;
            }
        }

        /// <summary>
        /// Writes the scene with the manager's IO settings and puts the exception's message from
        /// the exporter status when a step fails.
        /// </summary>
        private void m_exportFbx(FbxManager fbxManager, FbxScene exportFbxScene, string exportFbxPath)
        {
            using (var exporter = FbxExporter.Create(fbxManager, ""))
            {
                var result = exporter.Initialize(exportFbxPath, -1, fbxManager.GetIOSettings());
                if (!result)
                {
                    throw new ExportException(exporter.GetStatus().GetErrorString());
                }

                // https://forums.autodesk.com/t5/fbx-forum/unable-to-import-sdk-exported-fbx-file-with-blendshapes/td-p/6549302
                exporter.SetFileExportVersion("FBX201400");

                var sceneInfo = exportFbxScene.GetSceneInfo();
                // The scene info records the running Unity application's name, version and company
                // as the last app to save the file.
                sceneInfo.LastSaved_ApplicationName.Set(Application.productName);
                sceneInfo.LastSaved_ApplicationVersion.Set(Application.version);
                sceneInfo.LastSaved_ApplicationVendor.Set(Application.companyName);

                var globalSettings = exportFbxScene.GetGlobalSettings();
                // Centimetres and a Maya Y-up axis system are set in the global settings just
                // before the export.
                globalSettings.SetSystemUnit(FbxSystemUnit.cm);
                globalSettings.SetAxisSystem(FbxAxisSystem.MayaYUp);

                result = exporter.Export(exportFbxScene);
                if (!result)
                {
                    throw new ExportException(exporter.GetStatus().GetErrorString());
                }
            }
        }

        /// <summary>
        /// Searches depth-first with a stack and returns the first node whose name equals
        /// exportFbxName. Children are pushed in order, so a later sibling's subtree is searched
        /// before an earlier one's, and that order decides which node wins when names repeat.
        /// </summary>
        private static FbxNode m_findOrCreateExportFbxNode(string exportFbxName, ref ExportContext data)
        {
            // find export node anywhere in the hierarchy
            var exportStack = new Stack<FbxNode>();
            exportStack.Push(data.fbxScene.GetRootNode());
            while (exportStack.Count > 0)
            {
                var node = exportStack.Pop();
                if (node.GetName() == exportFbxName)
                {
                    return node;
                }

                for (var i = 0; i < node.GetChildCount(); i++)
                {
                    exportStack.Push(node.GetChild(i));
                }
            }

            // The error is logged and null is returned; the caller stores that null in its map.
            Debug.LogError($"Failed to find FBX node for {exportFbxName}");
            return null;
        }
    }
}
