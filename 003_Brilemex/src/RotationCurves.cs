/*
 * Stores a rotation as three AnimationCurves, one per axis, tagged with a rotation order, unit and
 * coordinate system, and converts between Rotation values and keys on those curves. Each
 * sample-writing method first checks that the incoming rotation carries the same order, unit and
 * system as the set. It then passes each component to the matching curve through CurveKeyUtility.
 * Evaluate and GetSampleAtKey rebuild a Rotation from the three curves and add the stored tags.
 * Bulk edits such as tangent changes, shifting and remapping apply one CurveKeyUtility call to
 * each axis in turn.
 */
using JetBrains.Annotations;
using UnityEngine;
using Brilemex.Serialization;

namespace Brilemex
{
    public sealed class RotationCurves
    {
        private RotationOrder order;

        private CoordinateSystem coords;

        private RotationUnit rotUnit;

        /// <summary>
        /// The curves start empty, so a set built with the first constructor has no keys and a
        /// Duration of 0.
        /// </summary>
        private AnimationCurve x = new AnimationCurve();
        private AnimationCurve y = new AnimationCurve();
        private AnimationCurve z = new AnimationCurve();


        public RotationCurves(RotationOrder order, RotationUnit unit, CoordinateSystem system)
        {
            this.order = order;
            this.rotUnit = unit;
            coords = system;
        }

        /// <summary>
        /// The given curve objects are kept by reference, so later edits through this set also
        /// change the caller's curves.
        /// </summary>
        public RotationCurves(
            [NotNull] AnimationCurve x,
            [NotNull] AnimationCurve y,
            [NotNull] AnimationCurve z,
            RotationOrder order,
            RotationUnit unit, CoordinateSystem system)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.order = order;
            this.rotUnit = unit;
            coords = system;
        }

        /// <summary>
        /// This set keeps its own new curve objects and fills them with the other set's key arrays,
        /// rather than sharing the other set's curves.
        /// </summary>
        public RotationCurves(RotationCurves other)
        {
            x.keys = other.x.keys;
            y.keys = other.y.keys;
            z.keys = other.z.keys;
            order = other.order;
            rotUnit = other.rotUnit;
            coords = other.coords;
        }

        /// <summary>
        /// The result is the latest last-key time across the axes, and an empty curve counts as 0.
        /// For example, if x ends at 1.5, y is empty and z ends at 2.0, the result is 2.0.
        /// </summary>
        public float Duration => Mathf.Max(x.length > 0 ? x[x.length - 1].time : 0f,
            y.length > 0 ? y[y.length - 1].time : 0f,
            z.length > 0 ? z[z.length - 1].time : 0f);

        public RotationOrder Order
        {
            get => order;
            set => order = value;
        }

        public CoordinateSystem Space
        {
            get => coords;
            set => coords = value;
        }

        public RotationUnit Unit
        {
            get => rotUnit;
            set => rotUnit = value;
        }

        [NotNull]
        public AnimationCurve CurveX
        {
            get => x;
            set => x = value;
        }

        [NotNull]
        public AnimationCurve CurveY
        {
            get => y;
            set => y = value;
        }

        [NotNull]
        public AnimationCurve CurveZ
        {
            get => z;
            set => z = value;
        }

        /// <summary>
        /// Maps 0, 1 and 2 to x, y and z, and throws for any other index, so the loops elsewhere in
        /// this class can treat the axes uniformly.
        /// </summary>
        public AnimationCurve this[int axis]
        {
            get
            {
                var r = axis switch
                {
                    0 => x,
                    1 => y,
                    2 => z,
                    _ => throw new System.ArgumentOutOfRangeException(nameof(axis), axis, null)
                };
                return r;
            }
        }

        /// <summary>
        /// The components are written as they are, with no conversion, so a rotation whose order,
        /// unit or system differs from this set's is rejected instead of being stored in the wrong
        /// convention.
        /// </summary>
        public void InsertSample(float time, Rotation rotation)
        {
            if (rotation.Order != order
                || rotation.Unit != rotUnit
                || rotation.System != coords)
            {
                throw new System.ArgumentException(null, nameof(rotation));
            }

            CurveKeyUtility.InsertKey(x, time, rotation.X);
            CurveKeyUtility.InsertKey(y, time, rotation.Y);
            CurveKeyUtility.InsertKey(z, time, rotation.Z);
        }

