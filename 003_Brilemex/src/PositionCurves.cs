/*
 * Holds a position animation as three Unity AnimationCurves, one per axis, tagged with the unit
 * and coordinate system their values are in. Most edits apply the same CurveKeyUtility call to X,
 * Y and Z in turn, while index-based reads take the key at one index from each axis, or from X
 * alone for times, so they treat a key index as the same sample on every axis. Incoming
 * PositionVector samples are converted to this instance's unit and system before being split
 * across the axes. ReplaceRange splices another instance's keys into a time window.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Brilemex.Serialization;
using UnityEngine;

namespace Brilemex
{
    public sealed class PositionCurves
    {
        private CoordinateSystem _system;

        private PositionUnit _unit;

        private AnimationCurve _x = new();

        private AnimationCurve _y = new();

        private AnimationCurve _z = new();

        public PositionCurves(PositionUnit unit = PositionUnit.Meter, CoordinateSystem system = CoordinateSystem.Unity)
        {
            Unit = unit;
            System = system;
        }

        public PositionCurves([NotNull] AnimationCurve x, [NotNull] AnimationCurve y, [NotNull] AnimationCurve z, PositionUnit unit, CoordinateSystem system)
        {
            X = x;
            Y = y;
            Z = z;
            Unit = unit;
            System = system;
        }

        /// <summary>
        /// Assigns other's keys into this instance's own freshly created curves, so the copy does
        /// not share curve objects with other; the constructor above instead stores the curves it
        /// is given.
        /// </summary>
        public PositionCurves(PositionCurves other)
        {
            X.keys = other.X.keys;
            Y.keys = other.Y.keys;
            Z.keys = other.Z.keys;
            Unit = other.Unit;
            System = other.System;
        }

        /// <summary>
        /// Latest final-key time over the three axes, with an empty curve counting as 0; for
        /// example X ending at 2, Y at 3 and Z empty gives 3.
        /// </summary>
        public float Duration => Mathf.Max(X.length > 0 ? X[X.length - 1].time : 0F, Y.length > 0 ? Y[Y.length - 1].time : 0F, Z.length > 0 ? Z[Z.length - 1].time : 0F);

        public CoordinateSystem System
        {
            get => _system;
            set => _system = value;
        }

        public PositionUnit Unit
        {
            get => _unit;
            set => _unit = value;
        }

        [NotNull]
        public AnimationCurve X
        {
            get => _x;
            set => _x = value;
        }

        [NotNull]
        public AnimationCurve Y
        {
            get => _y;
            set => _y = value;
        }

        [NotNull]
        public AnimationCurve Z
        {
            get => _z;
            set => _z = value;
        }

        /// <summary>
        /// Maps 0, 1 and 2 to X, Y and Z so the axis loops below can treat the curves uniformly.
        /// </summary>
        public AnimationCurve this[int axis] => axis switch
        {
            0 => X,
            1 => Y,
            2 => Z,
            _ => throw new ArgumentOutOfRangeException(nameof(axis), axis, null)
        };

        [NotNull]
        public static PositionCurves FromPositionAnimation([NotNull] PositionAnimation a)
        {
            // The returned instance shares the animation's curve objects, so editing either one
            // affects the other.
            return new PositionCurves(a.X, a.Y, a.Z, a.Unit, a.System);
        }

        /// <summary>
        /// Values are written as given, with no unit or coordinate-system conversion, unlike
        /// AddSample.
        /// </summary>
        public void AddKey(float time, Vector3 value)
        {
            CurveKeyUtility.AddKey(X, time, value.x);
            CurveKeyUtility.AddKey(Y, time, value.y);
            CurveKeyUtility.AddKey(Z, time, value.z);
        }

        public void AddSample(float time, PositionVector value)
        {
            // Converts the unit first, then the coordinate system, so the stored numbers match
            // Unit and System.
            value = value.ConvertUnit(Unit).ChangeCoordinateSystem(System);
            CurveKeyUtility.SetKey(X, time, value.X);
            CurveKeyUtility.SetKey(Y, time, value.Y);
            CurveKeyUtility.SetKey(Z, time, value.Z);
        }

        public void CopyKeysFrom(PositionCurves other)
        {
            // When units or systems differ, each key time on each axis is evaluated as a full
            // vector and converted. All three axes are written at that time even if only one axis
            // of other had a key there. A time keyed on several axes is processed once per axis.
            if (other.Unit != Unit || other.System != System)
            {
                for (int axis = 0; axis < 3; axis++)
                {
                    foreach (Keyframe keyframe in other[axis].keys)
                    {
                        AddSample(keyframe.time, other.EvaluateAt(keyframe.time));
                    }
                }

                return;
            }

            // With matching unit and system, raw key values are copied per axis, so only the axis
            // that owns a key gets one at that time.
            for (int axis = 0; axis < 3; axis++)
            {
                foreach (Keyframe keyframe in other[axis].keys)
                {
                    CurveKeyUtility.SetKey(this[axis], keyframe.time, keyframe.value);
                }
            }
        }

        public void SetKeyValue(int index, Vector3 value)
        {
            CurveKeyUtility.SetKeyValue(X, index, value.x);
            CurveKeyUtility.SetKeyValue(Y, index, value.y);
            CurveKeyUtility.SetKeyValue(Z, index, value.z);
        }

        public void SmoothTangents()
        {
            CurveKeyUtility.SmoothTangents(X);
            CurveKeyUtility.SmoothTangents(Y);
            CurveKeyUtility.SmoothTangents(Z);
        }

        public PositionVector EvaluateAt(float time)
        {
            // Each axis is interpolated by its own curve, and the result carries this instance's
            // unit and system.
            return new PositionVector(X.Evaluate(time), Y.Evaluate(time), Z.Evaluate(time), Unit, System);
        }

        public int FindKeyIndex(float time)
        {
            // Searches only X and relies on the other axes having keys at the same indices.
            return CurveKeyUtility.FindKeyIndex(X, time);
        }

        public void ReplaceRange(float begin, float end, PositionCurves b)
        {
            // One scratch list serves all three axes; GetKeyframes copies it with ToArray before
            // the next call clears it.
            List<Keyframe> temp = new();

            // For keys at 0, 1, 2, 3 here and 0.5, 1.5, 2.5 in b, with a range of 1 to 2, the new
            // array is 0, 3, 1.5. Both bounds are inclusive.
            X.keys = GetKeyframes(begin, end, X, b.X, temp);
            Y.keys = GetKeyframes(begin, end, Y, b.Y, temp);
            Z.keys = GetKeyframes(begin, end, Z, b.Z, temp);
        }

        public PositionVector GetSample(int i)
        {
            // Reads raw stored values at index i with no conversion; an axis with fewer than i+1
            // keys makes the array access throw.
            return new PositionVector(X.keys[i].value, Y.keys[i].value, Z.keys[i].value, Unit, System);
        }

        public void SetKey(float time, UnityEngine.Vector3 value)
        {
            CurveKeyUtility.SetKey(X, time, value.x);
            CurveKeyUtility.SetKey(Y, time, value.y);
            CurveKeyUtility.SetKey(Z, time, value.z);
        }

        public void OffsetKey(float time, Vector3 offset)
        {
            CurveKeyUtility.OffsetKey(X, time, offset.x);
            CurveKeyUtility.OffsetKey(Y, time, offset.y);
            CurveKeyUtility.OffsetKey(Z, time, offset.z);
        }

        public void ResetTangents()
        {
            CurveKeyUtility.ResetTangents(X);
            CurveKeyUtility.ResetTangents(Y);
            CurveKeyUtility.ResetTangents(Z);
        }

        public void OffsetKeys(float time, float offset)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                CurveKeyUtility.OffsetKeys(this[axis], time, offset);
            }
        }

        public void SetTimeAll(float time)
        {
            CurveKeyUtility.SetTimeAll(X, time);
            CurveKeyUtility.SetTimeAll(Y, time);
            CurveKeyUtility.SetTimeAll(Z, time);
        }

        [NotNull]
        public PositionAnimation ToPositionAnimation()
        {
            // Passes the curve objects themselves, so the animation and this instance share them.
            return new PositionAnimation
            {
                X = X,
                Y = Y,
                Z = Z,
                Unit = Unit,
                System = System
            };
        }

        public void RemoveKey(int index)
        {
            CurveKeyUtility.RemoveKey(X, index);
            CurveKeyUtility.RemoveKey(Y, index);
            CurveKeyUtility.RemoveKey(Z, index);
        }

        public float GetKeyTime(int i)
        {
            // Time comes from X only.
            return X.keys[i].time;
        }

        private Keyframe[] GetKeyframes(float a, float b, AnimationCurve c, AnimationCurve replacement, List<Keyframe> d)
        {
            d.Clear();
            
            foreach (Keyframe t in c.keys)
            {
                // Negating the inclusive test keeps only keys strictly before a or after b.
                if (!(t.time >= a && t.time <= b))
                {
                    d.Add(t);
                }
            }
            
            // Replacement keys are appended after the kept ones, so the array is grouped by source
            // rather than ordered by time.
            foreach (Keyframe keyframe in replacement.keys)
            {
                if (keyframe.time >= a && keyframe.time <= b)
                {
                    d.Add(keyframe);
                }
            }

            return d.ToArray();
        }
    }
}
