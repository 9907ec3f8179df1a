/*
 * Builds per-humanoid-bone tables of pre- and post-rotations read from an FBX file, then uses them
 * to convert bone rotations into and out of an offset form. LoadOffsetsFromFbx imports the scene
 * and matches each bone mapped in the avatar's human description to a node by name. It converts
 * the node's Euler pre- and post-rotations from a ZYX, degree, Blender-style convention into Unity
 * quaternions. ApplyBoneOffset computes pre * rotation * inverse(post), and RemoveBoneOffset
 * computes inverse(pre) * rotation * post, so with unit quaternions each undoes the other. A bone
 * with no entry uses identity for both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Fbx;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Mathf = Unity.Mathematics.math; 
using Enum = System.Enum;

namespace Brilemex
{
    /// <summary>
    /// Represents preRotation and postRotation to obtain the same rotation result as skinning matrix.
    /// </summary>
    public sealed class RotationOffsetTable
    {
        /// <summary>
        /// Indexed by (int)HumanBodyBones; a null slot means no offset is known and identity is
        /// used.
        /// </summary>
        [NotNull] public Quaternion?[] PostRotations => this.postRotations;
        [NotNull] public Quaternion?[] PreRotations => this.preRotations;

        private readonly Quaternion?[] postRotations; // Post=PostRotation
        private readonly Quaternion?[] preRotations; // Pre=PreRotation

        /// <summary>
        /// The arrays are stored by reference, so later changes to them by the caller show up in
        /// this table.
        /// </summary>
        public RotationOffsetTable([NotNull] Quaternion?[] pre, [NotNull] Quaternion?[] post)
        {
            this.preRotations = pre;
            this.postRotations = post;
        }

        /// <summary>
        /// Obtained by <c>math.mul(math.mul(pre, rotation), math.inverse(post))</c>.
        /// </summary>
        public static Quaternion ComputeOffsetRotation(Quaternion pre, Quaternion post, Quaternion rotation)
        {
            // Quaternion products do not commute, so the order matters: with pre = post = identity
            // the result is just the normalized rotation.
            var optimized = Mathf.mul(Mathf.mul(pre, rotation), Mathf.inverse(post));
            return Mathf.normalize(optimized);
        }

        /// <summary>
        /// Read from FBX file at <paramref name="path"/> if provided and its valid, otherwise no offsets are set.
        /// </summary>
        [NotNull]
        public static RotationOffsetTable LoadOffsetsFromFbx([CanBeNull] Avatar avatar, [CanBeNull] string path)
        {
            // One slot per bone below LastBone, all starting null.
            var pre = new Quaternion?[(int)HumanBodyBones.LastBone];
            var post = new Quaternion?[(int)HumanBodyBones.LastBone];

            // If any check fails, both arrays stay all null and every bone later falls back to
            // identity.
            if (path != null && File.Exists(path) && avatar is not null && avatar.isHuman && avatar.isValid)
            {
                var hd = avatar.humanDescription;
                if (ModelFormat.FromFileName(path) == ModelFormat.Fbx)
                {
                    using (var manager = FbxManager.Create())
                    {
                        var iosettings = FbxIOSettings.Create(manager, Globals.IOSROOT);
                        iosettings.SetBoolProp(Globals.IMP_FBX_GLOBAL_SETTINGS, true);
                        iosettings.SetBoolProp(Globals.IMP_FBX_MATERIAL, true);
                        iosettings.SetBoolProp(Globals.IMP_FBX_TEXTURE, true);
                        // Animation import is off because only the nodes' static pivot rotations
                        // are read below.
                        iosettings.SetBoolProp(Globals.IMP_FBX_ANIMATION, false);
                        manager.SetIOSettings(iosettings);

                        var scene = ImportScene(manager, path);

                        foreach (var hb in hd.human)
                        {
                            // Spaces are removed so a human name such as "Left Upper Leg" matches
                            // the enum name LeftUpperLeg; Enum.Parse throws if no enum value
                            // matches.
                            var hbb = Enum.Parse<HumanBodyBones>(hb.humanName.Replace(" ", ""));
                            var node = FindNode(scene, hb.boneName);

                            if (node != null)
                            {
                                // The pivot rotations come back as Euler angles in X, Y and Z; W
                                // is not used.
                                pre[(int)hbb] = FbxVectorToQuaternion(node.GetPreRotation(FbxNode.EPivotSet.eSourcePivot));
                                post[(int)hbb] = FbxVectorToQuaternion(node.GetPostRotation(FbxNode.EPivotSet.eSourcePivot));
                            }
                            else
                            {
                                // The bone's slots stay null, so it gets identity offsets rather
                                // than stopping the load.
                                Debug.LogError("Unable to find node for " + hb.boneName + " (" + hb.humanName + ")");
                            }
                        }
                    }
                }
            }

            return new RotationOffsetTable(pre, post);
        }

        public static Quaternion FbxVectorToQuaternion(FbxVector4 v)
        {
            return EulerToQuaternion(new Vector3((float)v.X, (float)v.Y, (float)v.Z));
        }

        /// <summary>
        /// Euler to Quaternion.
        /// </summary>
        public static Quaternion EulerToQuaternion(Vector3 euler)
        {
            // The angles are read as ZYX order in degrees in the Blender system, reordered to
            // Unity's order, then moved into Unity's coordinate system before conversion.
            var trans = new Rotation(euler, RotationOrder.ZYX, RotationUnit.Degrees, CoordinateSystem.Blender)
                        .ChangeOrder(RotationOrder.Unity)
                        .ChangeCoordinateSystem(CoordinateSystem.Unity);
            return trans.ToQuaternion();
        }

        /// <summary>
        /// Quaternion to Euler.
        /// </summary>
        public static Rotation QuaternionToEuler(Quaternion quaternion)
        {
            // Performs the steps of EulerToQuaternion in reverse: Unity quaternion to Euler, then
            // Unity order to ZYX, then to the Blender system.
            var trans = Rotation.FromQuaternion(quaternion, RotationOrder.Unity, RotationUnit.Degrees, CoordinateSystem.Unity)
                           .ChangeOrder(RotationOrder.ZYX)
                           .ChangeCoordinateSystem(CoordinateSystem.Blender);
            return trans;
        }

        public static Quaternion ComputeDeltaRotation(Quaternion preRotation, Quaternion post, Quaternion placeholder)
        {
            // Given s = pre * r * inverse(post) from ComputeOffsetRotation, this gives
            // inverse(pre) * pre * r * inverse(post) * post = r.
            var optimized = Mathf.mul(Mathf.mul(Mathf.inverse(preRotation), placeholder), post);
            return Mathf.normalize(optimized);
        }
        
        public Quaternion ApplyBoneOffset(Quaternion quaternion, HumanBodyBones hb)
        {
            return ComputeOffsetRotation(this.PreRotations[(int)hb] ?? Quaternion.identity, this.PostRotations[(int)hb] ?? Quaternion.identity, quaternion);
        }

        public Quaternion ApplyBoneOffsetFromEuler(Rotation rotation, HumanBodyBones b)
        {
            // Only the coordinate system is changed here; the rotation's order is left as passed
            // in.
            return this.ApplyBoneOffset(rotation.ChangeCoordinateSystem(CoordinateSystem.Unity).ToQuaternion(), b);
        }
        
        public Quaternion RemoveBoneOffset(Quaternion skinning, HumanBodyBones b)
        {
            return ComputeDeltaRotation(this.PreRotations[(int)b] ?? Quaternion.identity, this.PostRotations[(int)b] ?? Quaternion.identity, skinning);
        }
        
        public Rotation RemoveBoneOffsetAsEuler(Quaternion q, HumanBodyBones b)
        {
            return QuaternionToEuler(RemoveBoneOffset(q, b));
        }

        [CanBeNull]
        private static FbxNode FindNode([NotNull] FbxScene scene, [NotNull] string boneName)
        {
            // Depth-first search from the root; the first node whose name equals boneName is
            // returned, so with duplicate names the last-pushed sibling branch wins.
            var stack = new Stack<FbxNode>();
            stack.Push(scene.GetRootNode());

            while (stack.Count > 0)
            {
                var node = stack.Pop();
                if (node.GetName() == boneName)
                {
                    return node;
                }

                var childCount = node.GetChildCount();
                for (var j = 0; j < childCount; j++)
                {
                    // Children are pushed in index order, so the highest index is popped and
                    // searched first.
                    stack.Push(node.GetChild(j));
                }
            }

            return null;
        }

        [NotNull]
        private static FbxScene ImportScene([NotNull] FbxManager manager, [NotNull] string path)
        {
            var filename = Path.GetFileName(path);

            using (var importer = FbxImporter.Create(manager, ""))
            {
                // A file format of -1 lets the importer detect the format from the file.
                if (!importer.Initialize(path, -1, manager.GetIOSettings()))
                {
                    throw new ApplicationException("Failed to initialize fbx importer with path " + path + ".");
                }

                // The scene is created under the manager, so it is only used while the manager's
                // using block in LoadOffsetsFromFbx is still open.
                var scene = FbxScene.Create(manager, filename);

                if (!importer.Import(scene))
                {
                    throw new ApplicationException("Failed to import existing fbx file.");
                }

                return scene;
            }
        }
    }
}