        public void SetSample(float time, Rotation rotation)
        {
            if (rotation.Order != order
                || rotation.Unit != rotUnit
                || rotation.System != coords)
            {
                throw new System.ArgumentException(null, nameof(rotation));
            }


            CurveKeyUtility.SetKey(x, time, rotation.X);
            CurveKeyUtility.SetKey(y, time, rotation.Y);
            CurveKeyUtility.SetKey(z, time, rotation.Z);
        }

        public void BlendSample(float time, Rotation rotation)
        {
            if (rotation.Order != order
                || rotation.Unit != rotUnit
                || rotation.System != coords)
            {
                throw new System.ArgumentException(null, nameof(rotation));
            }

            CurveKeyUtility.BlendKey(x, time, rotation.X);
            CurveKeyUtility.BlendKey(y, time, rotation.Y);
            CurveKeyUtility.BlendKey(z, time, rotation.Z);
        }

        /// <summary>
        /// Only the time and value of each key are passed on, so the tangents of a's keys are not
        /// carried over. The values go in as stored, in a's own convention.
        /// </summary>
        public void CopyKeysFrom(RotationCurves a)
        {
            for (var i = 0; i < 3; i++)
            {
                foreach (var keyframe in a[i].keys)
                {
                    CurveKeyUtility.SetKey(this[i], keyframe.time, keyframe.value);
                }
            }
        }

        public void ResetTangents()
        {
            CurveKeyUtility.ResetTangents(x);
            CurveKeyUtility.ResetTangents(y);
            CurveKeyUtility.ResetTangents(z);
        }

        public void SmoothTangents()
        {
            CurveKeyUtility.SmoothTangents(x);
            CurveKeyUtility.SmoothTangents(y);
            CurveKeyUtility.SmoothTangents(z);
        }

        /// <summary>
        /// All three curves are evaluated independently at the same time, so each axis interpolates
        /// on its own between its own keys.
        /// </summary>
        public Rotation Evaluate(float time)
        {
            return new Rotation(x.Evaluate(time), y.Evaluate(time), z.Evaluate(time), order, rotUnit, coords);
        }

        /// <summary>
        /// Applies the same remap to every axis, so the curves keep their relative timing.
        /// </summary>
        public void RemapKeys(float dt, float loopLength)
        {
            for (var i = 0; i < 3; i++)
            {
                CurveKeyUtility.RemapKeys(this[i], dt, loopLength);
            }
        }

        public void SetTangentMode(int keyframe)
        {
            CurveKeyUtility.SetTangentMode(x, keyframe);
            CurveKeyUtility.SetTangentMode(y, keyframe);
            CurveKeyUtility.SetTangentMode(z, keyframe);
        }

        public void ShiftKeys(float offset)
        {
            CurveKeyUtility.ShiftKeys(x, offset);
            CurveKeyUtility.ShiftKeys(y, offset);
            CurveKeyUtility.ShiftKeys(z, offset);
        }

        /// <summary>
        /// Reads the key at the same index from each curve. These keys share one time only when all
        /// three curves hold keys at the same times.
        /// </summary>
        public Rotation GetSampleAtKey(int i)
        {
            return new Rotation(x[i].value, y[i].value, z[i].value, order,
                rotUnit, coords);
        }

        public void SetSampleAtKey(int index, Rotation rotation)
        {
            if (rotation.Order != order
                || rotation.Unit != rotUnit
                || rotation.System != coords)
            {
                throw new System.ArgumentException(null, nameof(rotation));
            }

            CurveKeyUtility.SetKeyValue(x, index, rotation.X);
            CurveKeyUtility.SetKeyValue(y, index, rotation.Y);
            CurveKeyUtility.SetKeyValue(z, index, rotation.Z);
        }

        /// <summary>
        /// Only the x curve is read, so this matches the other axes only when their keys line up
        /// with x.
        /// </summary>
        public float GetKeyTime(int i)
        {
            return x.keys[i].time;
        }
    }
}
