/*
 * Loads a source glTF or GLB model, adds one animation per pose sample that carries bone or
 * blend-shape curves, and writes the result as binary GLB. Export prepares the output directory,
 * loads the model, calls AddAnimation for each sample in order, then saves. AddAnimation matches
 * updated bones to model nodes by name and adds translation and rotation channels, then adds
 * morph-weight channels for nodes whose mesh extras list target names. Keyframes are gathered into
 * dictionaries keyed by time, and Unity vectors and quaternions are copied into System.Numerics
 * types before being passed to SharpGLTF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using SharpGLTF.Schema2;
using SharpGLTF.Transforms;
using SharpGLTF.Validation;
using UnityEngine;
using Animation = SharpGLTF.Schema2.Animation;
using Weight = System.ValueTuple<int, float>;

namespace Brilemex
{
    public sealed class GltfExporter : IExporter
    {
        [NotNull]
        public string Export([NotNull] List<PoseSample> samples, [NotNull] string sourcePath, [NotNull] string outputPath)
        {
            var d = System.IO.Path.GetDirectoryName(outputPath);
            // A bare file name has no directory part, and Directory.CreateDirectory throws on an
            // empty string, so creation only runs when a directory is present.
            if (!string.IsNullOrEmpty(d))
            {
                System.IO.Directory.CreateDirectory(d);
            }

            var model = ModelRoot.Load(sourcePath, new ReadSettings { Validation = ValidationMode.TryFix });

            foreach (var character in samples)
            {
                // All animations are added to the same loaded model, so they end up in a single
                // saved file.
                AddAnimation(outputPath, character, model);
            }

            model.SaveGLB(outputPath);

            if (System.IO.Path.GetExtension(outputPath) != ".glb")
            {
                var A = outputPath;
                // For an extensionless path such as out/anim, the move source becomes out/anim.glb
                // and the target is out/anim.
                if (System.IO.Path.GetExtension(A) == "")
                {
                    A += ".glb";
                }
                System.IO.File.Move(A, outputPath);
            }

            return outputPath;
        }

        /// <summary>
        /// Adds at most one animation to the model, named after the sample's label or, when there
        /// is none, the output file name without its extension (out/walk.glb gives walk); returns
        /// without changes when the sample has no bone or curve data.
        /// </summary>
        private static void AddAnimation([NotNull] string path, [NotNull] PoseSample sample, [NotNull] ModelRoot model)
        {
            if (!HasBoneCurves(sample)
                && !HasBlendShapeCurves(sample))
            {
                return;
            }

            var d = model.CreateAnimation(sample.Label
                                   ?? System.IO.Path.GetFileNameWithoutExtension(path));

            for (var e = 0; e < sample.Poses.Bones.Count; e++)
            {
                if (!sample.Poses.BoneUpdatedFlags[e])
                {
                    continue;
                }

                var a = sample.Poses.Bones[e];
                // A bone named Scene is skipped and never looked up as a node.
                if (a.name == "Scene")
                {
                    continue;
                }

                // First throws when no node has this bone's name, which aborts the whole export.
                var f = model.LogicalNodes.First(n => n.Name! == a.name);

                if (sample.Poses.PositionChannels[e].X.length > 0
                    || sample.Poses.PositionChannels[e].Y.length > 0
                    || sample.Poses.PositionChannels[e].Z.length > 0
                    || sample.Poses.RotationChannels[e].CurveX.length > 0
                    || sample.Poses.RotationChannels[e].CurveY.length > 0
                    || sample.Poses.RotationChannels[e].CurveZ.length > 0
                   )
                {
                    // Translation and rotation channels are always created together from the same
                    // key times.
                    var (positions, rotations) = BuildBoneKeyframes(sample.Poses, e);

                    d.CreateTranslationChannel(f, positions);
                    d.CreateRotationChannel(f, rotations);
                }
            }

            foreach (var node in model.LogicalNodes.Where(n => n.MorphWeights?.Count > 0))
            {
                if (node.Mesh.Extras is not System.Text.Json.Nodes.JsonObject a || !a.ContainsKey("targetNames"))
                {
                    continue;
                }

                if (a["targetNames"] is not System.Text.Json.Nodes.JsonArray b)
                {
                    continue;
                }

                // A target's position in this list is its morph index on the node.
                var targetNames = b.GetValues<string>().ToList();
                // Each curve's first item is looked up in the target names; curves with no
                // matching name get -1 and are dropped.
                var blendShapes =
                    sample.Curves
                        .Select(blendShape => (IndexOf(targetNames, blendShape.Item1), blendShape.Item2))
                        .Where(blendShape => blendShape.Item1 >= 0)
                        .ToList();

                if (blendShapes.Count > 0)
                {
                    // Each key time gets a weight array sized to the node's morph count, and
                    // targets without a key at that time stay 0; with 3 targets and a value of 50
                    // on target 1 at t=0.5, that key becomes [0, 0.5, 0].
                    d.CreateMorphChannel(node, BuildMorphKeyframes(blendShapes).ToDictionary(k => k.Key, k => { var w = new float[node.MorphWeights.Count]; k.Value.ForEach(x => w[x.Item1] = x.Item2); return w; }), node.MorphWeights.Count);
                }
            }
        }

        private static bool HasBlendShapeCurves([NotNull] PoseSample sample)
            => sample.Curves.Count > 0;

        /// <summary>
        /// Applies the same updated-flag and non-empty-curve test as AddAnimation and returns true
        /// at the first bone that passes it.
        /// </summary>
        private static bool HasBoneCurves([NotNull] PoseSample sample)
        {
            for (var e = 0; e < sample.Poses.BoneUpdatedFlags.Length; e++)
            {
                if (!sample.Poses.BoneUpdatedFlags[e])
                {
                    continue;
                }

                if (sample.Poses.PositionChannels[e].X.length > 0
                    || sample.Poses.PositionChannels[e].Y.length > 0
                    || sample.Poses.PositionChannels[e].Z.length > 0
                    || sample.Poses.RotationChannels[e].CurveX.length > 0
                    || sample.Poses.RotationChannels[e].CurveY.length > 0
                    || sample.Poses.RotationChannels[e].CurveZ.length > 0
                   )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search using object.Equals; returns the first matching position, or -1 when the
        /// item is absent.
        /// </summary>
        private static int IndexOf<T>
        ([NotNull] IEnumerable<T> items, T item)
        {
            var index = 0;
            foreach (var v in items)
            {
                if (Equals(v, item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Merges keys from all curves by exact time, so curves keyed at the same time share one
        /// list, with each curve evaluated at its own key times.
        /// </summary>
        [NotNull]
        private static IReadOnlyDictionary<float, List<Weight> > BuildMorphKeyframes([NotNull] List<(int blendShapeIndex, AnimationCurve animationCurve)> blendShapes)
        {
            var dictionary = new Dictionary<float, List<Weight> >();
            if (blendShapes.Count <= 0)
            {
                return dictionary;
            }

            foreach (var (num, animationCurve) in blendShapes)
            {
                foreach (var t in animationCurve.keys.Select(k => k.time))
                {
                    if (!dictionary.TryGetValue(t, out var list))
                    {
                        list = new List<Weight>();
                        dictionary.Add(t, list);
                    }

                    // The curve value is divided by 100, so a value of 50 becomes a weight
                    // of 0.5.
                    list.Add(new Weight(num, animationCurve.Evaluate(t) / 100f));
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Index i takes its time from the i-th key of the bone's rotation X curve; position is
        /// converted to meters and glTF axes, rotation to glTF axes. Dictionary.Add throws if two
        /// indices share a time.
        /// </summary>
        private static (IReadOnlyDictionary<float, System.Numerics.Vector3> Positions, IReadOnlyDictionary<float, System.Numerics.Quaternion> Rotations) BuildBoneKeyframes
        ([NotNull] BoneSampler sampler, int e)
        {
            var dictionary = new Dictionary<float, System.Numerics.Vector3>();
            var dictionary2 = new Dictionary<float, System.Numerics.Quaternion>();
            for (var i = 0; i < sampler.GetMaxChannelLength(); i++)
            {
                var time = sampler.RotationChannels[e].CurveX[i].time;
                dictionary.Add(time,
                        ToNumerics(sampler.PositionChannels[e].GetSample(i).
                                ToVector3Converted(PositionUnit.Meter, CoordinateSystem.Gltf)));
                dictionary2.Add(time,
                        ToNumerics(sampler.RotationChannels[e].GetSampleAtKey(i)
                                .ChangeCoordinateSystem(CoordinateSystem.Gltf).ToQuaternion()));
            }

            return (dictionary, dictionary2);
        }


        /// <summary>
        /// Copies the components one by one, because SharpGLTF takes System.Numerics types rather
        /// than Unity ones.
        /// </summary>
        private static System.Numerics.Vector3 ToNumerics(UnityEngine.Vector3 vector)
            => new System.Numerics.Vector3(vector.x, vector.y, vector.z);

        private static System.Numerics.Quaternion ToNumerics(UnityEngine.Quaternion quaternion)
            => new System.Numerics.Quaternion(quaternion.x, quaternion.y, quaternion.z, quaternion.w);
    }
}
