/*
 * Drives facial blend shape weights on every SkinnedMeshRenderer under a rig by binding each
 * facial shape to matching mesh blend shape indices. The constructor first picks one of three name
 * tables by scoring how often its keys appear inside the rig's blend shape names. It then binds
 * each table entry to every blend shape whose name, with any "shapes." prefix stripped, equals the
 * key, or equals a viseme key without its "viseme_" prefix. Setters map an incoming weight through
 * the binding's min/max range, scale it by GlobalWeight and blend it with the current mesh weight,
 * and getters divide by GlobalWeight again. Remap ranges can be exported as ShapeRemapEntry
 * objects, which convert to and from RemappingBlendShapeApple.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Applies facial blend shape weights to a skinned mesh.
    /// </summary>
    public sealed class FaceRigBlendController
    {
        /// <summary>
        /// Mesh blend shape names, after prefix stripping, that matched a table key; as a set it
        /// stores a name found on several renderers only once.
        /// </summary>
        private readonly HashSet<string> _matchedShapeNames = new HashSet<string>();

        public IReadOnlyCollection<string> MatchedShapeNames => _matchedShapeNames;

        /// <summary>
        /// One binding per facial shape from the chosen table; it stays empty when no table
        /// matched, so every lookup-based method then returns early or yields zero or null.
        /// </summary>
        private readonly Dictionary<FaceBlendShape, ShapeBinding> _bindings;
        /// <summary>
        /// Null when no table matched the rig; HasRig tests this.
        /// </summary>
        private readonly Dictionary<string, FaceBlendShape> _shapeNameMap;

        /// <summary>
        /// Returns the stored ranges unscaled, unlike GetRemapRange, and includes shapes whose
        /// binding has no targets.
        /// </summary>
        public List<ShapeRemapEntry> GetRemapEntries()
        {
            var result = new List<ShapeRemapEntry>();

            foreach (var pair in _bindings)
            {
                result.Add(new ShapeRemapEntry(pair.Key, pair.Value.MinRemapping,
                    pair.Value.MaxRemapping));
            }

            return result;
        }

        /// <summary>
        /// Null pair for an unbound shape or one with no mesh targets; otherwise the stored range
        /// times GlobalWeight, e.g. 0–100 at GlobalWeight 0.5 gives (0, 50).
        /// </summary>
        public (float? minRemapping, float? maxRemapping) GetRemapRange(FaceBlendShape shape)
        {
            if (!_bindings.TryGetValue(shape, out var blendShape)) return (null, null);

            if (blendShape.Targets.Length == 0) return (null, null);

            return (blendShape.MinRemapping * GlobalWeight, blendShape.MaxRemapping * GlobalWeight);
        }

        /// <summary>
        /// Reads only the first bound target and divides by GlobalWeight to undo the write scaling,
        /// e.g. a mesh weight of 40 at GlobalWeight 0.5 reads as 80; with GlobalWeight 0 the float
        /// division gives infinity or NaN rather than throwing.
        /// </summary>
        public float GetCurrentWeight(FaceBlendShape shape)
        {
            if (!_bindings.TryGetValue(shape, out var blendShape))
                return 0;

            if (blendShape.Targets.Length == 0) return 0;

            var bs = blendShape.Targets.First();
            return bs.Item2.GetBlendShapeWeight(bs.Item1) / GlobalWeight;
        }

        /// <summary>
        /// Looks up the name among the table keys, not the mesh blend shape names, and returns 0
        /// when there is no rig or the name is unknown.
        /// </summary>
        public float GetWeightByName(string name)
        {
            if (_shapeNameMap == null) return 0f;
            if (!TryGetShape(name, out var mapped)) return 0f;

            // GetCurrentWeight already divides by GlobalWeight.
            return GetCurrentWeight(mapped);
        }

        /// <summary>
        /// Scans every renderer's shared mesh once per table entry, so the work grows with table
        /// size times blend shape count.
        /// </summary>
        public FaceRigBlendController(GameObject rig)
        {
            _bindings = new Dictionary<FaceBlendShape, ShapeBinding>();
            _shapeNameMap = FindBestNameMapping(rig);

            if (_shapeNameMap == null)
            {
                return;
            }

            foreach (var m in _shapeNameMap)
            {
                var shape = m.Key;
                var appleShape = m.Value;
                var blendShapes = new List<(int, SkinnedMeshRenderer)>();

                foreach (var skinnedMeshRenderer in rig.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    for (var i = 0; i < skinnedMeshRenderer.sharedMesh.blendShapeCount; i++)
                    {
                        var blendShapeName = skinnedMeshRenderer.sharedMesh.GetBlendShapeName(i);

                        // strip the "shapes." prefix
                        if (blendShapeName.StartsWith("shapes."))
                            blendShapeName = blendShapeName.Substring("shapes.".Length);

                        // look for an exact match
                        if (blendShapeName.Equals(shape, System.StringComparison.OrdinalIgnoreCase))
                        {
                            blendShapes.Add((i, skinnedMeshRenderer));

                            _matchedShapeNames.Add(blendShapeName);
                        }
                        // a viseme can also match with a blendshape that doesn't include the "viseme_" prefix
                        else if (shape.Contains("viseme_"))
                        {
                            // Drops the first seven characters, the length of "viseme_", so a key
                            // like "viseme_aa" is compared as "aa".
                            var visemeName = shape.Remove(0, 7);
                            if (blendShapeName.Equals(visemeName, System.StringComparison.OrdinalIgnoreCase))
                            {
                                blendShapes.Add((i, skinnedMeshRenderer));

                                _matchedShapeNames.Add(blendShapeName);
                            }
                        }
                    }
                }

                // track whether any extended shape is present
                if (FaceBlendShapeExtensions.IsExtended(appleShape) && blendShapes.Count > 0)
                        _hasActiveShapes = true;

                // Added even when nothing matched, giving an empty Targets array that
                // GetRemapRange and GetCurrentWeight check for; the range starts at 0–100.
                _bindings.Add(appleShape, new ShapeBinding(blendShapes.ToArray()));
            }
        }

        public bool HasRig => _shapeNameMap != null;

        public bool HasActiveShapes => _hasActiveShapes;

        /// <summary>
        /// Assigned only in the constructor; true when at least one extended shape found a mesh
        /// target.
        /// </summary>
        private readonly bool _hasActiveShapes = false;

        // The global face intensity
        private float _globalWeight = 1f;

        /// <summary>
        /// Writes 0 straight to every bound target, bypassing GlobalWeight, blending and remap
        /// ranges; stored ranges are left as they are.
        /// </summary>
        public void ResetAllWeights()
        {
            foreach (var shape in _bindings)
            {
                foreach (var i in shape.Value.Targets)
                    i.Item2.SetBlendShapeWeight(i.Item1, 0);
            }
        }

        /// <summary>
        /// Walks shape values from 0 up to BlendShapeTables.Count by casting; shapes absent from
        /// values keep their current mesh weight, and intensity is passed on as the blend factor.
        /// </summary>
        public void ApplyWeights([NotNull] FaceBlendShapeValues values, float intensity = 1)
        {
            for (var i = default(FaceBlendShape); (int)i < BlendShapeTables.Count; i++)
            {
                if (!values.TryGetValue(i, out var value))
                    continue;

                SetShapeWeight(i, value, intensity);
            }
        }

        /// <inheritdoc cref="SetShapeWeight"/>
        /// <param name="shape">The blend shape to apply.</param>
        /// <param name="minRemapping">The minimum remapping.</param>
        /// <param name="maxRemapping">The maximum remapping.</param>
        public void SetRemapRange(FaceBlendShape shape, float minRemapping, float maxRemapping)
        {
            // An unbound shape is ignored without error.
            if (!_bindings.TryGetValue(shape, out var blendShape)) return;

            // Below GlobalWeight 0.95 the inputs are multiplied by 100, so (0.2, 0.8) is stored as
            // 20 and 80 at GlobalWeight 0.5 but as 0.2 and 0.8 at 1.0; the test uses GlobalWeight
            // at call time.
            var mult = GlobalWeight < 0.95f ? 100 : 1;

            blendShape.MinRemapping = minRemapping * mult;
            blendShape.MaxRemapping = maxRemapping * mult;
        }

        /// <summary>
        /// Works in the opposite direction from SetShapeWeight: it maps weight from the binding's
        /// stored range into targetMin–targetMax, which get the same ×100 rule, then scales the
        /// result by GlobalWeight and blends it.
        /// </summary>
        public void SetWeightSmoothed(FaceBlendShape shape, float weight, float targetMin, float targetMax, float blend = 1.0f)
        {
            if (!_bindings.TryGetValue(shape, out var binding)) return;

            var mult = GlobalWeight < 0.95f ? 100 : 1;

            targetMin *= mult;
            targetMax *= mult;

            foreach (var item in binding.Targets)
            {
                var value = (float)DoubleExtensions.Remap(weight, binding.MinRemapping, binding.MaxRemapping, targetMin, targetMax);
                // Blend 1 writes the new value only, blend 0 keeps the current weight.
                item.Item2.SetBlendShapeWeight(item.Item1, value * GlobalWeight * blend + item.Item2.GetBlendShapeWeight(item.Item1) * (1f - blend));
            }
        }

        /// <summary>
        /// Multiply the blend shape's value by <see cref="GlobalWeight"/>.
        /// </summary>
        /// <param name="shape">The blend shape to apply.</param>
        /// <param name="weight">The value of the blendShape ranging from 0 to 100.</param>
        /// <param name="blend">The blend intensity between 0 and 1.</param>
        public void SetShapeWeight(FaceBlendShape shape, float weight, float blend = 1.0f)
        {
            if (!_bindings.TryGetValue(shape, out var blendShape)) return;

            foreach (var item in blendShape.Targets)
            {
                // Maps the 0–100 input into the binding's stored range; the value is the same for
                // each target, while the blend below uses each target's own current weight.
                var value = (float)DoubleExtensions.Remap(weight, 0f, 100f, blendShape.MinRemapping, blendShape.MaxRemapping);
                item.Item2.SetBlendShapeWeight(item.Item1, value * GlobalWeight * blend + item.Item2.GetBlendShapeWeight(item.Item1) * (1 - blend));
            }
        }

        /// <summary>
        /// One facial shape's targets across all renderers plus a mutable remap range; the
        /// dictionary holds it by reference, so SetRemapRange changes apply to later writes.
        /// </summary>
        private sealed class ShapeBinding
        {
            public (int, SkinnedMeshRenderer)[] Targets => _targets;

            private readonly (int, SkinnedMeshRenderer)[] _targets;

            public float MaxRemapping
            {
                get => _maxRemapping;
                set => _maxRemapping = value;
            }

            private float _maxRemapping;

            public float MinRemapping
            {
                get => _minRemapping;
                set => _minRemapping = value;
            }

            private float _minRemapping;

            public ShapeBinding((int, SkinnedMeshRenderer)[] blendShapes, float minRemapping = 0f, float maxRemapping = 100f)
            {
                _targets = blendShapes;
                MinRemapping = minRemapping;
                MaxRemapping = maxRemapping;
            }
        }

        /// <summary>
        /// Multiplies every weight written by the setters and divides every weight read; values
        /// below 0.95 also switch on the ×100 input scaling in SetRemapRange and SetWeightSmoothed.
        /// </summary>
        public float GlobalWeight
        {
            get => _globalWeight;
            set => _globalWeight = value;
        }

        /// <summary>
        /// Detached copy of a binding's shape and range values, so editing an entry does not change
        /// the controller.
        /// </summary>
        public class ShapeRemapEntry
        {
            public FaceBlendShape Shape
            {
                get => _shape;
                set => _shape = value;
            }

            private FaceBlendShape _shape;

            public float MaxRemapping
            {
                get => _maxRemapping;
                set => _maxRemapping = value;
            }

            private float _maxRemapping;

            public float MinRemapping
            {
                get => _minRemapping;
                set => _minRemapping = value;
            }

            private float _minRemapping;

            public ShapeRemapEntry(FaceBlendShape appleName, float minRemapping, float maxRemapping)
            {
                Shape = appleName;
                MinRemapping = minRemapping;
                MaxRemapping = maxRemapping;
            }

            [NotNull]
            public static FaceRigBlendController.ShapeRemapEntry FromApple([NotNull] RemappingBlendShapeApple remapping) => new FaceRigBlendController.ShapeRemapEntry(remapping.AppleName, remapping.MinRemapping, remapping.MaxRemapping);

            public RemappingBlendShapeApple ToApple() => new RemappingBlendShapeApple
            {
                AppleName = Shape,
                MinRemapping = MinRemapping,
                MaxRemapping = MaxRemapping
            };
        }

        #region Blend Shape Remapping (used to resolve shape names that do not necessarily match)

        /// <summary>
        /// Helps match up blend shape names.
        /// </summary>
        [CanBeNull]
        private static Dictionary<string, FaceBlendShape> FindBestNameMapping([NotNull] GameObject rig)
        {
            // The candidate tables; ties between them are decided by the aggregation below.
            var shapeNameMappings = new[]
            {
                BlendShapeNameTables.PascalNames,
                BlendShapeNameTables.ArkitNames,
                BlendShapeNameTables.LegacyNames
            };
            // Keyed by table reference, each starting at zero.
            var counts = new Dictionary<Dictionary<string, FaceBlendShape>, int>();
            foreach (var shapeNameMapping in shapeNameMappings)
                counts.Add(shapeNameMapping, 0);
            foreach (var shapeNameMapping in shapeNameMappings)
            {
                foreach (var mapping in shapeNameMapping)
                {
                    foreach (var skinnedMeshRenderer in rig.GetComponentsInChildren<SkinnedMeshRenderer>())
                    {
                        for (var i = 0; i < skinnedMeshRenderer.sharedMesh.blendShapeCount; i++)
                        {
                            // Uses substring containment, so a key also counts when it sits inside
                            // a longer name, and one mesh name can add to the count for several
                            // keys.
                            if (ContainsIgnoreCase(skinnedMeshRenderer.sharedMesh.GetBlendShapeName(i), mapping.Key)) counts[shapeNameMapping]++;
                        }
                    }
                }
            }

            // Keeps the accumulator only when its count is strictly greater, so on a tie the
            // later-enumerated table wins, e.g. counts 5, 7, 7 select the third table.
            var c = new System.Func<KeyValuePair<Dictionary<string, FaceBlendShape>, int>, KeyValuePair<Dictionary<string, FaceBlendShape>, int>, KeyValuePair<Dictionary<string, FaceBlendShape>, int>>((x, y) => x.Value > y.Value ? x : y);
            var kvp = counts.Aggregate(c);
            // Null when no key occurs in any blend shape name, including a rig without renderers.
            if (kvp.Value <= 0) return null;
            return kvp.Key;
        }

        /// <summary>
        /// For null text the lifted comparison null &gt;= 0 is false.
        /// </summary>
        private static bool ContainsIgnoreCase([CanBeNull] string text, [CanBeNull] string value) => text?.IndexOf(value, System.StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Scans linearly with an ordinal case-insensitive comparison, whatever comparer the table
        /// uses; the first match wins, and the default shape is returned on failure.
        /// </summary>
        private bool TryGetShape(string name, out FaceBlendShape shape)
        {
            foreach (var pair in _shapeNameMap)
            {
                if (pair.Key.Equals(name, System.StringComparison.OrdinalIgnoreCase))
                {
                    shape = pair.Value;
                    return true;
                }
            }

            shape = default(FaceBlendShape);
            return false;
        }

        #endregion
    }
}
